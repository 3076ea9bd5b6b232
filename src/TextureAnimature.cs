using UnityEngine;

public class TextureAnimature : MonoBehaviour {
    public float x_moveSpeed = 0.005f;
    public float y_moveSpeed = 0.001f;
    private Vector2 offset = new Vector2(0, 0);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Advances by a fixed amount per frame, not per second, so the scroll speed follows frame
        // rate. % 1 wraps the offset within one tile.
        offset.x = (offset.x + x_moveSpeed) % 1;
        offset.y = (offset.y + y_moveSpeed) % 1;
        renderer.material.SetTextureOffset("_MainTex", offset);
	}
}

using UnityEngine;

public class XYHeroRenderQueue : MonoBehaviour
{
	public int RenderQueue = 3500;

    void Start()
    {
        // Only the first material of the mesh gets the RenderQueue value. Any other materials keep
        // their own queue.
        this.GetComponent<MeshRenderer>().materials[0].renderQueue = RenderQueue;
    }
}

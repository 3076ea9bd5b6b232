using UnityEngine;

public class SpineRenderQueue : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Fixed queue 6000, above the 3500 used by the other setters, so this mesh draws after
        // them.
        this.GetComponent<MeshRenderer>().material.renderQueue = 6000;
	}
	
}

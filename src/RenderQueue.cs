/*
 * Once at start, sets mRenderQueue on this object's material and on each direct child's renderer
 * material, skipping children that have no renderer.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour {

    public   int  mRenderQueue=3500;

	// Use this for initialization
	void Start () {
    
        renderer.material.renderQueue = mRenderQueue;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).renderer == null)
            { continue; }
            transform.GetChild(i).renderer.material.renderQueue = mRenderQueue;

        }

	}
	

}

/*
 * Plays a particle effect at a chosen render queue and can clean up afterwards. play sets the
 * queue on this renderer and on every child's renderer, optionally destroys the passed node's
 * object at once, and starts the system. If that option was set, Update destroys this object once
 * the system stops.
 */
using UnityEngine;

public class XYParticleAnimationEditor : MonoBehaviour {

	private bool isPlaying = false;
	private bool needDestroy = false;
	private Node node;

	public void play(Node _node, int renderQueue, bool _needDestroy){
		this.node = _node;
		this.isPlaying = true;
		this.needDestroy = _needDestroy;
		this.renderer.material.renderQueue = renderQueue;
		for (int i = 0; i < this.transform.childCount; i ++) {
			this.transform.GetChild(i).renderer.material.renderQueue = renderQueue;
		}
		if (this.needDestroy) {
			Object.Destroy(node.node);
		}
		this.particleSystem.Play ();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (isPlaying == true && this.particleSystem.isStopped) {
			isPlaying = false;
			if(needDestroy){
				Object.Destroy(this.gameObject);
			}
		}
	}
}

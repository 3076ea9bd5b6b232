using UnityEngine;

/// <summary>
/// 模拟台风.
/// </summary>
public class CloudRotate : MonoBehaviour {
	public float rotateSpeed = 0.1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates by rotateSpeed degrees every frame about X, so speed depends on frame rate.
		transform.Rotate (rotateSpeed,0,0);
	}
}

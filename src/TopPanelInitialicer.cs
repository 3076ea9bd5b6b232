using UnityEngine;

/// <summary>
/// Placeholder behaviour; its Start and Update do nothing.
/// </summary>
public class TopPanelInitialicer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

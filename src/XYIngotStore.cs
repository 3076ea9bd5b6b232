/*
 * Holds five GameObject references set in the editor; Start does nothing.
 */
using UnityEngine;

public class XYIngotStore : MonoBehaviour {
	public GameObject buy1;
	public GameObject buy2;
	public GameObject buy3;
	public GameObject buy4;
	public GameObject buy5;

	// Use this for initialization
	void Start () {
	
	}
}

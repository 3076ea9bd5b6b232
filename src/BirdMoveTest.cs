/*
 * Moves this object around a closed loop of marker points with iTween, turning to face a sibling
 * named center. Start reads the markers from the parent's children, places the object on the first
 * one, loops its animation and calls fly to start a looping ten-second move.
 */
using UnityEngine;
using System.Collections;

public class BirdMoveTest : MonoBehaviour {
	public Vector3[] path;
	public Vector3 start = Vector3.zero;
	public Vector3 end = Vector3.zero;
	Vector3	center = Vector3.zero;    // Use this for initialization
	void Start () {
		path = new Vector3[4]; 
		center = transform.parent.FindChild("center").localPosition;
		path[0] = transform.parent.FindChild("start").localPosition;
		path[1] = transform.parent.FindChild("end2").localPosition;
		path[2] = transform.parent.FindChild("end").localPosition;
		// Ending on start again closes the loop, so each lap returns to where it began.
		path[3] = transform.parent.FindChild("start").localPosition;

		transform.localPosition = path[0];
		transform.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		fly();
	}

	public void fly(){

		Hashtable _ht = new Hashtable();
		_ht.Add ("path",path);
		_ht.Add ("looktarget",center);
		_ht.Add ("islocal", true);
		_ht.Add ("time", 10f);
		_ht.Add ("looptype",iTween.LoopType.loop);
		_ht.Add ("easetype", iTween.EaseType.easeInOutExpo);

		iTween.MoveTo(gameObject,_ht);
	}

	public void flyEnd(){fly();}
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Shows or hides the "BG" confirmation panel; confirming quits the application and cancelling
 * hides the panel again.
 */
using UnityEngine;

public class XYUIGiveUpControler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


	public void init(){
		transform.FindChild("BG").gameObject.SetActive (true);
		// Button listeners are bound only when init runs, so both buttons do nothing before it is
		// called.
		UIEventListener.Get (transform.FindChild("BG").FindChild("B_Cancle").gameObject).onClick=cancle;
		UIEventListener.Get (transform.FindChild("BG").FindChild("B_GiveUp").gameObject).onClick=giveUp;
	}
	public void giveUp(GameObject obj){
		Debug.Log("quit");
		Application.Quit();
	}
	public void cancle(GameObject obj){
		transform.FindChild("BG").gameObject.SetActive (false);
	}
}

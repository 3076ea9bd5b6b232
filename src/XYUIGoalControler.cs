/*
 * Shows a level's goals as a banner, from one to three entries. The banner fades in, then fades
 * out and deactivates itself. At the same time it slides to a fixed local position. The backing
 * sprite's height and the "Floor" position are sized to the number of goals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class XYUIGoalControler : MonoBehaviour {

	// Use this for initialization
	public void init (List<GoalData> goals) {
		int count = goals.Count;
		// An empty list, or more than three goals, leaves the banner as it was, because only three
		// slots exist.
		if (count <= 0 || count > 3) {
			Debug.Log ("本关没有目标");
			return;
		
		}
		// One goal gives a backing 78 high with the floor at -78, and two goals give 152 and -152.
		// Three goals keep the prefab's own layout.
		switch (count) {
				case 1 :
						transform.FindChild ("Floor").localPosition = new Vector3 (0, -78, 0);
						Transform middle = transform.FindChild ("Middle");
						middle.GetComponent<UI2DSprite> ().height = 78;
						break;
				case 2 :
						transform.FindChild ("Floor").localPosition = new Vector3 (0, -152, 0);
						middle = transform.FindChild ("Middle");
						middle.GetComponent<UI2DSprite> ().height = 152;
						break;
				case 3 :
						break;
		}
						

		int i = 0;
		// Slots are named Goal1 to Goal3 in list order, so i ends equal to the number of goals
		// filled.
		foreach (GoalData goal in goals.ToArray()) {
			i ++;
			transform.FindChild ("Middle").FindChild ("Goal" + i.ToString ()).FindChild ("Goal").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (goal.atlas, goal.sprite);
			transform.FindChild ("Middle").FindChild ("Goal" + i.ToString ()).FindChild ("Goal").FindChild ("Label").GetComponent<UILabel> ().text = "消除 " + goal.num;



		}
		// Hides every slot after the last filled one; with 2 goals only Goal3 is turned off.
		for (int j=i+1; j<=3; j++) {
			transform.FindChild ("Middle").FindChild ("Goal" + j.ToString ()).gameObject.SetActive (false);		
		}

		UI2DSprite uic=transform.GetComponent(typeof(UI2DSprite)) as UI2DSprite;
		
		Keyframe[] keyFrames = new Keyframe[] { new Keyframe(0, 0),
			new Keyframe(2, 1)};
		AnimationCurve curve = new AnimationCurve(keyFrames); 

		  // onComplete is handed to FadeIn as its callback. It starts a 0.5 second fade-out, whose
		  // own callback, onComplete2, deactivates the object.
		  uic.FadeIn(3f, curve, 0f, new Action(onComplete), 0f);

		Hashtable iparmas = new Hashtable();    
		
		iparmas.Add("islocal", true);
		iparmas.Add("position", new Vector3(0,120,0));
		iparmas.Add("time", 2f);
		iparmas.Add("wait", 0.5f);
		// iTween moves the banner to local (0,120,0) over 2 seconds, after a 0.5 second wait.
		iTween.MoveTo(gameObject, iparmas);
		




	}
	public void onComplete(){
		UI2DSprite uic=transform.GetComponent(typeof(UI2DSprite)) as UI2DSprite;
		
		Keyframe[] keyFrames = new Keyframe[] { new Keyframe(0, 0),
			new Keyframe(0.5f, 1)};
		AnimationCurve curve = new AnimationCurve(keyFrames); 

		uic.FadeOut(0.5f, curve, new Action(onComplete2),0f);
		              
	}
	public void onComplete2(){
		gameObject.SetActive (false);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class AnimationCurveTutor : MonoBehaviour {
    public AnimationCurve anim;

	public void Update () {
        // Sets the same y-value of the cube as in the curve animation
        transform.position = new Vector3(Time.time, anim.Evaluate(Time.time), 0);
	}

    void Start() { 
	
	}

}

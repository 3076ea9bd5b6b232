/*
 * Moves this object right one unit per second while its height follows the assigned curve scaled
 * by 0.3.
 */
using UnityEngine;

public class FollowAnimationCurveMine : MonoBehaviour {
    public AnimationCurve curveX;

    public void SetCurves(AnimationCurve tmpCurve) {
        curveX = tmpCurve;
    }

	// Update is called once per frame
	void Update () {
        if (curveX != null)
            transform.position = new Vector3(1 * Time.time, curveX.Evaluate(Time.time)*0.3f, 0);
	}
}

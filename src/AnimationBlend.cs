using UnityEngine;

public class AnimationBlend : MonoBehaviour
{
		
		// Use this for initialization
		void Start ()
		{
			
		}
	
		// Update is called once per frame
		void Update ()
		{

				// Vertical input above 0.2 plays "yidong"; anything else, including backward
				// input, plays "daiji".
				if (Input.GetAxis ("Vertical") > 0.2) {
						transform.GetComponent<SkeletonAnimation> ().AnimationName = "yidong";
				} else {
						transform.GetComponent<SkeletonAnimation> ().AnimationName = "daiji";
				}
		}
}

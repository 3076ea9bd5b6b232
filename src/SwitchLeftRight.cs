/*
 * Swaps which of the "Left" and "Right" children is current on each SwitchLR call and places the
 * other one length units further along x from it.
 */
using UnityEngine;

public class SwitchLeftRight : MonoBehaviour {


    Transform Current;

    Transform Other;

   

	void Start () {
        Current = transform.FindChild("Left").transform;
        Other = transform.FindChild("Right").transform;
	}

    public void SwitchLR(float length) {
        var temp = Current;
        Current = Other;
        Other = temp;
        Other.localPosition = new Vector3(Current.localPosition.x + length, Other.localPosition.y, Other.localPosition.z);
    }
}

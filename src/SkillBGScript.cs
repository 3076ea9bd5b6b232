/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class SkillBGScript : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

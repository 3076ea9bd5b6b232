/*
 * Scene singleton that builds UI panels on demand under itself. getInstance returns the instance
 * set in Awake. mInstantiate returns an existing child with the given name, or instantiates the
 * matching prefab, renames it and parents it at unit scale with its world position reused as local
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitUIPrefab : MonoBehaviour {
	public GameObject UIchoujiang;
    public GameObject UIPanel;
    public GameObject UIPanel_360;
	public GameObject UpPanel;
    public GameObject UILevelSelectPanel;
	private static InitUIPrefab _instance;
    static Dictionary<string, int> hz;
    public static InitUIPrefab getInstance()
	{
        return _instance;
	} 
	void Awake(){
		_instance = this;
	}


	public Transform mInstantiate(string name)
	{
		GameObject obj = this.gameObject;
		// Checking by name first makes repeated calls return the same panel instead of a
		// duplicate.
		if(this.transform.FindChild(name) != null){
			return this.transform.FindChild(name);
		}
		switch(name)
		{
			case "UIchoujiang":
			obj = UnityEngine.Object.Instantiate(UIchoujiang) as GameObject;
            break;
			case "UIPanel":
			obj = UnityEngine.Object.Instantiate(UIPanel) as GameObject;
			break;
			case "UpPanel":
			obj = UnityEngine.Object.Instantiate(UpPanel) as GameObject;
			break;
			case "UILevelSelectPanel":
			obj = UnityEngine.Object.Instantiate(UILevelSelectPanel) as GameObject;
			break;
			default:
			obj = this.gameObject;
			break;
		}
		if(obj != null)
		{
			Vector3 p = obj.transform.position;
			obj.name = name;
			obj.transform.parent = this.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = p;
		}
		return obj.transform;
    }
}

using UnityEngine;

/// <summary>
/// This component defines no behaviour of its own.
/// </summary>
public class CheckPoint : MonoBehaviour {

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

}

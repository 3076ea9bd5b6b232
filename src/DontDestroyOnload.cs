using UnityEngine;

public class DontDestroyOnload : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Keeps this object and its children alive across scene loads.
        Object.DontDestroyOnLoad(this.gameObject);
	}
}

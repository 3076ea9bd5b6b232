using UnityEngine;

public class ParticleControl : MonoBehaviour {
	
    // Use this for initialization
    void Start()
    {
        // Changes the shared material, so every object using it moves to queue 3200.
        renderer.sharedMaterial.renderQueue = 3200;
	}
}

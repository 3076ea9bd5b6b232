/*
 * On start, sets the shared material's render queue to value, skipping this if the renderer or the
 * material is missing.
 */
using UnityEngine;

public class ParticleLeaf : MonoBehaviour
{
    public int value = 3200;
    // Use this for initialization
    void Start()
    {
        if (renderer != null && renderer.sharedMaterial != null)
            renderer.sharedMaterial.renderQueue = value;
    }
}

using UnityEngine;

/// <summary>
/// Plays the particles and the animation of an effect object once.
/// </summary>
public class ParticleAndAnimation : MonoBehaviour {

	public void PlayOnce()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.loop = false;
			ps.Play();
		}
		foreach (Animation anim in GetComponentsInChildren<Animation>())
		{
			anim.wrapMode = WrapMode.Once;
			anim.Play();
		}
	}
}

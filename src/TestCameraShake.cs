using UnityEngine;

/// <summary>
/// Shakes the camera it sits on while on, and puts it back where it was when turned off.
/// </summary>
public class TestCameraShake : MonoBehaviour {

	public float shakeAmount = 5f;
	private bool isShaking = false;
	private Vector3 originPosition;

	public void shakeCamera(bool isShake)
	{
		if (isShake && !isShaking)
		{
			originPosition = transform.localPosition;
		}
		else if (!isShake && isShaking)
		{
			transform.localPosition = originPosition;
		}
		isShaking = isShake;
	}

	void Update()
	{
		if (isShaking)
		{
			transform.localPosition = originPosition + new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), 0) * shakeAmount;
		}
	}
}

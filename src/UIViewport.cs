using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make sure that it never gets wider than it should be.
/// This is useful in conjuction with a UIStretch component on a sibling panel, ensuring that
/// it never gets too wide on devices with unusually wide aspect ratios.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Unity screen y grows upward, so the bottom-right corner's y is the rect's lower
			// edge. Example: tl (100,700) and br (500,100) on a 1000x800 screen give rect (0.1,
			// 0.125, 0.4, 0.75).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// With fullSize 1 and a rect height of 0.75, the orthographic size is 0.75.
			float ratio = fullSize * rect.height;

			// Values are written only when they differ from the current ones.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != ratio) mCam.orthographicSize = ratio;
		}
	}
}

using UnityEngine;

/// <summary>
/// Told which button of a pop-up was tapped.
/// </summary>
public delegate void ClickCallbackDelegate(GameObject go);

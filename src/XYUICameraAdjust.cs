/*
 * Scales a Simple-type UI2DSprite background once in Awake, using the 720x1280 design ratio and
 * the screen size, so it covers the screen.
 */
using UnityEngine;

public class XYUICameraAdjust : MonoBehaviour {

    private float device_width;
    private float device_height;

    private float standard_width = 720;
    private float standard_height = 1280;

    void Awake()
    {
        device_width = Screen.width;
        device_height = Screen.height;

        SetBackgroundSize();
    }

    private void SetBackgroundSize()
    {
        UI2DSprite background = this.GetComponent<UI2DSprite>();

        if (background != null && background.type == UI2DSprite.Type.Simple)
        {
            float design = standard_width / standard_height;
            float device = device_width / device_height;
            float scale = 0f;

            // The scale is the larger ratio divided by the smaller, so it is never below 1. A
            // 1080x1920 screen gives 1, while 1080x1620 (0.667 against 0.5625) gives about 1.185.
            if (device > design)
            {
                scale = device / design;
            }
            else
            {
                scale = design / device;
            }

            this.transform.localScale *= scale;
        }
    }

    private void SetCameraSize()
    {

    }
}

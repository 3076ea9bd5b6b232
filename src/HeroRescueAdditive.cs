/*
 * Shows a sprite under this object that keeps growing from zero scale and shrinking back while it
 * rotates, tinted with the icon color of a hero's skill slot. initResue has to run before Start,
 * because Start applies heroColorValue only once, and until then the flags are false and the
 * limits are zero. Each frame, Update first lets checkUpdate flip the direction flags at the
 * limits, then steps the scale by 0.25 and the z angle by 5 times rotSpeed.
 */
using UnityEngine;
using HeroColor = HeroSlideShow.Color;

public class HeroRescueAdditive : MonoBehaviour
{
    private float scaleMax;

    private float rotSpeed;


    public float _scaleMax
    {
        set { scaleMax = value; }
        get { return scaleMax; }
    }
    public float _rotSpeed
    {
        set { rotSpeed = value; }
        get { return rotSpeed; }
    }
    private bool isScaleAdd
    { set; get; }
    private bool isRotateAdd
    { set; get; }
    private Color heroColorValue
    { set; get; }
    private GameObject rescue;
    private UI2DSprite spRender;
    // Use this for initialization
    void Start()
    {
        // Reuses any object named HeroRescueAdditive found in the scene, or creates one; either
        // way it is reparented under this transform below.
        rescue = GameObject.Find("HeroRescueAdditive");
        if (rescue == null)
        {
            rescue = new GameObject("HeroRescueAdditive");
            spRender = rescue.AddComponent<UI2DSprite>();
        }
        spRender = rescue.GetComponent<UI2DSprite>();
        if (spRender == null)
        {

            spRender = rescue.AddComponent<UI2DSprite>();
        }
        spRender.sprite2D = ResControler.getInstance().getSprite("RescueAdditive", "RescueAdditive");
        if (spRender.sprite2D == null)
        {
            Debug.Log("资源加载错误");
        }
        spRender.color = heroColorValue;

        rescue.transform.parent = transform;
        rescue.transform.localPosition = Vector3.zero + new Vector3(30, 32, 0);
        // Starting at zero scale makes the first pulse grow from nothing.
        rescue.transform.localScale = Vector3.zero;
        rescue.transform.eulerAngles = Vector3.zero;

    }
    public void initResue(float max,float speed,HeroColor color)
    {
        _scaleMax = max;
        _rotSpeed = speed;
        isScaleAdd = true;
        isRotateAdd = true;
        heroColorValue = selectColor(color);
    }
    public Color selectColor(HeroColor color)
    {
        // The enum's integer value minus one is the skillArray index, so enum value 1 reads slot
        // 0.
        return setHeroColor((int)color - 1);
    }

    //根据英雄获取spriteIcon图片颜色
    public Color setHeroColor(int color)
    {
        
        return Scene.getInstance().skillArray[color].usSkillObjReal.transform.Find("Grade/Icon").GetComponent<UI2DSprite>().color;
        
    }
	// Update is called once per frame
    void Update()
    {
        checkUpdate();
        if (!isScaleAdd)
        {
            rescue.transform.localScale -= new Vector3(0.25f, 0.25f, 0);

        }
        if (isScaleAdd)
        {
            rescue.transform.localScale += new Vector3(0.25f, 0.25f, 0);
        }
        if (isRotateAdd)
        {
            rescue.transform.eulerAngles -= new Vector3(0, 0, 5*_rotSpeed);
        }
        if (!isRotateAdd)
        {
            rescue.transform.eulerAngles += new Vector3(0, 0, 5*_rotSpeed);
        }
 
    }

    public void checkUpdate()
    {
        // Only the x scale is checked, and the check runs before Update's step, so a limit that is
        // not a multiple of 0.25 is overshot: with scaleMax 0.9 the scale reaches 1.0 before it
        // starts shrinking.
        if (rescue.transform.localScale.x >= scaleMax)
        {
            isScaleAdd = false;
        }
        if (rescue.transform.localScale.x <= 0)
        {
            isScaleAdd = true;
        }
        if (rescue.transform.eulerAngles.z <= 0)
        {
            isRotateAdd = true;
        }
        if (rescue.transform.eulerAngles.z <= -360)
        {
            isRotateAdd = false;
        }
    }
}

/*
 * Serves as the single access point for the in-game popups. Each Show method plays the menu sound,
 * hides the scene panel through Scene and opens or initialises a child panel. Each matching Hide
 * method shows the scene panel again and deactivates that child. The instance is set in Awake, so
 * getInstance returns null with an error log until this component has woken. Child paths such as
 * UIPause/Pause and UISuccess/Success must exist under this object.
 */
using UnityEngine;
using System.Collections;

public class XYUIEventControler : MonoBehaviour {
    /// <summary>
    /// Set by Awake; a later instance replaces an earlier one.
    /// </summary>
    private static XYUIEventControler _instance;

    public static XYUIEventControler getInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("XYUIEventControler is  null");
        }
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    public void UIPauseShow()
    {
        XYSoundEffectControler.getInstance().playSound("menuopen");
        Scene.getInstance().HideThePanel(false);
        transform.FindChild("UIPause").FindChild("Pause").gameObject.SetActive(true);
        transform.FindChild("UIPause").FindChild("Pause").FindChild("LevelName").GetComponent<UILabel>().text = LocalData.getInstance().getCurrentLevelName(XYParameterControler.isFB);
        // Copy levels show the key icon and the copy level's key cost; normal levels show the
        // baozi icon and the level's energy cost.
        if (XYParameterControler.isFB)
        {
            transform.FindChild("UIPause").FindChild("Pause").FindChild("Money").FindChild("baozi").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/key", "key");
            transform.FindChild("UIPause").FindChild("Pause").FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = DataSource.mapFbLevel[LocalData.getInstance().getCurrentLevel(XYParameterControler.isFB)].keyNum.ToString();
        }
        else
        {
            transform.FindChild("UIPause").FindChild("Pause").FindChild("Money").FindChild("baozi").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/baozi", "baozi");
            transform.FindChild("UIPause").FindChild("Pause").FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = DataSource.levelMap[LocalData.getInstance().getCurrentLevel(false)].energy.ToString();
        }
    }

    public void UIPauseHide()
    {
        Scene.getInstance().ShowThePanel();
        transform.FindChild("UIPause").FindChild("Pause").gameObject.SetActive(false);
    }

	public void UIOverStepShow(int overStepTimes)
    {
        XYSoundEffectControler.getInstance().playSound("menuopen");
        Scene.getInstance().HideThePanel(false);
        transform.FindChild("UIOverStep").GetComponent<XYUIOverstepContoller>().init(overStepTimes);
    }

    public void UIOverStepHide()
    {
        Scene.getInstance().ShowThePanel();
        transform.FindChild("UIOverStep").FindChild("OverStep").gameObject.SetActive(false);
    }

    public void UIFailShow()
    {
        XYSoundEffectControler.getInstance().playSound("menuopen");
        Scene.getInstance().HideThePanel(false);
        XYSoundEffectControler.getInstance().playSound("fail");
        XYSoundEffectControler.getInstance().stopPlayFieldBGM();
        transform.FindChild("UIFail").FindChild("Fail").GetComponent<XYUIFail>().init();
        // After the fail panel is initialised, the associated gift view is requested with no
        // completion callback.
        GiftController.Instance.showGiftView(GiftType.AssociateGift, null);
    }

    public void UIFailHide()
    {
        Scene.getInstance().ShowThePanel();
        transform.FindChild("UIFail").FindChild("Fail").gameObject.SetActive(false);
    }

    public void UISuccessShow(int xianDan, int yuanbao, int chuizi, int pantao, int key)
    {
        XYSoundEffectControler.getInstance().playSound("menuopen");
        Scene.getInstance().HideThePanel(false);
        XYSoundEffectControler.getInstance().playSound("success");
        XYSoundEffectControler.getInstance().stopPlayFieldBGM();
        Transform success = this.transform.FindChild("UISuccess").FindChild("Success");
        success.GetComponent<XYUISuccess>().init(xianDan, yuanbao, chuizi, pantao, key);
    }

    public void UISuccessHide()
    {
        Scene.getInstance().ShowThePanel();
        transform.FindChild("UISuccess").FindChild("Success").gameObject.SetActive(false);
    }

    public void UIChoujiangShow()
    {
        XYSoundEffectControler.getInstance().playSound("menuopen");
        Scene.getInstance().HideThePanel(false);
        transform.FindChild("UIchoujiang").FindChild("choujiang").gameObject.SetActive(true);
        // The lottery panel is activated before init(true) runs on it.
        transform.FindChild("UIchoujiang").FindChild("choujiang").GetComponent<XYUILottery>().init(true);
    }

    public void UIChoujiangHide()
    {
        Scene.getInstance().ShowThePanel();
        transform.FindChild("UIchoujiang").FindChild("choujiang").gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the particle system on the child of PlayField/LayerNode/Tips whose name equals tip, so
    /// the string must match a child name.
    /// </summary>
    public void showTips(string tip)
    {
        GameObject tips = transform.FindChild("PlayField").FindChild("LayerNode").FindChild("Tips").gameObject;
        tips.transform.FindChild(tip).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Moves tips by -80, 80 in world space over 0.3 seconds with linear easing, then iTween calls
    /// showTipsMoveToCallBack on this object with tips as the argument.
    /// </summary>
    void showTipsScaleToCallback(GameObject tips)
    {
        Hashtable ht = new Hashtable();
        ht.Add("looptype", "none");
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("position", tips.transform.position + new Vector3(-80, 80, 0));
        ht.Add("time", 0.3f);
        ht.Add("oncomplete", "showTipsMoveToCallBack");
        ht.Add("oncompleteparams", tips);
        ht.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(tips, ht);
    }

    /// <summary>
    /// Puts the empty sprite on the tip and restores its fixed local position, scale and rotation
    /// so it can be shown again.
    /// </summary>
    void showTipsMoveToCallBack(GameObject tips)
    {
        tips.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("tips", "empty");
        tips.transform.localPosition = new Vector3(270, 515, -3.123291f);
        tips.transform.localScale = Vector3.one;
        tips.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}

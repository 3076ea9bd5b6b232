/*
 * Shows the stamina shop: it animates the panel open, fills in the two real-money offers from the
 * charging table, and updates the stamina count and refill timer every frame. closeType decides
 * what closing the panel does, so the player returns to the screen that opened it. Both purchase
 * buttons call XYPayControler.payRMB with no callback, so this panel sees the result only through
 * the labels refreshed in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class XYUIPowerStoreControler : MonoBehaviour
{
    /// <summary>
    /// Label for the refill countdown. It is found in init and copied each frame from the shared
    /// "baozi/time" label.
    /// </summary>
    private UILabel time;
    private UILabel power;

    public void init(int closeType = 0)
    {
        TweenScale tween = base.GetComponent<TweenScale>();
        // Setting scale to zero and resetting the tween before playing makes the open animation
        // start over on every call.
        this.transform.localScale = Vector3.zero;
        tween.ResetToBeginning();
        tween.PlayForward();
        this.gameObject.SetActive(true);
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("maxTili", LocalData.getInstance().getBaoziMaxNum().ToString());
        XYTalkingData.getInstance().XYCustomEvent("UI_Tili_Show", dictionary);
        Tools.setTipsColor(this.transform.FindChild("AddAll").FindChild("Tips").GetComponent(typeof (UILabel)) as UILabel);
        Tools.setTipsColor(this.transform.FindChild("AddMax").FindChild("Tips").GetComponent(typeof (UILabel)) as UILabel);
        DataCharging addAllCharging = DataSource.mapCharging[(int)PayImmediateType.Tili_All];
        DataCharging addMaxCharging = DataSource.mapCharging[(int)PayImmediateType.Tili_Max];
        this.transform.FindChild("AddAll").FindChild("Tips").GetComponent<UILabel>().text = addAllCharging.contents;
        this.transform.FindChild("AddMax").FindChild("Tips").GetComponent<UILabel>().text = addMaxCharging.contents;
        // The price is divided by 100 and shown with a fixed ".00", so a price of 600 appears as
        // ￥6.00.
        this.transform.FindChild("AddMax").FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = "￥" + (addMaxCharging.price / 100) + ".00";
        this.transform.FindChild("AddAll").FindChild("Money").FindChild("Label").GetComponent<UILabel>().text = "￥" + (addAllCharging.price / 100) + ".00";
        this.time = this.transform.FindChild("Power").FindChild("PowerNum").FindChild("Time").GetComponent(typeof (UILabel)) as UILabel;
        this.power = this.transform.FindChild("Power").FindChild("PowerNum").GetComponent(typeof (UILabel)) as UILabel;
        // closeType 0 returns to the main panel. closeType 1 hides the level-select panel now and
        // rebuilds it on close. closeType 2 only hides this panel. Any other value binds no close
        // handler here.
        switch (closeType)
        {
            case 0:
                UIEventListener.Get(this.transform.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.onclose);
                break;
            case 1:
                this.transform.root.FindChild("UILevelSelectPanel").gameObject.SetActive(false);
                UIEventListener.Get(this.transform.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.justClose);
                break;
            case 2:
                UIEventListener.Get(this.transform.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.justClose2);
                break;
        }
        UIEventListener.Get(this.transform.FindChild("AddAll").FindChild("ButtonAddAll").gameObject).onClick = new UIEventListener.VoidDelegate(this.addAll);
        UIEventListener.Get(this.transform.FindChild("AddMax").FindChild("ButtonAddMax").gameObject).onClick = new UIEventListener.VoidDelegate(this.addMax);
    }

    public void onclose(GameObject obj)
    {
        // Restores interaction on the main panel before this panel is hidden.
        XYUIMainPanelControler.getInstance().enableTheRotateScene();
        XYUIMainPanelControler.getInstance().bindClickEvent();
        this.gameObject.SetActive(false);
    }

    public void justClose(GameObject obj)
    {
        // Rebuilds the level-select panel for the current normal-progress level, undoing the hide
        // done by init when closeType is 1.
        int lvl = LocalData.getInstance().getCurrentLevel(false);
        DataLevel dataLevel = DataSource.levelMap[lvl];
        InitUIPrefab.getInstance().mInstantiate("UILevelSelectPanel").GetComponent<XYUILevelSelectControler>().showLevelSelectPanel(lvl, dataLevel);
        this.gameObject.SetActive(false);
    }

    public void justClose2(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    public void close(GameObject obj)
    {
    }

    public void addAll(GameObject obj)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("maxTili", LocalData.getInstance().getBaoziMaxNum().ToString());
        XYTalkingData.getInstance().XYCustomEvent("UI_Tili_AddAll", dictionary);
        XYSoundEffectControler.getInstance().playSound("button", 0.0f);
        // When current stamina equals the maximum, only a message is shown and no payment starts.
        if (LocalData.getInstance().getBaoziNum() == LocalData.getInstance().getBaoziMaxNum())
        {
            XYAnimationControler.getInstance().showPopAnimation("体力已经补充满！");
        }
        else
        {
            XYPayControler.payRMB(PayImmediateType.Tili_All, (PayCallbackDelegate) null, false);
        }
    }

    public void addMax(GameObject obj)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("maxTili", LocalData.getInstance().getBaoziMaxNum().ToString());
        XYTalkingData.getInstance().XYCustomEvent("UI_Tili_AddMax", dictionary);
        XYSoundEffectControler.getInstance().playSound("button", 0.0f);
        // Unlike addAll, this does not check whether stamina is full before paying.
        XYPayControler.payRMB(PayImmediateType.Tili_Max, (PayCallbackDelegate) null, false);
    }

    /// <summary>
    /// Depends on init having found both labels. The count is shown as current/maximum, for example
    /// 3/5, and the timer text is copied each frame from the "baozi/time" label under the scene
    /// root.
    /// </summary>
    private void Update()
    {
        this.power.text = LocalData.getInstance().getBaoziNum().ToString() + "/" + LocalData.getInstance().getBaoziMaxNum();
        this.time.text = this.transform.root.FindChild("baozi").FindChild("time").GetComponent<UILabel>().text;
    }
}

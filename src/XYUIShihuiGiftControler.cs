/*
 * Offers a one-time discount gift pack for real money and grants its contents when the payment
 * succeeds. buy starts the payment with callBack. On success, callBack adds the goods, marks the
 * hammer gift, closes the panel and hides the main panel's gift button.
 */
using UnityEngine;

public class XYUIShihuiGiftControler : MonoBehaviour
{
    public void init()
    {
        this.gameObject.SetActive(true);
        Tools.setTipsColor(this.transform.FindChild("BuyTips").GetComponent(typeof (UILabel)) as UILabel);
        UIEventListener.Get(this.transform.FindChild("Buy").gameObject).onClick = new UIEventListener.VoidDelegate(this.buy);
        // The close button goes through the main panel's close; the close method that plays the
        // closing sound is not bound here.
        UIEventListener.Get(this.transform.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClose);
        this.transform.FindChild("BuyTips").GetComponent<UILabel>().text = DataSource.mapCharging[(int)PayImmediateType.Gift_Youhui].contents;
    }

    public void close(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("menuclose", 0.0f);
        this.gameObject.SetActive(false);
    }

    public void buy(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("button", 0.0f);
        XYPayControler.payRMB(PayImmediateType.Gift_Youhui, new PayCallbackDelegate(this.callBack), false);
    }

    private void onClose(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(this.gameObject);
    }

    public void callBack(string payCode, bool isSuccess)
    {
        // A failed or cancelled payment changes nothing.
        if (!isSuccess)
            return;
        Debug.Log("get shihui gift");
        LocalData.getInstance().trigerHammerGift();
        // The three items are granted with fixed ids and amounts, not read from the charging
        // table.
        LocalData.getInstance().addGoods(501, 3000);
        LocalData.getInstance().addGoods(502, 3000);
        LocalData.getInstance().addGoods(504, 10);
        XYTalkingData.getInstance().payRMBSuccess(payCode, false);
        this.gameObject.SetActive(false);
        XYUIMainPanelControler.getInstance().enableTheRotateScene();
        // Hiding the entry button on the main panel stops the pack from being offered from there
        // again.
        this.transform.root.FindChild("MainPanel").FindChild("B_shihuiGift").gameObject.SetActive(false);
    }

    private void Start()
    {
    }
}

/*
 * Drives one item in the prop store grid and the shared buy dialog under the store's transform.
 * init shows the item's icon and its price in either real money or yuanbao. A click fills the buy
 * dialog from this item, works out any yuanbao shortfall and binds the dialog's buttons to this
 * item. onBuy pays in yuanbao and grants the rewards; when the balance is short, it starts a
 * real-money charge whose callback credits the pack's goods and calls onBuy again.
 */
using UnityEngine;

public class XYUIPropControler : MonoBehaviour
{
    /// <summary>
    /// Shop row this item sells. It is set by init and read by every handler.
    /// </summary>
    private DataShop ldata;
    /// <summary>
    /// Price minus the yuanbao balance at the last click; a positive value means a top-up is
    /// needed.
    /// </summary>
    private int DiffYuanbao;
    /// <summary>
    /// Charging pack offered for the shortfall, set only when DiffYuanbao is positive.
    /// </summary>
    private DataCharging dataCharge;

    public void init(Transform parent, DataShop data)
    {
        this.ldata = data;
        this.transform.FindChild("Prop").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + data.icon, data.icon);
        // moneyStyle 1 shows a real-money price. moneyStyle 2 shows a yuanbao price with the ingot
        // icon and an "X" count, so a saleNum of 3 shows X3.
        if (data.moneyStyle == 1)
        {
            this.transform.FindChild("Price").GetComponent<UILabel>().text = "￥" + data.totalprice;
            if (data.shopID == 3)
                this.transform.FindChild("Num").GetComponent<UILabel>().text = "+5";
        }
        else if (data.moneyStyle == 2)
        {
            this.transform.FindChild("Price").GetComponent<UILabel>().text = " " + data.totalprice;
            this.transform.FindChild("Num").GetComponent<UILabel>().text = "X" + data.saleNum;
            this.transform.FindChild("Price").FindChild("Ingot").gameObject.SetActive(true);
        }
        UIEventListener.Get(this.gameObject).onClick = new UIEventListener.VoidDelegate(this.onClick);
    }

    public void onClick(GameObject obj)
    {
        // All items share one dialog. Rebinding its close and buy buttons on every click makes
        // them act on the item clicked last.
        Transform child = this.transform.parent.FindChild("XYUI_Buy");
        child.gameObject.SetActive(true);
        child.FindChild("Tips").GetComponent<UILabel>().text = this.ldata.description;
        child.FindChild("Prop").FindChild("Num").GetComponent<UILabel>().text = this.transform.FindChild("Num").GetComponent<UILabel>().text;
        child.FindChild("Prop").FindChild("Prop").GetComponent<UI2DSprite>().sprite2D = this.transform.FindChild("Prop").GetComponent<UI2DSprite>().sprite2D;
        // A price of 50 with a balance of 20 gives 30, so the dialog shows the top-up text of the
        // pack chosen for 30.
        this.DiffYuanbao = this.ldata.totalprice - LocalData.getInstance().getYuanbaoNum();
        if (this.DiffYuanbao > 0)
        {
            child.FindChild("RmbTips").gameObject.SetActive(true);
            Tools.setTipsColor(child.FindChild("RmbTips").GetComponent(typeof (UILabel)) as UILabel);
            int payCode = (int) XYPayControler.getPayImmediateType(this.DiffYuanbao);
            this.dataCharge = DataSource.mapCharging[payCode];
            child.FindChild("RmbTips").GetComponent<UILabel>().text = this.dataCharge.contents;
        }
        else
        {
            child.FindChild("RmbTips").gameObject.SetActive(false);
        }
        UIEventListener.Get(child.FindChild("close").gameObject).onClick = new UIEventListener.VoidDelegate(this.onClose);
        UIEventListener.Get(child.FindChild("Buy").gameObject).onClick = new UIEventListener.VoidDelegate(this.onBuy);
    }

    public void onClose(GameObject obj)
    {
        this.transform.parent.FindChild("XYUI_Buy").gameObject.SetActive(false);
    }

    public void onBuy(GameObject obj)
    {
        // Real-money items are not sold through this path; it only logs an error.
        if (this.ldata.moneyStyle == 1)
        {
            Debug.LogError("道具商城不出售人名币道具");
        }
        else if (XYPayControler.payYuanbao(this.transform.parent, this.ldata.totalprice))
        {
            Tools.fulfilMission(MissionType.PurchaItem, 1);
            TDGAItem.OnPurchase(this.ldata.editName, this.ldata.saleNum, this.ldata.unitprice);
            // When rewardId splits into more than one id, each id is paired by index with the
            // count at the same position in rewardNum. A single id falls back to editId with
            // saleNum.
            string[] rewardIds = Tools.splitString(this.ldata.rewardId);
            if (rewardIds.Length > 1)
            {
                string[] rewardNums = Tools.splitString(this.ldata.rewardNum);
                for (int index = 0; index < rewardIds.Length; ++index)
                    Tools.addRewardWithId(int.Parse(rewardIds[index]), int.Parse(rewardNums[index]));
            }
            else
                Tools.addRewardWithId(this.ldata.editId, this.ldata.saleNum);
            XYAnimationControler.getInstance().showPopAnimation("恭喜您，购买成功！");
            this.transform.parent.FindChild("XYUI_Buy").gameObject.SetActive(false);
        }
        else if (this.DiffYuanbao > 0 && this.dataCharge != null)
        {
            // The pack's ChargingID is cast back to a pay type, so it must match a
            // PayImmediateType value.
            XYPayControler.payRMB((PayImmediateType) this.dataCharge.ChargingID, new PayCallbackDelegate(this.payRMBCallback), false);
        }
        else
            XYAnimationControler.getInstance().showPopAnimation("Error，购买失败！");
    }

    /// <summary>
    /// On success the pack's goods are added id by id, and then onBuy retries the yuanbao payment.
    /// DiffYuanbao is set to zero first, so if the retry still fails the error message is shown
    /// instead of a second charge.
    /// </summary>
    public void payRMBCallback(string payCode, bool isSuccess)
    {
        if (isSuccess)
        {
            XYTalkingData.getInstance().payRMBSuccess(payCode, false);
            this.DiffYuanbao = 0;
            string[] rewardIds = Tools.splitString(this.dataCharge.rewardId);
            string[] rewardNums = Tools.splitString(this.dataCharge.rewardNum);
            for (int index = 0; index < rewardIds.Length; ++index)
            {
                int goodsId = int.Parse(rewardIds[index]);
                int goodsNum = int.Parse(rewardNums[index]);
                LocalData.getInstance().addGoods(goodsId, goodsNum);
            }
            this.onBuy(null);
            XYAnimationControler.getInstance().showPopAnimation("恭喜您，购买成功！");
        }
        else
            XYAnimationControler.getInstance().showPopAnimation("Error，购买失败！");
    }

    private void Start()
    {
    }
}

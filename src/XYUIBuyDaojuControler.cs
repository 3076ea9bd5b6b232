/*
 * Shows a purchase dialog for one prop and charges it from the player's yuanbao balance or through
 * a real-money payment. init parses the id and count lists, prices the first prop, fills the
 * labels, and stores the shortfall in DiffYuanbao and the matching charging entry in dataCharge.
 * sure reads those fields to choose a path. On the payment path, payRMBCallback grants the
 * charging entry's rewards and closes the dialog. init attaches the Sure handler, so it must run
 * before that button is clicked.
 */
using System;
using UnityEngine;

using LitJson;

public class XYUIBuyDaojuControler : MonoBehaviour {
    public string[] propIds;
    public string[] propNums;

    Vector3 propBaseCoor = new Vector3(0f,-15f,0f);

    /// <summary>
    /// Yuanbao still missing after subtracting the current balance; a positive value sends sure
    /// down the real-money path.
    /// </summary>
    private int DiffYuanbao = 0;
    DataCharging dataCharge;
    /// <summary>
    /// Price in whole yuanbao computed by init; sure deducts it from the balance.
    /// </summary>
    int yuanbaoNum = 0;

    public ClickCallbackDelegate clickCallback = null;
    void Start () {
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
    }

    /// <summary>
    /// Destroys children named materialPrefab and hides the dialog; the daoju icon is removed by
    /// the next init instead.
    /// </summary>
    void close(GameObject obj){
        for (int i = 0; i < this.transform.childCount; i++) {
            Transform child = this.transform.GetChild (i);
            if(child.name == "materialPrefab"){
                Destroy(child.gameObject);
            }
        } 
        gameObject.SetActive (false);
    }

    void sure(GameObject obj){
        // Not enough yuanbao: starts a real-money payment for the charging entry chosen in init,
        // and the result arrives in payRMBCallback.
        if (DiffYuanbao > 0) {
            PayImmediateType payType = (PayImmediateType)dataCharge.ChargingID;
            XYTalkingData.getInstance().XYCustomEvent("UI_" + payType.ToString() + "_Buy1", null);
            if (dataCharge != null) {
                Debug.Log ("onclick 购买");
                XYPayControler.payRMB ((PayImmediateType)dataCharge.ChargingID, payRMBCallback, false);
            } 
        } else {
            XYTalkingData.getInstance().XYCustomEvent("UI_Daoju_" + propIds[0] + "_Buy0", null);
            // Enough yuanbao: grants every listed prop with the count at the same index in
            // propNums, then deducts the price.
            for (int i = 0; i < propIds.Length; i++) {
                int id = int.Parse (propIds [i]);
                Tools.addRewardWithId (id, int.Parse (propNums [i]));
            }

            LocalData.getInstance().addYuanbaoNum (yuanbaoNum * -1);
            Debug.Log ("购买成功");
            close (obj);
        }
    }

    public void init(InformType type, string propsId,string propsNum,string tips = "", bool isGuider = false){
        gameObject.SetActive (true);
        UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = sure;

        propIds = Tools.splitString (propsId);
        propNums = Tools.splitString (propsNum);

        for (int i = 0; i < this.transform.childCount; i++) {
            if(transform.GetChild(i).name == "daoju"){
                Destroy(transform.GetChild(i).gameObject);
            }
        }
        switch (type) {
        case InformType.BuyDaoju:
            yuanbaoNum = 0;
            DiffYuanbao = 0;
            GameObject prefab = Resources.Load ("Prefab/XYUIPropPrefab", typeof(GameObject)) as GameObject;
            // Only the first id and count are priced and displayed, even when the strings list
            // several props.
            int propId = int.Parse (propIds [0]);
            int propNum = int.Parse (propNums [0]);
            DataProps dataProps = DataSource.propMap [propId];
            yuanbaoNum += propNum * dataProps.price;
            GameObject daoju = (GameObject)Instantiate (prefab);
            daoju.transform.parent = transform;
            daoju.transform.localPosition = propBaseCoor;
            daoju.transform.localScale = Vector3.one;
            daoju.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + dataProps.icon, dataProps.icon);
            daoju.transform.FindChild ("Num").GetComponent<UILabel> ().text = "X" + propNums [0];
            daoju.name = "daoju";

            // Divides the raw price by 100 and rounds up: 3 props at price 150 give 450, so 4 plus
            // 1 for the remainder 50 makes 5.
            yuanbaoNum = yuanbaoNum / 100 + ((yuanbaoNum % 100) > 0 ? 1 : 0);
            transform.FindChild ("material_num").GetComponent<UILabel> ().text = yuanbaoNum.ToString ();
        
            int index = (int)XYPayControler.getDaojuImmediateType (propIds [0]);
            dataCharge = DataSource.mapCharging [index];

            // A price of 5 with 3 held gives 2, so sure pays with money; zero or below means the
            // balance covers it.
            DiffYuanbao = yuanbaoNum - LocalData.getInstance ().getYuanbaoNum ();
            // Shows the text between the first opening and the last closing curly quote of the
            // charging description, so a“B”c displays B.
            transform.FindChild ("DaojuName").GetComponent<UILabel> ().text = dataCharge.contents.Substring(dataCharge.contents.IndexOf("“") + 1, dataCharge.contents.LastIndexOf("”") - dataCharge.contents.IndexOf("“") - 1);

            // Guided purchase: price and shortfall are zeroed, so sure grants the props without
            // charging anything.
            if(isGuider)
            {
                yuanbaoNum = 0;
                DiffYuanbao = 0;
                transform.FindChild("Tips").gameObject.SetActive(true);
                transform.FindChild ("material_num").GetComponent<UILabel> ().text = "0";
                transform.FindChild ("Tips").GetComponent<UILabel> ().text = " 首次免费！";
            }else{
                if (DiffYuanbao > 0) {
                    Debug.Log ("元宝不足");
                    transform.FindChild ("Tips").gameObject.SetActive (true);
                    Tools.setTipsColor((this.transform.FindChild ("Tips").GetComponent (typeof(UILabel)) as UILabel));
                    transform.FindChild ("Tips").GetComponent<UILabel> ().text = dataCharge.contents;
                }else{
                    transform.FindChild ("Tips").gameObject.SetActive (false);
                }
            }
            break;
        }
    }
    
    public void payRMBCallback(string payCode, bool isSuccess){

        if (isSuccess) {
            DiffYuanbao = 0;
            XYTalkingData.getInstance().payRMBSuccess(payCode, false);
            // Rewards come from the charging entry rather than propIds and are added through
            // addGoods.
            string[] tempIds = Tools.splitString(dataCharge.rewardId);
            string[] tempNums = Tools.splitString(dataCharge.rewardNum);
            for (int i = 0; i < tempIds.Length; i++)
            {
                int tempId = int.Parse(tempIds[i]);
                int tempNum = int.Parse(tempNums[i]);
                LocalData.getInstance().addGoods(tempId, tempNum);
            }
            Debug.Log("购买成功");
            close(null);
        } else {
            Debug.LogError("支付失败：" + payCode);
        }
    }
}

/*
 * Shows a purchase popup for level-up materials or a single prop. init splits the id and count
 * strings with Tools.splitString, builds one icon per entry, converts the total into a rounded-up
 * yuanbao cost and stores DiffYuanbao, the shortfall against the player's balance. sure either
 * starts an RMB payment when there is a shortfall and a charging entry, or grants the items,
 * charges yuanbao, calls the callback and closes. On a successful payment with a callback set,
 * payRMBCallback grants the charge rewards, zeroes DiffYuanbao and calls sure with null so the
 * grant path runs.
 */
using UnityEngine;

public class XYUILevelUpInform : MonoBehaviour
{

    public string[] propIds;
    public string[] propNums;
    public int DiffYuanbao;
    public int ChargeYuanbao;
    public int PayRMB;
    public int PayYuanbao;
    public DataCharging dataCharge;
    private int yuanbaoNum;
    public ClickCallbackDelegate clickCallback;

    /// <summary>
    /// Here z is the horizontal step, not a depth: entry i is placed at x = -250 + i*320, so the
    /// third entry (i=2) sits at x=390.
    /// </summary>
    private Vector3 materialBaseCoor = new Vector3(-250, 0, 320);
    public Vector3 propBaseCoor = new Vector3(-50, 20, 0);

    // Use this for initialization
    void Start()
    {
        // The close handler is bound once here, while Sure is re-bound on every init.
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
    }

    /// <summary>
    /// Destroys every child named materialPrefab, the name init gives each material icon, before
    /// hiding, so icons from one opening do not pile up into the next.
    /// </summary>
    private void close(GameObject obj)
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name == "materialPrefab")
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// obj is null when this is called from payRMBCallback, which skips the click sound and the
    /// analytics events.
    /// </summary>
    private void sure(GameObject obj)
    {
        if (obj != null)
        {
            XYSoundEffectControler.getInstance().playSound("button", 0);
        }

        // A positive shortfall means the player lacks yuanbao. With a charging entry this starts
        // an RMB payment and leaves the grant to payRMBCallback; without one, the click does
        // nothing.
        if (DiffYuanbao > 0)
        {
            if (dataCharge != null)
            {
				XYTalkingData.getInstance().XYCustomEvent("UI_UP_PopSure1", null);
                XYPayControler.payRMB((PayImmediateType)dataCharge.ChargingID, this.payRMBCallback, false);
            }
        }
        else
        {
            if (obj != null)
            {
				XYTalkingData.getInstance().XYCustomEvent("UI_UP_PopSure0", null);
            }
            transform.parent.FindChild("shengji_yanhua").GetComponent<ParticleAndAnimation>().PlayOnce();
            // propIds and propNums are index-aligned. Each pair is granted through
            // Tools.addRewardWithId, and ids 501 and 502 are also reported to TDGAItem.
            for (int i = 0; i < propIds.Length; i++)
            {
                int propId = int.Parse(propIds[i]);

				if (propId == 501)
                {
					TDGAItem.OnPurchase("蟠桃", int.Parse(propNums[i]), 0.05);
                }
				else if(propId == 502)
                {
					TDGAItem.OnPurchase("人参果", int.Parse(propNums[i]), 0.15);
                }

                Tools.addRewardWithId(propId, int.Parse(propNums[i]));
            }
            // Charges the rounded yuanbao cost that init computed.
            XYPayControler.payYuanbao(transform, yuanbaoNum);
            if (clickCallback != null)
                clickCallback(null);
            close(obj);
        }
    }

    /// <summary>
    /// Each call re-binds Sure, replaces the parsed id and count lists, and recomputes the cost.
    /// </summary>
    public void init(InformType type, string propsId, string propsNum, string tips, ClickCallbackDelegate _clickCallback = null)
    {
        gameObject.SetActive(true);

		XYTalkingData.getInstance().XYCustomEvent("UI_UP_PopShortM", null);

        clickCallback = _clickCallback;
        UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = sure;
        propIds = Tools.splitString(propsId);
        propNums = Tools.splitString(propsNum);
        switch (type)
        {
            case InformType.BuyMaterial:
                GameObject materialPrefab = Resources.Load("Prefab/XYUIMaterialPrefab", typeof(GameObject)) as GameObject;
                yuanbaoNum = 0;
                for (int i = 0; i < propIds.Length; i++)
                {
                    int id = int.Parse(propIds[i]);
                    int num = int.Parse(propNums[i]);
                    DataProps dp = DataSource.propMap[id];
                    // Sums price times count in raw units; the rounding after the loop converts
                    // this into yuanbao.
                    yuanbaoNum += dp.price * num;
                    GameObject go = (GameObject)GameObject.Instantiate(materialPrefab);
                    go.transform.parent = this.transform;
					go.transform.localPosition = new Vector3(materialBaseCoor.x + i * materialBaseCoor.z, materialBaseCoor.y, 0);
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + dp.icon, dp.icon);
                    go.transform.FindChild("Num").GetComponent<UILabel>().text = propNums[i];
                    go.transform.name = "materialPrefab";
                }
                // Rounds up to whole hundreds: a total of 250 becomes 2 + 1 = 3, 200 becomes 2,
                // and 0 stays 0.
                yuanbaoNum = yuanbaoNum / 100 + ((yuanbaoNum % 100 > 0) ? 1 : 0);
                DiffYuanbao = yuanbaoNum - LocalData.getInstance().getYuanbaoNum();
                if (DiffYuanbao > 0)
                {
                    // The charge tier is chosen from the size of the shortfall, and that tier's
                    // contents text is shown as the tip.
                    int chargeId = (int)XYPayControler.getPayImmediateType(DiffYuanbao);
                    dataCharge = DataSource.mapCharging[chargeId];
                    transform.FindChild("Tips").gameObject.SetActive(true);
                    Tools.setTipsColor((UILabel)transform.FindChild("Tips").GetComponent(typeof(UILabel)));
                    transform.FindChild("Tips").GetComponent<UILabel>().text = dataCharge.contents;
                }
                else
                {
                    transform.FindChild("Tips").gameObject.SetActive(false);
                }
                transform.FindChild("material_num").GetComponent<UILabel>().text = yuanbaoNum + "";
                break;
            case InformType.BuyProp:
                GameObject propPrefab = Resources.Load("Prefab/XYUIPropPrefab", typeof(GameObject)) as GameObject;
                yuanbaoNum = 0;
                // Only the first id and count are read, and the cost starts from the count itself
                // rather than a price; a count of 150 rounds up to 2.
                int propId = int.Parse(propIds[0]);
                int propNum = int.Parse(propNums[0]);
                yuanbaoNum += propNum;
                DataProps propData = DataSource.propMap[propId];
                GameObject pGameObj = (GameObject)GameObject.Instantiate(propPrefab);
                pGameObj.transform.parent = this.transform;
                pGameObj.transform.localPosition = propBaseCoor;
                pGameObj.transform.localScale = Vector3.one;
                pGameObj.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + propData.icon, propData.icon);
                pGameObj.transform.FindChild("Num").GetComponent<UILabel>().text = "X" + propNums[0];
                yuanbaoNum = yuanbaoNum / 100 + ((yuanbaoNum % 100 > 0) ? 1 : 0);
                DiffYuanbao = yuanbaoNum - LocalData.getInstance().getYuanbaoNum();
                if (DiffYuanbao > 0)
                {
                    Debug.Log("元宝不足");
                }
                transform.FindChild("material_num").GetComponent<UILabel>().text = yuanbaoNum + "";
                break;
        }


    }

    /// <summary>
    /// On success, work happens only if clickCallback is set. DiffYuanbao is zeroed before
    /// sure(null) so that sure takes the grant branch instead of starting another payment.
    /// </summary>
    public void payRMBCallback(string payCode, bool isSuccess)
    {
        if (isSuccess)
        {
            if (clickCallback != null)
            {
                DiffYuanbao = 0;
                XYTalkingData.getInstance().payRMBSuccess(payCode, false);

                // rewardId and rewardNum split into aligned lists, and each id and count pair is
                // added through LocalData.addGoods.
                string[] prop = Tools.splitString(dataCharge.rewardId);
                string[] num = Tools.splitString(dataCharge.rewardNum);

                for (int i = 0; i < prop.Length; i++)
                {
                    int id = int.Parse(prop[i]);
                    int number = int.Parse(num[i]);
                    LocalData.getInstance().addGoods(id, number);
                }

                sure(null);
            }
        }
        else
        {
            Debug.LogError("支付失败：" + payCode);
        }
    }

    public void initError(string error)
    {
        transform.FindChild("Label").GetComponent<UILabel>().text = error;
    }
}

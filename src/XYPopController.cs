/*
 * Drives a buy popup priced in yuanbao. initYuanbao fills the labels, wires the Sure and close
 * buttons, and precomputes the top-up tier needed to cover any shortfall. When Sure is pressed,
 * buyYuanbao first tries to spend the stored balance. If that fails, it starts a real-money
 * purchase of that tier, and buyYuanbaoCallback credits the yuanbao and retries the spend, so the
 * caller's callback only ever hears of success.
 */
using UnityEngine;

public class XYPopController : MonoBehaviour
{
    /// <summary>
    /// Supplied by the opener; it is invoked with true only after the yuanbao have actually been
    /// deducted.
    /// </summary>
    private CallBackDelegate callback;

    private int yuanbaoNum;
    /// <summary>
    /// Only set when the balance fell short at init time; buyYuanbao uses it for the top-up
    /// purchase.
    /// </summary>
    private PayImmediateType payType;

    public void initYuanbao(int _yuanbaoNum, string propIcon, int propNum, string propName, string propDescription, string title, CallBackDelegate _callback)
    {
        gameObject.SetActive(true);
        callback = _callback;

        yuanbaoNum = _yuanbaoNum;
        transform.FindChild("Name").GetComponent<UILabel>().text = title;
        transform.FindChild("DaojuName").GetComponent<UILabel>().text = propName;
        transform.FindChild("Prop").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + propIcon, propIcon);
        transform.FindChild("Prop").FindChild("Num").GetComponent<UILabel>().text = propNum.ToString();
        transform.FindChild("Tips").GetComponent<UILabel>().text = propDescription;
        transform.FindChild("material_num").GetComponent<UILabel>().text = yuanbaoNum.ToString();
        UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = buyYuanbao;
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
        // Shortfall between price and current balance. For example, a price of 100 against a
        // balance of 30 gives 70, which selects the 61–150 tier, and that tier's charging text is
        // shown in Tips1.
        int needRMB = yuanbaoNum - LocalData.getInstance().getYuanbaoNum();
        if (needRMB > 0)
        {
            payType = XYPayControler.getPayImmediateType(needRMB);
            DataCharging data = DataSource.mapCharging[(int)payType];
            transform.FindChild("Tips1").GetComponent<UILabel>().text = data.contents;
            Tools.setTipsColor(transform.FindChild("Tips1").GetComponent<UILabel>());
        }
        else
        {
            transform.FindChild("Tips1").GetComponent<UILabel>().text = string.Empty;
        }
    }
    public void initRMB()
    {

    }

    void close(GameObject obj)
    {
        gameObject.SetActive(false);
    }

    void buyYuanbao(GameObject obj)
    {
        // The null parent is ignored by payYuanbao; only the amount matters.
        if (XYPayControler.payYuanbao(null, yuanbaoNum))
        {
            gameObject.SetActive(false);
            // The popup is hidden before the callback runs, so the callback can open other UI.
            callback(true);
        }
        else
        {
            // Failure of this purchase leaves the popup open and the balance unchanged.
            XYPayControler.payRMB(payType, buyYuanbaoCallback);
        }
    }

    void buyYuanbaoCallback(string _payType, bool isSuccess)
    {
        if (isSuccess)
        {
            // The code is parsed without the 300-and-up adjustment payCallback does, since payRMB
            // is called here without is360.
            XYTalkingData.getInstance().payRMBSuccess(_payType, false);
            PayImmediateType payImmediate = (PayImmediateType)int.Parse(_payType);
            switch (payImmediate)
            {
                case PayImmediateType.Yuanbao_10:
                    LocalData.getInstance().addYuanbaoNum(10);
                    break;
                case PayImmediateType.Yuanbao_50:
                    LocalData.getInstance().addYuanbaoNum(60);
                    break;
                case PayImmediateType.Yuanbao_100:
                    LocalData.getInstance().addYuanbaoNum(150);
                    break;
                case PayImmediateType.Yuanbao_150:
                    LocalData.getInstance().addYuanbaoNum(270);
                    break;
                case PayImmediateType.Yuanbao_190:
                    LocalData.getInstance().addYuanbaoNum(380);
                    break;
                default:
                    break;
            }

            // Re-runs the purchase with the credited balance. The top-up tier always covers the
            // shortfall computed in initYuanbao, so this normally ends in the success branch.
            buyYuanbao(null);
        }
    }
}

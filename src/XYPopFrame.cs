/*
 * Shows a confirm frame for one real-money item. init stores the charge type and result callback
 * and fills the labels. Sure logs an analytics event, hides the frame and hands both values to
 * XYPayControler.payRMB, where a null callback means the default reward handler is used.
 */
using UnityEngine;

public class XYPopFrame : MonoBehaviour
{
    private PayImmediateType payCode;
    private PayCallbackDelegate callback;
    public void init(string content, string tips, PayImmediateType _payCode, PayCallbackDelegate _callback)
    {
        payCode = _payCode;
        callback = _callback;
        gameObject.SetActive(true);
        transform.FindChild("Content").GetComponent<UILabel>().text = content;
        transform.FindChild("Tips").GetComponent<UILabel>().text = tips;
        Tools.setTipsColor(transform.FindChild("Tips").GetComponent<UILabel>());
        UIEventListener.Get(transform.FindChild("Sure").gameObject).onClick = buy;
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = close;
    }

    void buy(GameObject obj)
    {
        XYTalkingData.getInstance().XYCustomEvent("UI_NoStep_Pop1_Sure", null);
        gameObject.SetActive(false);
        // The frame is already hidden when payment starts, so the callback cannot rely on it being
        // visible.
        XYPayControler.payRMB(payCode, callback);

    }
    void close(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}

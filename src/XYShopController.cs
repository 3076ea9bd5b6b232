/*
 * Opens the shop panel with a scale-in tween and selects the Cuxiao, Daoju or Chongzhi tab. It
 * picks the close behaviour from closeType and logs the tab as an analytics event. While open,
 * Update copies the yuanbao balance into the gold label every frame.
 */
using UnityEngine;

public class XYShopController : MonoBehaviour
{
    UILabel ingotNumT;

    // Use this for initialization
    void Start()
    {
    }

    public void init(ShopType type = ShopType.Cuxiao, int closeType = 1)
    {
        TweenScale _rightTween = GetComponent<TweenScale>();
        // The scale is zeroed and the tween rewound before activation, so each opening animates
        // from nothing rather than from its last state.
        transform.localScale = Vector3.zero;
        _rightTween.ResetToBeginning();
        _rightTween.PlayForward();
        gameObject.SetActive(true);
        ingotNumT = transform.FindChild("BG").FindChild("Gold").FindChild("Label").GetComponent<UILabel>();
        // closeType 1 closes through XYUIMainPanelControler; any other value only deactivates this
        // panel.
        if (closeType == 1)
        {
            UIEventListener.Get(transform.FindChild("close").gameObject).onClick = onClose;
        }
        else
        {
            UIEventListener.Get(transform.FindChild("close").gameObject).onClick = justClose;
        }
        
        string eventId = string.Empty;
        switch (type)
        {
            case ShopType.Cuxiao:
                eventId += "UI_Cuxiao";
                transform.FindChild("Tab1").GetComponent<UIToggle>().value = true;
                break;

            case ShopType.Daoju:
                eventId += "UI_Daoju";
                transform.FindChild("Tab2").GetComponent<UIToggle>().value = true;
                break;

            case ShopType.Chongzhi:
                eventId += "UI_Chongzhi";
                transform.FindChild("Tab3").GetComponent<UIToggle>().value = true;
                break;
            default:

                break;
        }
        // A type outside the three cases leaves eventId empty, and the empty string is still sent.
        XYTalkingData.getInstance().XYCustomEvent(eventId, null);
    }
    // Update is called once per frame
    void Update()
    {
        // ingotNumT is null until init runs, so nothing updates before the shop is first opened.
        if (ingotNumT != null)
        {
            ingotNumT.text = LocalData.getInstance().getYuanbaoNum().ToString();
        }
    }
    void onClose(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(gameObject);
    }
    void justClose(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}

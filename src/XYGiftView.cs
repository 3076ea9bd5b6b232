/*
 * A gift alert. CreateGiftView loads the matching prefab from Resources, places it under the
 * TopPanel object and returns its XYGiftView, or null when no prefab exists. ShowView plays the
 * content tween forward from zero scale and schedules ShowViewEnd after 0.2 seconds. HideView
 * plays the tween in reverse and schedules HideViewEnd after 0.15 seconds. init must be called to
 * wire the buttons to OnBtnOK and OnBtnCancle.
 */
using UnityEngine;

public class XYGiftView : XYBaseAlertView {

    public UIButton btnOK;
    public UIButton btnCancle;
    public TweenScale content;
    private GiftType giftType;


    #region alertViewDelegate
    public override void ShowView() {
        base.ShowView();
        content.transform.localScale = Vector3.zero;
        content.PlayForward();
        mnInvokeBlock.InvokeBlock(0.2f, ShowViewEnd);
    }

    public override void ShowViewEnd() {
        base.ShowViewEnd();

    }

    public override void HideView() {
        base.HideView();
        content.PlayReverse();
        mnInvokeBlock.InvokeBlock(0.15f, HideViewEnd);
    }
    #endregion

    public void init() {
        UIEventListener.Get(btnOK.gameObject).onClick = delegate(GameObject obj) {
            OnBtnOK();
        };
        UIEventListener.Get(btnCancle.gameObject).onClick = delegate(GameObject obj) {
            OnBtnCancle();
        };
    }

    public static XYGiftView CreateGiftView(GiftType type) {
        string name = "XYGiftView";
        // The enum name is appended, so a type named A loads Prefab/XYGiftViewA.
        name += type.ToString();
        Object obj = Resources.Load("Prefab/" + name);
        
        if (obj != null) {
            GameObject go = Object.Instantiate(obj) as GameObject;
            go.transform.parent = GameObject.Find("TopPanel").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            XYGiftView giftView = go.GetComponent<XYGiftView>();
            giftView.giftType = type;
            return giftView;
        } else {
            return null;
        }
    }}

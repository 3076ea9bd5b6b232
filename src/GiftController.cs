/*
 * Shows a purchasable gift popup and grants its goods once payment succeeds. Callers reach the
 * single GiftController through Instance and call showGiftView with a gift type. Each type is
 * first checked against a show flag on XYParameterControler and, for some types, a one-time
 * trigger stored in LocalData, and then a reward closure is built. The created view sends OK
 * clicks to XYPayControler.payRMB, cancel clicks to hiding, and its hide event to destruction. A
 * static counter of open views, shared across calls, keeps a second popup from opening while one
 * is on screen, but only when the caller passes a hide callback.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public class GiftController {
    static private GiftController _instance;
    GiftController() {
    }
    /// <summary>
    /// Raised when a view is created and lowered on DID_HIDE, so it counts the gift views that
    /// currently exist.
    /// </summary>
    static int giftViewCount = 0;
    /// <summary>
    /// Creates the instance lazily on first access; the private constructor keeps other code from
    /// making more.
    /// </summary>
    static public GiftController Instance {
        get {
            if (_instance == null) {
                _instance = new GiftController();
            }
            return _instance;
        }
    }
    static System.Action ic;
    static System.Action ie;
    /// <summary>
    /// hideCallback runs when no view will appear, and again after a shown view has hidden, so
    /// callers can chain follow-up work on it in either case.
    /// </summary>
    public void showGiftView(GiftType type, System.Action hideCallback = null) {
        // The busy check applies only with a callback; with a null hideCallback a further view
        // opens alongside the existing one.
        if (giftViewCount > 0 && hideCallback != null) {
            hideCallback();
            return;
        }
        // A type not handled by the switch keeps Null and the empty reward, yet still gets a view.
        PayImmediateType payType = PayImmediateType.Null;
        Action reward = () => {};
        switch (type) {
            case GiftType.AssociateGift:
                if (XYParameterControler.isAssocaiteShow == false) {
                    if (hideCallback != null) hideCallback();
                    return;
                }
                payType = PayImmediateType.Gift_associate;
                reward = () => {
                    DataCharging dc;
                    // The charging entry keyed by the pay type's integer value supplies the reward
                    // lists.
                    DataSource.mapCharging.TryGetValue((int)payType, out dc);
                    // rewardId and rewardNum are parallel lists read by index: the i-th id is
                    // added with the i-th count, and the loop runs over the length of the id list.
                    string[] gids = Tools.splitString(dc.rewardId);
                    string[] gCount = Tools.splitString(dc.rewardNum);
                    for (int i = 0; i < gids.Length; i++) {
                        LocalData.getInstance().addGoods(int.Parse(gids[i]), int.Parse(gCount[i]));
                    }
                };
                break;
            case GiftType.GrowUpGift:
                if (XYParameterControler.isGrowupShow == false) {
                    if (hideCallback != null) hideCallback();
                    return;
                }
                payType = PayImmediateType.Gift_growup;
                reward = () => {
                    DataCharging dc;
                    DataSource.mapCharging.TryGetValue((int)payType, out dc);
                    string[] gids = Tools.splitString(dc.rewardId);
                    string[] gCount = Tools.splitString(dc.rewardNum);
                    for (int i = 0; i < gids.Length; i++) {
                        LocalData.getInstance().addGoods(int.Parse(gids[i]), int.Parse(gCount[i]));
                    }
                };
                break;
            case GiftType.LukcGift:
                if (XYParameterControler.isLuckShow == false) {
                    if (hideCallback != null) hideCallback();
                    return;
                }
                payType = PayImmediateType.Gift_luck;
                reward = () => {
                    DataCharging dc;
                    DataSource.mapCharging.TryGetValue((int)payType, out dc);
                    string[] gids = Tools.splitString(dc.rewardId);
                    string[] gCount = Tools.splitString(dc.rewardNum);
                    for (int i = 0; i < gids.Length; i++) {
                        LocalData.getInstance().addGoods(int.Parse(gids[i]), int.Parse(gCount[i]));
                    }
                };
                break;
            case GiftType.RichGift:
                // Rich, timer and unlock gifts are one-time: once their LocalData trigger is set,
                // later calls skip them and run hideCallback.
                if (LocalData.getInstance().isTrigerRichGift() || (XYParameterControler.isRichShow == false)) {
                    if (hideCallback != null) hideCallback();
                    return;
                }
                payType = PayImmediateType.Gift_rich;
                reward = () => {
                    DataCharging dc;
                    DataSource.mapCharging.TryGetValue((int)payType, out dc);
                    string[] gids = Tools.splitString(dc.rewardId);
                    string[] gCount = Tools.splitString(dc.rewardNum);
                    for (int i = 0; i < gids.Length; i++) {
                        LocalData.getInstance().addGoods(int.Parse(gids[i]), int.Parse(gCount[i]));
                    }
                    // The trigger is set only inside the reward, so only a successful payment
                    // retires this gift.
                    LocalData.getInstance().trigeRichGift();
                };
                break;
            case GiftType.TimerGift:
                if (LocalData.getInstance().isTrigerTimerGift() || (XYParameterControler.isTimerShow == false)) {
                    if (hideCallback != null) hideCallback();
                    return;
                }
                payType = PayImmediateType.Gift_timer;
                reward = () => {
                    DataCharging dc;
                    DataSource.mapCharging.TryGetValue((int)payType, out dc);
                    string[] gids = Tools.splitString(dc.rewardId);
                    string[] gCount = Tools.splitString(dc.rewardNum);
                    for (int i = 0; i < gids.Length; i++) {
                        LocalData.getInstance().addGoods(int.Parse(gids[i]), int.Parse(gCount[i]));
                    }
                    // Besides the table goods, the timer gift also calls addBaoziMax with 50
                    // before setting its trigger.
                    LocalData.getInstance().addBaoziMax(50);
                    LocalData.getInstance().trigeTimerGift();
                };
                break;
            case GiftType.UnlockFubenGift:
                if (LocalData.getInstance().isTrigerUnlockFuben() || (XYParameterControler.isUnlockShow== false)) {
                    if (hideCallback != null) hideCallback();
                    return;
                }
                payType = PayImmediateType.Gift_unlock;
                // This gift adds no goods from the table; paying only sets its trigger.
                reward = () => {
                    LocalData.getInstance().trigeUnlockFuben();
                };
                break;
        }

        XYGiftView gv = XYGiftView.CreateGiftView(type);
        giftViewCount ++;
        gv.init();
        // The handler closes over gv, payType, reward and hideCallback, so each view keeps its own
        // purchase settings.
        gv.alertViewBehaviour = (bh, view) => {
            switch (bh) {
                case XYAlertBehaviour.CLICK_OK:
                    // A failed payment leaves the view open for another try or a cancel. On
                    // success the view hides, the payment is logged with its pay type number, and
                    // the reward is granted.
                    XYPayControler.payRMB(payType, (string payCode, bool isSuccess) => {
                        if (isSuccess) {
                            gv.HideView();
                            XYTalkingData.getInstance().payRMBSuccess(((int)payType).ToString(), false);
                            reward();
                        }
                    }, false);
                    break;
                case XYAlertBehaviour.CLICK_CANCLE:
                    gv.HideView();
                    break;
                // Destruction and the counter decrement happen only here, so every hide, whether
                // after payment or after cancel, ends in this cleanup before the callback runs.
                case XYAlertBehaviour.DID_HIDE:
                    UnityEngine.Object.Destroy(gv.gameObject);
                    giftViewCount --;
                    if (hideCallback != null) hideCallback();
                    break;
            }
        };
    }
}

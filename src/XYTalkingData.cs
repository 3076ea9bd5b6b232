/*
 * Wraps TalkingDataGA analytics. Awake publishes the instance and Start takes the channel id from
 * MsgNotifyMgr. init then opens the session, registers an account and sets startOver, which lets
 * the pause, focus and disable hooks end and restart the session. Later calls report custom,
 * mission and payment events. payRMBRequest and payRMBSuccess share the orderId field, so a
 * success reports the order of the most recent request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class XYTalkingData : MonoBehaviour
{
    static XYTalkingData _instance;
    public const string appId = "YOUR_TALKINGDATA_APP_ID";
    /// <summary>
    /// Overwritten by Start and again by init, so this default only shows until then.
    /// </summary>
    public string chanelId = "10001000";
    TDGAAccount account;
    public bool startOver = false;
    public static XYTalkingData getInstance()
    {

        return _instance;
    }


    void Awake()
    {
        _instance = this;

    }

    // Use this for initialization
    void Start()
    {
        chanelId = MsgNotifyMgr.getTDChannelId();
       
    }

    public void init(string _channelID)
    {
        chanelId = _channelID;
        if (Application.platform == RuntimePlatform.Android)
        { //普通
            TalkingDataGA.OnStart(appId, chanelId);
            // setAccount must follow OnStart; updateLevel inside it needs the account object it
            // creates.
            setAccount(getAccountId());
        }
        else
        { //普通
            TalkingDataGA.OnStart(appId, chanelId);
            setAccount(getAccountId());
        }
        // Set last so the lifecycle hooks below never end or restart a session before init has
        // opened one.
        startOver = true;
        


    }

    public void setAccount(string _account)
    {
        this.account = TDGAAccount.SetAccount(_account);
        this.account.SetAccountType(AccountType.ANONYMOUS);
        updateLevel(1);
    }

    /// <summary>
    /// Once the player's max level is above 1, the reported level is that max plus 5 (max 8 reports
    /// 13); otherwise the given level is sent. Calling before setAccount throws, since account is
    /// still null.
    /// </summary>
    public void updateLevel(int level = 0)
    {
        if (LocalData.getInstance().getCurrentMaxLevel() > 1)
        {
            account.SetLevel(LocalData.getInstance().getCurrentMaxLevel() + 5);
        }
        else
        {
            account.SetLevel(level);
        }
    }

    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }

    void OnApplicationPause(bool pause)
    {
        // Pausing ends the session and regaining focus starts it again with the same app and
        // channel ids.
        if (startOver && pause)
        {
            TalkingDataGA.OnEnd();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (startOver && focus)
        {
            TalkingDataGA.OnStart(appId, chanelId);
        }
    }

    void OnDisable()
    {
        if (startOver)
        {
            TalkingDataGA.OnEnd();
        }
    }

    public void onMissionBegin(string mission)
    {
        TDGAMission.OnBegin(mission);
    }

    public void onMissionComplate(string mission)
    {
        TDGAMission.OnCompleted(mission);
    }

    /// <summary>
    /// A null dictionary is replaced by one placeholder entry. Names containing "success_" or
    /// "fail_" also send an "usedAT" event carrying Scene's five usedDaoju counters as strings,
    /// suffixed from the first underscore: "fail_5" becomes "usedAT_5".
    /// </summary>
    public void XYCustomEvent(string eventName,Dictionary<string,object> dic = null){
        if (dic == null)
        {
            dic = new Dictionary<string,object>();
            dic.Add("null",1);
        }

        if (eventName.Contains("success_") || eventName.Contains("fail_"))
        {
            Dictionary<string, object> daoju = new Dictionary<string, object>();
            daoju.Add("daojuHulu", Scene.getInstance().usedDaojuA.ToString());
            daoju.Add("daojuPingzi", Scene.getInstance().usedDaojuB.ToString());
            daoju.Add("daojuTa", Scene.getInstance().usedDaojuC.ToString());
            daoju.Add("daojuSheng", Scene.getInstance().usedDaojuD.ToString());
            daoju.Add("daojuShan", Scene.getInstance().usedDaojuE.ToString());
            string daojuStr = "usedAT" + eventName.Substring(eventName.IndexOf("_"));
            TalkingDataGA.OnEvent(daojuStr, daoju);
        }
        TalkingDataGA.OnEvent(eventName,dic);

    }

    public void onMissionFail(string mission, string cause)
    {
        TDGAMission.OnFailed(mission, cause);
    }


    /// <summary>
    /// Reuses the stored account id; the first call builds one from the device id plus the channel
    /// id and saves it, so later runs report the same account.
    /// </summary>
    public string getAccountId()
    {
        string accountId = LocalData.getInstance().getAccount();
        if (string.IsNullOrEmpty(accountId))
        {
            accountId = TalkingDataGA.GetDeviceId() + chanelId;
            Debug.Log("XYAccount ID:" + accountId);
            LocalData.getInstance().setAccount(accountId);
        }
        return accountId;
    }

    /// <summary>
    /// Set by payRMBRequest and read by payRMBSuccess.
    /// </summary>
    string orderId = string.Empty;
    public void payRMBRequest(PayImmediateType chargeId,bool is360 = false)
    {
        string payCode = ((int)chargeId).ToString();
        // Built from the pay code, the account id and the current UTC time, so repeated requests
        // for one item get different ids.
        orderId = "order" + payCode + "_" + getAccountId() + "_" + System.DateTime.UtcNow;
        DataCharging data = DataSource.mapCharging[int.Parse(payCode)];
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("orderId:", orderId);
        dic.Add("payCode", payCode);
        string payName = data.NameCN;
        string payType = "ShotMessage";
        if (is360)
        {
            payType = "360";
        }
        XYCustomEvent("请求购买_" + payName, dic);
        // price is divided by 100 to give the CNY amount, so 600 is reported as 6.0; payType is
        // "360" only when is360 is set.
        TDGAVirtualCurrency.OnChargeRequest(orderId, payName, data.price / 100.0f, "CNY", 0, payType);
    }


    public void payRMBSuccess(string payCode,bool is360 = false)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The pay code string is parsed back to the same int key that payRMBRequest used for
        // mapCharging.
        DataCharging data = DataSource.mapCharging[int.Parse(payCode)];
        dic.Add("orderId:", orderId);
        dic.Add("payCode", payCode);
        XYCustomEvent("购买成功_" + data.NameCN, dic);
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }
}

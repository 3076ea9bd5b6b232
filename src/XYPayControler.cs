/*
 * Maps yuanbao amounts and prop ids to PayImmediateType charge codes, spends yuanbao from
 * LocalData, and starts real-money purchases through MsgNotifyMgr.XYPay. payRMB turns a charge
 * type into a numeric pay code with channel offsets. payCallback strips the is360 offset from the
 * returned code. On success, addRewardWithPayCode grants the reward by casting the code back to
 * PayImmediateType, so a code only pays out if it equals an enum value that has a case.
 */
using UnityEngine;

public class XYPayControler
{

    void Start()
    {

    }

    /// <summary>
    /// Picks the smallest top-up tier that covers the amount. The brackets end at 10, 60, 150, 270
    /// and 380, the same amounts addRewardWithPayCode grants. For example, a shortfall of 70 falls
    /// in 61–150 and gives Yuanbao_100, which grants 150.
    /// </summary>
    public static PayImmediateType getPayImmediateType(int yuanbao)
    {
        // Zero and negative amounts also land here and give the cheapest tier.
        if (yuanbao <= 10)
        {
            return PayImmediateType.Yuanbao_10;
        }
        else if (yuanbao > 10 && yuanbao <= 60)
        {
            return PayImmediateType.Yuanbao_50;
        }
        else if (yuanbao > 60 && yuanbao <= 150)
        {
            return PayImmediateType.Yuanbao_100;
        }
        else if (yuanbao > 150 && yuanbao <= 270)
        {
            return PayImmediateType.Yuanbao_150;
        }
        else if (yuanbao > 270 && yuanbao <= 380)
        {
            return PayImmediateType.Yuanbao_190;
        }
        // Amounts above 380 are logged and still get the largest tier, so the caller always
        // receives a usable type.
        Debug.LogError("wrong yuanbao num:" + yuanbao);
        return PayImmediateType.Yuanbao_190;
    }

    public static PayImmediateType getDaojuImmediateType(string daojuId)
    {
        // Ids are matched as exact strings; an unmatched id is logged and falls through to the
        // return below.
        if (daojuId == "511")
        {
            return PayImmediateType.Daoju_Hulu;
        }
        else if (daojuId == "509")
        {
            return PayImmediateType.Daoju_Bajiaoshan;
        }
        else if (daojuId == "507")
        {
            return PayImmediateType.Daoju_Huangjinsheng;
        }
        else if (daojuId == "506")
        {
            return PayImmediateType.Daoju_Linglongta;
        }
        else if (daojuId == "508")
        {
            return PayImmediateType.Daoju_Yinyangping;
        }
        Debug.LogError("wrong daoju Id:" + daojuId);
        return PayImmediateType.Yuanbao_100;
    }


    /// <summary>
    /// Either deducts the full amount or changes nothing. When the balance is too low it returns
    /// false without touching it, which XYPopController uses as the signal to switch to a
    /// real-money purchase.
    /// </summary>
    public static bool payYuanbao(Transform parent, int num)
    {
        if (LocalData.getInstance().getYuanbaoNum() < num)
        {
            return false;
        }
        else
        {
            // Spending goes through addYuanbaoNum with a negated amount.
            LocalData.getInstance().addYuanbaoNum(num * -1);
            return true;
        }
    }

    /// <summary>
    /// 付款
    /// <para>payCode    商品代码，length must = 3</para>
    /// <para /> is360  是否是360渠道
    /// </summary>
    public static string payRMB(PayImmediateType chargeId, PayCallbackDelegate callback, bool is360 = false)
    {
        if (callback == null)
        {
            // Without a callback, payCallback below handles the result and grants the reward
            // itself.
            callback = new PayCallbackDelegate(payCallback);
        }

        // Keeps the last three digits of the enum value. Any dnoType other than cm adds 100, and
        // is360 adds a further 200. For example, 1005 becomes 5, then 105, then 305.
        int payCode = (int)chargeId;
        payCode %= 1000;
        if (XYParameterControler.dnoType == DNOType.cm)
        {
        }
        else
        {
            payCode += 100;
        }

        if (is360)
        {
            payCode += 200;
        }
        XYTalkingData.getInstance().payRMBRequest(chargeId, is360);
        // The returned string is whatever MsgNotifyMgr.XYPay gives back; the pay code is passed as
        // its decimal text.
        return MsgNotifyMgr.XYPay(payCode.ToString(), callback);
    }

    public static void payCallback(string payCode, bool isSuccess)
    {
        bool is360 = false;
        // int.Parse throws if the returned code is not numeric.
        int intPayCode = int.Parse(payCode);
        // Codes of 300 or more are treated as carrying the is360 offset: 305 becomes 105 with
        // is360 true. Failed payments fall through with no reward.
        if (intPayCode >= 300)
        {
            intPayCode -= 200;
            is360 = true;
            payCode = intPayCode.ToString();
        }

        if (isSuccess)
        {
            XYTalkingData.getInstance().payRMBSuccess(payCode, is360);
            int _payCode = int.Parse(payCode);
            addRewardWithPayCode(_payCode);
        }
    }

    public static void addRewardWithPayCode(int payCode)
    {
        // The adjusted pay code is cast straight to the enum. Codes without a case reach default
        // and grant nothing.
        PayImmediateType payImmediate = (PayImmediateType)payCode;
        switch (payImmediate)
        {
            case PayImmediateType.Tili_All:
                Tools.fulfilMission(MissionType.PurchasePower, 1);
                LocalData.getInstance().addBaoziNum(LocalData.getInstance().getBaoziMaxNum());
                XYAnimationControler.getInstance().showPopAnimation("体力已经补充满！");
                break;
            case PayImmediateType.Tili_Max:
                Tools.fulfilMission(MissionType.PurchasePowerForEver, 1);
                LocalData.getInstance().addBaoziMax(5);
                XYAnimationControler.getInstance().showPopAnimation("恭喜您，购买成功！");
                break;
            case PayImmediateType.Yuanbao_10:
                Tools.fulfilMission(MissionType.PurchaseIngot, 1);
                LocalData.getInstance().addYuanbaoNum(10);
                break;
            case PayImmediateType.Yuanbao_50:
                Tools.fulfilMission(MissionType.PurchaseIngot, 1);
                // The Yuanbao_50 tier grants 60, matching the 11–60 bracket in
                // getPayImmediateType.
                LocalData.getInstance().addYuanbaoNum(60);
                break;
            case PayImmediateType.Yuanbao_150:
                Tools.fulfilMission(MissionType.PurchaseIngot, 1);
                LocalData.getInstance().addYuanbaoNum(270);
                break;
            case PayImmediateType.Yuanbao_100:
                Tools.fulfilMission(MissionType.PurchaseIngot, 1);
                LocalData.getInstance().addYuanbaoNum(150);
                break;
            case PayImmediateType.Yuanbao_190:
                Tools.fulfilMission(MissionType.PurchaseIngot, 1);
                LocalData.getInstance().addYuanbaoNum(380);
                break;
            default:
                break;
        }
    }

}

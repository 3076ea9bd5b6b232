/*
 * Shows the seven-day sign-in panel and works out which day is today from the stored streak and
 * the last sign-in date. Start sends an online check and builds the panel straight away.
 * initThePanel passes isValidTime to each item as it stands at that moment, and the coroutine sets
 * the field later, when the reply arrives. The request carries the date and device codes,
 * XOR-encoded one character at a time.
 */
using System;
using System.Collections;
using UnityEngine;

public class XYUISignControler : MonoBehaviour
{
    public Vector3 baseCoor = new Vector3(-210f, 365f, 0.0f);
    public float spaceX = 105f;
    public float spaceY = -120f;
    public GameObject SignButtonPrefab;
    public bool isValidTime;
    public string url = "http://sign.example:18080/xiyou/process";

    public void playTween()
    {
        this.transform.localScale = Vector3.zero;
        this.GetComponent<TweenScale>().ResetToBeginning();
        this.GetComponent<TweenScale>().enabled = true;
        this.GetComponent<TweenScale>().PlayForward();
    }

    public void initThePanel()
    {
        this.playTween();
        int signDays = LocalData.getInstance().getNumOfSignDays();
        this.transform.FindChild("GuideCover0").gameObject.SetActive(false);
        int lastSignDate = LocalData.getInstance().getLastSignDate();
        int xyDate = Tools.getXYDate();
        bool signedToday = false;
        // The next day keeps the streak, and the same day marks today as signed. A gap of more
        // than a day clears the stored streak. A date earlier than the last sign-in shows an empty
        // week without clearing storage.
        if (xyDate == lastSignDate + 1)
        {
        }
        else if (xyDate == lastSignDate)
        {
            signedToday = true;
        }
        else if (xyDate > lastSignDate + 1)
        {
            LocalData.getInstance().clearNumOfSignDays();
            signDays = 0;
        }
        else if (xyDate < lastSignDate)
        {
            signDays = 0;
        }
        // Position within the current week. signDays 9 gives 2 in both cases. signDays 7 gives 7
        // if already signed today, but 0 if not, which starts a fresh week.
        int signedInWeek = signedToday ? (signDays - 1) % 7 + 1 : signDays % 7;
        for (int index = 1; index <= 7; ++index)
        {
            bool isToday = false;
            bool signable = false;
            // Today is the last signed slot if already signed, otherwise the next slot. Slots
            // after the signed count are signable, so signedInWeek 2 makes days 3 to 7 signable,
            // with day 3 as today.
            if (signedToday)
            {
                if (index == signedInWeek)
                    isToday = true;
            }
            else if (index == signedInWeek + 1)
                isToday = true;
            if (signedInWeek < index)
                signable = true;
            this.transform.FindChild("SignItem" + index).GetComponent<XYSignItem>().init(index, signable, isToday, this.isValidTime);
        }
    }

    private void Start()
    {
        XYTalkingData.getInstance().updateLevel(2);
        this.checkDaily();
        this.initThePanel();
    }

    public void checkDataCb(string text)
    {
        char[] chArray = new char[1]{ '@' };
        // Only the first '@'-separated field is checked. "true" marks the time valid, and anything
        // else marks it invalid.
        if (text.Split(chArray)[0].Equals("true"))
        {
            this.isValidTime = true;
        }
        else
        {
            this.isValidTime = false;
            Debug.Log((object) "数据监测失败");
        }
    }

    public void checkDaily()
    {
        this.StartCoroutine(this.sendDataPkg(this.url));
    }

    /// <summary>
    /// Each character is XORed with a key character that starts at a fixed value and grows by the
    /// loop index after each step. If the key wraps to zero, it is set to 1.
    /// </summary>
    private string encryptData(string data)
    {
        char ch = '\u0018';
        string str = string.Empty;
        for (int index = 0; index < data.Length; ++index)
        {
            str += ((char) ((uint) data[index] ^ (uint) ch)).ToString();
            ch = (char) ((uint) ch + (ushort) index);
            if (ch == char.MinValue)
                ch = '\u0001';
        }
        Debug.Log((object) ("字符串长度 data.Length" + (object) data.Length + "字符串:" + str));
        return str;
    }

    private string getData()
    {
        // The plain text is the local date as yyyy-MM-dd followed by the mobile code twice,
        // separated by '@'.
        string str = DateTime.Now.ToString("yyyy-MM-dd") + "@" + (object) MsgNotifyMgr.getMobileCode() + "@" + (object) MsgNotifyMgr.getMobileCode();
        return this.encryptData(str);
    }

    private IEnumerator sendDataPkg(string url)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", this.getData());
        WWW www = new WWW(url, form);
        // Yielding the WWW object pauses the coroutine until the request finishes.
        yield return (object) www;
        // Only a successful reply updates isValidTime. On a network error the field keeps its
        // current value and a message asks the player to connect.
        if (string.IsNullOrEmpty(www.error))
        {
            this.checkDataCb(www.text);
            www.Dispose();
        }
        else
        {
            XYAnimationControler.getInstance().showPopAnimation("请连接网络后再签到！");
            Debug.Log((object) ("Network Error:" + www.error));
        }
    }
}

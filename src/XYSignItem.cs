/*
 * Sets up one daily sign-in cell from three flags: its slot index, whether it can still be
 * claimed, and whether it is today. The flags decide which of the claim button, the got mark and
 * the worth label are visible. The slot index is then remapped by maxSignDays to pick the
 * DataRegistration row. sign claims that row's reward, checking the parent XYUISignControler for a
 * valid time and stamping the sign date.
 */
using UnityEngine;

public class XYSignItem : MonoBehaviour
{
    int index;
    bool signable;
    bool isToday;
    DataRegistration data;

    public void init(int _index, bool _signable, bool _isToday, bool _isValidTime)
    {
        index = _index;
        signable = _signable;
        isToday = _isToday;
        int maxSignDays = LocalData.getInstance().getMaxOfSignDays();
        // Slots below 7 are ordinary days; slot 7 and above use the separate branch further down.
        if (index < 7)
        {
            if (isToday)
            {
                if (signable)
                {
                    UIEventListener.Get(transform.FindChild("Button").gameObject).onClick = sign;
                    transform.FindChild("got").gameObject.SetActive(false);
                }
                else
                {
                    UIEventListener.Get(transform.FindChild("Button").gameObject).onClick = null;
                    transform.FindChild("Button").gameObject.SetActive(false);
                    transform.FindChild("got").gameObject.SetActive(true);
                }
                transform.FindChild("Label").GetComponent<UILabel>().text = "今天";
                transform.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/qianD_today", "qianD_today");
            }
            else
            {
                // For a day other than today, claimable means not yet signed, so neither button
                // nor got mark shows; otherwise the got mark shows.
                if (signable)
                {
                    transform.FindChild("got").gameObject.SetActive(false);
                    transform.FindChild("Button").gameObject.SetActive(false);
                }
                else
                {
                    transform.FindChild("got").gameObject.SetActive(true);
                    transform.FindChild("Button").gameObject.SetActive(false);
                }
                transform.FindChild("Label").GetComponent<UILabel>().text = "第" + index + "天";
                transform.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/qianD_otherday", "qianD_otherday");
            }
        }
        else
        {
            // Later slots only get a live button when they are today and claimable, and they show
            // got whenever they are not claimable.
            if (isToday && signable)
            {
                UIEventListener.Get(transform.FindChild("Button").gameObject).onClick = sign;
            }
            else
            {
                UIEventListener.Get(transform.FindChild("Button").gameObject).onClick = null;
                transform.FindChild("Button").gameObject.SetActive(false);
            }
            if (signable)
            {
                transform.FindChild("got").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("got").gameObject.SetActive(true);
            }
        }

        // Slots up to maxSignDays move to the second-week rows by adding 7, except today's
        // already-signed slot, which moves only when maxSignDays exceeds 7. For example, with
        // maxSignDays 10, slot 3 reads row 10; with maxSignDays 5 and slot 3 signed today, it
        // stays on row 3.
        if (index <= maxSignDays)
        {
            if (isToday && !signable)
            {
                if (maxSignDays > 7)
                {
                    index = index + 7;
                }
            }
            else
            {
                index = index + 7;
            }
        }

        data = DataSource.mapRegistration[index];

        // The worth label is the inverse of the button, so it only shows once the button is
        // hidden.
        if (transform.FindChild("Button").gameObject.activeSelf)
        {
            transform.FindChild("Worth").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Worth").gameObject.SetActive(true);
        }
        transform.FindChild("Worth").FindChild("Label").GetComponent<UILabel>().text = data.valuegold.ToString();
        // Rows 7 and 14 leave the count label as it is.
        if (index % 7 != 0)
        {
            transform.FindChild("Num").GetComponent<UILabel>().text = data.rewardNum.ToString();
        }
        string iconName = data.rewardPic;
        transform.FindChild("item").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + iconName, iconName);
    }

    void sign(GameObject obj)
    {
        // The time check runs before any state changes, so a rejected tap leaves the cell
        // claimable.
        if (!transform.parent.GetComponent<XYUISignControler>().isValidTime)
        {
            XYAnimationControler.getInstance().showPopAnimation("抱歉当前不符合签到条件！");
            return;
        }
        transform.FindChild("got").gameObject.SetActive(true);
        transform.FindChild("Button").gameObject.SetActive(false);
        transform.FindChild("Worth").gameObject.SetActive(true);
        UIEventListener.Get(obj).onClick = null;
        LocalData.getInstance().setLastSignDate(Tools.getXYDate());
        // Row 7 levels a skill by 10 instead of adding goods.
        if (index == 7)
        {
            LocalData.getInstance().skillLevelUp(data.rewardId, 10);
        }
        else
        {
             LocalData.getInstance().addGoods(data.rewardId, data.rewardNum);
            // Row 14 adds goods without the fly animation.
            if (index != 14)//普通签到奖励
            {
                // The UIPanel prefab is created on demand because the fly object is taken from it.
                if (transform.root.FindChild("UIPanel") == null)
                {
                    InitUIPrefab.getInstance().mInstantiate("UIPanel");
                }
                GameObject flyObj = transform.root.FindChild("UIPanel").FindChild("FlyObj1").gameObject;
                flyObj.SetActive(true);
                flyObj.GetComponent<UI2DSprite>().depth = 100;
                flyObj.transform.position = transform.FindChild("item").position;
                flyObj.transform.localScale = Vector3.one;
                flyObj.GetComponent<UI2DSprite>().sprite2D = transform.FindChild("item").GetComponent<UI2DSprite>().sprite2D;
                // Yuanbao rewards fly to the ingot counter; everything else flies to the bag.
                if (data.rewardPic != "yuanbao")
                {
                    XYAnimationControler.getInstance().PlayFlyToBagAnimation(flyObj);
                }
                else
                {
                    XYAnimationControler.getInstance().PlayFlyToIngotAnimation(flyObj);
                }
            }
        }
    }
}

/*
 * Shows and hides the tip panel for one item, and sends the player's choice on to Scene. showTips
 * remembers the item id and guide mode. It lights each of the five color icons that still has
 * tiles on the board and wires them to clickDaoju3, then sets the item icon, the description and
 * which Tips section is visible. clickDaoju3 and clickDaoju45 forward the choice to the matching
 * Scene handler and then call hideTips. hideTips makes the panel transparent and hides its Tips
 * section.
 */
using UnityEngine;

public class XYUIDaojuTips : MonoBehaviour {
    private DaojuID id;
    private bool isGuide;
    private GameObject guideObj;
    public void showTips(DaojuID _id, bool _isGuide = false)
    {
        id = _id;
        isGuide = _isGuide;

        GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 1);
        transform.FindChild("Tips").gameObject.SetActive(true);

        // 初始化下半部
        UIEventListener.Get(transform.FindChild("Tips").FindChild("Tips3").FindChild("Button").gameObject).onClick = clickDaoju45;
        // The counts are read by index 0 to 4 for the icons named "1" to "5", so the array must
        // hold at least five entries.
        int[] tempNums = Tools.getElementNumWithColor(Scene.nodeDatas);
        Transform bg = transform.FindChild("Tips").FindChild("Tips2").FindChild("BG");
        for (int i = 0; i < 5; i++)
        {
            int num = tempNums[i];
            Transform iconBg = bg.FindChild("" + (i + 1));
            // Reduces the current sprite name to its base form. For example, "iconl.png" becomes
            // "iconl" and then "icon", so the lit or plain variant can be picked below.
            string nameStr = iconBg.GetComponent<UI2DSprite>().sprite2D.name;
            if (nameStr.Contains("."))
            {
                nameStr = nameStr.Split('.')[0];
            }
            if (nameStr.EndsWith("l"))
            {
                nameStr = nameStr.Substring(0, nameStr.Length - 1);
            }
            // A color still on the board gets the lit "l" sprite and a click handler. A color with
            // no tiles keeps the plain sprite and shows its "No" marker.
            if (num > 0)
            {
                iconBg.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("elementbasic", nameStr + "l");
                if (isGuide)
                {
                    // In guide mode only the third icon gets a handler, along with a guider
                    // pointer.
                    if (i == 2)
                    {
                        UIEventListener.Get(iconBg.gameObject).onClick = clickDaoju3;
                        // 玲珑塔元素格子出新手指引
                        GameObject guide = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
                        guideObj = Instantiate(guide) as GameObject;
                        guideObj.transform.parent = transform.root.FindChild("GuidePanel");
                        guideObj.transform.localScale = Vector3.one;
                        // The pointer takes the icon's world position and is then moved 50 units
                        // down in GuidePanel's local space.
                        guideObj.transform.position = iconBg.position;
                        guideObj.transform.localPosition += new Vector3(0, -50, 0);
                        XYAnimationControler.getInstance().guidePointAnimation(guideObj);
                    }
                }
                else
                {
                    UIEventListener.Get(iconBg.gameObject).onClick = clickDaoju3;
                }
                iconBg.FindChild("No").gameObject.SetActive(false);
            }
            else
            {
                iconBg.GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("elementbasic", nameStr);
                iconBg.FindChild("No").gameObject.SetActive(true);
            }
        }

        // 设置中间道具图标和功能，注意每种道具在TIPS中的位置不同
        string des = string.Empty;
        // The default case leaves icon "hulu", tipsIndex 0 and an empty description.
        int tipsIndex = 0;
        string icon = "hulu";
        switch (id)
        {
            case DaojuID.Hulu:
                icon = "hulu";
                des = DataSource.propMap[511].description;
				tipsIndex = 0;
                break;
            case DaojuID.Linglongta:
				icon = "linlongta";
                des = DataSource.propMap[506].description;
                tipsIndex = 1;
                break;
            case DaojuID.Bajiaoshan:
				icon = "bajiaoshan";
                des = DataSource.propMap[509].description;
                tipsIndex = 2;
                break;
            case DaojuID.Huangjinsheng:
                icon = "huangjinshen";
                des = DataSource.propMap[507].description;
                // Huangjinsheng and Bajiaoshan share section 2, and Hulu and Yinyangping share
                // section 0. Both pairs share the button that clickDaoju45 handles.
                tipsIndex = 2;
                break;
            case DaojuID.Yinyangping:
                icon = "yinyangping";
                des = DataSource.propMap[508].description;
                tipsIndex = 0;
                break;
            default:
                break;
        }
        
        transform.FindChild("Item").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/"+icon, icon);
        // 设置tips中间部分
        
        for (int i = 0; i < transform.FindChild("Tips").childCount; i++)
        {
            // Only the Tips child at tipsIndex stays active, and every other child is hidden.
            if (i == tipsIndex)
            {
                transform.FindChild("Tips").GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("Tips").GetChild(i).gameObject.SetActive(false);
            }
        }
        transform.FindChild("TipsBG").FindChild("Label").GetComponent<UILabel>().text = des;
    }

    public void hideTips()
    {
        GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);
        transform.FindChild("Tips").gameObject.SetActive(false);
    }

    public void clickDaoju3(GameObject obj)
    {
        // The icon's object name ("1" to "5") is parsed directly as the ColorType. The switch
        // below takes no action for any color.
        ColorType colorType = (ColorType)(int.Parse(obj.name));
        switch (colorType)
        {
            case ColorType.Blue:
                break;
            case ColorType.Purple:
                break;
            case ColorType.Red:
                break;
            case ColorType.Green:
                break;
            case ColorType.Yellow:
                break;
        }

        if (guideObj != null)
        {
            // The guide stage advances only when the stored stage and level match these two
            // values. The pointer is destroyed whenever it exists.
            if (LocalData.getInstance().getCurrentGuideStage() == 9 && LocalData.getInstance().getCurrentLevel(false) == 18)
            {
                LocalData.getInstance().addCurrentGuideStage();
            }
            Destroy(guideObj);
        }
        Scene.getInstance().onDaojuLinglongtaClick((int)colorType);
        hideTips();
    }

    public void clickDaoju45(GameObject obj)
    {
        // Button choices go to Huangjinsheng when that is the item shown, and to Bajiaoshan for
        // any other id.
        if (id == DaojuID.Huangjinsheng)
        {
            Scene.getInstance().onDaojuHuangjinshengClick();
        }
        else
        {
            Scene.getInstance().onDaojuBajiaoshanClick();
        }
        hideTips();
    }
}

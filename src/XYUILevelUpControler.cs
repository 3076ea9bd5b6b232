/*
 * Drives a hero level-up panel. init caches labels under the panel's own transform, then initHeros
 * walks every hero in DataSource.heroMap. For each hero it picks the colour group under Grid by
 * colorType and passes the hero to that slot's XYUILevelUpHero component, counting per colour the
 * heroes whose initWithData returns true. Update runs each frame: it reads the Grid's centred
 * child to highlight the matching tab and cover, refreshes two currency labels from LocalData, and
 * shows each colour's count badge only while that count is above zero. In guide mode, init places
 * one guide pointer instead of wiring the normal click handlers.
 */
using System;
using UnityEngine;

public class XYUILevelUpControler : MonoBehaviour
{
    public enum ConstHeroName
    {
        BlueHeros,
        PurpleHeros,
        RedHeros,
        GreenHeros,
        YellowHeros,
    }

    /// <summary>
    /// Per-colour counts of heroes whose initWithData returned true; initHeros rebuilds them, and
    /// Update turns each into a badge.
    /// </summary>
    private int blueNum = 0;
    private int redNum = 0;
    private int greenNum = 0;
    private int yellowNum = 0;
    private int purpleNum = 0;


    private Transform UpPanel;
    private Transform Heros;

    /// <summary>
    /// These stay null until init runs, which is why Update checks pantao and blueTips for null
    /// before writing to any label.
    /// </summary>
    private UILabel pantao;
    private UILabel xiandan;

    private UILabel blueTips;
    private UILabel greenTips;
    private UILabel redTips;
    private UILabel yellowTips;
    private UILabel purpleTips;


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// All five counts are zeroed first, so calling this again replaces the totals instead of
    /// adding to them. Each hero's slot is Grid/&lt;Colour&gt;Heros/Hero_&lt;innerIndex&gt;: a Blue
    /// hero with innerIndex 3 goes to BlueHeros/Hero_3. Colour values outside the five cases are
    /// skipped.
    /// </summary>
    public void initHeros(bool isGuider = false)
    {
        greenNum = 0;
        yellowNum = 0;
        purpleNum = 0;
        redNum = 0;
        blueNum = 0;
        // Reads UpPanel, so init must have assigned it before this runs.
        Transform grid = UpPanel.FindChild("Heros").FindChild("Grid");
        foreach (DataHero h in DataSource.heroMap.Values)
        {
            switch ((ColorType)h.colorType)
            {
                case ColorType.Blue:

                    Transform blueHero = grid.FindChild("BlueHeros").FindChild("Hero_" + h.innerIndex);
                    if (initOneHero(blueHero, h, isGuider))
                    {
                        blueNum++;
                    }
                    break;
                case ColorType.Red:

                    Transform redHero = grid.FindChild("RedHeros").FindChild("Hero_" + h.innerIndex);

                    if (initOneHero(redHero, h, isGuider))
                    {
                        redNum++;
                    }
                    break;
                case ColorType.Yellow:
                    Transform yellowHero = grid.FindChild("YellowHeros").FindChild("Hero_" + h.innerIndex);

                    if (initOneHero(yellowHero, h, isGuider))
                    {
                        yellowNum++;
                    }
                    break;
                case ColorType.Purple:
                    Transform purpleHero = grid.FindChild("PurpleHeros").FindChild("Hero_" + h.innerIndex);

                    if (initOneHero(purpleHero, h, isGuider))
                    {
                        purpleNum++;
                    }
                    break;
                case ColorType.Green:
                    Transform greenHero = grid.FindChild("GreenHeros").FindChild("Hero_" + h.innerIndex);

                    if (initOneHero(greenHero, h, isGuider))
                    {
                        greenNum++;
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Returns true only when the slot exists and the hero component's initWithData returns true; a
    /// missing slot is logged and returns false, so it adds nothing to its colour's count.
    /// </summary>
    public bool initOneHero(Transform hero, DataHero dh, bool isGuider = false)
    {
        if (hero != null)
        {
            return hero.GetComponent<XYUILevelUpHero>().initWithData(dh, isGuider);
        }
        else
        {
            Debug.LogError("Hero_" + dh.innerIndex + "isnot exist");
        }
        return false;
    }


    private void onclickBack(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(this.gameObject);

    }


    /// <summary>
    /// UpPanel and the label fields are assigned before initHeros, which depends on UpPanel.
    /// </summary>
    public void init(bool isGuider = false)
    {
        this.gameObject.SetActive(true);
        UpPanel = this.transform;
        UIEventListener.Get(transform.FindChild("ButtonBack").gameObject).onClick = onclickBack;
        Heros = UpPanel.FindChild("Heros");
        pantao = transform.FindChild("pantao").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        xiandan = transform.FindChild("xiandan").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        greenTips = UpPanel.FindChild("HeroGreen").FindChild("Tips").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        redTips = UpPanel.FindChild("HeroRed").FindChild("Tips").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        yellowTips = UpPanel.FindChild("HeroYellow").FindChild("Tips").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        purpleTips = UpPanel.FindChild("HeroPurple").FindChild("Tips").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        blueTips = UpPanel.FindChild("HeroBlue").FindChild("Tips").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        initHeros(isGuider);

        // Guide mode swaps the cover sprite and places a guide object 50 units below HeroBlue;
        // clickHeroEvent recognises it by the name guider_HeroBlue. initClickEvent is not called
        // here, so the colour buttons and the two shop buttons get no handlers from this class.
        if (isGuider)
        {
            transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_upXiaobailong", "guide_upXiaobailong");

            Transform heroBlue = transform.FindChild("HeroBlue");
            GameObject guider = Tools.getGuiderObject(this.gameObject.transform.root.FindChild("GuidePanel"));
            guider.transform.position = heroBlue.position;
            // The position is first copied in world space from HeroBlue and then shifted in local
            // space, so the -50 is in the parent's units.
            guider.transform.localPosition += new Vector3(0, -50, 0);
            guider.name = "guider_HeroBlue";
            UIEventListener.Get(guider).onClick = clickHeroEvent;


            XYAnimationControler.getInstance().guidePointAnimation(guider);

        }
        else
        {
            initClickEvent();
        }

    }




    //从当前中心对象获取index,
    //比较，然后刷新，这样不是在check事件，性能比较好
    void Update()
    {
        // The Grid page centred on screen decides the tab: Red 1, Yellow 2, Green 3, Purple 4,
        // Blue 5. Each number is the 1-based position under TipsButton and the HeroCover suffix
        // passed to showTips1.
        GameObject go = transform.FindChild("Heros").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
        string name = go.name;


        if (name != null)
        {
            switch (name)
            {
                case "BlueHeros":
                    showTips1(5);
                    break;
                case "GreenHeros":
                    showTips1(3);
                    break;
                case "PurpleHeros":
                    showTips1(4);
                    break;
                case "YellowHeros":
                    showTips1(2);
                    break;
                case "RedHeros":
                    showTips1(1);
                    break;
            }
        }
            
        // The currency text is re-read from LocalData every frame, so balance changes made
        // elsewhere, such as in the shop panels opened from here, appear without an explicit
        // refresh.
        if (pantao != null)
        {
            pantao.text = LocalData.getInstance().getPantaoNum() + "";
            xiandan.text = LocalData.getInstance().getXiandanNum() + "";
        }  


        // A badge's parent is hidden when its count is zero; blueNum 0 hides the blue badge, while
        // blueNum 2 shows it with the text "2".
        if (blueTips != null)
        {
            if (blueNum > 0)
            {
                blueTips.parent.gameObject.SetActive(true);
                blueTips.text = blueNum + "";
            }
            else
            {
                blueTips.parent.gameObject.SetActive(false);
            }

            if (redNum > 0)
            {
                redTips.parent.gameObject.SetActive(true);
                redTips.text = redNum + "";
            }
            else
            {
                redTips.parent.gameObject.SetActive(false);
            }

            if (yellowNum > 0)
            {
                yellowTips.parent.gameObject.SetActive(true);
                yellowTips.text = yellowNum + "";
            }
            else
            {
                yellowTips.parent.gameObject.SetActive(false);
            }

            if (purpleNum > 0)
            {
                purpleTips.parent.gameObject.SetActive(true);
                purpleTips.text = purpleNum + "";
            }
            else
            {
                purpleTips.parent.gameObject.SetActive(false);
            }

            if (greenNum > 0)
            {
                greenTips.parent.gameObject.SetActive(true);
                greenTips.text = greenNum + "";
            }
            else
            {
                greenTips.parent.gameObject.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Binds the two root-level buttons to the shop openers, then binds clickHeroEvent to each
    /// direct child of the panel whose name contains "Hero".
    /// </summary>
    public void initClickEvent()
    {
        UIEventListener.Get(transform.root.FindChild("yuanbao").gameObject).onClick = addYuanbao;
        UIEventListener.Get(transform.root.FindChild("baozi").gameObject).onClick = addPower;
        for (int i = 0; i < UpPanel.childCount; i++)
        {
            Transform child = UpPanel.GetChild(i);
            GameObject go = child.gameObject;
            if (go.name.Contains("Hero"))
            {
                UIEventListener.Get(go).onClick = clickHeroEvent;
            }

        }
    }


    /// <summary>
    /// Each shop handler instantiates a fresh UIPanel prefab and initialises one shop child inside
    /// it, passing 2 to that child's init.
    /// </summary>
    public void addYuanbao(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("button", 0);
        Transform shopPanle = InitUIPrefab.getInstance().mInstantiate("UIPanel");
        shopPanle.FindChild("UIShop").GetComponent<XYShopController>().init(ShopType.Chongzhi, 2);
    }

    public void addPower(GameObject obj)
    {

        XYSoundEffectControler.getInstance().playSound("button", 0);
        Transform shopPanle = InitUIPrefab.getInstance().mInstantiate("UIPanel");
        shopPanle.FindChild("UIPowerStore").GetComponent<XYUIPowerStoreControler>().init(2);
    }

    /// <summary>
    /// Dispatches on the clicked object's name. A colour button centres the matching Grid page
    /// through its UICenterOnClick, and Update then highlights that page's tab. The guide case
    /// first destroys the pointer and restores the cover sprite, then centres the Blue page.
    /// </summary>
    public void clickHeroEvent(GameObject clickObj)
    {

        switch (clickObj.name)
        {
            case "guider_HeroBlue":
                XYSoundEffectControler.getInstance().playSound("button", 0);
                GameObject.Destroy(clickObj);
                transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_xiaobailong", "guide_xiaobailong");

                Heros.FindChild("Grid").FindChild("BlueHeros").GetComponent<UICenterOnClick>().OnClick();
                break;
            case "HeroPurple":
                XYSoundEffectControler.getInstance().playSound("button", 0);
                Heros.FindChild("Grid").FindChild("PurpleHeros").GetComponent<UICenterOnClick>().OnClick();
                break;
            case "HeroYellow":
                XYSoundEffectControler.getInstance().playSound("button", 0);
                Heros.FindChild("Grid").FindChild("YellowHeros").GetComponent<UICenterOnClick>().OnClick();
                break;
            case "HeroGreen":
                XYSoundEffectControler.getInstance().playSound("button", 0);
                Heros.FindChild("Grid").FindChild("GreenHeros").GetComponent<UICenterOnClick>().OnClick();
                break;
            case "HeroBlue":
                XYSoundEffectControler.getInstance().playSound("button", 0);
                Heros.FindChild("Grid").FindChild("BlueHeros").GetComponent<UICenterOnClick>().OnClick();
                break;
            case "HeroRed":
                XYSoundEffectControler.getInstance().playSound("button", 0);
                Heros.FindChild("Grid").FindChild("RedHeros").GetComponent<UICenterOnClick>().OnClick();
                break;
            default:
                Debug.LogError("wrong event form:" + clickObj.name);
                break;
        }


    }

    /// <summary>
    /// Index is 1-based. For index 5, child 4 gets the p_choose sprite and HeroCover5 is shown,
    /// while children 0–3 get P_unchoose and HeroCover1–4 are hidden if active. The loop follows
    /// TipsButton's childCount, so there must be one HeroCover for each child.
    /// </summary>
    private void showTips1(int index)
    {
        Transform tipsParent = transform.FindChild("TipsButton");
        for (int i = 0; i < tipsParent.childCount; i++)
        {
            if (i == index - 1)
            {
                ((UI2DSprite)tipsParent.GetChild(i).GetComponent(typeof(UI2DSprite))).sprite2D = ResControler.getInstance().getSprite("UI/p_choose", "p_choose");
                transform.FindChild("HeroCover" + (i + 1)).gameObject.SetActive(true);
            }
            else
            {
                if (transform.FindChild("HeroCover" + (i + 1)).gameObject.activeSelf)
                {
                    transform.FindChild("HeroCover" + (i + 1)).gameObject.SetActive(false);
                }
                ((UI2DSprite)tipsParent.GetChild(i).GetComponent(typeof(UI2DSprite))).sprite2D = ResControler.getInstance().getSprite("UI/P_unchoose", "P_unchoose");
            }
        }
    }
}

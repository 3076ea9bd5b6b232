/*
 * Runs the egg-breaking lottery panel: init wires the close button and egg clicks, optionally sets
 * up a guided single-egg step, and Update refreshes the two counters every frame while replaying
 * tip animations about every two seconds. Each successful egg click spends one chuizi, draws a
 * reward from Lottery.lottery (or a fixed skill on one guide stage) and counts the egg; the ninth
 * counted egg schedules a board reset two seconds later. With no chuizi left, addChuizi opens the
 * XYUI_Buy popup, which trades 60 yuanbao for three chuizi. If that trade fails, it falls back to
 * a real-money payment whose callback credits yuanbao and retries the trade. payType carries the
 * chosen payment tier from addChuizi to buyChuizi and PayRMBCallback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 新版抽奖界面控制类
/// </summary>
public class XYUILottery : MonoBehaviour {

    /// <summary>
    /// 开启新手引导
    /// </summary>
    public bool isGuiding;

    /// <summary>
    /// 新手引导（手）
    /// </summary>
    private GameObject guider;

    /// <summary>
    /// Set only in addChuizi when yuanbao is below 60; read by buyChuizi's payRMB call and by the
    /// switch in PayRMBCallback.
    /// </summary>
    private PayImmediateType payType;

    /// <summary>
    /// Seconds since the last tip animation; Update fires new tips once it passes 2 and then zeroes
    /// it.
    /// </summary>
    public float deltaTime;

    /// <summary>
    /// Eggs broken since the last reset, counted only when onBreak returns true; Update watches for
    /// exactly 9.
    /// </summary>
    private int eggNum;

    /// <summary>
    /// Kept from init so onCloseOut knows whether to call FBCheckTips.
    /// </summary>
    private bool mNeedGuide;

    /// <summary>
    /// Assigned in initUI and written every frame by Update, so initUI must run before the first
    /// Update; init calls it right after activating the object.
    /// </summary>
    UILabel chuiziNum;
    UILabel yuanbaoNum;

    /// <summary>
    /// 初始化UI: 获得主界面数据 (定时器 提示动画 黄金锤 元宝)
    /// </summary>
    public void init(bool needGuide = false)
    {
        // Stored here so onCloseOut can check it after init returns.
        mNeedGuide = needGuide;
        UIEventListener.Get(transform.FindChild("close").gameObject).onClick = onCloseOut;

        string uiname = "UI_Choujiang";
        // Reports the panel opening as the custom event UI_Choujiang.
        XYTalkingData.getInstance().XYCustomEvent(uiname, null);

        // Clearing the timer and egg count makes a reopened panel start a fresh round.
        deltaTime = 0;
        eggNum = 0;
        gameObject.SetActive(true);
        initUI();
        // showTipsAnimation ignores any value outside 1 to 9, so out-of-range results from
        // getRandomNums are skipped.
        showTipsAnimation(Tools.getRandomNums(9, 3).ToArray());


        //新手引导, 第一关, 当前关卡第二次打开抽奖
        if (needGuide &&
            ((LocalData.getInstance().getCurrentGuideStage() == 2 &&
            LocalData.getInstance().getCurrentLevel(false) == 1 &&
            LocalData.getInstance().getCurrentMaxLevel() == 2)
            || (LocalData.getInstance().getCurrentGuideStage() == 5 &&
            LocalData.getInstance().getCurrentLevel(false) == 5 &&
            LocalData.getInstance().getCurrentMaxLevel() == 6)
            ))
        {
            // Reached only when needGuide is set and saved progress matches one of two exact
            // cases: guide stage 2, level 1, max level 2; or guide stage 5, level 5, max level 6.
            transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("guider/guide_centerEgg", "guide_centerEgg");           
            // The egg sprite sits under a container of the same name, so egg5 is looked up twice.
            Transform egg = transform.FindChild("eggs").FindChild("egg5").FindChild("egg5");
            

            isGuiding = true;
            // initClickEvent(true, true) below assigns no egg handlers, so this is the only egg
            // that init wires to breakEgg in guided mode.
            UIEventListener.Get(egg.gameObject).onClick = breakEgg;
            (egg.GetComponent(typeof(XYUIEasterEgg)) as XYUIEasterEgg).isBreaked = false;
            // From here egg refers to the egg5 container, whose Inner and egg5 children are reset
            // and used for placement.
            egg = egg.parent;
            egg.FindChild("Inner").localScale = Vector3.one;
            egg.FindChild("Inner").localPosition = Vector3.zero + new Vector3(0, 90f, 0f);

            //手指动画
            GameObject guiderPrefab = Resources.Load("Prefab/XYUI_Guider2", typeof(GameObject)) as GameObject;
            // Kept in a field so breakEgg can destroy the hand when the guided egg breaks.
            guider = Instantiate(guiderPrefab) as GameObject;
            guider.transform.parent = transform.root.FindChild("GuidePanel");
            guider.transform.localScale = Vector3.one;
            // Placed at the egg's world position first, then nudged 40 local units upward.
            guider.transform.position = egg.FindChild("egg5").position;
            guider.transform.localPosition += new Vector3(0, 40f, 0f);
            guider.GetComponent<UI2DSprite>().depth = 1000;
            // Resets sprites, particles and Inner, but leaves isBreaked, the egg click handlers
            // and the chuizi/yuanbao buttons untouched.
            initClickEvent(true, true);
            XYAnimationControler.getInstance().guidePointAnimation(guider);

        }
        else
        {
            initClickEvent(true, false);
        }
    }

    public void initUI()
    {
        chuiziNum = (UILabel)transform.FindChild("chuizi").FindChild("chuiziNum").GetComponent(typeof(UILabel));
        yuanbaoNum = transform.FindChild("yuanbao").FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
    }

    void Update()
    {
        // Example: at 60 fps the timer passes 2 after about 121 frames, then new tips play.
        deltaTime += Time.deltaTime;
        if (deltaTime > 2)
        {
            deltaTime = 0;
            showTipsAnimation(Tools.getRandomNums(9,3).ToArray());
        }

        // Read from LocalData every frame, so purchases made through any path appear without an
        // explicit refresh.
        chuiziNum.text = LocalData.getInstance().getChuiziNum().ToString();
        yuanbaoNum.text = LocalData.getInstance().getYuanbaoNum().ToString();


        if (eggNum == 9)
        {
            // The counter is zeroed before the coroutine starts, so only one reset is scheduled
            // per nine eggs.
            eggNum = 0;
            StartCoroutine(waitReset());
        }
    }

    /// <summary>
    /// 给[1~9]任意几个彩蛋添加提示动画
    /// </summary>
    /// <param name="randoms"></param>
    public void showTipsAnimation(int[] randoms)
    {
        for (int i = 0; i < randoms.Length; i++)
        {
            if (randoms[i] >= 1 && randoms[i] <= 9)
            {
                // Each egg sprite is found at eggs/eggN/eggN; randoms[i] = 4 animates
                // eggs/egg4/egg4.
                transform.FindChild("eggs").FindChild("egg" + randoms[i]).FindChild("egg" + randoms[i]).
                    GetComponent<XYUIEasterEgg>().
                    playTipsAnimation();
            }
        }
    }

    public IEnumerator waitReset()
    {
        // Leaves the last result on screen for two seconds before ResetLottery restores the eggs.
        yield return new WaitForSeconds(2f);
        ResetLottery();
    }

    public void initClickEvent(bool initUI = true,bool isGuiding = false)
    {
        Transform eggs = transform.FindChild("eggs");
        for (int i = 0; i < eggs.childCount; i++)
        {
            Transform floor = eggs.GetChild(i);
            if (floor.name.Contains("egg"))
            {
                // Builds the sprite name from the digits after "egg": container egg5 gives picname
                // egg05, loaded from UI/egg05.
                string picname = "egg0" + floor.name.Substring(3);
                if (initUI)
                {
                    // Particles are stopped and hidden only when choujiang_1 is active;
                    // choujiang_2 is assumed to share its state.
                    if (floor.FindChild("choujiang_1").gameObject.activeSelf)
                    {                      
                        floor.FindChild("choujiang_1").particleSystem.Stop();
                        floor.FindChild("choujiang_2").particleSystem.Stop();
                        floor.FindChild("choujiang_1").gameObject.SetActive(false);
                        floor.FindChild("choujiang_2").gameObject.SetActive(false);
                    }
                    floor.FindChild(floor.name).GetComponent<UI2DSprite>().sprite2D = ResControler.getInstance().getSprite("UI/" + picname, picname);
                }
                // With initUI false (the call from breakEgg), handlers are rewired but isBreaked
                // is kept, so broken eggs stay broken.
                if (isGuiding == false)
                {
                    if (initUI)
                    {
                        (floor.FindChild(floor.name).GetComponent(typeof(XYUIEasterEgg)) as XYUIEasterEgg).isBreaked = false;
                    }
                    UIEventListener.Get(floor.FindChild(floor.name).gameObject).onClick = breakEgg;
                }
                // Inner is restored to scale 1 at 90 units up in every mode, matching init and
                // ResetLottery.
                floor.FindChild("Inner").localScale = Vector3.one;
                floor.FindChild("Inner").localPosition = Vector3.zero + new Vector3(0, 90f, 0f);
            }
        }

        // The chuizi and yuanbao buttons get their handlers only outside guided mode.
        if (isGuiding == false)
        {
            UIEventListener.Get(transform.FindChild("chuizi").gameObject).onClick = addChuizi;
            UIEventListener.Get(transform.FindChild("yuanbao").gameObject).onClick = addYuanbao;
        }
    }

    /// <summary>
    /// 关闭抽奖界面
    /// </summary>
    /// <param name="obj"></param>
    public void onCloseOut(GameObject obj)
    {
        XYUIMainPanelControler.getInstance().close(gameObject);
        if (mNeedGuide)
        {
            // Only panels opened with needGuide trigger the follow-up check after closing.
            XYUIMainPanelControler.getInstance().FBCheckTips();
        }
    }


    /// <summary>
    /// 砸蛋
    /// </summary>
    /// <param name="clickObj"></param>
    public void breakEgg(GameObject clickObj)
    {
        // Zero chuizi skips the egg entirely and opens the buy flow through addChuizi(null).
        if (LocalData.getInstance().getChuiziNum() > 0)
        {
            {
                XYUIEasterEgg egg = (XYUIEasterEgg)clickObj.GetComponent(typeof(XYUIEasterEgg));

                //砸蛋受击动画播放完毕
                if (egg.onBreak())
                {
                    // Everything below runs only when onBreak returns true, so a click that
                    // onBreak rejects spends no chuizi.
                    TDGAItem.OnUse("黄金锤", 1);
                    Tools.fulfilMission(MissionType.UseHammer,1);
                    XYSoundEffectControler.getInstance().playSound("eggdrop", 0f);
                    LocalData.getInstance().addChuiziNum(-1);
                    if (isGuiding)
                    {
                        // Ends guided mode: clears the cover sprite, destroys the hand and
                        // advances the stored guide stage.
                        transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D = null;
                        //摧毁手指动画
                        isGuiding = false;
                        Destroy(guider);
                        // Stage 2 becomes 3 and stage 5 becomes 6, so only the stage-5 guide on
                        // level 5 reaches the fixed reward below.
                        LocalData.getInstance().addCurrentGuideStage();
                        //碎掉的蛋不能点击
                        initClickEvent(false, false);

                        //新手引导第二关将军 开关
                        if ((LocalData.getInstance().getCurrentGuideStage() == 6 &&
                              LocalData.getInstance().getCurrentLevel(false) == 5))
                        {
                            LocalData.getInstance().addLotteryOnce();
                            // On this guide stage the reward is fixed: this skill id is shown and
                            // levelled up instead of a random draw; the egg still counts toward the
                            // nine that trigger a reset.
                            clickObj.GetComponent<XYUIEasterEgg>().onResultSkill(10142);
                            LocalData.getInstance().skillLevelUp(10142L,1);
                            eggNum++;
                            // Returning skips the regular Lottery.lottery draw, so this egg gets
                            // only the fixed skill.
                            return;
                        }
                    }

                    Lottery.LotteryRet ret = Lottery.lottery();               
                    // A skill result raises that skill one level; any other result adds ret.num of
                    // item ret.id and shows ret.pic.
                    if (ret.bSkill)
                    {
                        clickObj.GetComponent<XYUIEasterEgg>().onResultSkill(ret.id);
                        LocalData.getInstance().skillLevelUp(ret.id, 1);
                    }
                    else
                    {
                        clickObj.GetComponent<XYUIEasterEgg>().onResult(ret.id, ret.num, ret.pic);
                        LocalData.getInstance().addGoods(ret.id, ret.num);
                    }
                    eggNum++;
                }
            }
        }
        else
        {
            // A null argument tells addChuizi the request came from an egg click rather than the
            // chuizi button.
            addChuizi(null);
        }
    }

    /// <summary>
    /// 重置抽奖
    /// </summary>
    public void ResetLottery()
    {
        // Unlike initClickEvent, calls ResetEgg on every egg and rewires breakEgg without
        // reloading sprites or stopping particles.
        Transform eggs = transform.FindChild("eggs");
        for (int i = 0; i < eggs.childCount; i++)
        {
            Transform floor = eggs.GetChild(i);
            if (floor.name.Contains("egg"))
            { 
                (floor.FindChild(floor.name).GetComponent(typeof(XYUIEasterEgg)) as XYUIEasterEgg).ResetEgg();
                UIEventListener.Get(floor.FindChild(floor.name).gameObject).onClick = breakEgg;

                floor.FindChild("Inner").localScale = Vector3.one;
                floor.FindChild("Inner").localPosition = Vector3.zero + new Vector3(0, 90f, 0f);
            }
        }
    }


    public void addYuanbao(GameObject obj)
    {
		// Opens the shop instance created by InitUIPrefab in ShopType.Chongzhi mode.
		XYSoundEffectControler.getInstance().playSound("button", 0f);
        (InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIShop").
           GetComponent(typeof(XYShopController)) as XYShopController).init(ShopType.Chongzhi, 2);
    }

    /// <summary>
    /// 添加金锤子
    /// </summary>
    /// <param name="obj"></param>
    public void addChuizi(GameObject obj)
    {
        // A null obj (egg click) logs UI_Choujiang_egg; a button click logs UI_Choujiang_add.
        string uiname = string.Empty;
        if (obj != null)
        {
            uiname = "UI_Choujiang_add";
        }
        else
        {
            uiname = "UI_Choujiang_egg";
        }
        XYTalkingData.getInstance().XYCustomEvent(uiname, null);
	    	
		XYSoundEffectControler.getInstance().playSound("button", 0f);
		
        Transform UI_BUY = transform.FindChild("eggs").FindChild("XYUI_Buy");
       
        // The shortfall picks the payment tier: with 45 yuanbao, n = 15 goes to
        // getPayImmediateType, and that tier's charging text is shown in RmbTips.
        if (LocalData.getInstance().getYuanbaoNum() < 60)
        {
            XYTalkingData.getInstance().XYCustomEvent("UI_Choujiang_buy_Pop1", null);

            UI_BUY.gameObject.SetActive(true);
            int n = 60 - LocalData.getInstance().getYuanbaoNum();
            PayImmediateType type = XYPayControler.getPayImmediateType(n);
            payType = type;

            DataCharging charging = DataSource.mapCharging[(int)type];

            UI_BUY.FindChild("RmbTips").gameObject.SetActive(true);
            Tools.setTipsColor(UI_BUY.FindChild("RmbTips").GetComponent(typeof(UILabel)) as UILabel);
            UI_BUY.FindChild("RmbTips").GetComponent<UILabel>().text = charging.contents;

            UIEventListener.Get(UI_BUY.FindChild("Buy").gameObject).onClick = (buyChuizi);            
            UIEventListener.Get(UI_BUY.FindChild("close").gameObject).onClick = UIPayClose;
        }
        else
        {
            // With enough yuanbao, an egg click opens the popup without price text, while a direct
            // button click buys immediately.
            if (obj == null)
            {
                XYTalkingData.getInstance().XYCustomEvent("UI_Choujiang_buy_Pop0", null);

                UI_BUY.gameObject.SetActive(true);
                UI_BUY.FindChild("RmbTips").gameObject.SetActive(false);

                UIEventListener.Get(UI_BUY.FindChild("Buy").gameObject).onClick = buyChuizi2;
                UIEventListener.Get(UI_BUY.FindChild("close").gameObject).onClick = UIPayClose;
            }
            else
            {
                //打折扣
                XYPayControler.payYuanbao(transform, 60);
                // Spends 60 yuanbao, adds three chuizi and shows a success popup.
                TDGAItem.OnPurchase("黄金锤", 3, 20);
                LocalData.getInstance().addChuiziNum(3);
                XYAnimationControler.getInstance().showPopAnimation("恭喜您，购买成功！");
                
            }
            
        }
        
    }


    public void buyChuizi2(GameObject obj)
    {
        //打折扣
        buyChuizi(obj);
    }

    public void buyChuizi(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("button", 0f);
        // On success, three chuizi are added and the popup is hidden; otherwise the real-money
        // payment uses the tier stored by addChuizi.
        if (XYPayControler.payYuanbao(transform, 60))
        {
			XYTalkingData.getInstance().XYCustomEvent("UI_Choujiang_buy_B0", null);
            TDGAItem.OnPurchase("黄金锤", 3, 20);
            LocalData.getInstance().addChuiziNum(3);

            // The Buy button's parent is the XYUI_Buy popup, so this hides the whole popup.
            obj.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            XYTalkingData.getInstance().XYCustomEvent("UI_Choujiang_buy_B1", null);
            XYPayControler.payRMB(this.payType, new PayCallbackDelegate(PayRMBCallback), false);
		}
	}

    public void UIPayClose(GameObject obj)
    {
        XYSoundEffectControler.getInstance().playSound("button", 0f);

        obj.transform.parent.gameObject.SetActive(false);
    }

    public void PayRMBCallback(string payCode, bool isSuccess)
    {
		// A failed payment changes nothing and leaves the popup open.
		if (isSuccess)
        {
			XYTalkingData.getInstance().payRMBSuccess(payCode, false);
			//充值
            switch (this.payType)
            {
                case PayImmediateType.Yuanbao_10:
                    LocalData.getInstance().addYuanbaoNum(10);
                    break;
                case PayImmediateType.Yuanbao_50:
                    LocalData.getInstance().addYuanbaoNum(60);
                    break;
                case PayImmediateType.Yuanbao_150:
                    LocalData.getInstance().addYuanbaoNum(270);
                    break;
                case PayImmediateType.Yuanbao_100:
                    LocalData.getInstance().addYuanbaoNum(150);
                    break;
            }
            // After crediting, the popup closes and the 60-yuanbao trade is retried; if yuanbao is
            // still short, a message is shown and no chuizi are added.
            transform.FindChild("eggs").FindChild("XYUI_Buy").gameObject.SetActive(false);
            //打折扣
            if (!XYPayControler.payYuanbao(transform, 60))
            {
				XYAnimationControler.getInstance().showPopAnimation("元宝不足");
            }
            else
            {
                TDGAItem.OnPurchase("黄金锤", 3, 20);
                LocalData.getInstance().addChuiziNum(3);
            }
        }
    }
}

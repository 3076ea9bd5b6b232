/*
 * Runs the main menu screen. Awake registers this object as the shared instance and caches the
 * baozi, yuanbao and time transforms. Start then sets up the daily mission list and picks at most
 * one opening screen: the upgrade guide, the sign-in or gift panel, a pending screen from
 * XYParameterControler.uiType, or a dungeon-unlock banner. Clicks on every MainPanel child and on
 * the two counters go through allClickEvent, which unbinds all clicks and pauses camera input
 * before it opens a sub-panel. close, bindClickEvent and the gift callbacks turn clicks and camera
 * input back on, and Update redraws the countdown and counters every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class XYUIMainPanelControler : MonoBehaviour {
	
	public Camera MainCamera;
	
	public UILabel timerGift;

	
	/// <summary>
	/// Set in Awake, so getInstance returns null and logs an error if it is called before this
	/// object has woken.
	/// </summary>
	private static XYUIMainPanelControler _instance;
	public bool hasFocus = false;

    public bool isDebugMode = false;
	
	public static XYUIMainPanelControler getInstance()
	{
		if(_instance==null)
		{
			Debug.LogError("XYUIMainPanelControler instance is null");
			return null;
		}
		return _instance;
	}
	
	/// <summary>
	/// Child of baozi. Update shows it only while the baozi count is below its maximum.
	/// </summary>
	Transform time;
	Transform baozi;
	Transform yuanbao;
	
	/// <summary>
	/// Must run before Update, which uses all three cached transforms. If there is no "baozi"
	/// child, the time lookup on the next lines throws.
	/// </summary>
	void bindUIObject()
	{
		baozi=transform.FindChild("baozi");
		yuanbao=transform.FindChild("yuanbao");
		
		time=baozi.FindChild("time");
        
	}

	/// <summary>
	/// The flag becomes true for dungeon 1, 2 or 3 when the current max level is above 15, 40 or
	/// 60. isTrigerUnlockFuben can also set it. For example, dungeon 2 with max level 41 gives
	/// true. Any other dungeon number relies only on that trigger. The same flag is passed to
	/// XYUIFBLevelControler.init and returned.
	/// </summary>
	public bool initFbLevelData(int level)
	{
		
		bool isLock = false;
		
		switch(level)
		{
		case 1:
				if(LocalData.getInstance().getCurrentMaxLevel() >15)
						isLock=true;
				break;
		case 2:
				if(LocalData.getInstance().getCurrentMaxLevel() >40)
						isLock=true;
				break;
		case 3:
				if(LocalData.getInstance().getCurrentMaxLevel() >60)
						isLock=true;
				break;
		
		}

		disableTheRotateScene();

		isLock = isLock || LocalData.getInstance().isTrigerUnlockFuben();

		transform.root.FindChild("FBLevelSelect").GetComponent<XYUIFBLevelControler>().init(level,isLock);
		
		
		return isLock;
	}

	/// <summary>
	/// Only levels up to the current max level open a panel. Higher levels log a message and return
	/// false.
	/// </summary>
	public bool initLevelData(int level)
	{
        if (level <= LocalData.getInstance().getCurrentMaxLevel())
        {
            // Throws if levelMap has no entry for this level.
            DataLevel thelevel = DataSource.levelMap[level];

			// A result of 3 means every requirement is met, so the level select panel opens. A
			// result of 1 or 2 opens the check panel instead.
			if(check(thelevel) !=3)
			{
				transform.FindChild("UILevelCheckPanel").GetComponent<XYUILevelCheckControler>().initWithData(thelevel);
			}
			else
			{
                Transform itemObj = InitUIPrefab.getInstance().mInstantiate("UILevelSelectPanel");
                XYUILevelSelectControler contol = itemObj.GetComponent<XYUILevelSelectControler>();
                contol.showLevelSelectPanel(level, thelevel);
			}

            return true;
        }
        else
        {
            Debug.Log("当前关卡未解锁：" + level);
            return false;
        }

	}


	/// <summary>
	/// Returns 1 when too few skills are unlocked, 2 when enough are unlocked but too few reach the
	/// required level, and 3 when both requirements pass or openlimit1 is zero or less. Example:
	/// openlimit1 = 3, openlimit2 splits into 2 and 5, and the unlocked list is [6, 3, 5]. The list
	/// has 3 entries, which meets 3. Two entries are at least 5, which meets 2, so the result is 3.
	/// </summary>
	public int check(DataLevel data)
	{
		//没有开启限制开关则布条件执行，直接返回3
		if(data.openlimit1 <= 0)
		{
			return 3;
		}

		int needSkillNum = data.openlimit1;
		string[] skillinfo = Tools.splitString(data.openlimit2);
		int needLevelNum =int.Parse(skillinfo[0]);
		int skillLevel=int.Parse(skillinfo[1]);


		// Each entry in this list is treated as a skill level and compared against skillLevel.
		List<long> list = LocalData.getInstance().getUnlockedSkillsWithLevel();

		if(list.ToArray().Length >= needSkillNum)
		{
			int checkCount =0;

			foreach(int level in list.ToArray())
			{
				if(level >= skillLevel)
				{
					checkCount++;
				}
			}

			if(checkCount >= needLevelNum)
			{
				return 3;
			}
			else
			{
				return 2;
			}
		}

		return 1;



	}


    /// <summary>
    /// The instance is assigned first, so other scripts can reach this controller from their own
    /// Start.
    /// </summary>
    void Awake()
    {
        _instance = this;

        bindUIObject();

		if(LocalData.getInstance().isBGMOn())
		{
			XYSoundEffectControler.getInstance().setBGMOn(true);
		}
		
		// The B_Tel button follows the isTelShow flag each time this panel wakes.
		if(XYParameterControler.isTelShow)
		{
			transform.FindChild("MainPanel").FindChild("B_Tel").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_Tel").gameObject.SetActive(false);
		}
    }
	// Use this for initialization
	void Start () {
		// Update checks the same two flags before it draws the countdown.
		if(LocalData.getInstance().isTrigerTimerGift() || !XYParameterControler.isTimerShow)
		{
			timerGift.transform.parent.gameObject.SetActive(false);
		}

		MsgNotifyMgr.getMobileCode();
		MsgNotifyMgr.getTelShow();
		MsgNotifyMgr.getTipType();

		// bindClickEvent also runs refreshMark, so the button marks are correct before any opening
		// screen appears.
		XYParameterControler.getInstance().initThePowerData();
		bindClickEvent();

		// This case only matches one guide state. All normal clicks are removed, and only the
		// guide pointer stays clickable. Its name "guider_B_up" must match the case in
		// allClickEvent.
		if(LocalData.getInstance().getCurrentGuideStage()==7 && LocalData.getInstance().getCurrentLevel(false)==6 && LocalData.getInstance().getCurrentMaxLevel()==7)
		{
			 transform.root.FindChild("GuidePanel").FindChild("GuideCover").GetComponent<UI2DSprite>().sprite2D=ResControler.getInstance().getSprite("guider/guide_upLevel", "guide_upLevel");

			unbindClickEvent();
			
			disableTheRotateScene();

			Transform upButton=transform.FindChild("MainPanel").FindChild("B_up");
			GameObject guideObj=Tools.getGuiderObject(transform.root.FindChild("GuidePanel"));
			guideObj.transform.position=upButton.position;
			// Places the pointer 30 units above the B_up button.
			guideObj.transform.localPosition+=new UnityEngine.Vector3(0,30f,0);
			guideObj.name="guider_B_up";

			XYAnimationControler.getInstance().guidePointAnimation(guideObj);

			UIEventListener.Get(guideObj).onClick=allClickEvent;

		}
		else if(!LocalData.getInstance().isFirstGame() && !XYParameterControler.showedSignPanel)
		{
			// The static flag limits this to once per run. If the player has not signed today the
			// sign panel opens. Otherwise the gift panel opens, and showedGiftPanel is set so that
			// closing the sign panel will not open the gift panel again.
			XYParameterControler.showedSignPanel=true;
			if(Tools.getXYDate()!=LocalData.getInstance().getLastSignDate())
			{
				showUI(UITypes.Sign);
			}
			else
			{//跳过签到页面直接打开礼包界面
				XYParameterControler.showedGiftPanel=true;
				showUI(UITypes.Fuli);
			}
		}

		//生成当日任务列表
		bool isOutDate = LocalData.getInstance().getLastPlayDate() == Tools.getXYDate()? false:true;
		// Draws from a weighted table. Each mission entry from key 1 to Count-1 writes its id into
		// allIds as many times as its probability. Entry 999 holds the total, which must equal the
		// sum of those weights. Example: weights 2 and 1 give [m1, m1, m2] with a total of 3.
		if(isOutDate)
		{
			List<int> mTypes=new List<int>();
			List<int> missionIds=new List<int>();
			
			int total= DataSource.mapMission[999].probability;
			int[] allIds=new int[total];
			int idsIndex=0;
			for(int i=0;i<DataSource.mapMission.Count-1;i++)
			{
				DataMission mm=DataSource.mapMission[i+1];
				for(int j=0;j< mm.probability;j++)
				{
					allIds[idsIndex]=mm.missionId;
					idsIndex++;
				}
			}
			
			
			// The loop ends only after five distinct mission types are picked. While the max level
			// is 15 or less, type 2 is rejected, so five other types must be reachable.
			while(mTypes.Count<5)
			{
				// Subtracting one turns the draw into an array index, so the draw must fall
				// between 1 and total.
				int index=Tools.getRandom(total)-1;
				DataMission mission=DataSource.mapMission[allIds[index]];
				if(!mTypes.Contains(mission.missionType))
				{
					if(mission.missionType ==2 && LocalData.getInstance().getCurrentMaxLevel() <=15)
					{
						Debug.LogError("当前未开启副本");
					}
					else
					{
						mTypes.Add(mission.missionType);
						missionIds.Add(mission.missionId);
					}
				}
			}
			
			LocalData.getInstance().setMissionsId(missionIds);

            
            // Storing today's date limits mission generation to once per day.
            LocalData.getInstance().setLastPlayDate(Tools.getXYDate());
		}
		
		// Rebuilt on every Start. The key is missionTarget when it is nonzero, otherwise
		// missionType.
		GameConst.missionidWithType.Clear();
		
		// The keys are mission ids. refreshMark reads the values as progress.
		foreach(int id in LocalData.getInstance().getMissionsId().Keys)
		{
			DataMission data= DataSource.mapMission[id];
			int mtype=data.missionType;
			if(data.missionTarget!=0)
			{
				mtype=data.missionTarget;
			}
			GameConst.missionidWithType.Add(mtype,data.missionId);

		}	

		// A screen requested before entering this scene takes priority over the dungeon banner.
		if(XYParameterControler.uiType !=UITypes.None)
		{
			showUI(XYParameterControler.uiType);
		}
		else
		{
			FBCheckTips();
		}



		refreshMark();
	}
	
	/// <summary>
	/// If the player is returning from a dungeon, the dungeon panel reopens. A banner appears when
	/// the current level and max level show that level 15, 40 or 60 was just cleared, for example
	/// current level 15 and max level 16. It only appears when the max dungeon level is still 0.
	/// </summary>
	public void FBCheckTips()
	{
		if(XYParameterControler.isFB )
		{
			disableTheRotateScene();
			initFbLevelData(XYParameterControler.fbLevel);
		}
			//解锁了西游副本界面提示
		if(LocalData.getInstance().getCurrentLevel(false)==15 &&  LocalData.getInstance().getCurrentMaxLevel()==16)
		{
			XYParameterControler.fbLevel=1;
			if(LocalData.getInstance().getCurrentMaxFBLevel()==0)
			{
				XYSoundEffectControler.getInstance().playSound("getskill",0);
				transform.FindChild("FBCheck").FindChild("BG").gameObject.SetActive(true);
				UI2DSprite theSprite =transform.FindChild("FBCheck").FindChild("BG").GetComponent(typeof(UI2DSprite)) as UI2DSprite;
				transform.FindChild("FBCheck").FindChild("BG").FindChild("Frame").FindChild("Tips").GetComponent<UILabel>().text="西游副本--身世之谜";
				
				// A linear curve running from (0,0) to (1,1).
				Keyframe[] ks = new Keyframe[2];
				ks[0] = new Keyframe(0, 0);
				ks[1] = new Keyframe(1f,1f);
				AnimationCurve curve = new AnimationCurve(ks);
				
				// Raising the max dungeon level before the fade keeps the banner from showing
				// again.
				LocalData.getInstance().addCurrentMaxFBLevel();
                theSprite.FadeOut(1f, curve, onComplate, 2f);
				
			}
		}//解锁了西游副本界面提示
		else if(LocalData.getInstance().getCurrentLevel(false)==40 &&  LocalData.getInstance().getCurrentMaxLevel()==41)
		{
			
			XYParameterControler.fbLevel=2;
			
			if(LocalData.getInstance().getCurrentMaxFBLevel()==0)
			{
				XYSoundEffectControler.getInstance().playSound("getskill",0);
				transform.FindChild("FBCheck").FindChild("BG").gameObject.SetActive(true);
				UI2DSprite theSprite =transform.FindChild("FBCheck").FindChild("BG").GetComponent(typeof(UI2DSprite)) as UI2DSprite;
				transform.FindChild("FBCheck").FindChild("BG").FindChild("Frame").FindChild("Tips").GetComponent<UILabel>().text="西游副本--人参果之谜";
				
				Keyframe[] ks = new Keyframe[2];
				ks[0] = new Keyframe(0, 0);
				ks[1] = new Keyframe(1f,1f);
				AnimationCurve curve = new AnimationCurve(ks);
				
				LocalData.getInstance().addCurrentMaxFBLevel();
                theSprite.FadeOut(1f, curve, onComplate, 2f);
			}
		}
		else if(LocalData.getInstance().getCurrentLevel(false)==60 &&  LocalData.getInstance().getCurrentMaxLevel()==61)
		{
			XYParameterControler.fbLevel=3;
			
			if(LocalData.getInstance().getCurrentMaxFBLevel()==0)
			{
				XYSoundEffectControler.getInstance().playSound("getskill",0);
				transform.FindChild("FBCheck").FindChild("BG").gameObject.SetActive(true);
				UI2DSprite theSprite =transform.FindChild("FBCheck").FindChild("BG").GetComponent(typeof(UI2DSprite)) as UI2DSprite;
				transform.FindChild("FBCheck").FindChild("BG").FindChild("Frame").FindChild("Tips").GetComponent<UILabel>().text="西游副本--三打白骨精之谜";
				
				Keyframe[] ks = new Keyframe[2];
				ks[0] = new Keyframe(0, 0);
				ks[1] = new Keyframe(1f,1f);
				AnimationCurve curve = new AnimationCurve(ks);
				
				LocalData.getInstance().addCurrentMaxFBLevel();
                theSprite.FadeOut(1f, curve, onComplate, 2f);
			}
		}
		else
		{
			// With no unlock condition matched, the banner stays hidden.
			transform.FindChild("FBCheck").FindChild("BG").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Recomputes each button's red mark from LocalData. Every bindClickEvent calls it, so the
	/// marks update whenever clicks are rebound.
	/// </summary>
	void refreshMark()
	{


		if(Tools.getXYDate()!=LocalData.getInstance().getLastSignDate())
		{
			transform.FindChild("MainPanel").FindChild("B_sign").FindChild("mark").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_sign").FindChild("mark").gameObject.SetActive(false);
		}

		if(LocalData.getInstance().getMissionsId().Count > 0)
		{
			Dictionary<int,int> missionIds= LocalData.getInstance().getMissionsId();
			
			bool hasGetMission=false;
			
			foreach(int id in missionIds.Keys)
			{
				DataMission data =DataSource.mapMission[id];
				
				// Progress at or above the mission's amount means a reward is ready, so one match
				// is enough to show the mark.
				if(missionIds[id] >=data.amount)
				{
					hasGetMission =true;
					break;
				}
			}
			
			if(hasGetMission)
			{
				transform.FindChild("MainPanel").FindChild("B_mission").FindChild("mark").gameObject.SetActive(true);
			}
			else
			{
				transform.FindChild("MainPanel").FindChild("B_mission").FindChild("mark").gameObject.SetActive(false);
			}
			
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_mission").FindChild("mark").gameObject.SetActive(false);
		}

		// The mark shows when either the level-20 gift or the first-recharge gift is unclaimed.
		bool newHandGiftCanGet=false;
		if(LocalData.getInstance().getCurrentMaxLevel() > 20 && !LocalData.getInstance().isTriger20LevelGift())
		{
			newHandGiftCanGet=true;
		}
		
		if(!LocalData.getInstance().isTrigerChongzhiGift() && LocalData.getInstance().isFirstChongzhi())
		{
			newHandGiftCanGet=true;
		}
		
		if(newHandGiftCanGet)
		{
			transform.FindChild("MainPanel").FindChild("B_newhandGift").FindChild("mark").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_newhandGift").FindChild("mark").gameObject.SetActive(false);
		}

		bool heroCanLevelUp=false;

		int ownPantao=LocalData.getInstance().getPantaoNum();
		int ownXiandan=LocalData.getInstance().getXiandanNum();

        // Checks heroes 1 to 15. Each hero's cost entry is skillId + heroLevel - 1, so skillId
        // 1000 at level 3 reads element 1002. The mark shows as soon as one hero's costs are
        // covered by the player's pantao and xiandan.
        for (int i = 1; i <= 15; i++)
        {
            int skill_id = DataSource.heroMap[i].skillId;
            int heroLevel = LocalData.getInstance().getHeroLevel(i);

            // Heroes at level 0 or below are skipped, so no element lookup is made for them.
            if (heroLevel <= 0)
            {
                continue;
            }

            long id = skill_id + heroLevel - 1;

            DataElement data = DataSource.elementMap[id];

            if (data.pantaoNum <= ownPantao && data.xiandanNum <= ownXiandan)
            {
                heroCanLevelUp = true;
                break;
            }
        }
		if(heroCanLevelUp)
		{
			transform.FindChild("MainPanel").FindChild("B_up").FindChild("mark").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_up").FindChild("mark").gameObject.SetActive(false);
		}
		
		if(LocalData.getInstance().getChuiziNum() >=1)
		{
			transform.FindChild("MainPanel").FindChild("B_lottery").FindChild("mark").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_lottery").FindChild("mark").gameObject.SetActive(false);

		}
		if(XYParameterControler.hasNewAtlas)
		{
			transform.FindChild("MainPanel").FindChild("B_tujian").FindChild("mark").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("MainPanel").FindChild("B_tujian").FindChild("mark").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Lets other objects open the gift panel through the same path as a click.
	/// </summary>
	public void clickNewhandGift()
	{
		allClickEvent(transform.FindChild("MainPanel").FindChild("B_newhandGift").gameObject);
	}

	/// <summary>
	/// Called when the dungeon-unlock banner's fade finishes, and hides the banner.
	/// </summary>
	void onComplate()
	{
		transform.FindChild("FBCheck").FindChild("BG").gameObject.SetActive(false);
	}
	
	public void bindClickEvent()
	{
		refreshMark();

		Transform mainPanel=transform.FindChild("MainPanel");
		
		for(int i=0;i<mainPanel.childCount;i++)
		{
			// Every MainPanel child gets the shared handler. A new child therefore needs a case in
			// allClickEvent, or clicking it only logs an error.
			UIEventListener.Get (mainPanel.GetChild(i).gameObject).onClick=allClickEvent;
		}
		
		
		UIEventListener.Get (transform.FindChild("baozi").gameObject).onClick=allClickEvent;
		UIEventListener.Get (transform.FindChild("yuanbao").gameObject).onClick=allClickEvent;


	}
	
	public void unbindClickEvent()
	{
		Transform mainPanel=transform.Find("MainPanel");
		for(int i=0;i<mainPanel.childCount;i++)
		{
			UIEventListener.Get (mainPanel.GetChild(i).gameObject).onClick=null;
		}
		
		
		UIEventListener.Get (transform.FindChild("baozi").gameObject).onClick=null;
		UIEventListener.Get (transform.FindChild("yuanbao").gameObject).onClick=null;
	}

	/// <summary>
	/// Maps a requested screen to the same click path its button uses, or builds the panel directly
	/// for lottery and level selection.
	/// </summary>
	public void showUI(UITypes types)
	{
		switch(types)
		{
		case UITypes.Fuli:
			//显示礼包界面
			allClickEvent(transform.FindChild("MainPanel").FindChild("B_newhandGift").gameObject);
			break;
		case UITypes.Lottery:
			//显示获得宝箱界面
			unbindClickEvent();
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIchoujiang").FindChild("choujiang").GetComponent<XYUILottery>().init(true);
			break;
		case UITypes.Up:
			//显示练功界面
			allClickEvent(transform.FindChild("MainPanel").FindChild("B_up").gameObject);
			break;
		case UITypes.HardLevel:

			XYParameterControler.isFB=false;
			// Integer division by 20 gives the dungeon index. A max level of 45 gives 44 / 20 = 2,
			// and a max level of 15 gives 0, which is then raised to 1.
			XYParameterControler.fbLevel = (LocalData.getInstance().getCurrentMaxLevel()-1 )/20;
			XYParameterControler.isFB=true;
			if(XYParameterControler.fbLevel<1)
				XYParameterControler.fbLevel=1;

			int selectLevel=LocalData.getInstance().getCurrentMaxFBLevel();

			InitUIPrefab.getInstance().mInstantiate("UILevelSelectPanel").GetComponent<XYUILevelSelectControler>().showFBLevelSelectPanel(selectLevel);
			break;
		case UITypes.IngotStore:
			//显示充值界面
			allClickEvent(transform.FindChild("yuanbao").gameObject);
			break;
		case UITypes.SimpleLevel:
			{
				XYParameterControler.isFB=false;
				
				int maxLevel = LocalData.getInstance().getCurrentMaxLevel();
				
				// Opens the level select panel at the highest unlocked level, so levelMap must
				// contain that key.
				DataLevel thelevel = DataSource.levelMap[maxLevel];
				Transform itemObj = InitUIPrefab.getInstance().mInstantiate("UILevelSelectPanel");
				XYUILevelSelectControler contol = itemObj.GetComponent<XYUILevelSelectControler>();
				
				contol.showLevelSelectPanel(maxLevel,thelevel);
			}
			break;
		case UITypes.PowerStore:
			//显示商店界面 购买体力
			allClickEvent(transform.FindChild("baozi").gameObject);
			break;
		case UITypes.PropStore:
			//显示购买道具界面
			allClickEvent(transform.FindChild("MainPanel").FindChild("B_shop").gameObject);
			break;
		case UITypes.Sign:
			//显示每日签到
			allClickEvent(transform.FindChild("MainPanel").FindChild("B_sign").gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Every path starts by unbinding all clicks, so only one panel opens at a time. Clicks come
	/// back through close, the B_Timer callback, or immediately for B_newhandGift.
	/// </summary>
	public void allClickEvent(GameObject clickObj)
	{
		unbindClickEvent();

		switch(clickObj.name)
		{
		case "guider_B_up":
			//显示练功界面，销毁引导点
			XYSoundEffectControler.getInstance().playSound("button",0);

			// Removes the guide pointer before the upgrade panel opens.
			UnityEngine.Object.Destroy(clickObj);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UpPanel").GetComponent<XYUILevelUpControler>().init(true);
			break;
		case "B_setting":
			//显示设置界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UISet").GetComponent<XYUISetting>().init();
			break;
		case "B_tujian":
			//显示武将界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
            InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UITujian").GetComponent<XYTujianController>().init(TuJianType.Hero);
			break;
		case "B_bag":
			//显示背包界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIBag").GetComponent<XYUIBagController>().init();
			break;
		case "B_lottery":
			//显示抽奖界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIchoujiang").FindChild("choujiang").GetComponent<XYUILottery>().init(false);
			break;
		case "B_mission":
			//显示任务界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIMission").GetComponent<XYMissionController>().init();
			break;
		case "B_shop":
			//显示商店界面 购买道具
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIShop").GetComponent<XYShopController>().init(ShopType.Cuxiao,1);
			break;
		case "B_sign":
			//显示签到界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			// The panel starts at zero scale before it is activated and playTween runs.
			transform.FindChild("SignPanel").transform.localScale=Vector3.zero;
			transform.FindChild("SignPanel").gameObject.SetActive(true);
			transform.FindChild("SignPanel").GetComponent<XYUISignControler>().playTween();
			break;
		case "B_up":
			//显示练功界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UpPanel").GetComponent<XYUILevelUpControler>().init(false);
			break;
		case "B_Tel":
			//显示联系我们界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UITel").GetComponent<XYTelControler>().init();
			break;
		case "B_newhandGift":
			//显示新手礼包界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			// Rebinding here leaves the main buttons clickable under the gift panel.
			bindClickEvent();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIGift").GetComponent<XYUIGiftController>().init();
			break;
		case "baozi":
			//显示商店界面 购买体力
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIPowerStore").GetComponent<XYUIPowerStoreControler>().init(0);
			break;
		case "B_shihuiGift":
			//显示实惠礼包界面
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIShihuiGift").GetComponent<XYUIShihuiGiftControler>().init();
			break;
		case "yuanbao":
			//显示商店界面 购买元宝
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			InitUIPrefab.getInstance().mInstantiate("UIPanel").FindChild("UIShop").GetComponent<XYShopController>().init(ShopType.Chongzhi,1);
			break;
		case "B_Timer":
			XYSoundEffectControler.getInstance().playSound("button",0);
			disableTheRotateScene();
			// When the gift view finishes, camera input and clicks come back. The timer badge is
			// hidden once the gift has been triggered.
			GiftController.Instance.showGiftView(GiftType.TimerGift, () =>
			{

				enableTheRotateScene();
				bindClickEvent();	
				
				if(LocalData.getInstance().isTrigerTimerGift())
				{
					timerGift.transform.parent.gameObject.SetActive(false);
				}
			});

		    break;
		default:
			Debug.LogError("wrong event form:"+clickObj.name);
			break;
		}
	}

	
	/// <summary>
	/// Both camera components must be on MainCamera. This method and disableTheRotateScene always
	/// switch the two components together.
	/// </summary>
	public void enableTheRotateScene()
	{
		MainCamera.GetComponent<CreatePoint>().pointHasFocus=true;
		MainCamera.GetComponent<SceneRotate>().HasFocus=true;
	}
	
	public void disableTheRotateScene()
	{
		MainCamera.GetComponent<CreatePoint>().pointHasFocus=false;
		MainCamera.GetComponent<SceneRotate>().HasFocus=false;
	}


	/// <summary>
	/// Hides the target and restores clicks and camera input. Closing SignPanel or UIMission then
	/// opens a gift view, which pauses camera input again until its callback runs. Closing
	/// SignPanel can also open the gift panel once per run.
	/// </summary>
	public void close(GameObject target)
	{
		XYSoundEffectControler.getInstance().playSound("menuclose",0);

		target.SetActive(false);
		bindClickEvent();

		enableTheRotateScene();
		
		if(target.name=="SignPanel" && !XYParameterControler.showedGiftPanel)
		{
			XYParameterControler.showedGiftPanel=true;
			showUI(UITypes.Fuli);
		}

		if(target.name=="SignPanel") 
		{
			disableTheRotateScene();
			GiftController.Instance.showGiftView(GiftType.LukcGift, () =>
			{
				enableTheRotateScene();
			});
		}

		if(target.name=="UIMission") 
		{
			disableTheRotateScene();
			GiftController.Instance.showGiftView(GiftType.GrowUpGift, () =>
			{
				enableTheRotateScene();
			});
		}
        
	}
	

	
	void OnGUI()
	{
	}

	
	
	/// <summary>
	/// Each frame this refreshes the first-day countdown, the baozi refill timer and both counters.
	/// </summary>
	void Update()
	{
		if(!LocalData.getInstance().isTrigerTimerGift() && XYParameterControler.isTimerShow)
		{
			DateTime now=DateTime.Now;
			// Converts the time into seconds counted by day of year plus the time of day. Day 10
			// at 01:00:05 gives 864000 + 3600 + 5 = 867605. getFirstGameTIme is subtracted from
			// this, so it must use the same scale.
			int nowCount=now.DayOfYear*86400+now.Second+now.Minute*60+now.Hour*3600;
			int salt=nowCount-LocalData.getInstance().getFirstGameTIme();
			
			// The countdown is hidden before the first game time and after 24 hours have passed.
			if(salt>24*3600 || salt <0)
			{
				timerGift.gameObject.SetActive(false);
			}
			else
			{
				// Converts elapsed time into time remaining. If 3725 seconds have elapsed, 82675
				// remain, which displays as "22:57:55".
				salt=24*3600-salt;
				
				timerGift.gameObject.SetActive(true);

				string h=(salt/3600).ToString();
				string m=((salt%3600)/60).ToString();
				if(m.Length==1)
				{
					m="0"+m;
				}
				string s=(salt%60).ToString();
				if(s.Length==1)
				{
					s="0"+s;
				}

				timerGift.text=h+":"+m+":"+s;
			}
			
		}

		
		// Shown as minutes:seconds without padding, so 125 seconds displays as "2:5".
		float deltaTime = XYParameterControler.getInstance().deltaTime;

		if(LocalData.getInstance().getBaoziNum() < LocalData.getInstance().getBaoziMaxNum() )
		{
			time.gameObject.SetActive(true);
			time.GetComponent<UILabel>().text=((int)deltaTime /60)+":"+((int)deltaTime %60);
		}
		else
		{
			time.gameObject.SetActive(false);
			time.GetComponent<UILabel>().text=string.Empty;
		}
		
		
		// Both counters are rewritten every frame, so changes elsewhere to LocalData appear
		// without any notification.
		yuanbao.FindChild("Label").GetComponent<UILabel>().text=LocalData.getInstance().getYuanbaoNum().ToString();
		baozi.FindChild("Label").GetComponent<UILabel>().text=LocalData.getInstance().getBaoziNum().ToString()+"/"+LocalData.getInstance().getBaoziMaxNum();

	}
}

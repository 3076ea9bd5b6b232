/*
 * Runs a level-select popup in two modes: normal levels and a separate mode flagged by isFB. Each
 * show method resets a scale tween, activates the panel and calls bindUIObject, which looks up all
 * child transforms. It then feeds level data into property setters that update labels, show or
 * hide goal slots and rebuild each colour's hero grid from the unlocked hero lists.
 * resetSkillPosition then centres each grid on the stored current heroes. The start handlers save
 * the centred hero of each colour, then spend keys or baozi equal to Energy_num, or show a
 * shortage message.
 */
using UnityEngine;
using ExtendFunction;
public class XYUILevelSelectControler : MonoBehaviour
{
	/// <summary>
	/// The component's own transform, set in bindUIObject; every later child lookup starts from it.
	/// </summary>
	Transform panel;
	Transform labelLevel;
	Transform goal_1;
	Transform labelGoal_1;
	Transform goal_2;
	Transform labelGoal_2;
	Transform goal_3;
	Transform labelGoal_3;
	Transform moves;
	Transform labelMoves;
	Transform labelEnergy;
	Transform map;

	Transform heroBlue;
	Transform heroBlueLock;

	Transform heroGreen;
	Transform heroGreenLock;

	Transform heroRed;
	Transform heroRedLock;

	Transform heroYellow;
	Transform heroYellowLock;

	Transform heroPurple;
	Transform heroPurpleLock;
	/// <summary>
	/// Set by the two show methods before any setter runs; the hero setters read it to choose which
	/// unlocked lists to query, and onHeroClick reads it to pick the skill level.
	/// </summary>
	bool isFB=false;
	/// <summary>
	/// Backing fields for the Goal_*_num, Moves_num and Energy_num properties, whose setters also
	/// refresh the bound labels.
	/// </summary>
	int goal_1_num;
	int goal_2_num;
	int goal_3_num;
	int moves_num;

	/// <summary>
	/// Backing fields for the per-colour hero properties; the setters store the count but use it
	/// only to choose locked or unlocked display.
	/// </summary>
	int heroBlueNum;
	int heroGreenNum;
	int heroRedNum;
	int heroYellowNum;
	int heroPurpleNum;

	int energy_num;

	/// <summary>
	/// Registered as the close button's click handler in bindUIObject; asks the main panel
	/// controller to close this panel's object.
	/// </summary>
	void onClose (GameObject obj)
	{
		
		XYUIMainPanelControler.getInstance().close (this.gameObject);
	}

	/// <summary>
	/// Re-run on every show call, so all transforms are looked up again each time. The parameter
	/// hides the isFB field, so only the sprite choice below depends on it. It must run before any
	/// property setter, because the setters dereference these transforms.
	/// </summary>
	void bindUIObject (bool isFB=false)
	{
		panel = this.transform;
		
		// Uses assignment rather than +=, so binding again on a later show replaces the handler
		// instead of adding a second one.
		UIEventListener.Get (panel.FindChild ("close").gameObject).onClick = onClose;

		labelLevel = panel.FindChild ("LevelName");
		Transform tbtn = panel.FindChild ("ButtonStart").FindChild ("Energy");
		// Chooses the start button's energy icon: T_startgame02 in the mode flagged by isFB,
		// T_startgame01 otherwise.
		if (isFB) {
			tbtn.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/T_startgame02", "T_startgame02");	
		} else {
			tbtn.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/T_startgame01", "T_startgame01");	
		}
		labelEnergy = tbtn.FindChild ("Label");
		Transform goalParent = panel.FindChild ("Goal");
		map = goalParent.FindChild ("Map");

		goal_1 = goalParent.FindChild ("Goal_1");
		labelGoal_1 = goal_1.FindChild ("LabelGoal_1");

		goal_2 = goalParent.FindChild ("Goal_2");
		labelGoal_2 = goal_2.FindChild ("LabelGoal_2");

		goal_3 = goalParent.FindChild ("Goal_3");
		labelGoal_3 = goal_3.FindChild ("LabelGoal_3");

		moves = goalParent.FindChild ("Moves");
		labelMoves = moves.FindChild ("LabelMove");

		Transform heroParent = panel.FindChild ("Skills");

		heroBlue = heroParent.FindChild("HeroBlue");
		heroBlueLock = heroBlue.FindChild("Lock");
		heroGreen = heroParent.FindChild("HeroGreen");
		heroGreenLock = heroGreen.FindChild("Lock");
		heroPurple = heroParent.FindChild("HeroPurple");
		heroPurpleLock = heroPurple.FindChild("Lock");
		heroRed = heroParent.FindChild("HeroRed");
		heroRedLock = heroRed.FindChild("Lock");
		heroYellow = heroParent.FindChild("HeroYellow");
		heroYellowLock = heroYellow.FindChild("Lock");

	}
	/// <summary>
	/// Shows a skill tip for a clicked hero slot, using the heroID stored in that slot by the hero
	/// setters.
	/// </summary>
	public void onHeroClick(GameObject heroItem)
	{
		int heroID=(int)heroItem.GetComponent<HeroItem> ().heroID;
		int levelIndex;
		// In the mode flagged by isFB with fbLevel 1, the level index is fixed at 9. Otherwise it
		// is the saved hero level minus one, so level 3 gives index 2.
		if (isFB&&XYParameterControler.fbLevel==1) {
			levelIndex = 9;
		}
		else {
			levelIndex = LocalData.getInstance().getHeroLevel(heroID) - 1;
		}
	
		// The element key is the hero's elementid plus the index; for example, elementid 500 at
		// saved level 3 gives key 502.
		DataElement data =DataSource.elementMap[DataSource.heroMap[heroID].elementid+levelIndex];
		GameObject skillTips=panel.FindChild ("Skills/SkillTips").gameObject;
		skillTips.SetActive (true);
		// The lowercased colour enum name is used both as the resource path suffix and as the
		// sprite name.
		string colorName = ((ColorType)data.colorType).ToString ().ToLower ();
		skillTips.transform.FindChild ("Head").GetComponent<UI2DSprite> ().sprite2D=ResControler.getInstance().getSprite(
			"UI/" + colorName,colorName);
		skillTips.transform.FindChild ("Tips").GetComponent<UILabel> ().text = "等级："+data.level + " 伤害：" +data.attack;
		// Sets alpha back to fully opaque before the fade starts, so a tip opened after an earlier
		// fade begins visible.
		Color c = Color.white;
		c.a = 1;
		skillTips.GetComponent<UI2DSprite>().color=c;
		UI2DSprite uiSp = skillTips.GetComponent ("UI2DSprite") as UI2DSprite;
		// Builds a linear curve from (0,0) to (1,1) and passes it to the FadeOut extension with a
		// duration of 1.
		Keyframe[] ks = new Keyframe[2];
		ks [0] = new Keyframe (0, 0);
		ks [1] = new Keyframe (1, 1);
		AnimationCurve myCurve = new AnimationCurve (ks);
		uiSp.FadeOut (1, myCurve, null, 1);
	
	}
	/// <summary>
	/// Maps a level number to a table key as 200 + level + (fbLevel − 1) × 10. For example, fbLevel
	/// 2 and level 3 give 200 + 3 + 10 = 213.
	/// </summary>
	public void showFBLevelSelectPanel(int level)
	{
		level=200+level+(XYParameterControler.fbLevel-1)*10;
		FbLevel fblevel= DataSource.mapFbLevel [level];

		showFBLevelSelectPanel (fblevel);
	}
	/// <summary>
	/// Shows the panel in the mode flagged by isFB. The map sprite is not touched here, so it keeps
	/// whatever the last normal show set.
	/// </summary>
	public void showFBLevelSelectPanel(FbLevel levelData)
	{	
		
		// Must be set before the hero setters below, because they call the unlocked-list getters
		// with isFB.
		isFB = true;
		XYSoundEffectControler.getInstance().playSound("menuopen",0);
		TweenScale tween = this.GetComponent<TweenScale> ();
		// Sets the scale to zero before restarting the tween, so the panel scales up from nothing
		// even if it was already open.
		this.transform.localScale=Vector3.zero;
		tween.ResetToBeginning ();
		tween.PlayForward ();

		this.gameObject.SetActive (true);
		bindUIObject (true);
		labelLevel.GetComponent<UILabel> ().text =levelData.name;
		// Records the level id as the current level for this mode before any start button press.
		LocalData.getInstance ().setCurrentFBLevel(levelData.id);
		// Each setter refills its colour's grid from the unlocked list; the count passed decides
		// whether the lock or the scroll view is shown.
		HeroPurpleNum =LocalData.getInstance().getUnLockedPurpleHerosID (isFB).Count;
		HeroBlueNum =LocalData.getInstance().getUnLockedBlueHerosID(isFB).Count;
		HeroRedNum =LocalData.getInstance().getUnLockedRedHerosID (isFB).Count;
		HeroGreenNum =LocalData.getInstance().getUnLockedGreenHerosID (isFB).Count;
		HeroYellowNum =LocalData.getInstance().getUnLockedYellowHerosID (isFB).Count;

		// Each goal setter runs before its sprite check, because the setter hides the goal object
		// when its count is 0. A goal with no target therefore never loads a sprite.
		Goal_1_num=levelData.goal1_num;
		if(goal_1.gameObject.activeSelf)
		goal_1.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (levelData.atlas, levelData.goal1);

		Goal_2_num=levelData.goal2_num;
		if(goal_2.gameObject.activeSelf)
		goal_2.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (levelData.atlas, levelData.goal2);

		Goal_3_num=levelData.goal3_num;
		if(goal_3.gameObject.activeSelf)
		goal_3.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (levelData.atlas, levelData.goal3);


		// Routes the start button to onFBStart, replacing any onClickStart set by a previous
		// normal show.
		UIEventListener.Get (panel.FindChild ("ButtonStart").gameObject).onClick = onFBStart;
		Moves_num = levelData.moveStep;
		// The cost here is the level's keyNum, which onFBStart compares against the saved key
		// count.
		Energy_num = levelData.keyNum;
		// Runs last so the grids are already filled when centring looks for matching heroID
		// values.
		resetSkillPosition ();

	}
	/// <summary>
	/// Reads the object each colour grid's UICenterOnChild is centred on and saves its heroID as
	/// that colour's current hero. If no object is centred, that colour's saved ID is left
	/// unchanged.
	/// </summary>
	public void onFBStart(GameObject obj)
	{
		XYSoundEffectControler.getInstance().playSound("button",0);
		GameObject blueCenteredObject = heroBlue.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject greenCenteredObject = heroGreen.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject yellowCenteredObject = heroYellow.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject purpleCenteredObject = heroPurple.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject redCenteredObject = heroRed.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;

		if (blueCenteredObject != null)
			LocalData.getInstance().setCurrentBlueHeroID(blueCenteredObject.GetComponent<HeroItem>().heroID);
		if (greenCenteredObject != null)
			LocalData.getInstance().setCurrentGreenHeroID(greenCenteredObject.GetComponent<HeroItem>().heroID);
		if (yellowCenteredObject != null)
			LocalData.getInstance().setCurrentYellowHeroID(yellowCenteredObject.GetComponent<HeroItem>().heroID);
		if (purpleCenteredObject != null)
			LocalData.getInstance().setCurrentPurpleHeroID(purpleCenteredObject.GetComponent<HeroItem>().heroID);
		if (redCenteredObject != null)
			LocalData.getInstance().setCurrentRedHeroID(redCenteredObject.GetComponent<HeroItem>().heroID);
		// Deducts the cost only when there are enough keys, by adding the negative of Energy_num;
		// then it hides the panel and inits the tips panel found under the scene root as UITips.
		if (LocalData.getInstance ().getKeyNum () >= Energy_num) {
		this.gameObject.SetActive (false);
		LocalData.getInstance().addKeyNum(Energy_num*-1);

			XYUITipsControler tips=this.transform.root.FindChild("UITips").GetComponent<XYUITipsControler>();
			tips.init(true);
		} else {
			// With too few keys, nothing is deducted and the panel stays open; only a pop-up
			// message is shown.
			XYAnimationControler.getInstance().showPopAnimation("当前钥匙不足！");
		}
	}
	/// <summary>
	/// Shows the panel for a normal level; here the start cost is paid from the baozi count.
	/// </summary>
	public void showLevelSelectPanel (int level,DataLevel levelData)
	{
		isFB = false;
		XYSoundEffectControler.getInstance().playSound("menuopen",0);
		TweenScale tween = this.GetComponent<TweenScale> ();
		this.transform.localScale=Vector3.zero;
		tween.ResetToBeginning ();
		tween.PlayForward ();
		
		this.gameObject.SetActive (true);
		bindUIObject ();
		// Passes false directly, which matches the isFB value just set.
		HeroPurpleNum =LocalData.getInstance().getUnLockedPurpleHerosID (false).Count;
		HeroBlueNum =LocalData.getInstance().getUnLockedBlueHerosID(false).Count;
		HeroRedNum =LocalData.getInstance().getUnLockedRedHerosID (false).Count;
		HeroGreenNum =LocalData.getInstance().getUnLockedGreenHerosID (false).Count;
		HeroYellowNum =LocalData.getInstance().getUnLockedYellowHerosID (false).Count;
		// Chooses one map sprite per block of 20 levels: levels 1–20 give P_map01, level 21 gives
		// P_map02, and level 45 gives (44 / 20) + 1 = 3, so P_map03.
		string mapname = "P_map0" + ((level - 1) / 20 + 1).ToString ();
		map.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite ("UI/" + mapname,mapname);
		LocalData.getInstance().setCurrentLevel(level);
		// The title is the level number followed by the level name.
		labelLevel.GetComponent<UILabel> ().text = "第" +level.ToString ()+"关："+ levelData.name;
		Goal_1_num=levelData.goal1_num;
		
		if(goal_1.gameObject.activeSelf)
		goal_1.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (levelData.atlas, levelData.goal1);
		
		Goal_2_num=levelData.goal2_num;
		if(goal_2.gameObject.activeSelf)
		goal_2.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (levelData.atlas, levelData.goal2);
		
		Goal_3_num=levelData.goal3_num;
		if(goal_3.gameObject.activeSelf)
		goal_3.GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance ().getSprite (levelData.atlas, levelData.goal3);
		
		// Routes the start button to onClickStart, replacing any onFBStart handler from an earlier
		// show.
		UIEventListener.Get (panel.FindChild ("ButtonStart").gameObject).onClick = onClickStart;

		Moves_num = levelData.moveStep;
		// Energy_num comes from the level's energy field here, unlike the keyNum used in the other
		// mode.
		Energy_num = levelData.energy;
		resetSkillPosition ();





	}
	/// <summary>
	/// For each current hero ID, finds the grid slot with the matching heroID in that hero's colour
	/// grid and calls its UICenterOnClick.OnClick, so the scroll view centres on that hero. It
	/// always queries with false, whichever mode is showing.
	/// </summary>
	public void resetSkillPosition()
	{

		foreach (long heroid in LocalData.getInstance().getCurrentHerosID(false)) {
			// IDs of zero or below are skipped before the heroMap lookup.
			if(heroid <= 0)continue;
			DataHero hero = DataSource.heroMap[heroid];
			switch (hero.colorType) {
			case (int)ColorType.Blue:
				Transform blueGrid = heroBlue.FindChild ("ScrollView").FindChild ("Grid");
				// Only the first slot whose heroID matches is centred. If no slot matches, that
				// grid is left where it is.
				for (int j = 0; j < blueGrid.childCount; ++j) {
					if (blueGrid.GetChild (j).GetComponent<HeroItem> ().heroID == heroid) {

						blueGrid.GetChild(j).GetComponent<UICenterOnClick> ().OnClick();
						break;
					}
				}
				break;
			case (int)ColorType.Green:
				Transform greenGrid = heroGreen.FindChild ("ScrollView").FindChild ("Grid");
				for (int j = 0; j < greenGrid.childCount; ++j) {
					if (greenGrid.GetChild (j).GetComponent<HeroItem> ().heroID == heroid) {
						greenGrid.GetChild(j).GetComponent<UICenterOnClick> ().OnClick();
						break;
					}
				}
				break;
			case (int)ColorType.Purple:
				Transform purpleGrid = heroPurple.FindChild ("ScrollView").FindChild ("Grid");
				for (int j = 0; j < purpleGrid.childCount; ++j) {
					if (purpleGrid.GetChild (j).GetComponent<HeroItem> ().heroID == heroid) {
						purpleGrid.GetChild(j).GetComponent<UICenterOnClick> ().OnClick();
						break;
					}
				}
				break;
			case (int)ColorType.Red:
				Transform redGrid = heroRed.FindChild ("ScrollView").FindChild ("Grid");
				for (int j = 0; j < redGrid.childCount; ++j) {
					if (redGrid.GetChild (j).GetComponent<HeroItem> ().heroID == heroid) {
						redGrid.GetChild(j).GetComponent<UICenterOnClick> ().OnClick();
						break;
					}
				}
				break;
			case (int)ColorType.Yellow:
				Transform yellowGrid = heroYellow.FindChild ("ScrollView").FindChild ("Grid");
				for (int j = 0; j < yellowGrid.childCount; ++j) {
					if (yellowGrid.GetChild (j).GetComponent<HeroItem> ().heroID == heroid) {
						
						yellowGrid.GetChild(j).GetComponent<UICenterOnClick> ().OnClick();
						break;
					}
				}
				break;
			}
		}
	}
	

	/// <summary>
	/// Same flow as onFBStart, except the cost is checked against and deducted from the baozi
	/// count.
	/// </summary>
	public void onClickStart (GameObject obj)
	{
		// Calls updateLevel(5) on XYTalkingData before any other step of the start flow.
		XYTalkingData.getInstance ().updateLevel (5);
		XYSoundEffectControler.getInstance().playSound("button",0);
		GameObject blueCenteredObject = heroBlue.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject greenCenteredObject = heroGreen.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject yellowCenteredObject = heroYellow.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject purpleCenteredObject = heroPurple.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		GameObject redCenteredObject = heroRed.FindChild("ScrollView").FindChild("Grid").GetComponent<UICenterOnChild>().centeredObject;
		
		// A colour whose grid has no centred object keeps its previously saved hero ID.
		if (blueCenteredObject != null)
			LocalData.getInstance().setCurrentBlueHeroID(blueCenteredObject.GetComponent<HeroItem>().heroID);
		if (greenCenteredObject != null)
			LocalData.getInstance().setCurrentGreenHeroID(greenCenteredObject.GetComponent<HeroItem>().heroID);
		if (yellowCenteredObject != null)
			LocalData.getInstance().setCurrentYellowHeroID(yellowCenteredObject.GetComponent<HeroItem>().heroID);
		if (purpleCenteredObject != null)
			LocalData.getInstance().setCurrentPurpleHeroID(purpleCenteredObject.GetComponent<HeroItem>().heroID);
		if (redCenteredObject != null)
			LocalData.getInstance().setCurrentRedHeroID(redCenteredObject.GetComponent<HeroItem>().heroID);
		if (LocalData.getInstance ().getBaoziNum () >= Energy_num) {
		this.gameObject.SetActive (false);
		LocalData.getInstance().addBaoziNum(Energy_num*-1);
			XYUITipsControler tips=this.transform.root.FindChild("UITips").GetComponent<XYUITipsControler>();
			tips.init(true);
		} else {
			// With too little baozi, it instantiates the UIPanel prefab, inits its UIPowerStore
			// child with 1, and shows a message; nothing is deducted.
			InitUIPrefab.getInstance ().mInstantiate ("UIPanel").FindChild ("UIPowerStore").GetComponent<XYUIPowerStoreControler> ().init (1);
			XYAnimationControler.getInstance().showPopAnimation("体力不足，请补充");
		}
	}


	void Start ()
	{
		
	}

	/// <summary>
	/// Setting 0 hides the goal slot, and any other value shows it. The label is updated in both
	/// cases. The show methods read activeSelf right after this setter to decide whether to load
	/// the goal sprite.
	/// </summary>
	public int Goal_1_num {
		get{ return goal_1_num;}
		set{goal_1_num = value;
		if (goal_1_num == 0) {
			goal_1.gameObject.SetActive (false);
		} else {
			goal_1.gameObject.SetActive (true);
		}
			labelGoal_1.GetComponent<UILabel> ().text = goal_1_num.ToString ();}
	}

	/// <summary>
	/// Same rule as Goal_1_num: 0 hides the second goal slot; the label always shows the number.
	/// </summary>
	public int Goal_2_num {
		get{ return goal_2_num;}
		set{goal_2_num = value;
		if (goal_2_num == 0) {
			goal_2.gameObject.SetActive (false);
		} else {
			goal_2.gameObject.SetActive (true);
		}
			labelGoal_2.GetComponent<UILabel> ().text = "" + goal_2_num;}
	}

	/// <summary>
	/// Same rule for the third goal slot: 0 hides it.
	/// </summary>
	public int Goal_3_num {
		get{ return goal_3_num;}
		set {
			goal_3_num = value;
			if (goal_3_num == 0) {
				goal_3.gameObject.SetActive (false);
			} else {
				goal_3.gameObject.SetActive (true);
			}
			labelGoal_3.GetComponent<UILabel> ().text = "" + goal_3_num;}
	}

	/// <summary>
	/// Only refreshes the moves label; it has no show or hide rule.
	/// </summary>
	public int Moves_num {
		get{ return moves_num;}
		set {
			moves_num = value;
			labelMoves.GetComponent<UILabel> ().text = ""+moves_num;}
	}

	/// <summary>
	/// A value of 0 or below shows the lock and hides the scroll view. Otherwise the setter fetches
	/// the unlocked blue list again with isFB and fills grid children in order. The trailing loop
	/// hides the unused slots among the first three children. For example, two heroes leave index
	/// at 3, so child 2 is hidden.
	/// </summary>
	int HeroBlueNum {
		get{ return heroBlueNum;}
		set{
			heroBlueNum = value;
			if (heroBlueNum <= 0) {
				heroBlueLock.gameObject.SetActive (true);
				heroBlue.FindChild ("ScrollView").gameObject.SetActive (false);
			} else {
				heroBlueLock.gameObject.SetActive (false);
				heroBlue.FindChild ("ScrollView").gameObject.SetActive (true);
				Transform heroGrid = heroBlue.FindChild ("ScrollView/Grid");
				int index = 1;
				foreach (long heroid in LocalData.getInstance().getUnLockedBlueHerosID (isFB)) {
					DataHero hero = DataSource.heroMap [heroid];
					int heroLevel = LocalData.getInstance ().getHeroLevel (hero.id);
					// The element key is skillId plus level minus one; level 1 uses skillId
					// itself. This is a different base field from the elementid that onHeroClick
					// uses.
					DataElement heroElement = DataSource.elementMap [hero.skillId + heroLevel - 1];
					// The click handler is assigned with =, so refilling a slot replaces its
					// handler instead of stacking one.
					UIEventListener.Get (heroGrid.GetChild (index - 1).gameObject).onClick = onHeroClick;
					heroGrid.GetChild (index - 1).gameObject.SetActive (true);
					heroGrid.GetChild (index - 1).GetComponent<HeroItem> ().heroID = hero.id;
					heroGrid.GetChild (index - 1).FindChild ("SkillSprite").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.icon);
					// Skills with skillstyle other than 1 get a cover sprite named after
					// skillDistValue; style 1 has its cover cleared to null.
					if (heroElement.skillstyle != 1) {
					heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.skillDistValue.ToString());
					} else {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D =null;
					}
					index++;
				}
				for(int i = index;i<4 ;i++)
				heroGrid.GetChild (i-1).gameObject.SetActive (false);
				
			}
		}
	}

	/// <summary>
	/// Same lock-or-fill rule as HeroBlueNum, applied to the green grid with the green unlocked
	/// list.
	/// </summary>
	int HeroGreenNum {
		get{ return heroGreenNum;}
		set{
			heroGreenNum = value;
			if (heroGreenNum <= 0) {
				heroGreenLock.gameObject.SetActive (true);
				heroGreen.FindChild ("ScrollView").gameObject.SetActive (false);
			} else {
				heroGreenLock.gameObject.SetActive (false);
				heroGreen.FindChild ("ScrollView").gameObject.SetActive (true);
				Transform heroGrid = heroGreen.transform.FindChild ("ScrollView/Grid");
				int index = 1;
				foreach (long heroid in LocalData.getInstance().getUnLockedGreenHerosID (isFB)) {
					UIEventListener.Get (heroGrid.GetChild (index - 1).gameObject).onClick = onHeroClick;
					DataHero hero = DataSource.heroMap [heroid];
					int heroLevel = LocalData.getInstance ().getHeroLevel (hero.id);
					DataElement heroElement = DataSource.elementMap [hero.skillId + heroLevel - 1];
					heroGrid.GetChild (index - 1).gameObject.SetActive (true);
					heroGrid.GetChild (index - 1).GetComponent<HeroItem> ().heroID = hero.id;
					heroGrid.GetChild (index - 1).FindChild ("SkillSprite").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.icon);
					if (heroElement.skillstyle != 1) {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.skillDistValue.ToString());
					} else {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D =null;
					}
					index++;
				}
				for(int i = index;i<4 ;i++)
					heroGrid.GetChild (i-1).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Same lock-or-fill rule as HeroBlueNum, applied to the red grid with the red unlocked list.
	/// </summary>
	int HeroRedNum {
		get{ return heroRedNum;}
		set{
			heroRedNum = value;
			if (heroRedNum <= 0) {
				heroRedLock.gameObject.SetActive (true);
				heroRed.FindChild ("ScrollView").gameObject.SetActive (false);
			} else {
				heroRedLock.gameObject.SetActive (false);
				heroRed.FindChild ("ScrollView").gameObject.SetActive (true);
				Transform heroGrid = heroRed.transform.FindChild ("ScrollView/Grid");
				int index = 1;
				foreach (long heroid in LocalData.getInstance().getUnLockedRedHerosID (isFB)) {
						UIEventListener.Get (heroGrid.GetChild (index-1).gameObject).onClick = onHeroClick;					
					DataHero hero = DataSource.heroMap [heroid];
					int heroLevel = LocalData.getInstance ().getHeroLevel (hero.id);
					DataElement heroElement = DataSource.elementMap [hero.skillId + heroLevel - 1];
					heroGrid.GetChild (index - 1).gameObject.SetActive (true);
					heroGrid.GetChild (index - 1).GetComponent<HeroItem> ().heroID = hero.id;
					heroGrid.GetChild (index - 1).FindChild ("SkillSprite").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.icon);
					if (heroElement.skillstyle != 1) {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.skillDistValue.ToString());
					} else {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D =null;
					}
					index++;
				}
				for(int i = index;i<4 ;i++)
					heroGrid.GetChild (i-1).gameObject.SetActive (false);
			}
		}
	}



	
	/// <summary>
	/// Same lock-or-fill rule as HeroBlueNum, applied to the yellow grid with the yellow unlocked
	/// list.
	/// </summary>
	int HeroYellowNum {
		get{ return heroYellowNum;}
		set{
			heroYellowNum = value;
			if (heroYellowNum <= 0) {
				heroYellowLock.gameObject.SetActive (true);
				heroYellow.FindChild ("ScrollView").gameObject.SetActive (false);
			} else {
				heroYellowLock.gameObject.SetActive (false);
				heroYellow.transform.FindChild ("ScrollView").gameObject.SetActive (true);
				Transform heroGrid = heroYellow.transform.FindChild ("ScrollView/Grid");
				int index = 1;
				foreach (long heroid in LocalData.getInstance().getUnLockedYellowHerosID (isFB)) {
						UIEventListener.Get (heroGrid.GetChild (index-1).gameObject).onClick = onHeroClick;
					DataHero hero = DataSource.heroMap [heroid];
					int heroLevel = LocalData.getInstance ().getHeroLevel (hero.id);
					DataElement heroElement = DataSource.elementMap [hero.skillId + heroLevel - 1];
					heroGrid.GetChild (index - 1).gameObject.SetActive (true);
					heroGrid.GetChild (index - 1).GetComponent<HeroItem> ().heroID = hero.id;
					heroGrid.GetChild (index - 1).FindChild ("SkillSprite").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.icon);
					if (heroElement.skillstyle != 1) {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.skillDistValue.ToString());
					} else {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D =null;
					}
					index++;
				}
				for(int i = index;i<4 ;i++)
					heroGrid.GetChild (i-1).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Same lock-or-fill rule as HeroBlueNum, applied to the purple grid with the purple unlocked
	/// list.
	/// </summary>
	int HeroPurpleNum {
		get{ return heroPurpleNum;}
		set{
			heroPurpleNum = value;
			if (heroPurpleNum <= 0) {
				heroPurpleLock.gameObject.SetActive (true);
				heroPurple.FindChild ("ScrollView").gameObject.SetActive (false);
			} else {
				heroPurpleLock.gameObject.SetActive (false);
				heroPurple.transform.FindChild ("ScrollView").gameObject.SetActive (true);
				Transform heroGrid = heroPurple.transform.FindChild ("ScrollView/Grid");
				int index = 1;
				foreach (long heroid in LocalData.getInstance().getUnLockedPurpleHerosID (isFB)) {
						UIEventListener.Get (heroGrid.GetChild (index-1).gameObject).onClick = onHeroClick; 
					DataHero hero = DataSource.heroMap [heroid];
					int heroLevel = LocalData.getInstance ().getHeroLevel (hero.id);
					DataElement heroElement = DataSource.elementMap [hero.skillId + heroLevel - 1];
					heroGrid.GetChild (index - 1).gameObject.SetActive (true);
					heroGrid.GetChild (index - 1).GetComponent<HeroItem> ().heroID = hero.id;
					heroGrid.GetChild (index - 1).FindChild ("SkillSprite").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.icon);
					if (heroElement.skillstyle != 1) {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D = ResControler.getInstance().getSprite(heroElement.atlas,heroElement.skillDistValue.ToString());
					} else {
						heroGrid.GetChild (index - 1).FindChild ("SkillSprite").FindChild("Cover").GetComponent<UI2DSprite> ().sprite2D =null;
					}
					index++;
				}
				for(int i = index;i<4 ;i++)
					heroGrid.GetChild (i-1).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// The start cost shown on the button label. The start handlers compare it with keys or baozi
	/// and subtract it when there are enough.
	/// </summary>
	public int Energy_num {
		get{ return energy_num;}
		set{energy_num = value;
			labelEnergy.GetComponent<UILabel>().text = "" +energy_num;}
	}
}

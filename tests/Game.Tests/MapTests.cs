/*
 * Drives the world map, its level markers and the level-select, check and chapter (FB) panels by
 * host drags and clicks, then checks labels, flags, the loaded scene and LocalData. MapBoot, which
 * HeroTests also uses, boots a new save and lets the first run proceed. It then applies an
 * optional change to LocalData, saves, and boots again on the same folder, so the menu opens on
 * that save. Some tests call check or panel methods, or set XYParameterControler statics, directly
 * to reach a case without the taps that lead to it.
 */
using UnityEngine;
using Xunit;

/// <summary>The world map and the way from it into a level (ref/jobs.md J4-J7, J22).</summary>
public class MapTests
{
	/// <summary>The main menu on a save past the first run's intro, as the menu shows it again in the same run
	/// (the sign-in panel already seen): the globe and its markers take the player's taps.</summary>
	internal static void MapBoot(System.Action<LocalData> prepare = null)
	{
		TestGame.Boot();
		// Ten seconds of game time take the first boot well past its timed screens before the save
		// is changed.
		EngineHost.Run(10);
		if (prepare != null) prepare(LocalData.getInstance());
		// Writes prepare's changes to the save folder that the second boot reads, so the reopened
		// menu sees them.
		LocalData.getInstance().saveArchive();
		TestGame.Boot(TestGame.SaveFolder);
		// Set after the reboot and before any game time passes, so the sign-in panel counts as
		// already seen.
		XYParameterControler.showedSignPanel = true;
		EngineHost.Run(0.1f);
	}

	[Fact]
	public void DraggingTurnsTheGlobeAndATapOnAnOpenMarkerOpensItsLevel()
	{
		MapBoot();
		Transform camera = Host.Find("Main Camera").transform;

		// a tap on a locked level opens nothing and leaves the map live
		Host.Drag("3DGround/Ground1/MyNode_2");
		Assert.Null(Host.Find("UIRoot/UILevelSelectPanel"));
		// pointHasFocus staying true means the globe still takes input. It turns false once a
		// level panel opens.
		Assert.True(camera.GetComponent<CreatePoint>().pointHasFocus);

		Host.Drag("3DGround/Ground1/MyNode_1");
		Assert.True(Host.Find("UIRoot/UILevelSelectPanel").activeSelf);
		Assert.False(camera.GetComponent<CreatePoint>().pointHasFocus);
	}

	[Fact]
	public void ADownwardDragTurnsTheGlobe()
	{
		MapBoot();
		// The drag runs from the FB_1 marker to MyNode_1. After 1 s the saved angle and the
		// camera's x rotation must both exceed 10.
		Host.Drag("3DGround/Ground1/FB_1", "3DGround/Ground1/MyNode_1");
		EngineHost.Run(1);
		Assert.True(LocalData.getInstance().getAngle() > 10);
		Assert.True(Host.Find("Main Camera").transform.eulerAngles.x > 10);
	}

	[Fact]
	public void TheLevelSelectListsTheHeroesAndStartPaysTheStaminaAndLoadsTheLevel()
	{
		MapBoot();
		Host.Drag("3DGround/Ground1/MyNode_1");
		string panel = "UIRoot/UILevelSelectPanel/";
		Assert.Equal("第1关：初入江湖", TestGame.Label(panel + "LevelName"));
		// Level 1 costs 5 stamina and the new save holds 20, which leaves the 15 checked after
		// Start.
		Assert.Equal("5", TestGame.Label(panel + "ButtonStart/Energy/Label"));
		// the new save owns hero 13, the first red one
		Assert.Equal(13, Host.Find(panel + "Skills/HeroRed/ScrollView/Grid/Hero1").GetComponent<HeroItem>().heroID);
		Assert.False(Host.Find(panel + "Skills/HeroRed/ScrollView/Grid/Hero2").activeSelf);
		Assert.False(Host.Find(panel + "Skills/HeroBlue/ScrollView").activeSelf);
		Host.Click(panel + "Skills/HeroRed/ScrollView/Grid/Hero1");
		Assert.StartsWith("等级：1 伤害：", TestGame.Label(panel + "Skills/SkillTips/Tips"));

		// The tip label is fetched before Start; its text must then match one of the mapTips
		// entries for level 1.
		UILabel tip = Host.Find("UIRoot").transform.FindChild("UITips/tips").GetComponent<UILabel>();
		Host.Click(panel + "ButtonStart");
		Assert.Equal(15, LocalData.getInstance().getBaoziNum());
		Assert.Contains(13L, LocalData.getInstance().getCurrentHerosID());
		Assert.Contains(DataSource.mapTips[1], t => t.tipsContents == tip.text);
		Assert.Equal("PlayScene", EngineHost.LoadedScene);
	}

	[Fact]
	public void ALevelWhoseLimitsTheSaveMissesShowsTheCheckPanelAndItsWay()
	{
		// Three addCurrentMaxLevel calls make level 4 reachable. Its limits ask for two skills and
		// one skill at level 3, while the save has one skill at level 1.
		MapBoot(save => { for (int i = 1; i < 4; i++) save.addCurrentMaxLevel(); });
		Host.Drag("3DGround/Ground1/MyNode_4");
		Assert.Null(Host.Find("UIRoot/UILevelSelectPanel"));
		Assert.Equal("拥有至少2种技能(1/2)", TestGame.Label("UIRoot/UILevelCheckPanel/CheckValue/Tips1"));
		Assert.Equal("至少1种技能达到3级(0/1)", TestGame.Label("UIRoot/UILevelCheckPanel/CheckValue/Tips2"));
		// too few skills: the button leads to the lottery
		Host.Click("UIRoot/UILevelCheckPanel/ButtonOpen");
		Assert.False(Host.Find("UIRoot/UILevelCheckPanel").activeSelf);
		Assert.True(Host.Find("UIRoot/UIchoujiang/choujiang").activeInHierarchy);
	}

	[Fact]
	public void TheUnlockLimitsCountTheSkillsAndTheirLevels()
	{
		MapBoot();
		XYUIMainPanelControler main = XYUIMainPanelControler.getInstance();
		DataLevel level = new DataLevel { id = 9, openlimit1 = 2, openlimit2 = "1,3" };
		// The asserts fix check's result: 3 when the level has no limit or meets both limits, 1
		// with too few skills, and 2 with enough skills but none at the required level.
		Assert.Equal(3, main.check(new DataLevel { openlimit1 = 0 }));
		Assert.Equal(1, main.check(level));
		LocalData save = LocalData.getInstance();
		// The first call gives hero 1's skill as a second skill. Raising it by 2 brings it to
		// level 3 and meets both of openlimit2 "1,3".
		save.skillLevelUp(DataSource.heroMap[1].skillId);
		Assert.Equal(2, main.check(level));
		save.skillLevelUp(DataSource.heroMap[1].skillId, 2);
		Assert.Equal(3, main.check(level));

		// enough skills, none at the level: the check panel's button leads to the level-up
		save.setHeroLevel(1, 1);
		main.transform.FindChild("UILevelCheckPanel").GetComponent<XYUILevelCheckControler>().initWithData(level);
		Assert.Equal("至少1种技能达到3级(0/1)", TestGame.Label("UIRoot/UILevelCheckPanel/CheckValue/Tips2"));
		Host.Click("UIRoot/UILevelCheckPanel/ButtonOpen");
		Assert.True(Host.Find("UIRoot/UpPanel").activeSelf);
	}

	[Fact]
	public void TheUnlockBannerOpensTheFirstChapterAndItsPointsLeadToAnFBLevel()
	{
		// Fifteen cleared levels, current level 15 and two keys make the chapter banner show and
		// open the first FB chapter.
		MapBoot(save => { for (int i = 1; i < 16; i++) save.addCurrentMaxLevel(); save.setCurrentLevel(15); save.addKeyNum(2); });
		Assert.Equal("西游副本--身世之谜", TestGame.Label("UIRoot/FBCheck/BG/Frame/Tips"));
		Assert.Equal(1, LocalData.getInstance().getCurrentMaxFBLevel());

		Host.Drag("3DGround/Ground1/FB_1");
		Assert.True(XYParameterControler.isFB);
		string fb = "UIRoot/FBLevelSelect/";
		Assert.Equal(LocalData.getInstance().getKeyNum().ToString(), TestGame.Label(fb + "Keys/num"));
		Assert.Equal("(0/10)", TestGame.Label(fb + "Tips/Label"));
		Assert.Equal("黄风岭", TestGame.Label(fb + "Levels/Point1/Tips"));
		// The sprite names show point 1 open and point 2 still locked.
		Assert.Equal("fb_open", Host.Find(fb + "Levels/Point1").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal("fb_lock", Host.Find(fb + "Levels/Point2").GetComponent<UI2DSprite>().sprite2D.name);

		Host.Click(fb + "Levels/Point1");
		string panel = "UIRoot/UILevelSelectPanel/";
		Assert.Equal("副本1：黄风岭", TestGame.Label(panel + "LevelName"));
		// chapter 1 plays one fixed hero a level pair
		Assert.Equal(3, Host.Find(panel + "Skills/HeroBlue/ScrollView/Grid/Hero1").GetComponent<HeroItem>().heroID);
		Assert.False(Host.Find(panel + "Skills/HeroRed/ScrollView").activeSelf);
		Host.Click(panel + "ButtonStart");
		Assert.Equal("PlayScene", EngineHost.LoadedScene);
		// getCurrentLevel(true) gives the FB level's number, 201 for chapter point 1.
		Assert.Equal(201, LocalData.getInstance().getCurrentLevel(true));
	}

	[Fact]
	public void AClosedChapterStaysClosed()
	{
		MapBoot();
		Host.Drag("3DGround/Ground1/FB_1");
		// On a new save the chapter stays closed. isFB stays false, point 1 shows fb_lock, and a
		// tap only brings the pop-up naming level 15 as the condition.
		Assert.False(XYParameterControler.isFB);
		Assert.Equal("fb_lock", Host.Find("UIRoot/FBLevelSelect/Levels/Point1").GetComponent<UI2DSprite>().sprite2D.name);
		Host.Click("UIRoot/FBLevelSelect/Levels/Point1");
		Assert.Null(Host.Find("UIRoot/UILevelSelectPanel"));
		Assert.Equal("通关15关后开启该副本！", TestGame.Label("UIRoot/GuidePanel/PopFrame"));
		Assert.Equal(0, LocalData.getInstance().getCurrentMaxFBLevel());
	}

	[Fact]
	public void StartWithTooFewStaminaOrKeysSpendsNothing()
	{
		// 3 stamina, or 4 where the second start's catch-up crossed a six-minute cycle: fewer than level 1's 5
		MapBoot(save => save.addBaoziNum(-17));
		// The count is read rather than fixed because of that catch-up. It must still be below
		// level 1's energy.
		int baozi = LocalData.getInstance().getBaoziNum();
		Assert.True(baozi < DataSource.levelMap[1].energy);
		Host.Drag("3DGround/Ground1/MyNode_1");
		Host.Click("UIRoot/UILevelSelectPanel/ButtonStart");
		// Start stays in MainScene and spends no stamina; instead it opens the power store along
		// with the shortage pop-up.
		Assert.Equal("MainScene", EngineHost.LoadedScene);
		Assert.Equal(baozi, LocalData.getInstance().getBaoziNum());
		Assert.True(Host.Find("UIRoot/UIPanel/UIPowerStore").activeSelf);
		Assert.Equal("体力不足，请补充", TestGame.Label("UIRoot/GuidePanel/PopFrame"));

		// FB level 202 costs a key, the new save has none
		XYParameterControler.fbLevel = 1;
		XYParameterControler.isFB = true;
		XYUILevelSelectControler select = Host.Find("UIRoot/UILevelSelectPanel").GetComponent<XYUILevelSelectControler>();
		select.showFBLevelSelectPanel(2);
		Host.Click("UIRoot/UILevelSelectPanel/ButtonStart");
		Assert.Equal("MainScene", EngineHost.LoadedScene);
		// The refused start leaves the key count at 0 and shows the missing-key pop-up.
		Assert.Equal(0, LocalData.getInstance().getKeyNum());
		Assert.Equal("当前钥匙不足！", TestGame.Label("UIRoot/GuidePanel/PopFrame"));
	}
}

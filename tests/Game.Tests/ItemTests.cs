using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>What a level offers beside the board (ref/jobs.md J8, J22, J26): the items and buying them, the gold box,
/// pause and restart, the FB drama and the in-level tutorial.</summary>
public class ItemTests
{
	const string Daoju = "Panel/PlayField/LayerDaoju/", Buy = "Panel/ParticalPanel/XYUI_BuyDaoju/", Pause = "Panel/UIPause/Pause/";

	/// <summary>Boots on a save the preparation leaves, taps the level's marker and starts it from the level select.</summary>
	static LocalData Enter(int level, System.Action<LocalData> prepare)
	{
		MapTests.MapBoot(prepare);
		Host.Drag("3DGround/Ground1/MyNode_" + level);
		Assert.True(Host.Click("UIRoot/UILevelSelectPanel/ButtonStart"));
		Assert.True(Until(STAGE.PLAY_STAGE, 20));
		return LocalData.getInstance();
	}

	static bool Until(STAGE stage, float seconds)
	{
		return TestGame.RunUntil(() => EngineHost.LoadedScene == "PlayScene" && Scene.getInstance() != null && Scene.getInstance().stage == stage, seconds);
	}

	static void Tap(params Node[] cells)
	{
		Assert.True(Host.Drag(cells.Select(n => "Panel/PlayField/LayerButton/Button" + n.x + "_" + n.y).ToArray()));
	}

	static Node Cell(int x, int y) { return Scene.nodeDatas[x, y]; }

	static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>The save as the archive file holds it.</summary>
	static LocalData Saved()
	{
		typeof(LocalData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		return LocalData.getInstance();
	}

	static IEnumerable<Node> Board() { return Scene.nodeDatas.Cast<Node>().Where(n => n.x < 7 && !n.isEmpty); }

	[Fact]
	public void EachItemDoesItsWorkSpendsOneSavedAndCountsItsMission()
	{
		LocalData save = Enter(3, s =>
		{
			for (int i = 1; i < 22; i++) s.addCurrentMaxLevel();
			s.addDaojuHuluNum(1); s.addDaojuYinyangping(1); s.addDaojuLinglongta(1); s.addDaojuBajiaoshan(1); s.addDaojuHuangjinsheng(1);
			s.setMissionsId(new List<int> { 6, 7, 8, 9, 10 });
		});
		Assert.Equal("1", TestGame.Label(Daoju + "hulu/Label"));

		// hulu: the tapped element explodes
		Node target = Cell(3, 3);
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(STAGE.DAOJU_STAGE, Scene.getInstance().stage);
		Tap(target);
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.True(target.isEmpty);
		Assert.NotSame(target, Cell(3, 3));
		Assert.Equal("0", TestGame.Label(Daoju + "hulu/Label"));

		// yinyangping: the tapped element turns into a skill ball of its colour
		int colour = Cell(3, 3).colorType;
		Assert.True(Host.Click(Daoju + "yinyangping"));
		Tap(Cell(3, 3));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.NotEqual(0, Cell(3, 3).skillStyle);
		Assert.Equal(colour, Cell(3, 3).colorType);

		// linglongta: the colour chosen in its tips explodes, each red hurting the boss
		Assert.True(Host.Click(Daoju + "linglongta"));
		List<Node> reds = Board().Where(n => n.GetType() == typeof(Element) && n.colorType == 3).ToList();
		int blood = Panel.getInstance().BloodRemain;
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips2/BG/3"));
		Assert.Equal(blood - reds.Sum(n => DataSource.elementMap[n.id].attack), Panel.getInstance().BloodRemain);
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.All(reds, n => Assert.True(n.isEmpty));

		// huangjinsheng binds the boss for six turns; bajiaoshan hits every monster on the board
		Assert.True(Host.Click(Daoju + "huangjinsheng"));
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips3/Button"));
		Assert.Equal(6, Field(Scene.getInstance(), "bossLockTime"));
		List<Node> vines = Board().Where(n => n.id == 20001).ToList();
		Assert.Equal(3, vines.Count);
		Assert.True(Host.Click(Daoju + "bajiaoshan"));
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips3/Button"));
		Assert.All(vines, n => Assert.Equal(1, ((Monster)n).blood));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.Equal(25, Panel.getInstance().Moves_n);

		save = Saved();
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { save.getDaojuHuluNum(), save.getDaojuYinyangping(), save.getDaojuLinglongta(), save.getDaojuBajiaoshan(), save.getDaojuHuangjinsheng() });
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { 6, 7, 8, 9, 10 }.Select(m => save.getMissionsId()[m]).ToArray());
	}

	[Fact]
	public void WithNoneLeftTheBuyPanelSellsForIngotsOrOffersUnpaidBillingAndALockedItemDoesNothing()
	{
		LocalData save = Enter(3, s => { for (int i = 1; i < 22; i++) s.addCurrentMaxLevel(); s.addYuanbaoNum(30 - s.getYuanbaoNum()); });
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
		// two hulus at twice the price of one (1500/100 ingots)
		Assert.Equal("30", TestGame.Label(Buy + "material_num"));
		Assert.Equal("X2", TestGame.Label(Buy + "daoju/Num"));
		Assert.False(Host.Find(Buy + "Tips").activeSelf);
		Assert.True(Host.Click(Buy + "Sure"));
		Assert.Equal(2, save.getDaojuHuluNum());
		Assert.Equal(0, save.getYuanbaoNum());
		Assert.False(Host.Find(Buy + "Sure").activeInHierarchy);

		// too few ingots: the panel offers the charge, which the billing leaves unpaid
		Assert.True(Host.Click(Daoju + "linglongta"));
		Assert.Equal("资费2元，购买“黄金玲珑塔”x3", TestGame.Label(Buy + "Tips"));
		Assert.True(Host.Click(Buy + "Sure"));
		Assert.Equal(0, save.getDaojuLinglongta());
		Assert.True(Host.Find(Buy + "Sure").activeInHierarchy);
		Assert.True(Host.Click(Buy + "close"));
		Assert.Equal(0, Saved().getDaojuLinglongta());

		// below level 2 every item is locked: its button passes -1 and nothing opens
		Enter(1, s => s.addCurrentGuideStage());
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
		Assert.Null(Host.Find("Panel/ParticalPanel"));
	}

	[Fact]
	public void TheGoldBoxDropsAtTenMovesBreaksOnTheBoardAndItsRewardIsSaved()
	{
		// level 2 played for the first time drops it (firstPro 1); blue is its goal, so chains avoid blue
		// mission 5 asks for two boxes opened
		LocalData save = Enter(2, s => { s.addCurrentMaxLevel(); for (int i = 1; i < 4; i++) s.addCurrentGuideStage(); s.setMissionsId(new List<int> { 1, 2, 3, 4, 5 }); });
		while (Panel.getInstance().Moves_n > 10)
			PlayTests.Drag(PlayTests.Chain(n => n.colorType != 1) ?? PlayTests.Chain(n => true));
		Node box = Board().Single(n => n.id == 20022);
		Assert.Equal("goldbox", box.node.GetComponent<UI2DSprite>().sprite2D.name);

		// a hulu on its neighbour breaks it, and it opens with the first box's rewards: 50-100 peaches, maybe a hammer
		int pantao = save.getPantaoNum(), chuizi = save.getChuiziNum();
		save.addDaojuHuluNum(1);
		Assert.True(Host.Click(Daoju + "hulu"));
		Tap(Board().First(n => n.GetType() == typeof(Element) && System.Math.Abs(n.x - box.x) + System.Math.Abs(n.y - box.y) == 1));
		Assert.True(TestGame.RunUntil(() => Scene.getInstance().isOpeningBox, 10));
		Assert.True(TestGame.RunUntil(() => !Scene.getInstance().isOpeningBox, 10));
		Assert.True(box.isEmpty);
		save = Saved();
		Assert.Equal(1, save.getGoldBoxNum());
		Assert.InRange(save.getPantaoNum() - pantao, 50, 100);
		Assert.InRange(save.getChuiziNum() - chuizi, 0, 1);
		Assert.Equal(1, save.getMissionsId()[5]);
	}

	[Fact]
	public void ADroppedGoldBoxWaitsForTheBoardToSettleBeforeItLands()
	{
		Enter(2, s => { s.addCurrentMaxLevel(); for (int i = 1; i < 4; i++) s.addCurrentGuideStage(); });
		foreach (Node n in Scene.nodeDatas) n.isMoving = true;
		XYAnimationControler.getInstance().playDropBoxAnimation();
		// the frames go on while every element still moves (run aside, so that a frame that never ends fails the test)
		Assert.True(System.Threading.Tasks.Task.Run(() => EngineHost.Run(1.5f)).Wait(10000));
		Assert.DoesNotContain(Board(), n => n.id == 20022);
		foreach (Node n in Scene.nodeDatas) n.isMoving = false;
		Assert.True(TestGame.RunUntil(() => Board().Any(n => n.id == 20022), 5));
	}

	[Fact]
	public void TheDropRollsFirstProOnTheHighestLevelAndProbabilityOnAReplayOnlyAtTenFourOrOneOnce()
	{
		Enter(2, s => { s.addCurrentMaxLevel(); for (int i = 1; i < 4; i++) s.addCurrentGuideStage(); });
		Panel panel = Panel.getInstance();
		DataGoldBoxDrop drop = DataSource.mapGoldBoxDrop[2];
		drop.firstPro = 1;
		drop.probability = 0;
		panel.checkDropBox(9);
		Assert.False(panel.needDropBox);
		panel.checkDropBox(10);
		Assert.True(panel.needDropBox);
		panel.needDropBox = false;
		panel.checkDropBox(4);
		Assert.False(panel.needDropBox);

		// replayed (the highest level is past it): its probability, here none
		LocalData.getInstance().addCurrentMaxLevel();
		typeof(Panel).GetField("dropedBox", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, false);
		panel.checkDropBox(1);
		Assert.False(panel.needDropBox);
		drop.probability = 1;
		panel.checkDropBox(1);
		Assert.True(panel.needDropBox);
	}

	[Fact]
	public void PauseShowsTheLevelAndItsCostContinueResumesRestartPaysAndReloadsBackLeaves()
	{
		LocalData save = Enter(3, s => { s.addCurrentMaxLevel(); s.addCurrentMaxLevel(); });
		Assert.False(Host.Find(Pause.TrimEnd('/')).activeSelf);
		Assert.True(Host.Click("Panel/XYButtonPause"));
		Assert.Equal(STAGE.PAUSA_STATG, Scene.getInstance().stage);
		Assert.Equal("3:牛魔王", TestGame.Label(Pause + "LevelName"));
		Assert.Equal("5", TestGame.Label(Pause + "Money/Label"));
		Assert.True(Host.Click(Pause + "XYButtonContinue"));
		Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
		Assert.False(Host.Find(Pause.TrimEnd('/')).activeSelf);

		int baozi = save.getBaoziNum();
		Scene before = Scene.getInstance();
		Assert.True(Host.Click("Panel/XYButtonPause"));
		Assert.True(Host.Click(Pause + "XYButtonRestart"));
		Assert.Equal(baozi - 5, Saved().getBaoziNum());
		Assert.True(Until(STAGE.PLAY_STAGE, 20));
		Assert.NotSame(before, Scene.getInstance());
		Assert.Equal(25, Panel.getInstance().Moves_n);

		Assert.True(Host.Click("Panel/XYButtonPause"));
		Assert.True(Host.Click(Pause + "XYButtonBack"));
		Assert.Equal("MainScene", EngineHost.LoadedScene);
	}

	[Fact]
	public void RestartWithTooFewStaminaOffersTheUnpaidRefillAndStays()
	{
		LocalData save = Enter(3, s => { s.addCurrentMaxLevel(); s.addCurrentMaxLevel(); });
		save.addBaoziNum(-save.getBaoziNum() + 4);
		Assert.True(Host.Click("Panel/XYButtonPause"));
		Assert.True(Host.Click(Pause + "XYButtonRestart"));
		Assert.Equal("资费2元，立即补满体力", TestGame.Label("Panel/ParticalPanel/XYUI_BuyTili/Tips"));
		Assert.True(Host.Click("Panel/ParticalPanel/XYUI_BuyTili/Sure"));
		Assert.False(Host.Find("Panel/ParticalPanel/XYUI_BuyTili").activeSelf);
		Assert.Equal(4, save.getBaoziNum());
		Assert.Equal(STAGE.PAUSA_STATG, Scene.getInstance().stage);
		Assert.True(Host.Find(Pause.TrimEnd('/')).activeSelf);
	}

	[Fact]
	public void AnFBLevelsDramaPlaysItsLinesOnTheFirstEntryThenTheLevelRunsAndARestartPaysItsKeys()
	{
		MapTests.MapBoot(s => { for (int i = 1; i < 16; i++) s.addCurrentMaxLevel(); s.setCurrentLevel(15); s.addKeyNum(2); });
		Host.Drag("3DGround/Ground1/FB_1");
		Host.Click("UIRoot/FBLevelSelect/Levels/Point1");
		Host.Click("UIRoot/UILevelSelectPanel/ButtonStart");
		Assert.True(Until(STAGE.TALK_STATE, 20));
		Assert.True(TestGame.RunUntil(() => Host.Find("Panel/UIDrama/End") != null, 10));
		List<DramaData> lines = DataSource.mapDramas[201];
		Assert.Equal(3, lines.Count);
		for (int i = 0; i < lines.Count; i++)
		{
			Assert.Equal(lines[i].talker, TestGame.Label("Panel/UIDrama/Drama_" + i));
			Assert.Equal(lines[i].contents, TestGame.Label("Panel/UIDrama/Drama_" + i + "/Text0"));
		}
		Assert.Equal(STAGE.TALK_STATE, Scene.getInstance().stage);
		Assert.True(Host.Click("Panel/UIDrama/End"));
		Assert.False(Host.Find("Panel/UIDrama").activeSelf);
		Assert.True(Until(STAGE.PLAY_STAGE, 1));

		// level 201 costs no key: a restart keeps both, and the chapter not yet cleared tells its drama again
		Assert.True(Host.Click("Panel/XYButtonPause"));
		Assert.Equal("0", TestGame.Label(Pause + "Money/Label"));
		Assert.True(Host.Click(Pause + "XYButtonRestart"));
		Assert.Equal(2, LocalData.getInstance().getKeyNum());
		Assert.True(Until(STAGE.TALK_STATE, 20));
	}

	[Fact]
	public void TheHuluTutorialTakesOnlyTheGuidedItemAndCellAndSavesTheNextStage()
	{
		// guide stage 3 in level 2: the first hulu is free
		LocalData save = Enter(2, s => { s.addCurrentMaxLevel(); s.addCurrentGuideStage(); s.addCurrentGuideStage(); });
		Tap(Cell(2, 3), Cell(3, 4), Cell(4, 5));
		Assert.Equal(20, Panel.getInstance().Moves_n);
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(" 首次免费！", TestGame.Label(Buy + "Tips"));
		Assert.Equal("0", TestGame.Label(Buy + "material_num"));
		Assert.True(Host.Click(Buy + "Sure"));
		Assert.Equal(2, save.getDaojuHuluNum());
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(STAGE.DAOJU_STAGE, Scene.getInstance().stage);
		GameObject other = Cell(0, 0).node, guided = Cell(2, 3).node;
		Tap(Cell(0, 0));
		Assert.Equal(STAGE.DAOJU_STAGE, Scene.getInstance().stage);
		EngineHost.Run(1);
		Assert.Same(other, Cell(0, 0).node);
		Tap(Cell(2, 3));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.True(guided == null);
		Assert.Equal(1, Saved().getDaojuHuluNum());
		Assert.Equal(4, LocalData.getInstance().getCurrentGuideStage());
	}

	[Fact]
	public void TheFirstAndFourthTutorialsTakeOnlyTheGuidedChains()
	{
		// stage 1 in level 1: the goal's pointer, then (4,2)-(4,4), then (3,1),(3,2) on to (4,3),(4,4)
		Enter(1, s => { });
		Assert.True(Host.Click("Panel/GuidePanel/XYUI_Guider(Clone)"));
		Tap(Cell(3, 1), Cell(3, 2), Cell(3, 3));
		Assert.Equal(20, Panel.getInstance().Moves_n);
		Tap(Cell(4, 2), Cell(4, 3), Cell(4, 4));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.Equal(1, LocalData.getInstance().getCurrentGuideStage());
		Tap(Cell(3, 1), Cell(3, 2), Cell(4, 3), Cell(4, 4));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.Equal(18, Panel.getInstance().Moves_n);
		Assert.Equal(2, Saved().getCurrentGuideStage());

		// stage 4 in level 4: (6,3)-(4,3) only
		Enter(4, s => { for (int i = 1; i < 4; i++) { s.addCurrentMaxLevel(); s.addCurrentGuideStage(); } s.setHeroLevel(1, 3); });
		Tap(Cell(3, 3), Cell(2, 3), Cell(1, 3));
		Assert.Equal(25, Panel.getInstance().Moves_n);
		Tap(Cell(6, 3), Cell(5, 3), Cell(4, 3));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.Equal(24, Panel.getInstance().Moves_n);
		Assert.Equal(5, Saved().getCurrentGuideStage());
	}

	[Fact]
	public void ALinglongtaOnALevelWithNoBossEndsWithAFullBoardAndTheNextMoveIsTaken()
	{
		// level 18 has no boss: the stage moves on at the explosions' end, not at the blood bar's
		Enter(18, At(18, 1));
		Assert.True(Host.Click(Daoju + "linglongta"));
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips2/BG/1"));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.Equal(49, Board().Count(n => n.node != null));
		PlayTests.Drag(PlayTests.Chain(n => true));
		Assert.Equal(19, Panel.getInstance().Moves_n);
	}

	/// <summary>A save at the given level and guide stage, owning the blue change-skill hero and one of each item.</summary>
	static System.Action<LocalData> At(int level, int stage)
	{
		return s =>
		{
			for (int i = 1; i < level; i++) s.addCurrentMaxLevel();
			for (int i = 1; i < stage; i++) s.addCurrentGuideStage();
			s.setHeroLevel(3, 1);
			s.addDaojuHuluNum(1); s.addDaojuYinyangping(1); s.addDaojuLinglongta(1); s.addDaojuBajiaoshan(1); s.addDaojuHuangjinsheng(1);
		};
	}

	[Fact]
	public void TheLaterTutorialsTakeOnlyTheGuidedCellsAndItemsAndEachSavesTheNextStage()
	{
		// stage 6 in level 6: the pointer, then (2,3) onto the change-skill ball (3,3); the next move saves stage 7
		LocalData save = Enter(6, At(6, 6));
		Assert.True(Host.Click("Panel/GuidePanel/XYUI_Guider(Clone)"));
		Tap(Cell(4, 5), Cell(3, 4), Cell(2, 3));
		Tap(Cell(2, 3), Cell(3, 3));
		Assert.Equal(20, Panel.getInstance().Moves_n);
		Assert.Equal(6, save.getCurrentGuideStage());
		PlayTests.Drag(PlayTests.Chain(n => true));
		Assert.Equal(7, save.getCurrentGuideStage());

		// stage 7: the won level's Back, then on the menu only the pointers to the upgrade, the blue hero and its Up
		DataWeight weight = DataSource.weightMap[6];   // purple refills: the goal is won by the chains, not by chance
		weight.redweight = weight.blueweight = weight.yellowweight = weight.greenweight = weight.goldweight = 0;
		while (Panel.getInstance().Goal1_n > 0 && Panel.getInstance().Moves_n > 0)
			PlayTests.Drag(PlayTests.Chain(n => n.colorType == 2) ?? PlayTests.Chain(n => true));
		Assert.True(TestGame.RunUntil(() => Host.Find("Panel/UISuccess/Success") != null && Host.Find("Panel/UISuccess/Success").activeInHierarchy, 20));
		Assert.NotNull(Host.Find("Panel/GuidePanel/XYUI_Guider2(Clone)"));
		Assert.True(Host.Click("Panel/UISuccess/Success/XYButtonBack"));
		Assert.True(TestGame.RunUntil(() => Host.Find("UIRoot/GuidePanel/guider_B_up") != null, 10));
		Assert.True(Host.Click("UIRoot/MainPanel/B_setting"));
		Assert.Null(Host.Find("UIRoot/UIPanel"));
		Assert.True(Host.Click("UIRoot/GuidePanel/guider_B_up"));
		Assert.True(Host.Click("UIRoot/GuidePanel/guider_HeroBlue"));
		Assert.True(Host.Click("UIRoot/UpPanel/Heros/Grid/BlueHeros/Hero_3/XYUI_Guider(Clone)"));
		Assert.True(Host.Click("UIRoot/UpPanel/LevelUpPanel/ButtonUp"));
		Assert.Equal(8, Saved().getCurrentGuideStage());

		// stage 8 in level 15: only the yinyangping, then only (4,4), which turns into a skill ball; the next move saves stage 9
		save = Enter(15, At(15, 8));
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
		Tap(PlayTests.Chain(n => n.x > 0).ToArray());
		Assert.Equal(20, Panel.getInstance().Moves_n);
		Assert.True(Host.Click(Daoju + "yinyangping"));
		Tap(Cell(3, 3));
		Assert.Equal(STAGE.DAOJU_STAGE, Scene.getInstance().stage);
		Tap(Cell(4, 4));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.NotEqual(0, Cell(4, 4).skillStyle);
		Assert.Equal(0, save.getDaojuYinyangping());
		PlayTests.Drag(PlayTests.Chain(n => true));
		Assert.Equal(9, save.getCurrentGuideStage());

		// stage 9 in level 18: the linglongta's guided colour (the third) saves stage 10, another colour does nothing
		save = Enter(18, At(18, 9));
		Assert.True(Host.Click(Daoju + "linglongta"));
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips2/BG/1"));
		Assert.Equal(9, save.getCurrentGuideStage());
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips2/BG/3"));
		Assert.True(Until(STAGE.PLAY_STAGE, 15));
		Assert.Equal(10, Saved().getCurrentGuideStage());

		// stages 10 and 11 in levels 20 and 22: another item is refused, the guided one saves the next stage
		save = Enter(20, At(20, 10));
		Assert.True(Host.Click(Daoju + "hulu"));
		Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
		Assert.True(Host.Click(Daoju + "huangjinsheng"));
		Assert.Equal(11, save.getCurrentGuideStage());
		Assert.True(Host.Click(Daoju + "XYUIDaojuTips/Tips/Tips3/Button"));
		Assert.Equal(6, Field(Scene.getInstance(), "bossLockTime"));
		save = Enter(22, At(22, 11));
		Assert.True(Host.Click(Daoju + "bajiaoshan"));
		Assert.Equal(12, Saved().getCurrentGuideStage());
	}
}

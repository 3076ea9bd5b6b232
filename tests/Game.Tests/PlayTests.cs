using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level (PlayScene) through its board: the drags a player makes, and the rules they rest on.</summary>
public class PlayTests
{
	const int Red = 3, Purple = 2;

	/// <summary>Boots on a new save past the first level's tutorial, with the red hero 13 in the team, and starts the level.</summary>
	static LocalData StartLevel(int level, Action<LocalData> prepare = null)
	{
		TestGame.Boot();
		EngineHost.Run(0.1f);
		LocalData save = LocalData.getInstance();
		save.setCurrentLevel(level);
		save.setCurrentRedHeroID(13);
		save.addCurrentGuideStage();
		save.addCurrentGuideStage();
		if (prepare != null) prepare(save);
		Application.LoadLevel("PlayScene");
		Assert.True(TestGame.RunUntil(() => Scene.getInstance().stage == STAGE.PLAY_STAGE, 20));
		return save;
	}

	/// <summary>A chain of the plain elements the test wants, as long as it goes on; null if none.</summary>
	internal static List<Node> Chain(Func<Node, bool> which)
	{
		List<Node> cells = new List<Node>();
		foreach (Node n in Scene.nodeDatas)
			if (n is Element && !n.isEmpty && n.skillStyle == 0 && n.x < 7 && which(n)) cells.Add(n);
		Func<Node, Node, bool> link = (p, q) => p != q && q.colorType == p.colorType && Math.Abs(p.x - q.x) < 2 && Math.Abs(p.y - q.y) < 2
			&& !Scene.getInstance().isBlocked(p.x, p.y, q.x, q.y);
		foreach (Node first in cells)
		{
			List<Node> chain = new List<Node>();
			for (Node next = first; next != null; next = cells.FirstOrDefault(c => !chain.Contains(c) && link(chain[chain.Count - 1], c)))
				chain.Add(next);
			if (chain.Count >= 3) return chain;
		}
		return null;
	}

	/// <summary>Drags over the cells' buttons as a player does and runs until the board waits for the next move or the level is over.</summary>
	internal static void Drag(IEnumerable<Node> cells)
	{
		Assert.True(Host.Drag(cells.Select(n => "Panel/PlayField/LayerButton/Button" + n.x + "_" + n.y).ToArray()));
		Assert.True(TestGame.RunUntil(() => Scene.getInstance().stage == STAGE.PLAY_STAGE
			|| Scene.getInstance().stage == STAGE.PAUSA_STATG && (Panel.getInstance().Moves_n <= 0
				|| Panel.getInstance().Goal1_n <= 0 && Panel.getInstance().Goal2_n <= 0 && Panel.getInstance().Goal3_n <= 0), 15));
	}

	static bool Shown(string path)
	{
		GameObject go = Host.Find(path);
		return go != null && go.activeInHierarchy;
	}

	static int Count(Func<Node, bool> which)
	{
		int n = 0;
		for (int i = 0; i < 7; i++) for (int j = 0; j < 7; j++) if (!Scene.nodeDatas[i, j].isEmpty && which(Scene.nodeDatas[i, j])) n++;
		return n;
	}

	[Fact]
	public void WinningTheFirstLevelPaysPeachesForTheMovesLeftAndRaisesTheMaxLevel()
	{
		LocalData save = StartLevel(1);
		int pantao = save.getPantaoNum(), chuizi = save.getChuiziNum();
		// more moves left at the end than the board holds elements: each element is pointed at and explodes
		Panel.getInstance().Moves_n = 60;
		while (Panel.getInstance().Goal1_n > 0 && Panel.getInstance().Moves_n > 0)
			Drag(Chain(n => n.colorType == Red) ?? Chain(n => true));
		int movesLeft = Panel.getInstance().Moves_n;
		Assert.True(movesLeft > 0);
		Assert.True(TestGame.RunUntil(() => Shown("Panel/UISuccess/Success"), 2 + 0.6f * movesLeft + 1));
		Assert.NotEmpty(GameConst.nodeArr);
		Assert.Equal(movesLeft.ToString(), TestGame.Label("Panel/UISuccess/Success/jiangli/jiangli/pantao"));
		Assert.Equal("2", TestGame.Label("Panel/UISuccess/Success/jiangli/jiangli/chuizi"));
		Assert.Equal(pantao + movesLeft, save.getPantaoNum());
		Assert.Equal(chuizi + 2, save.getChuiziNum());
		Assert.Equal(2, save.getCurrentMaxLevel());
		Assert.False(Shown("Panel/UISuccess/Success/XYButtonShare"));
		Assert.True(Host.Click("Panel/UISuccess/Success/XYButtonBack"));
		Assert.Equal("MainScene", EngineHost.LoadedScene);
	}

	[Fact]
	public void OutOfMovesOffersFiveFreeMovesThenGivingUpOpensTheFailScreen()
	{
		// level 4: clear the mud (6) and 15 yellow; no chain here touches the mud, and the board's 9 yellows with purple
		// refills can't meet the yellow goal: the level can't be won
		StartLevel(4);
		DataWeight weight = DataSource.weightMap[4];   // purple refills: a chain off the mud is always left
		weight.redweight = weight.blueweight = weight.yellowweight = weight.greenweight = weight.goldweight = 0;
		DataSource.mapGoldBoxDrop[4].probability = 0;   // no gold box: its 8 s opening holds back the out-of-moves screen
		// the fail screen and its restart stay hidden during play
		Assert.False(Host.Click("Panel/UIFail/Fail/XYButtonRestart"));
		for (int round = 0; round < 2; round++)
		{
			while (Panel.getInstance().Moves_n > 0)
				Drag(Chain(n => Scene.getInstance().bottomNodes[n.x, n.y].isEmpty));
			Assert.True(TestGame.RunUntil(() => Shown("Panel/UIOverStep/OverStep"), 1));
			Assert.Equal("(" + round + "/3)", TestGame.Label("Panel/UIOverStep/OverStep/XYButtonAdd5Step/Label"));
			Assert.Equal("免费", TestGame.Label("Panel/UIOverStep/OverStep/Money/Label"));
			if (round == 0)
			{
				Assert.True(Host.Click("Panel/UIOverStep/OverStep/XYButtonAdd5Step"));
				Assert.Equal(5, Panel.getInstance().Moves_n);
				Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
			}
		}
		Assert.Equal("6", TestGame.Label("Panel/UIOverStep/OverStep/LastGoal/goal1/goal1Num"));
		Assert.True(Host.Click("Panel/UIOverStep/OverStep/XYButtonGiveUp"));
		Assert.True(Shown("Panel/UIFail/Fail"));
		Assert.False(Shown("Panel/UIOverStep/OverStep"));
		Assert.Equal(Scene.getInstance().currentRewardYuanbao.ToString(), TestGame.Label("Panel/UIFail/Fail/jiangli/jiangli/yuanbao"));
		Assert.Equal(1, LocalData.getInstance().getCurrentMaxLevel());
		Assert.True(Host.Click("Panel/UIFail/Fail/Strong/Up"));
		Assert.Equal("MainScene", EngineHost.LoadedScene);
	}

	[Fact]
	public void AboveLevelTenFiveMovesCostIngotsAndWithTooFewTheBillingOfferStaysUnpaid()
	{
		// FB level 203 (20 green, 25 moves): the level played counts, and it is above 10
		LocalData save = StartLevel(1, s => { XYParameterControler.isFB = true; XYParameterControler.fbLevel = 1; s.setCurrentFBLevel(203); });
		try
		{
			// its board deals 10 green and none is refilled: the goal can't be met, so any chain will do
			DataSource.weightMap[203].greenweight = 0;
			while (Panel.getInstance().Moves_n > 0)
				Drag(Chain(n => true));
			Assert.True(TestGame.RunUntil(() => Shown("Panel/UIOverStep/OverStep"), 1));
			Assert.Equal("20", TestGame.Label("Panel/UIOverStep/OverStep/Money/Label"));

			// 19 ingots: the offer to buy ingots asks billing, which stays unpaid
			save.addYuanbaoNum(19 - save.getYuanbaoNum());
			Assert.True(Host.Click("Panel/UIOverStep/OverStep/XYButtonAdd5Step"));
			Assert.Equal("元宝不足，直接购买元宝？", TestGame.Label("Panel/ParticalPanel/XYUI_PopInfo/Content"));
			Assert.True(Host.Click("Panel/ParticalPanel/XYUI_PopInfo/Sure"));
			EngineHost.Run(1);
			Assert.Contains(AndroidHost.Calls, c => c.StartsWith("pay("));
			Assert.Equal(19, save.getYuanbaoNum());
			Assert.Equal(0, Panel.getInstance().Moves_n);
			Assert.True(Shown("Panel/UIOverStep/OverStep"));

			// 20 ingots pay for five moves
			save.addYuanbaoNum(1);
			Assert.True(Host.Click("Panel/UIOverStep/OverStep/XYButtonAdd5Step"));
			Assert.Equal(0, save.getYuanbaoNum());
			Assert.Equal(5, Panel.getInstance().Moves_n);
			Assert.False(Shown("Panel/UIOverStep/OverStep"));
			Assert.Equal("30", TestGame.Label("Panel/UIOverStep/OverStep/Money/Label"));
		}
		finally
		{
			XYParameterControler.isFB = false;
		}
	}

	[Fact]
	public void AChainOfTwoIsUndoneAndSpendsNoMove()
	{
		StartLevel(3);
		List<Node> two = Chain(n => true).Take(2).ToList();
		GameObject first = two[0].node;
		int blood = Panel.getInstance().BloodRemain;
		Drag(two);
		Assert.Equal(25, Panel.getInstance().Moves_n);
		Assert.Equal(blood, Panel.getInstance().BloodRemain);
		Assert.Same(first, Scene.nodeDatas[two[0].x, two[0].y].node);
		Assert.False(Scene.nodeDatas[two[0].x, two[0].y].isSelected);
		Assert.Equal(0, Scene.ClickRecordTop);
	}

	[Fact]
	public void AHeldChainOfTwoCollectsNoDiamondAndAChangeBallTurnsOnlyItsRow()
	{
		// level 6 past its tutorial: the blue change-skill ball 10142 (a row, one cell each way) at (3,3), a diamond by (2,3)
		StartLevel(6, save => { for (int i = 0; i < 6; i++) save.addCurrentGuideStage(); });
		Node below = Scene.nodeDatas[1, 3];
		Monster diamond = new Monster();
		diamond.initWithData(below.node.transform.parent, 20004, 1, 3);
		Scene.nodeDatas[1, 3] = diamond;
		long[] before = Scene.nodeDatas.Cast<Node>().Select(n => n.id).ToArray();
		Assert.NotNull(Host.Hold("Panel/PlayField/LayerButton/Button2_3", "Panel/PlayField/LayerButton/Button3_3"));
		Assert.Empty(GameConst.diamondArr);
		Assert.False(diamond.isInDiamondArr);
		long[] after = Scene.nodeDatas.Cast<Node>().Select(n => n.id).ToArray();
		int[] changed = Enumerable.Range(0, after.Length).Where(i => after[i] != before[i]).ToArray();
		Assert.All(changed, i => Assert.Equal(3, i / Scene.nodeDatas.GetLength(1)));
		Assert.Equal(10001, Scene.nodeDatas[3, 2].id);
	}

	[Fact]
	public void TheBossThrowsItsMonsterAndDiesWithItsRewardSavedAndShared()
	{
		// a first clear: the level's new atlas entry pops up before the success screen
		LocalData save = StartLevel(3, s => { s.addCurrentMaxLevel(); s.addCurrentMaxLevel(); });
		int pantao = save.getPantaoNum(), chuizi = save.getChuiziNum();
		Assert.True(Shown("Panel/PlayField/LayerDaoju/BloodBar"));
		bool thrown = false;
		while (Scene.getInstance().currentBoss != null && Panel.getInstance().Moves_n > 0)
		{
			int before = Count(n => n.id == 20003);
			Drag(XYAIControler.getInstance().getTipsNode(Scene.nodeDatas));
			// the boss (blood 300) throws its watermelon rind (20003) every third move
			if (Panel.getInstance().Moves_n == 22) thrown = Count(n => n.id == 20003) > before;
		}
		Assert.True(thrown);
		Assert.Null(Scene.getInstance().currentBoss);
		Assert.False(Shown("Panel/PlayField/LayerDaoju/BloodBar"));
		// its reward 501,504 x 100,1 (peaches, a hammer) is saved at its death, a peach a move left at the end
		int movesLeft = Panel.getInstance().Moves_n;
		Assert.Equal(pantao + 100 + movesLeft, save.getPantaoNum());
		Assert.Equal(chuizi + 1, save.getChuiziNum());
		Assert.True(TestGame.RunUntil(() => Shown("Panel/UIBOOM"), 2 + 0.6f * movesLeft + 1));
		Assert.True(TestGame.RunUntil(() => Shown("Panel/UISuccess/Success"), 3.1f));
		Assert.False(Shown("Panel/UIBOOM"));
		Assert.Equal((100 + movesLeft).ToString(), TestGame.Label("Panel/UISuccess/Success/jiangli/jiangli/pantao"));
		Assert.Equal("3", TestGame.Label("Panel/UISuccess/Success/jiangli/jiangli/chuizi"));
		Assert.Equal(4, save.getCurrentMaxLevel());
		// the first share pays 50 ingots, a second nothing
		int yuanbao = save.getYuanbaoNum();
		Assert.True(Host.Click("Panel/UISuccess/Success/XYButtonShare"));
		Assert.True(Host.Click("Panel/UISuccess/Success/XYButtonShare"));
		Assert.Equal(yuanbao + 50, save.getYuanbaoNum());
		Assert.True(Host.Click("Panel/UISuccess/Success/XYButtonChoujiang"));
		Assert.Equal("MainScene", EngineHost.LoadedScene);
	}

	[Fact]
	public void EachLinkHurtsByTheChainsLengthWithACatchUpAtSixTenAndSixteen()
	{
		StartLevel(1);
		int[] hurt = new int[18];
		for (int n = 1; n < hurt.Length; n++)
		{
			Scene.clickRecord[n - 1] = new ButtonCoor(0, 0);
			Scene.clickRecord[n - 1].id = 10001;
			Scene.ClickRecordTop = n;
			hurt[n] = Scene.getInstance().getCurrentHurt(true);
		}
		Scene.ClickRecordTop = 0;
		// attack 10: x1 below 6, x1.2 from 6, x1.5 from 10, x2 from 16
		Assert.Equal(new[] { 10, 10, 10, 10, 10, 22, 12, 12, 12, 42, 15, 15, 15, 15, 15, 95, 20 }, hurt.Skip(1).ToArray());
	}

	[Fact]
	public void TheHintFindsThreeLinkableCellsAndANoMoveBoardIsShuffledOrFailed()
	{
		StartLevel(1);
		XYAIControler ai = XYAIControler.getInstance();
		List<Node> tips = ai.getTipsNode(Scene.nodeDatas);
		Assert.Equal(3, tips.Count);
		Assert.All(tips, n => Assert.Equal(tips[0].colorType, n.colorType));
		Assert.True(Math.Abs(tips[0].x - tips[1].x) < 2 && Math.Abs(tips[0].y - tips[1].y) < 2 && Math.Abs(tips[1].x - tips[2].x) < 2 && Math.Abs(tips[1].y - tips[2].y) < 2);

		// four colours by the cells' parities: no two neighbours match
		foreach (Node n in Scene.nodeDatas) if (n.x < 7) n.colorType = 1 + n.x % 2 * 2 + n.y % 2;
		Assert.Empty(ai.getTipsNode(Scene.nodeDatas));
		Node centre = Scene.nodeDatas[3, 3];
		centre.colorType = (int)ColorType.Universal;
		tips = ai.getTipsNode(Scene.nodeDatas);
		Assert.Equal(3, tips.Count);
		Assert.Contains(centre, tips);
		Assert.Equal(tips[0].colorType, tips[2].colorType);
		centre.colorType = 4;

		// the board waiting for a move finds none and shuffles one in
		EngineHost.Step();
		Assert.Equal(3, ai.getTipsNode(Scene.nodeDatas).Count);
		Assert.Equal(STAGE.PLAY_STAGE, Scene.getInstance().stage);
		Assert.Equal(49, ai.getElementList(Scene.nodeDatas).Count);

		// with no colour left three times none can be made: the level fails
		foreach (Node n in Scene.nodeDatas) if (n.x < 7) n.colorType = n.x == 0 && n.y < 2 ? 1 : 0;
		EngineHost.Step();
		Assert.True(Shown("Panel/UIFail/Fail"));
	}

	[Fact]
	public void SpidersMoveAndEatWebsSpreadAndTheBossAimsAtTheBestLinkedCell()
	{
		StartLevel(4);
		Node spider = Scene.nodeDatas[1, 0], web = Scene.nodeDatas[1, 6];
		Assert.Equal(20005, spider.id);
		Assert.Equal(20006, web.id);
		XYAIControler.getInstance().monsterAIOperate(new List<Node>(), new List<Node> { spider }, new List<Node> { web }, true, true, true);
		Assert.Equal(STAGE.ATTACK_STAGE, Scene.getInstance().stage);
		Assert.True(TestGame.RunUntil(() => Scene.getInstance().stage == STAGE.PLAY_STAGE, 5));
		Assert.True(Math.Abs(spider.x - 1) < 2 && spider.y < 2 && (spider.x != 1 || spider.y != 0));
		Assert.Same(spider, Scene.nodeDatas[spider.x, spider.y]);
		List<Node> webs = Scene.nodeDatas.Cast<Node>().Where(n => !n.isEmpty && n.id == 20006).ToList();
		Assert.Equal(2, webs.Count);
		Assert.True(webs.All(w => Math.Abs(w.x - 1) < 2 && w.y > 4));
		// the cell the spider left was refilled
		Assert.Equal(49, Count(n => true));

		// the boss's target: a plain element with no fewer linkable neighbours than any other
		_KeyNode key = XYAIControler.getInstance().getKeyNode(Scene.nodeDatas);
		Func<Node, int> links = c => Scene.nodeDatas.Cast<Node>().Count(n => n != c && n.x < 7 && n is Element && !n.isEmpty && n.colorType == c.colorType && Math.Abs(n.x - c.x) < 2 && Math.Abs(n.y - c.y) < 2);
		Node target = Scene.nodeDatas[key.x, key.y];
		Assert.IsType<Element>(target);
		Assert.Equal(Scene.nodeDatas.Cast<Node>().Where(n => n.x < 7 && n is Element && !n.isEmpty && n.skillStyle == 0).Max(links), links(target));
	}

	[Fact]
	public void AHerosEmptiedBarPutsItsSkillBallOnTheTopRowAndTheBallBombsItsRow()
	{
		// level 2 past its tutorial, with the purple hero 4 (row bomb 10162, 12 exp) in the team
		StartLevel(2, save => { save.addCurrentGuideStage(); save.setHeroLevel(4, 1); save.setCurrentPurpleHeroID(4); });
		DataWeight weight = DataSource.weightMap[2];
		weight.redweight = weight.blueweight = weight.yellowweight = weight.greenweight = weight.goldweight = 0;
		Func<Node, bool> isBall = n => n.x < 7 && !n.isEmpty && n.skillStyle != 0;
		while (!Scene.nodeDatas.Cast<Node>().Any(isBall) && Panel.getInstance().Moves_n > 16)
			Drag(Chain(n => n.colorType == Purple) ?? Chain(n => true));
		Node ball = Scene.nodeDatas.Cast<Node>().Single(isBall);
		Assert.Equal(10162, ball.id);
		// the hero's avatar flew to the cell it turned into the ball
		FinishAnim anim = Scene.getInstance().skillArray.Where(s => s != null && s.usSkillObj != null).Select(s => s.usSkillObj.GetComponent<FinishAnim>()).Single(f => (object)f.skillAvatar != null);
		Assert.Equal(ball.node.transform.position, anim.skillAvatar.transform.position);
		Assert.Equal(6, ball.x);
		Assert.StartsWith("skilld", Host.Board().Split('\n')[0].Substring(2 + 10 * ball.y));
		Assert.Equal(1f, Host.Find("Panel/SkillTrayPurple/SkillTrayPurple/SkillBG1").GetComponent<UI2DSprite>().fillAmount);

		// a purple, the ball, a purple: the ball moves on to the last one and bombs its row one cell each way
		List<Node> purples = Scene.nodeDatas.Cast<Node>().Where(n => n.x < 7 && n is Element && !n.isEmpty && n.skillStyle == 0
			&& n.colorType == Purple && Math.Abs(n.x - ball.x) < 2 && Math.Abs(n.y - ball.y) < 2).ToList();
		Node first = purples[0], last = purples.First(n => n != first && new[] { n.y - 1, n.y + 1 }.Any(y => y >= 0 && y < 7
			&& (n.x != first.x || y != first.y) && (n.x != ball.x || y != ball.y) && Scene.nodeDatas[n.x, y] is Element));
		Node bystander = new[] { last.y - 1, last.y + 1 }.Select(y => y < 0 || y > 6 ? null : Scene.nodeDatas[last.x, y])
			.First(n => n != null && n != first && n != ball && n is Element);
		GameObject hit = bystander.node;
		int moves = Panel.getInstance().Moves_n;
		Drag(new[] { first, ball, last });
		Assert.True(hit == null);
		Assert.Equal(moves - 1, Panel.getInstance().Moves_n);
		Assert.DoesNotContain(Scene.nodeDatas.Cast<Node>(), n => isBall(n));
	}

	[Fact]
	public void TheRefillRollsTheLevelsWeights()
	{
		StartLevel(1);
		DataWeight weight = DataSource.weightMap[1];
		weight.redweight = weight.blueweight = weight.yellowweight = weight.greenweight = weight.purpleweight = 0;
		weight.redweight = 5;
		weight.goldweight = 1000;
		// the map's own rolls leave gold and keys out
		Assert.Equal(10041, Tools.produceRandomElementId(true));
		weight.goldweight = 0;
		int reds = Count(n => n.colorType == Red);
		List<Node> chain = Chain(n => n.colorType != Red);
		Drag(chain);
		Assert.Equal(reds + chain.Count, Count(n => n.colorType == Red));
	}
}

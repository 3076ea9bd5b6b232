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
}

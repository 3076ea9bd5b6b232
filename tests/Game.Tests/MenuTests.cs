using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's panels, each from its button.</summary>
public class MenuTests
{
	/// <summary>A run to the open menu (a first run on a new save): the sign-in panel closed, the offers it chains put away.</summary>
	static LocalData Menu(string saveFolder = null)
	{
		SignPanel(saveFolder);
		Assert.True(Host.Click("UIRoot/SignPanel/close"));
		Assert.True(Host.Click("TopPanel/XYGiftViewLukcGift(Clone)/Cancle"));
		Assert.True(Host.Click("UIRoot/UIPanel/UIGift/close"));
		EngineHost.Run(0.5f);
		return LocalData.getInstance();
	}

	/// <summary>A run to the sign-in panel as it opens by itself, with the sign server's answer in.</summary>
	static LocalData SignPanel(string saveFolder = null, System.Action beforeItOpens = null)
	{
		TestGame.Boot(saveFolder);
		if (beforeItOpens != null) beforeItOpens();
		Assert.True(TestGame.RunUntil(() => Host.Find("UIRoot/SignPanel").activeSelf, 12));
		EngineHost.Run(0.5f);
		return LocalData.getInstance();
	}

	const string Sign = "UIRoot/SignPanel/";

	[Fact]
	public void SigningInPaysTheDaysRewardOnceADay()
	{
		LocalData save = SignPanel();
		Assert.Equal("今天", TestGame.Label(Sign + "SignItem1/Label"));
		Assert.True(Host.Click(Sign + "SignItem1/Button"));
		Assert.Equal(100, save.getPantaoNum());
		Assert.Equal(Tools.getXYDate(), save.getLastSignDate());
		Assert.True(Host.Find(Sign + "SignItem1/got").activeSelf);
		Host.Click(Sign + "close");
		Assert.False(Host.Find("UIRoot/SignPanel").activeSelf);
		Assert.True(Host.Find("UIRoot/UIPanel/UIGift").activeSelf);
		Assert.NotNull(Host.Find("TopPanel/XYGiftViewLukcGift(Clone)"));

		// the next run the same day: the panel from B_sign, today's day already taken
		TestGame.Boot(TestGame.SaveFolder);
		EngineHost.Run(0.5f);
		Assert.True(Host.Click("UIRoot/MainPanel/B_sign"));
		EngineHost.Run(0.5f);
		Assert.False(Host.Find(Sign + "SignItem1/Button").activeSelf);
		Assert.True(Host.Find(Sign + "SignItem1/got").activeSelf);
		Assert.Equal(100, LocalData.getInstance().getPantaoNum());
	}

	[Fact]
	public void TheSeventhDayInARowPaysASkill()
	{
		int today = Tools.getXYDate();
		LocalData save = SignPanel(null, () => { for (int d = 6; d >= 1; d--) LocalData.getInstance().setLastSignDate(today - d); });
		Assert.True(Host.Click(Sign + "SignItem7/Button"));
		Assert.Equal(10, save.getLevelWithID(10222));
		Assert.Equal(7, save.getNumOfSignDays());
	}

	[Fact]
	public void WithoutTheServersReplySigningIsRefused()
	{
		LocalData save = SignPanel(null, () => Host.Find("UIRoot/SignPanel").GetComponent<XYUISignControler>().url = "http://127.0.0.1:1/xiyou/process");
		Assert.Equal("请连接网络后再签到！", TestGame.Label("UIRoot/GuidePanel/PopFrame"));
		Host.Click(Sign + "SignItem1/Button");
		Assert.Equal("抱歉当前不符合签到条件！", TestGame.Label("UIRoot/GuidePanel/PopFrame"));
		Assert.Equal(0, save.getPantaoNum());
		Assert.NotEqual(Tools.getXYDate(), save.getLastSignDate());
	}

	[Fact]
	public void SettingsTogglesAreSavedAndDriveTheAudio()
	{
		LocalData save = Menu();
		AudioSource bgm = Host.Find("Main Camera").GetComponent<AudioSource>();
		AudioSource effects = Host.Find("UIRoot/MainPanel/XYSoundEffectControler").GetComponent<AudioSource>();
		Assert.True(Host.Click("UIRoot/MainPanel/B_setting"));
		Assert.False(save.isBGMOn());
		Assert.Equal(1f, effects.volume);
		Assert.False(Host.Find("UIRoot/UIPanel/UISet/ButtonAbout").activeSelf);

		Host.Click("UIRoot/UIPanel/UISet/ButtonBGM");
		Assert.True(save.isBGMOn());
		Assert.True(bgm.isPlaying);
		Host.Click("UIRoot/UIPanel/UISet/ButtonSound");
		Assert.True(save.isSoundOn());
		Host.Click("UIRoot/UIPanel/UISet/close");
		Assert.False(Host.Find("UIRoot/UIPanel/UISet").activeSelf);
		Assert.Equal(10f, effects.volume);   // the close sound played

		// the next run reads both from the save and starts the music
		TestGame.Boot(TestGame.SaveFolder);
		Assert.True(LocalData.getInstance().isSoundOn());
		Assert.True(Host.Find("Main Camera").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SettingsShowAboutOnlyOnTheCtCarrier()
	{
		Menu();
		AndroidHost.Answers["getMobileCode"] = "ct";
		Host.Click("UIRoot/MainPanel/B_setting");
		Host.Click("UIRoot/UIPanel/UISet/close");
		Host.Click("UIRoot/MainPanel/B_setting");
		Assert.True(Host.Click("UIRoot/UIPanel/UISet/ButtonAbout"));
		Assert.True(Host.Find("UIRoot/UIPanel/UISet/About").activeSelf);
		AndroidHost.Answers["getMobileCode"] = "cm";
	}

	[Fact]
	public void BagListsTheOwnedGoodsWithTheirCounts()
	{
		LocalData save = Menu();
		save.addGoods(511, 2);
		save.addChuiziNum(3);
		Assert.True(Host.Click("UIRoot/MainPanel/B_bag"));
		Assert.Equal("chuizi", Host.Find("UIRoot/UIPanel/UIBag/Items/Item1").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal("3", TestGame.Label("UIRoot/UIPanel/UIBag/Items/Item1/Num"));
		Assert.Equal("hulu", Host.Find("UIRoot/UIPanel/UIBag/Items/Item2").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal("2", TestGame.Label("UIRoot/UIPanel/UIBag/Items/Item2/Num"));
		Assert.False(Host.Find("UIRoot/UIPanel/UIBag/Items/Item3").activeSelf);
	}

	[Fact]
	public void TelOpensAndItsSureGivesTheMenuBack()
	{
		Menu();
		Assert.True(Host.Click("UIRoot/MainPanel/B_Tel"));
		Assert.True(Host.Find("UIRoot/UIPanel/UITel").activeSelf);
		Host.Click("UIRoot/MainPanel/B_bag");
		Assert.Null(Host.Find("UIRoot/UIPanel/UIBag"));   // the menu is unbound while it is open
		Host.Click("UIRoot/UIPanel/UITel/Sure");
		Assert.False(Host.Find("UIRoot/UIPanel/UITel").activeSelf);
		Host.Click("UIRoot/MainPanel/B_bag");
		Assert.True(Host.Find("UIRoot/UIPanel/UIBag").activeSelf);
	}

	static string Sprite(string path) { return Host.Find(path).GetComponent<UI2DSprite>().sprite2D.name; }

	[Fact]
	public void TujianTabsListLockedAndUnlockedEntriesAndATapShowsTheDetails()
	{
		LocalData save = Menu();
		string tj = "UIRoot/UIPanel/UITujian/";
		Assert.True(Host.Click("UIRoot/MainPanel/B_tujian"));
		Assert.True(Host.Find(tj + "Content1").activeSelf);
		Assert.Equal("P_bailongma", Sprite(tj + "Content1/Scroll View/Grid/Item5/hero1/icon"));
		Assert.Equal("TJ_lockB", Sprite(tj + "Content1/Scroll View/Grid/Item5/hero5/icon"));
		Host.Click(tj + "Tab2");
		Assert.False(Host.Find(tj + "Content1").activeSelf);
		Assert.Equal("TJ_lockS", Sprite(tj + "Content2/skill_blue/skill1/item"));
		Host.Click(tj + "Tab4");
		Assert.Equal("TJ_lockS", Sprite(tj + "Content4/Item1/item"));
		Host.Click(tj + "Tab3");
		Assert.Equal("TJ_lockB", Sprite(tj + "Content3/Item1/icon"));
		Host.Click(tj + "Content3/Item1");
		Assert.Null(Host.Find(tj + "XYUI_TujianPop"));   // a locked monster has no details

		for (int i = 0; i < 3; i++) save.addCurrentMaxLevel();
		Host.Click(tj + "Tab4");
		Assert.NotEqual("TJ_lockS", Sprite(tj + "Content4/Item1/item"));
		Host.Click(tj + "Tab3");
		Assert.Equal("TJ_niumowang", Sprite(tj + "Content3/Item1/icon"));
		Host.Click(tj + "Content3/Item1");
		Assert.Equal("牛魔王", TestGame.Label(tj + "XYUI_TujianPop/Name"));
	}

	[Fact]
	public void ANewAtlasEntryMarksTheButtonAndOpensItsTab()
	{
		Menu();
		// as a level's first clear leaves them (XYAnimationControler.shwoTujianAnimation, in the play scene)
		XYParameterControler.hasNewAtlas = true;
		XYParameterControler.newAtlasId = DataSource.mapAtlas[401].style;
		Host.Click("UIRoot/MainPanel/B_bag");
		Host.Click("UIRoot/UIPanel/UIBag/close");
		Assert.True(Host.Find("UIRoot/MainPanel/B_tujian/mark").activeSelf);
		Host.Click("UIRoot/MainPanel/B_tujian");
		Assert.True(Host.Find("UIRoot/UIPanel/UITujian/Content4").activeSelf);
		Assert.False(Host.Find("UIRoot/UIPanel/UITujian/Content1").activeSelf);
		Host.Click("UIRoot/UIPanel/UITujian/close");
		Assert.False(Host.Find("UIRoot/MainPanel/B_tujian/mark").activeSelf);
	}

	const string Missions = "UIRoot/UIPanel/UIMission/Scroll View/Grid/";

	[Fact]
	public void MissionsAreDrawnDailyCountedClaimedAndGoWhereTheyName()
	{
		LocalData save = Menu();
		Dictionary<int, int> drawn = save.getMissionsId();
		Assert.Equal(5, drawn.Count);
		Assert.Equal(5, drawn.Keys.Select(id => DataSource.mapMission[id].missionType).Distinct().Count());
		Assert.Equal(Tools.getXYDate(), save.getLastPlayDate());

		save.setMissionsId(new List<int> { 1, 3, 4, 12, 14 });
		save = Menu(TestGame.SaveFolder);
		Tools.fulfilMission(MissionType.UseHammer, 3);
		Host.Click("UIRoot/MainPanel/B_mission");
		Assert.Equal("砸金蛋3次(3/3)", TestGame.Label(Missions + "Mission_02/Tips"));
		Assert.Equal("击败妖怪2次(0/2)", TestGame.Label(Missions + "Mission_11/Tips"));
		int pantao = save.getPantaoNum();
		Host.Click(Missions + "Mission_02/Go");
		Assert.Equal(pantao + 200, save.getPantaoNum());
		Assert.False(save.getMissionsId().ContainsKey(4));
		Assert.False(Host.Find(Missions + "Mission_02").activeSelf);

		Host.Click(Missions + "Mission_13/Go");   // buy a prop: gowhere 9, the prop store
		Assert.False(Host.Find("UIRoot/UIPanel/UIMission").activeSelf);
		Assert.True(Host.Find("UIRoot/UIPanel/UIShop").activeSelf);

		// the next day draws five new ones
		save.setLastPlayDate(Tools.getXYDate() - 1);
		save.saveArchive();
		save = Menu(TestGame.SaveFolder);
		Assert.Equal(5, save.getMissionsId().Count);
		Assert.Equal(0, save.getMissionsId().Values.Sum());
		Assert.Equal(Tools.getXYDate(), save.getLastPlayDate());
	}

	[Fact]
	public void RefreshingMissionsCostsTenIngotsAndTooFewSaySo()
	{
		LocalData save = Menu();
		save.setMissionsId(new List<int> { 1, 3, 4, 12, 14 });
		save = Menu(TestGame.SaveFolder);
		Tools.fulfilMission(MissionType.UseHammer, 3);
		Host.Click("UIRoot/MainPanel/B_mission");
		Host.Click("UIRoot/UIPanel/UIMission/B_refresh");
		Assert.Equal("元宝不足！", TestGame.Label("UIRoot/GuidePanel/PopFrame"));
		Assert.Equal(new[] { 1, 3, 4, 12, 14 }, save.getMissionsId().Keys.ToArray());

		save.addYuanbaoNum(15);
		Host.Click("UIRoot/UIPanel/UIMission/B_refresh");
		Assert.Equal(5, save.getYuanbaoNum());
		Assert.Equal(5, save.getMissionsId().Count);
		Assert.Equal(3, save.getMissionsId()[4]);   // the finished one stays
		Assert.Equal(3, save.getMissionsId().Values.Sum());
	}

	const string Shop = "UIRoot/UIPanel/UIShop/";

	[Fact]
	public void ShopSellsPropsAndBundlesForIngotsAndTheIngotTabAsksBilling()
	{
		LocalData save = Menu();
		save.addYuanbaoNum(100);
		Assert.True(Host.Click("UIRoot/MainPanel/B_shop"));
		Assert.True(Host.Find(Shop + "Content1").activeSelf);
		Host.Click(Shop + "Tab2");
		Host.Click(Shop + "Content2/Item6");
		Assert.Equal("紫金红葫芦", TestGame.Label(Shop + "XYUI_BuyProp/DaojuName"));
		Assert.Equal("40", TestGame.Label(Shop + "XYUI_BuyProp/material_num"));
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		Assert.Equal(60, save.getYuanbaoNum());
		Assert.Equal(3, save.getDaojuHuluNum());
		Assert.False(Host.Find(Shop + "XYUI_BuyProp").activeSelf);

		Host.Click(Shop + "Tab1");
		Host.Click(Shop + "Content1/Item0");
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		Assert.Equal(30, save.getYuanbaoNum());
		Assert.Equal(500, save.getPantaoNum());
		Assert.Equal(50, save.getXiandanNum());
		Assert.Equal("30", TestGame.Label(Shop + "BG/Gold/Label"));

		Host.Click(Shop + "Tab3");
		Assert.Equal("￥5.00", TestGame.Label(Shop + "Content3/Item2/Button/Label"));
		Host.Click(Shop + "Content3/Item2/Button");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(104)", AndroidHost.Calls);
		Assert.Equal(30, save.getYuanbaoNum());
	}

	[Fact]
	public void WithTooFewIngotsTheShopOffersBillingWhichPaysOnlyWhenPaid()
	{
		LocalData save = Menu();
		save.addYuanbaoNum(60);
		Host.Click("UIRoot/MainPanel/B_shop");
		Host.Click(Shop + "Content1/Item1");   // 120 ingots
		Assert.Equal("资费5元，获得60元宝", TestGame.Label(Shop + "XYUI_BuyProp/Tips1"));
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(104)", AndroidHost.Calls);
		Assert.Equal(60, save.getYuanbaoNum());
		Assert.Equal(0, save.getChuiziNum());
		Assert.True(Host.Find(Shop + "XYUI_BuyProp").activeSelf);

		AndroidHost.AnswerPaid(true);
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		EngineHost.Run(0.1f);
		Assert.Equal(0, save.getYuanbaoNum());   // 60 bought, then 120 paid
		Assert.Equal(5, save.getChuiziNum());
		Assert.Equal(2, save.getDaojuBajiaoshan());
	}

	const string Gifts = "UIRoot/UIPanel/UIGift/Items/Grid/";

	[Fact]
	public void TheWelfareListPaysAFreeGiftAndLeavesAPaidOneUnpaid()
	{
		LocalData save = Menu();
		for (int i = 0; i < 20; i++) save.addCurrentMaxLevel();
		Assert.True(Host.Click("UIRoot/MainPanel/B_newhandGift"));
		Assert.Equal("资费6元，技能+10级，黄金锤x6", TestGame.Label(Gifts + "item_10/Tips"));
		Host.Click(Gifts + "item_12/Button");   // free above level 20
		Assert.Equal(10, save.getLevelWithID(10202));
		Assert.True(save.isTriger20LevelGift());
		Assert.False(Host.Find(Gifts + "item_12").activeSelf);

		Host.Click(Gifts + "item_10/Button");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(113)", AndroidHost.Calls);
		Assert.Equal(0, save.getLevelWithID(10442));
		Assert.Equal(0, save.getChuiziNum());
		Assert.True(Host.Find(Gifts + "item_10").activeSelf);
	}

	[Fact]
	public void GiftOffersShowWhereTheSwitchAllowsAndPayOnlyWhenBillingPays()
	{
		LocalData save = SignPanel(null, () => EngineHost.SendMessage(GameObject.Find("MsgNotifyMgr"), "isLuckShowCallback", "false"));
		Host.Click(Sign + "close");
		Assert.True(Host.Find("UIRoot/UIPanel/UIGift").activeSelf);
		Assert.Null(Host.Find("TopPanel/XYGiftViewLukcGift(Clone)"));

		string offer = "TopPanel/XYGiftViewTimerGift(Clone)";
		Assert.True(Host.Click("UIRoot/MainPanel/B_Timer"));
		Host.Click(offer + "/OK");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(122)", AndroidHost.Calls);
		Assert.Equal(20, save.getBaoziMaxNum());
		Assert.NotNull(Host.Find(offer));

		AndroidHost.AnswerPaid(true);
		Host.Click(offer + "/OK");
		EngineHost.Run(0.5f);
		Assert.Equal(70, save.getBaoziMaxNum());
		Assert.Equal(5, save.getChuiziNum());
		Assert.True(save.isTrigerTimerGift());
		Assert.Null(Host.Find(offer));
	}

	[Fact]
	public void StaminaGrowsByOneEverySixMinutesUpToItsMaximum()
	{
		LocalData save = Menu();
		save.addBaoziNum(-2);
		EngineHost.Run(XYParameterControler.getInstance().deltaTime + 0.1f);
		Assert.Equal("19/20", TestGame.Label("UIRoot/baozi/Label"));
		Assert.True(Host.Find("UIRoot/baozi/time").activeSelf);
		EngineHost.Run(359);
		Assert.Equal(19, save.getBaoziNum());
		EngineHost.Run(1.1f);
		Assert.Equal("20/20", TestGame.Label("UIRoot/baozi/Label"));
		Assert.False(Host.Find("UIRoot/baozi/time").activeSelf);

		// the next run counts the minutes away: 13 minutes are two, an hour is capped at the maximum
		save.addBaoziNum(-10);
		save.setLastGetPowerTime(Tools.getXYMinute() - 13);
		save = Menu(TestGame.SaveFolder);
		Assert.Equal(12, save.getBaoziNum());
		save.setLastGetPowerTime(Tools.getXYMinute() - 60);
		Assert.Equal(20, Menu(TestGame.SaveFolder).getBaoziNum());
	}

	[Fact]
	public void ThePowerStoresButtonsAskBillingWhichLeavesStaminaUnpaid()
	{
		LocalData save = Menu();
		save.addBaoziNum(-5);
		string store = "UIRoot/UIPanel/UIPowerStore/";
		Assert.True(Host.Click("UIRoot/baozi"));
		Assert.Equal("15/20", TestGame.Label(store + "Power/PowerNum"));
		Assert.Equal("￥6.00", TestGame.Label(store + "AddMax/Money/Label"));
		Host.Click(store + "AddAll/ButtonAddAll");
		Host.Click(store + "AddMax/ButtonAddMax");
		EngineHost.Run(0.1f);
		Assert.Equal(new[] { "pay(102)", "pay(103)" }, AndroidHost.Calls.FindAll(c => c.StartsWith("pay")));
		Assert.Equal(15, save.getBaoziNum());
		Assert.Equal(20, save.getBaoziMaxNum());

		// full: no billing, the code says so
		save.addBaoziNum(5);
		Host.Click(store + "AddAll/ButtonAddAll");
		Assert.Equal("体力已经补充满！", TestGame.Label("UIRoot/GuidePanel/PopFrame"));
		Assert.Equal(2, AndroidHost.Calls.FindAll(c => c.StartsWith("pay")).Count);
		Host.Click(store + "close");
		Assert.False(Host.Find("UIRoot/UIPanel/UIPowerStore").activeSelf);
	}

	[Fact]
	public void EscapeOffersTheRichGiftThenExits()
	{
		Menu();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.NotNull(Host.Find("TopPanel/XYGiftViewRichGift(Clone)"));
		Assert.False(EngineHost.QuitRequested);
		Host.Click("TopPanel/XYGiftViewRichGift(Clone)/Cancle");
		EngineHost.Run(0.5f);
		Assert.Contains("exitGame()", AndroidHost.Calls);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheMenusRedDotsFollowTheSave()
	{
		string[] dots = { "B_sign", "B_mission", "B_newhandGift", "B_up", "B_lottery" };
		System.Func<string> lit = () => string.Join(" ", dots.Where(b => Host.Find("UIRoot/MainPanel/" + b + "/mark").activeSelf));
		LocalData save = SignPanel();
		Assert.Equal("B_sign", lit());
		Host.Click(Sign + "SignItem1/Button");
		Host.Click(Sign + "close");
		Assert.Equal("", lit());

		int mission = save.getMissionsId().Keys.First();
		save.setMissionFinish(mission, DataSource.mapMission[mission].amount);
		for (int i = 0; i < 20; i++) save.addCurrentMaxLevel();
		save.addPantaoNum(100000);
		save.addXiandanNum(100000);
		save.addChuiziNum(1);
		Host.Click("UIRoot/MainPanel/B_bag");
		Host.Click("UIRoot/UIPanel/UIBag/close");
		Assert.Equal("B_mission B_newhandGift B_up B_lottery", lit());
	}
}

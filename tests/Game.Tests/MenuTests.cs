/*
 * Drives the booted game through its main menu by clicking scene paths through Host, then checks
 * the on-screen labels and the LocalData save singleton. Each test starts from one of two helpers.
 * SignPanel boots and waits for the sign-in panel to open by itself. Menu continues from there,
 * closing sign-in and the two offers that follow it. Booting again with TestGame.SaveFolder
 * reloads the same save, so a test can change save fields and see how the next start reads them.
 * EngineHost.Run advances game time so timed UI steps, server replies and billing answers land
 * before the asserts, and AndroidHost records native calls such as pay(...).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's panels, each from its button.</summary>
public class MenuTests
{
	/// <summary>A run (a first on a new save) to the open menu: sign-in closed, the offers it chains put away.</summary>
	static LocalData Menu(string saveFolder = null)
	{
		// The order matters: closing sign-in is what opens the lucky-gift view and the UIGift
		// panel, so both are closed only after it. Each click is asserted, so a missing button
		// fails here rather than in the test.
		SignPanel(saveFolder);
		Assert.True(Host.Click("UIRoot/SignPanel/close"));
		Assert.True(Host.Click("TopPanel/XYGiftViewLukcGift(Clone)/Cancle"));
		Assert.True(Host.Click(Panel + "UIGift/close"));
		// Gives the closing panels half a second to finish before the save is handed back.
		EngineHost.Run(0.5f);
		return LocalData.getInstance();
	}

	/// <summary>A run to the sign-in panel as it opens by itself, with the sign server's answer in.</summary>
	static LocalData SignPanel(string saveFolder = null, System.Action beforeItOpens = null)
	{
		// A null folder starts a new save, while TestGame.SaveFolder reloads the previous one.
		TestGame.Boot(saveFolder);
		// Runs after boot but before the wait, so the callback can change the save or a controller
		// before the sign panel reads them.
		if (beforeItOpens != null) beforeItOpens();
		// Fails the test if the panel has not turned itself on within the limit of 12 given to
		// RunUntil.
		Assert.True(TestGame.RunUntil(() => On("UIRoot/SignPanel"), 12));
		EngineHost.Run(0.5f);
		return LocalData.getInstance();
	}

	/// <summary>
	/// Path prefixes that tests join with child names, such as M + "B_bag".
	/// </summary>
	const string Sign = "UIRoot/SignPanel/", M = "UIRoot/MainPanel/", Panel = "UIRoot/UIPanel/";
	/// <summary>
	/// Reads activeSelf, the object's own flag, so a child can count as on even when a parent is
	/// hidden.
	/// </summary>
	static bool On(string path) { return Host.Find(path).activeSelf; }
	static string Label(string path) { return TestGame.Label(path); }

	[Fact]
	public void SigningInPaysTheDaysRewardOnceADay()
	{
		// The first run on a new save pays 100 pantao for day 1. Booting again on the same save
		// shows that day as taken, with no second payment.
		LocalData save = SignPanel();
		Assert.Equal("今天", Label(Sign + "SignItem1/Label"));
		Assert.True(Host.Click(Sign + "SignItem1/Button"));
		Assert.Equal(100, save.getPantaoNum());
		Host.Click(Sign + "close");
		Assert.True(On(Panel + "UIGift"));
		Assert.NotNull(Host.Find("TopPanel/XYGiftViewLukcGift(Clone)"));

		// the next run the same day: the panel from B_sign, today's day already taken
		TestGame.Boot(TestGame.SaveFolder);
		EngineHost.Run(0.5f);
		Assert.True(Host.Click(M + "B_sign"));
		EngineHost.Run(0.5f);
		// The button is hidden and the got mark shown, and the count staying at 100 proves no
		// second payment.
		Assert.False(On(Sign + "SignItem1/Button"));
		Assert.True(On(Sign + "SignItem1/got"));
		Assert.Equal(100, LocalData.getInstance().getPantaoNum());
	}

	[Fact]
	public void TheSeventhDayInARowPaysASkill()
	{
		int today = Tools.getXYDate();
		// Before the panel opens, stores the six previous dates from d = 6 down to d = 1, so
		// yesterday is written last. Today then completes seven in a row: item 7 pays skill 10222
		// at level 10 and the count reads 7.
		LocalData save = SignPanel(null, () => { for (int d = 6; d >= 1; d--) LocalData.getInstance().setLastSignDate(today - d); });
		Assert.True(Host.Click(Sign + "SignItem7/Button"));
		Assert.Equal(10, save.getLevelWithID(10222));
		Assert.Equal(7, save.getNumOfSignDays());
	}

	[Fact]
	public void WithoutTheServersReplySigningIsRefused()
	{
		// Swaps the controller's url before the panel contacts the server, so no reply arrives.
		// The popup shows one message at once and another on the click, and neither the pantao
		// count nor the last sign date changes.
		LocalData save = SignPanel(null, () => Host.Find("UIRoot/SignPanel").GetComponent<XYUISignControler>().url = "http://127.0.0.1:1/xiyou/process");
		Assert.Equal("请连接网络后再签到！", Label("UIRoot/GuidePanel/PopFrame"));
		Host.Click(Sign + "SignItem1/Button");
		Assert.Equal("抱歉当前不符合签到条件！", Label("UIRoot/GuidePanel/PopFrame"));
		Assert.Equal(0, save.getPantaoNum());
		Assert.NotEqual(Tools.getXYDate(), save.getLastSignDate());
	}

	[Fact]
	public void SettingsTogglesAreSavedAndDriveTheAudio()
	{
		// A new save here comes up with both the music and the sound switches on.
		LocalData save = Menu();   // the activity's sound switch (on) turned both on
		AudioSource bgm = Host.Find("Main Camera").GetComponent<AudioSource>();
		AudioSource effects = Host.Find(M + "XYSoundEffectControler").GetComponent<AudioSource>();
		Assert.True(save.isBGMOn() && save.isSoundOn() && bgm.isPlaying);
		Assert.True(Host.Click(M + "B_setting"));
		// About stays hidden unless the carrier answer is "ct", as the next test checks.
		Assert.False(On(Panel + "UISet/ButtonAbout"));

		// Each press flips the saved flag and starts or stops the camera's music source
		// immediately.
		Host.Click(Panel + "UISet/ButtonBGM");
		Assert.False(save.isBGMOn());
		Assert.False(bgm.isPlaying);
		Host.Click(Panel + "UISet/ButtonBGM");
		Assert.True(save.isBGMOn());
		Assert.True(bgm.isPlaying);
		Host.Click(Panel + "UISet/close");
		Assert.False(On(Panel + "UISet"));
		EngineHost.Run(0.1f);
		// An effects volume of 10 after closing shows the effects source played the close sound.
		Assert.Equal(10f, effects.volume);   // the close sound played
		Host.Click(M + "B_setting");
		Host.Click(Panel + "UISet/ButtonSound");
		Assert.False(save.isSoundOn());

		// the next start, a new process: the sound controller awakes first, the menu's Awake runs through to B_Tel
		EngineHost.Logged.Clear();
		TestGame.Boot(TestGame.SaveFolder);
		Assert.DoesNotContain(EngineHost.Logged, l => l.Contains("Exception"));
		Assert.True(On(M + "B_Tel"));
		// Music keeps playing after the reboot because only the sound-effects switch was turned
		// off.
		Assert.True(Host.Find("Main Camera").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheActivitysSoundSwitchOffStartsANewSaveSilent()
	{
		// The variable is read during boot. The finally block clears it even if Boot throws, so
		// later boots in the same process do not start silent.
		System.Environment.SetEnvironmentVariable("GAME_SOUND", "off");
		try { TestGame.Boot(); }
		finally { System.Environment.SetEnvironmentVariable("GAME_SOUND", null); }
		Assert.False(LocalData.getInstance().isBGMOn());
		Assert.False(LocalData.getInstance().isSoundOn());
		Assert.False(Host.Find("Main Camera").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SettingsShowAboutOnlyOnTheCtCarrier()
	{
		Menu();
		// The answer changes after Menu has booted. The panel is opened, closed and opened again,
		// and About is checked only on the second opening.
		AndroidHost.Answers["getMobileCode"] = "ct";
		Host.Click(M + "B_setting");
		Host.Click(Panel + "UISet/close");
		Host.Click(M + "B_setting");
		Assert.True(Host.Click(Panel + "UISet/ButtonAbout"));
		Assert.True(On(Panel + "UISet/About"));
		// Puts the shared answer back to "cm" so later tests see About hidden again.
		AndroidHost.Answers["getMobileCode"] = "cm";
	}

	[Fact]
	public void BagListsTheOwnedGoodsWithTheirCounts()
	{
		LocalData save = Menu();
		// Adds two of good 511 and three chuizi. The bag lists chuizi first and hulu second, and
		// Item3 stays hidden because only two kinds are owned.
		save.addGoods(511, 2);
		save.addChuiziNum(3);
		Assert.True(Host.Click(M + "B_bag"));
		Assert.Equal("chuizi", Host.Find(Panel + "UIBag/Items/Item1").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal("3", Label(Panel + "UIBag/Items/Item1/Num"));
		Assert.Equal("hulu", Host.Find(Panel + "UIBag/Items/Item2").GetComponent<UI2DSprite>().sprite2D.name);
		Assert.Equal("2", Label(Panel + "UIBag/Items/Item2/Num"));
		Assert.False(On(Panel + "UIBag/Items/Item3"));
	}

	[Fact]
	public void TelOpensAndItsSureGivesTheMenuBack()
	{
		Menu();
		Assert.True(Host.Click(M + "B_Tel"));
		Assert.True(On(Panel + "UITel"));
		Host.Click(M + "B_bag");
		// While the Tel panel is open, the menu buttons do nothing, so the bag panel is not even
		// found.
		Assert.Null(Host.Find(Panel + "UIBag"));   // the menu is unbound while it is open
		Host.Click(Panel + "UITel/Sure");
		Assert.False(On(Panel + "UITel"));
		Host.Click(M + "B_bag");
		Assert.True(On(Panel + "UIBag"));
	}

	/// <summary>
	/// Name of the sprite shown by the UI2DSprite at path, used to tell locked icons from unlocked
	/// ones.
	/// </summary>
	static string Sprite(string path) { return Host.Find(path).GetComponent<UI2DSprite>().sprite2D.name; }

	[Fact]
	public void TujianTabsListLockedAndUnlockedEntriesAndATapShowsTheDetails()
	{
		LocalData save = Menu();
		string tj = Panel + "UITujian/";
		Assert.True(Host.Click(M + "B_tujian"));
		// On a new save hero1 shows its portrait while hero5 shows the lock, and tab 3's first
		// monster is locked too.
		Assert.Equal("P_bailongma", Sprite(tj + "Content1/Scroll View/Grid/Item5/hero1/icon"));
		Assert.Equal("TJ_lockB", Sprite(tj + "Content1/Scroll View/Grid/Item5/hero5/icon"));
		Host.Click(tj + "Tab2");
		Assert.False(On(tj + "Content1"));
		Assert.Equal("TJ_lockS", Sprite(tj + "Content2/skill_blue/skill1/item"));
		Host.Click(tj + "Tab3");
		Assert.Equal("TJ_lockB", Sprite(tj + "Content3/Item1/icon"));
		Host.Click(tj + "Content3/Item1");
		// Tapping a locked monster creates no detail popup.
		Assert.Null(Host.Find(tj + "XYUI_TujianPop"));   // a locked monster has no details

		// Three more max levels unlock both tab 4's first skill and tab 3's first monster, which
		// now shows its icon and details.
		for (int i = 0; i < 3; i++) save.addCurrentMaxLevel();
		Host.Click(tj + "Tab4");
		Assert.NotEqual("TJ_lockS", Sprite(tj + "Content4/Item1/item"));
		Host.Click(tj + "Tab3");
		Assert.Equal("TJ_niumowang", Sprite(tj + "Content3/Item1/icon"));
		Host.Click(tj + "Content3/Item1");
		Assert.Equal("牛魔王", Label(tj + "XYUI_TujianPop/Name"));
	}

	[Fact]
	public void ANewAtlasEntryMarksTheButtonAndOpensItsTab()
	{
		Menu();
		// as a level's first clear leaves them (XYAnimationControler.shwoTujianAnimation, in the play scene)
		XYParameterControler.hasNewAtlas = true;
		XYParameterControler.newAtlasId = DataSource.mapAtlas[201].style;
		Host.Click(M + "B_bag");
		// Opening the bag must not open the atlas or the shop panel.
		Assert.False(On(Panel + "UITujian") || On(Panel + "UIShop"));   // shut until their buttons open them
		Host.Click(Panel + "UIBag/close");
		// The mark appears on B_tujian once the bag is closed.
		Assert.True(On(M + "B_tujian/mark"));
		Host.Click(M + "B_tujian");
		// The atlas opens on Content2, the tab for the stored entry.
		Assert.True(On(Panel + "UITujian/Content2"));
		Assert.Null(Host.Find(Panel + "UITujian/Content1/skill_blue"));   // the skill tab fills its own content
		Host.Click(Panel + "UITujian/close");
		// Closing the atlas clears the mark.
		Assert.False(On(M + "B_tujian/mark"));
	}

	const string Missions = Panel + "UIMission/Scroll View/Grid/";

	[Fact]
	public void MissionsAreDrawnDailyCountedClaimedAndGoWhereTheyName()
	{
		LocalData save = Menu();
		Dictionary<int, int> drawn = save.getMissionsId();
		// A new day draws five missions, each of a different missionType, and stamps today as the
		// last play date.
		Assert.Equal(5, drawn.Keys.Select(id => DataSource.mapMission[id].missionType).Distinct().Count());
		Assert.Equal(Tools.getXYDate(), save.getLastPlayDate());

		// Stores a fixed set of ids, then reboots so the menu loads exactly these.
		save.setMissionsId(new List<int> { 1, 3, 4, 12, 14 });
		save = Menu(TestGame.SaveFolder);
		// Three hammer uses finish mission 4. Its row is Mission_02, and claiming it pays 200
		// pantao and removes id 4 from the save.
		Tools.fulfilMission(MissionType.UseHammer, 3);
		Host.Click(M + "B_mission");
		Assert.Equal("砸金蛋3次(3/3)", Label(Missions + "Mission_02/Tips"));
		int pantao = save.getPantaoNum();
		Host.Click(Missions + "Mission_02/Go");
		Assert.Equal(pantao + 200, save.getPantaoNum());
		Assert.False(save.getMissionsId().ContainsKey(4));

		// Go on an unfinished mission closes the mission list and opens the panel it names.
		Host.Click(Missions + "Mission_13/Go");   // buy a prop: gowhere 9, the prop store
		Assert.False(On(Panel + "UIMission"));
		Assert.True(On(Panel + "UIShop"));

		// the next day draws five new ones
		save.setLastPlayDate(Tools.getXYDate() - 1);
		save.saveArchive();
		save = Menu(TestGame.SaveFolder);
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
		Host.Click(M + "B_mission");
		// With no ingots the refresh is refused with a popup, and the ids stay as stored and in
		// the same order.
		Host.Click(Panel + "UIMission/B_refresh");
		Assert.Equal("元宝不足！", Label("UIRoot/GuidePanel/PopFrame"));
		Assert.Equal(new[] { 1, 3, 4, 12, 14 }, save.getMissionsId().Keys.ToArray());

		// 15 ingots minus one 10-ingot refresh leaves 5.
		save.addYuanbaoNum(15);
		Host.Click(Panel + "UIMission/B_refresh");
		Assert.Equal(5, save.getYuanbaoNum());
		Assert.Equal(3, save.getMissionsId()[4]);   // the finished one stays, the others start again
		Assert.Equal(3, save.getMissionsId().Values.Sum());

		// the new ones differ by kind (the target, else the type), so two item missions may come together
		save.addYuanbaoNum(400);
		bool twoItems = false;
		for (int i = 0; i < 40 && !twoItems; i++)
		{
			Host.Click(Panel + "UIMission/B_refresh");
			twoItems = save.getMissionsId().Keys.Count(id => DataSource.mapMission[id].missionType == (int)MissionType.UseHulu) >= 2;
		}
		Assert.True(twoItems);
	}

	const string Shop = Panel + "UIShop/";

	[Fact]
	public void ShopSellsPropsAndBundlesForIngotsAndTheIngotTabAsksBilling()
	{
		LocalData save = Menu();
		// Starting from 100 ingots, prop Item6 costs 40 (leaving 60) and gives 3 hulu. Bundle
		// Item0 then costs 30 (leaving 30) and gives 500 pantao, and the header label follows.
		save.addYuanbaoNum(100);
		Assert.True(Host.Click(M + "B_shop"));
		Assert.True(On(Shop + "Content1"));
		Host.Click(Shop + "Tab2");
		Host.Click(Shop + "Content2/Item6");
		Assert.Equal("40", Label(Shop + "XYUI_BuyProp/material_num"));
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		Assert.Equal(60, save.getYuanbaoNum());
		Assert.Equal(3, save.getDaojuHuluNum());

		Host.Click(Shop + "Tab1");
		Host.Click(Shop + "Content1/Item0");
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		Assert.Equal(30, save.getYuanbaoNum());
		Assert.Equal(500, save.getPantaoNum());
		Assert.Equal("30", Label(Shop + "BG/Gold/Label"));

		// The ingot tab's buttons only call billing: pay(104) is recorded and the count stays at
		// 30 because no payment is answered.
		Host.Click(Shop + "Tab3");
		Assert.Equal("￥5.00", Label(Shop + "Content3/Item2/Button/Label"));
		Host.Click(Shop + "Content3/Item2/Button");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(104)", AndroidHost.Calls);
		Assert.Equal(30, save.getYuanbaoNum());
	}

	[Fact]
	public void WithTooFewIngotsTheShopOffersBillingWhichPaysOnlyWhenPaid()
	{
		LocalData save = Menu();
		// 60 ingots are too few for Item1's price of 120, so Sure goes to billing (pay(104)) and
		// gives nothing while unpaid. Once paid, the second Sure adds 60 ingots (60 + 60 = 120)
		// and spends all 120, giving 5 chuizi and 2 fans.
		save.addYuanbaoNum(60);
		Host.Click(M + "B_shop");
		Host.Click(Shop + "Content1/Item1");   // 120 ingots
		Assert.Equal("资费5元，获得60元宝", Label(Shop + "XYUI_BuyProp/Tips1"));
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(104)", AndroidHost.Calls);
		Assert.Equal(60, save.getYuanbaoNum());
		Assert.Equal(0, save.getChuiziNum());

		AndroidHost.AnswerPaid(true);
		Host.Click(Shop + "XYUI_BuyProp/Sure");
		EngineHost.Run(0.1f);
		Assert.Equal(0, save.getYuanbaoNum());   // 60 bought, then 120 paid
		Assert.Equal(5, save.getChuiziNum());
		Assert.Equal(2, save.getDaojuBajiaoshan());
	}

	const string Gifts = Panel + "UIGift/Items/Grid/";

	[Fact]
	public void TheWelfareListPaysAFreeGiftAndLeavesAPaidOneUnpaid()
	{
		LocalData save = Menu();
		// Twenty max levels make item_12 free: claiming it sets skill 10202 to level 10 and hides
		// the item. Paid item_10 only calls pay(113), and skill 10442 stays at 0.
		for (int i = 0; i < 20; i++) save.addCurrentMaxLevel();
		Assert.True(Host.Click(M + "B_newhandGift"));
		Assert.Equal("资费6元，技能+10级，黄金锤x6", Label(Gifts + "item_10/Tips"));
		Host.Click(Gifts + "item_12/Button");   // free above level 20
		Assert.Equal(10, save.getLevelWithID(10202));
		Assert.False(On(Gifts + "item_12"));

		Host.Click(Gifts + "item_10/Button");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(113)", AndroidHost.Calls);
		Assert.Equal(0, save.getLevelWithID(10442));
	}

	[Fact]
	public void GiftOffersShowWhereTheSwitchAllowsAndPayOnlyWhenBillingPays()
	{
		// Sends isLuckShowCallback "false" before the panel opens, so closing sign-in still opens
		// UIGift but creates no lucky-gift view.
		LocalData save = SignPanel(null, () => EngineHost.SendMessage(GameObject.Find("MsgNotifyMgr"), "isLuckShowCallback", "false"));
		Host.Click(Sign + "close");
		Assert.True(On(Panel + "UIGift"));
		Assert.Null(Host.Find("TopPanel/XYGiftViewLukcGift(Clone)"));

		string offer = "TopPanel/XYGiftViewTimerGift(Clone)";
		// Unpaid, OK calls pay(122), the stamina maximum stays 20 and the offer stays open. Once
		// paid, the maximum goes up by 50 to 70 and the offer closes.
		Assert.True(Host.Click(M + "B_Timer"));
		Host.Click(offer + "/OK");
		EngineHost.Run(0.1f);
		Assert.Contains("pay(122)", AndroidHost.Calls);
		Assert.Equal(20, save.getBaoziMaxNum());
		Assert.NotNull(Host.Find(offer));

		AndroidHost.AnswerPaid(true);
		Host.Click(offer + "/OK");
		EngineHost.Run(0.5f);
		Assert.Equal(70, save.getBaoziMaxNum());
		Assert.Null(Host.Find(offer));
	}

	[Fact]
	public void StaminaGrowsByOneEverySixMinutesUpToItsMaximum()
	{
		LocalData save = Menu();
		// 20 minus 2 is 18. One point arrives after deltaTime, giving 19/20 with the timer shown,
		// and the next only after a full six minutes: 359 seconds are not enough, 360.1 are.
		save.addBaoziNum(-2);
		EngineHost.Run(XYParameterControler.getInstance().deltaTime + 0.1f);
		Assert.Equal("19/20", Label("UIRoot/baozi/Label"));
		Assert.True(On("UIRoot/baozi/time"));
		EngineHost.Run(359);
		Assert.Equal(19, save.getBaoziNum());
		EngineHost.Run(1.1f);
		Assert.Equal("20/20", Label("UIRoot/baozi/Label"));
		Assert.False(On("UIRoot/baozi/time"));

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
		// 20 minus 5 is 15. AddAll and AddMax record pay(102) then pay(103) in click order, and
		// with no payment answered neither the stamina count nor its maximum changes.
		save.addBaoziNum(-5);
		string store = Panel + "UIPowerStore/";
		Assert.True(Host.Click("UIRoot/baozi"));
		Assert.Equal("15/20", Label(store + "Power/PowerNum"));
		Assert.Equal("￥6.00", Label(store + "AddMax/Money/Label"));
		Host.Click(store + "AddAll/ButtonAddAll");
		Host.Click(store + "AddMax/ButtonAddMax");
		EngineHost.Run(0.1f);
		Assert.Equal(new[] { "pay(102)", "pay(103)" }, AndroidHost.Calls.FindAll(c => c.StartsWith("pay")));
		Assert.Equal(15, save.getBaoziNum());
		Assert.Equal(20, save.getBaoziMaxNum());

		// full: no billing, the code says so
		save.addBaoziNum(5);
		Host.Click(store + "AddAll/ButtonAddAll");
		Assert.Equal("体力已经补充满！", Label("UIRoot/GuidePanel/PopFrame"));
		Host.Click(store + "close");
		Assert.False(On(Panel + "UIPowerStore"));
	}

	[Fact]
	public void EscapeOffersTheRichGiftThenExits()
	{
		Menu();
		// One step after Escape, the rich-gift offer is up. Cancel on it then calls exitGame() and
		// asks the engine to quit.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.NotNull(Host.Find("TopPanel/XYGiftViewRichGift(Clone)"));
		Host.Click("TopPanel/XYGiftViewRichGift(Clone)/Cancle");
		EngineHost.Run(0.5f);
		Assert.Contains("exitGame()", AndroidHost.Calls);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheMenusRedDotsFollowTheSave()
	{
		// lit joins, in this order, the names of the buttons whose red dot is on.
		string[] dots = { "B_sign", "B_mission", "B_newhandGift", "B_up", "B_lottery" };
		System.Func<string> lit = () => string.Join(" ", dots.Where(b => On(M + b + "/mark")));
		LocalData save = SignPanel();
		Assert.Equal("B_sign", lit());
		Host.Click(Sign + "SignItem1/Button");
		Host.Click(Sign + "close");
		Assert.Equal("", lit());

		// Finishes the first mission and raises the level and resources. After the bag is opened
		// and closed, the four dots light in the order of dots.
		int mission = save.getMissionsId().Keys.First();
		save.setMissionFinish(mission, DataSource.mapMission[mission].amount);
		for (int i = 0; i < 20; i++) save.addCurrentMaxLevel();
		save.addPantaoNum(100000);
		save.addXiandanNum(100000);
		save.addChuiziNum(1);
		Host.Click(M + "B_bag");
		Host.Click(Panel + "UIBag/close");
		Assert.Equal("B_mission B_newhandGift B_up B_lottery", lit());
	}
}

/*
 * Plays the hero level-up and egg lottery screens by host clicks, on a save prepared through
 * MapTests.MapBoot, then checks labels, panels and LocalData counts. Costs and prizes are derived
 * from the DataSource tables rather than fixed, so the tests follow whatever data is loaded. The
 * reload helper drops LocalData's cached instance, so asserts after it check what a new instance
 * reads from the save.
 */
using UnityEngine;
using Xunit;

/// <summary>Hero level-up (J11) and the lottery (J12), from the main menu's buttons.</summary>
public class HeroTests
{
	const string Up = "UIRoot/UpPanel/LevelUpPanel/";

	static LocalData reload()
	{
		// Clears the private static _instance by reflection, so renaming that field breaks every
		// test that calls reload.
		typeof(LocalData).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		return LocalData.getInstance();
	}

	[Fact]
	public void LevellingUpPaysPeachesAndGinsengAndTheSaveKeepsTheLevel()
	{
		// The pantao and xiandan are added before MapBoot saves and reboots, so they are in the
		// save the menu reads.
		MapTests.MapBoot(s => { s.addPantaoNum(150); s.addXiandanNum(10); });
		Host.Click("UIRoot/MainPanel/B_up");
		// hero 13, the new save's red hero, at level 1
		string card = "UIRoot/UpPanel/Heros/Grid/RedHeros/Hero_1/";
		Assert.Equal("等级：1", TestGame.Label(card + "Skill_bg/Label"));
		Assert.True(Host.Find(card + "Skill_bg/Up").activeSelf);
		Assert.True(Host.Find("UIRoot/UpPanel/Heros/Grid/RedHeros/Hero_2/NotGet").activeSelf);
		Assert.Equal("1", TestGame.Label("UIRoot/UpPanel/HeroRed/Tips/Label"));
		Assert.False(Host.Find("UIRoot/UpPanel/HeroBlue/Tips").activeSelf);

		Host.Click(card + "Skill_bg/Skill");
		DataElement cost = DataSource.elementMap[DataSource.heroMap[13].skillId];
		// The label shows the amount needed against the amount held: the element's pantaoNum over
		// the 150 added.
		Assert.Equal(cost.pantaoNum + "/150", TestGame.Label(Up + "consume/pantao/Label"));
		Assert.Equal(DataSource.elementMap[DataSource.heroMap[13].elementid].attack.ToString(), TestGame.Label(Up + "HurtTips/Hurt"));

		Host.Click(Up + "ButtonUp");
		// Level 2 must hold both in memory and, after reload, in the save. Exactly the element's
		// pantaoNum and xiandanNum must be taken from the 150 and 10.
		Assert.Equal(2, LocalData.getInstance().getHeroLevel(13));
		Assert.Equal("等级：2", TestGame.Label(card + "Skill_bg/Label"));
		LocalData save = reload();
		Assert.Equal(2, save.getHeroLevel(13));
		Assert.Equal(150 - cost.pantaoNum, save.getPantaoNum());
		Assert.Equal(10 - cost.xiandanNum, save.getXiandanNum());
		Assert.DoesNotContain(EngineHost.Logged, l => l.StartsWith("ERROR"));
	}

	[Fact]
	public void AShortfallBuysTheMaterialsWithIngotsElseAsksBillingAndOneKeyStaysUnpaid()
	{
		MapTests.MapBoot();
		Host.Click("UIRoot/MainPanel/B_up");
		Host.Click("UIRoot/UpPanel/Heros/Grid/RedHeros/Hero_1/Skill_bg/Skill");
		DataElement cost = DataSource.elementMap[DataSource.heroMap[13].skillId];
		// The ingot price of the whole cost, divided by 100 and rounded up by adding 99 first: a
		// sum of 250 gives 349 / 100 = 3, and 200 gives 2.
		int price = (cost.pantaoNum * DataSource.propMap[501].price + cost.xiandanNum * DataSource.propMap[502].price + 99) / 100;

		// no ingots: the panel offers a billing package, which stays unpaid; with no guide pointer the tap is no tutorial step
		Host.Click(Up + "ButtonUp");
		Assert.Equal(1, LocalData.getInstance().getCurrentGuideStage());
		Assert.True(Host.Find(Up + "XYUI_Inform").activeSelf);
		Assert.Equal(price.ToString(), TestGame.Label(Up + "XYUI_Inform/material_num"));
		Assert.True(Host.Find(Up + "XYUI_Inform/Tips").activeSelf);
		// Confirming the billing offer leaves the hero at level 1, because the package is never
		// paid.
		Host.Click(Up + "XYUI_Inform/Sure");
		Assert.Equal(1, LocalData.getInstance().getHeroLevel(13));

		// enough ingots: they buy the shortfall and the level-up goes through
		LocalData.getInstance().addYuanbaoNum(price);
		Host.Click(Up + "ButtonUp");
		Assert.False(Host.Find(Up + "XYUI_Inform/Tips").activeSelf);
		Host.Click(Up + "XYUI_Inform/Sure");
		Assert.Equal(0, LocalData.getInstance().getYuanbaoNum());
		Assert.Equal(2, LocalData.getInstance().getHeroLevel(13));

		// ButtonUpOnce is tapped with no materials or ingots left. The reloaded save still shows
		// level 2, so that tap raised nothing.
		Host.Click(Up + "ButtonUpOnce");
		Assert.Equal(2, reload().getHeroLevel(13));
	}

	const string Eggs = "UIRoot/UIchoujiang/choujiang/eggs/";

	[Fact]
	public void AHammerBreaksAnEggForGoodsAndNineEggsResetTheBoard()
	{
		MapTests.MapBoot(s => s.addChuiziNum(9));
		Host.Click("UIRoot/MainPanel/B_lottery");
		EngineHost.Run(0.1f);
		Assert.Equal("9", TestGame.Label("UIRoot/UIchoujiang/choujiang/chuizi/chuiziNum"));
		LocalData save = LocalData.getInstance();
		// have maps a lottery row to the save's count of its prop's goods type. before records
		// those counts for the first row set.
		System.Func<DataLotteryGoods, int> have = g => save.getGoodsNum(DataSource.propMap[g.propId].type);
		System.Collections.Generic.List<int> before = DataSource.lotteryGoodsMap[1].ConvertAll(g => have(g));

		Host.Click(Eggs + "egg1/egg1");
		EngineHost.Run(1.2f);
		Assert.Equal(8, save.getChuiziNum());
		Assert.Equal(1, save.getLotteryNum());
		// the first draw pays goods of the table's first row set, shown on the egg
		int row = DataSource.lotteryGoodsMap[1].FindIndex(g => have(g) > before[DataSource.lotteryGoodsMap[1].IndexOf(g)]);
		DataLotteryGoods paid = DataSource.lotteryGoodsMap[1][row];
		int got = have(paid) - before[row];
		Assert.InRange(got, paid.randomFloor, paid.randomUpper);
		Assert.Equal(got.ToString(), TestGame.Label(Eggs + "egg1/Num"));
		// a broken egg takes no second hammer
		Host.Click(Eggs + "egg1/egg1");
		Assert.Equal(8, save.getChuiziNum());

		// The eight remaining eggs use the last eight hammers. After 3 s the board has reset: egg1
		// is whole again and its Num label is empty.
		for (int i = 2; i <= 9; i++) Host.Click(Eggs + "egg" + i + "/egg" + i);
		Assert.Equal(0, save.getChuiziNum());
		EngineHost.Run(3);
		Assert.False(Host.Find(Eggs + "egg1/egg1").GetComponent<XYUIEasterEgg>().isBreaked);
		Assert.Equal("", TestGame.Label(Eggs + "egg1/Num"));
	}

	[Fact]
	public void WithoutHammersIngotsBuyThreeElseBillingIsOfferedAndStaysUnpaid()
	{
		// The 60 ingots buy exactly three hammers and leave none.
		MapTests.MapBoot(s => s.addYuanbaoNum(60));
		Host.Click("UIRoot/MainPanel/B_lottery");
		Host.Click("UIRoot/UIchoujiang/choujiang/chuizi");
		Assert.Equal(3, LocalData.getInstance().getChuiziNum());
		Assert.Equal(0, LocalData.getInstance().getYuanbaoNum());

		// Three taps break eggs using the three hammers; the fourth finds none and opens XYUI_Buy.
		for (int i = 1; i <= 4; i++) Host.Click(Eggs + "egg" + i + "/egg" + i);
		Assert.Equal(0, LocalData.getInstance().getChuiziNum());
		Assert.True(Host.Find(Eggs + "XYUI_Buy").activeSelf);
		// The offer text is the charging entry chosen by getPayImmediateType for 60. Tapping Buy
		// leaves it unpaid, so egg 4 stays whole.
		Assert.Equal(DataSource.mapCharging[(int)XYPayControler.getPayImmediateType(60)].contents, TestGame.Label(Eggs + "XYUI_Buy/RmbTips"));
		Host.Click(Eggs + "XYUI_Buy/Buy");
		Assert.Equal(0, LocalData.getInstance().getChuiziNum());
		Assert.False(Host.Find(Eggs + "egg4/egg4").GetComponent<XYUIEasterEgg>().isBreaked);
	}

	[Fact]
	public void EachDrawCountsAndALockedSkillIsSureOnTheLastDrawOfItsRange()
	{
		MapTests.MapBoot();
		DataLotterySkill skill = null;
		// Picks the lottery skill with the lowest lotteryNum, the first one the draw count
		// reaches.
		foreach (DataLotterySkill s in DataSource.lotterySkillMap.Values) if (skill == null || s.lotteryNum < skill.lotteryNum) skill = s;
		LocalData save = LocalData.getInstance();
		Assert.False(Lottery.checkSkillGet(skill.skillId));
		while (save.getLotteryNum() < skill.lotteryNum - 1) Assert.False(Lottery.lottery().bSkill);
		// inside its range every draw either pays it or goods; the sixth one pays it for sure
		UnityEngine.Random.seed = 1;
		Lottery.LotteryRet ret = null;
		for (int i = 0; i < 6 && (ret == null || !ret.bSkill); i++) ret = Lottery.lottery();
		Assert.True(ret.bSkill);
		Assert.Equal(skill.skillId, ret.id);
		Assert.InRange(save.getLotteryNum(), skill.lotteryNum, skill.lotteryNum + 5);
	}
}

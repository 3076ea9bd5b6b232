using UnityEngine;
using Xunit;

/// <summary>Hero level-up (J11) and the lottery (J12), from the main menu's buttons.</summary>
public class HeroTests
{
	const string Up = "UIRoot/UpPanel/LevelUpPanel/";

	static LocalData reload()
	{
		typeof(LocalData).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		return LocalData.getInstance();
	}

	[Fact]
	public void LevellingUpPaysPeachesAndGinsengAndTheSaveKeepsTheLevel()
	{
		MapTests.MapBoot(s => { s.addPantaoNum(150); s.addXiandanNum(10); });
		Host.Click("UIRoot/MainPanel/B_up");
		// hero 13, the new save's red hero, at level 1
		string card = "UIRoot/UpPanel/Heros/Grid/RedHeros/Hero_1/";
		Assert.Equal("等级：1", TestGame.Label(card + "Skill_bg/Label"));
		Assert.True(Host.Find(card + "Skill_bg/Up").activeSelf);
		Assert.True(Host.Find("UIRoot/UpPanel/Heros/Grid/RedHeros/Hero_2/NotGet").activeSelf);

		Host.Click(card + "Skill_bg/Skill");
		DataElement cost = DataSource.elementMap[DataSource.heroMap[13].skillId];
		Assert.Equal(cost.pantaoNum + "/150", TestGame.Label(Up + "consume/pantao/Label"));
		Assert.Equal(DataSource.elementMap[DataSource.heroMap[13].elementid].attack.ToString(), TestGame.Label(Up + "HurtTips/Hurt"));

		Host.Click(Up + "ButtonUp");
		Assert.Equal(2, LocalData.getInstance().getHeroLevel(13));
		Assert.Equal("等级：2", TestGame.Label(card + "Skill_bg/Label"));
		LocalData save = reload();
		Assert.Equal(2, save.getHeroLevel(13));
		Assert.Equal(150 - cost.pantaoNum, save.getPantaoNum());
		Assert.Equal(10 - cost.xiandanNum, save.getXiandanNum());
	}

	[Fact]
	public void AShortfallBuysTheMaterialsWithIngotsElseAsksBillingAndOneKeyStaysUnpaid()
	{
		MapTests.MapBoot();
		Host.Click("UIRoot/MainPanel/B_up");
		Host.Click("UIRoot/UpPanel/Heros/Grid/RedHeros/Hero_1/Skill_bg/Skill");
		DataElement cost = DataSource.elementMap[DataSource.heroMap[13].skillId];
		int price = (cost.pantaoNum * DataSource.propMap[501].price + cost.xiandanNum * DataSource.propMap[502].price + 99) / 100;

		// no ingots: the panel offers a billing package, which stays unpaid
		Host.Click(Up + "ButtonUp");
		Assert.True(Host.Find(Up + "XYUI_Inform").activeSelf);
		Assert.Equal(price.ToString(), TestGame.Label(Up + "XYUI_Inform/material_num"));
		Assert.True(Host.Find(Up + "XYUI_Inform/Tips").activeSelf);
		Host.Click(Up + "XYUI_Inform/Sure");
		Assert.Equal(1, LocalData.getInstance().getHeroLevel(13));

		// enough ingots: they buy the shortfall and the level-up goes through
		LocalData.getInstance().addYuanbaoNum(price);
		Host.Click(Up + "ButtonUp");
		Assert.False(Host.Find(Up + "XYUI_Inform/Tips").activeSelf);
		Host.Click(Up + "XYUI_Inform/Sure");
		Assert.Equal(0, LocalData.getInstance().getYuanbaoNum());
		Assert.Equal(2, LocalData.getInstance().getHeroLevel(13));

		Host.Click(Up + "ButtonUpOnce");
		Assert.Equal(2, reload().getHeroLevel(13));
	}
}

using UnityEngine;
using Xunit;

/// <summary>The main menu's panels, each from its button.</summary>
public class MenuTests
{
	/// <summary>A first run to the open menu: the intro, the sign-in panel closed, the offers it chains put away.</summary>
	static LocalData Menu()
	{
		TestGame.Boot();
		Assert.True(TestGame.RunUntil(() => Host.Find("UIRoot/SignPanel").activeSelf, 12));
		EngineHost.Run(0.5f);
		Assert.True(Host.Click("UIRoot/SignPanel/close"));
		Assert.True(Host.Click("TopPanel/XYGiftViewLukcGift(Clone)/Cancle"));
		Assert.True(Host.Click("UIRoot/UIPanel/UIGift/close"));
		EngineHost.Run(0.5f);
		return LocalData.getInstance();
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
}

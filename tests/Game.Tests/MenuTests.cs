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
}

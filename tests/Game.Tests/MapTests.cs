using UnityEngine;
using Xunit;

/// <summary>The world map and the way from it into a level (ref/jobs.md J4-J7, J22).</summary>
public class MapTests
{
	/// <summary>The main menu on a save past the first run's intro, as a second visit of the map in the same run shows it:
	/// no sign-in panel, the globe and its markers take the player's taps.</summary>
	static void MapBoot(System.Action<LocalData> prepare = null)
	{
		TestGame.Boot();
		EngineHost.Run(10);
		if (prepare != null) prepare(LocalData.getInstance());
		LocalData.getInstance().saveArchive();
		XYParameterControler.isFB = false;
		TestGame.Boot(TestGame.SaveFolder);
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
		Assert.True(camera.GetComponent<CreatePoint>().pointHasFocus);

		Host.Drag("3DGround/Ground1/MyNode_1");
		Assert.True(Host.Find("UIRoot/UILevelSelectPanel").activeSelf);
		Assert.False(camera.GetComponent<CreatePoint>().pointHasFocus);
	}

	[Fact]
	public void ADownwardDragTurnsTheGlobe()
	{
		MapBoot();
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
		Assert.Equal("5", TestGame.Label(panel + "ButtonStart/Energy/Label"));
		// the new save owns hero 13, the first red one
		Assert.Equal(13, Host.Find(panel + "Skills/HeroRed/ScrollView/Grid/Hero1").GetComponent<HeroItem>().heroID);
		Assert.False(Host.Find(panel + "Skills/HeroRed/ScrollView/Grid/Hero2").activeSelf);
		Assert.False(Host.Find(panel + "Skills/HeroBlue/ScrollView").activeSelf);
		Host.Click(panel + "Skills/HeroRed/ScrollView/Grid/Hero1");
		Assert.StartsWith("等级：1 伤害：", TestGame.Label(panel + "Skills/SkillTips/Tips"));

		UILabel tip = Host.Find("UIRoot").transform.FindChild("UITips/tips").GetComponent<UILabel>();
		Host.Click(panel + "ButtonStart");
		Assert.Equal(15, LocalData.getInstance().getBaoziNum());
		Assert.Contains(13L, LocalData.getInstance().getCurrentHerosID());
		Assert.Contains(DataSource.mapTips[1], t => t.tipsContents == tip.text);
		Assert.Equal("PlayScene", EngineHost.LoadedScene);
	}
}

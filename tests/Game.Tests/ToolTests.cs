/*
 * Runs the level-editing tools and the pack through Host.Execute text commands, then checks the
 * files they write and what a later boot reads back. bootForTool boots first, then points the data
 * path at a fresh temp copy of the shipped tables while keeping the save folder. Tools therefore
 * write into that copy, and packAndBoot packs it and boots on it. run fails the test on any output
 * text from its commands.
 */
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The makers' tools and the data pack, run through the host's commands as the example takes them.</summary>
public class ToolTests
{
	/// <summary>Boots the game, then points the data folder at a new copy of the shipped tables for the tools to write into.</summary>
	static string bootForTool()
	{
		// Booting first means the later SetPaths only moves where tools read and write, not what
		// the game has already loaded.
		TestGame.Boot();
		string assets = Path.Combine(Path.GetTempPath(), "game-tool-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(assets);
		foreach (string file in Directory.GetFiles(Host.StreamingAssets()))
			if (!file.EndsWith(".db")) File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
		EngineHost.SetPaths(assets, TestGame.SaveFolder);
		return assets;
	}

	/// <summary>Packs the data folder as `pack` does and starts the game again on it.</summary>
	static void packAndBoot(string assets)
	{
		// Pack output is discarded; only the boot that follows is checked.
		Host.Execute("pack", new StringWriter());
		TestGame.Boot(null, assets);
	}

	static void run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string c in commands) Host.Execute(c, output);
		// Any text written by a command counts as an error.
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void ATableChangedAndPackedIsWhatTheGameLoads()
	{
		TestGame.ResetStatics();
		string assets = TestGame.NewSaveFolder();
		foreach (string file in Directory.GetFiles(Host.StreamingAssets()))
			if (!file.EndsWith(".db")) File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
		string props = Path.Combine(assets, "DataProps.json");
		// Renames prop 501 in the copied table. After packing and booting, propMap[501].editName
		// shows the new name, so the game reads the pack and not the shipped one.
		File.WriteAllText(props, File.ReadAllText(props).Replace("\"蟠桃\"", "\"peach\""));
		EngineHost.SetPaths(assets, assets);
		StringWriter output = new StringWriter();
		Host.Execute("pack", output);
		Assert.StartsWith("packed", output.ToString());
		TestGame.Boot(null, assets);
		Assert.Equal("peach", DataSource.propMap[501].editName);
	}

	[Fact]
	public void LevelMarkersArePlacedAndRemovedIntoPoint2()
	{
		string assets = bootForTool();
		// Two clicks on the ground place MyNode_1 and MyNode_2, and clicking MyNode_1 removes it.
		// The next marker becomes MyNode_3 rather than reusing 1.
		run("tool point", "mouse 640 360", "mouse 800 500");
		Assert.NotNull(Host.Find("3DGround/Ground0/Nation0/ground0/MyNode_2"));
		run("mouse 3DGround/Ground0/Nation0/ground0/MyNode_1");
		Assert.Null(Host.Find("3DGround/Ground0/Nation0/ground0/MyNode_1"));
		// a marker placed while MyNode_2 stands takes a number of its own
		run("mouse 500 300");
		Assert.NotNull(Host.Find("3DGround/Ground0/Nation0/ground0/MyNode_3"));
		// stop writes four lines: MyNode_1 and MyNode_2 as placed, then MyNode_1 again with isShow
		// false for its removal, then MyNode_3.
		run("stop");
		string[] lines = File.ReadAllLines(Path.Combine(assets, "point2.json"));
		Assert.Equal(4, lines.Length);
		Assert.StartsWith("{\"name\":\"MyNode_1\",\"isShow\":true,\"mPosX\":0.0,\"mPosY\":0.0,\"mPosZ\":-0.5,", lines[0]);
		Assert.EndsWith("\"parentName\":\"ground0\"}", lines[1]);
		Assert.StartsWith("{\"name\":\"MyNode_1\",\"isShow\":false,", lines[2]);
	}

	[Fact]
	public void MarkersWrittenByTheToolArePackedAndAllShownOnTheMap()
	{
		string assets = bootForTool();
		run("tool point", "mouse 640 360", "mouse 800 500", "mouse 500 300", "stop");
		// Copies the tool's output over point.json so the packed game loads these markers.
		File.Copy(Path.Combine(assets, "point2.json"), Path.Combine(assets, "point.json"), true);
		packAndBoot(assets);
		string road = "3DGround/Ground0/Nation0/ground0/";
		for (int i = 1; i <= 3; i++) Assert.NotNull(Host.Find(road + "MyNode_" + i));
		// Clears sign-in and the gift panel, then clicks the first marker, which opens level
		// select on level 1.
		run("wait 10", "click UIRoot/SignPanel/close", "wait 2", "click UIRoot/UIPanel/UIGift/close", "wait 2", "mouse " + road + "MyNode_1");
		Assert.Equal("第1关：初入江湖", TestGame.Label("UIRoot/UILevelSelectPanel/LevelName"));
	}

	[Fact]
	public void AFlyPathAddedOnTheGroundIsSavedToPaths()
	{
		string assets = bootForTool();
		// gui presses the tool's on-screen buttons by their labels. One path with two clicked
		// points is saved, parented to ground0.
		run("tool path", "gui 添加路径", "mouse 640 360", "mouse 800 500", "gui 保存路径");
		JArray paths = JArray.Parse(File.ReadAllText(Path.Combine(assets, "paths.txt")));
		Assert.Single(paths);
		Assert.Equal("ground0", (string)paths[0]["parentName"]);
		Assert.Equal(2, ((JArray)paths[0]["list"]).Count);
		// a point stands one unit off the ground it was clicked on
		Assert.Equal(-1.5f, (float)paths[0]["list"][0]["p"]["z"], 3);
	}

	[Fact]
	public void RoadAndSlugPointsAreExportedToTheNamedFile()
	{
		bootForTool();
		// Right clicks place road points. The slug flag is on only for the second click, so only
		// RoadPath_2 gets a Slug child.
		run("tool road", "mouse 640 360 right", "set ToolCamera curNodeisSlug true", "mouse 800 500 right",
			"set ToolCamera curNodeisSlug false", "mouse 500 300 right", "mouse RoadPath_1 right");
		Assert.NotNull(Host.Find("RoadPath_2/Slug(Clone)"));
		// Export writes to the save folder rather than the data copy: an origin line with step -1,
		// then steps 0 and 1.
		run("set ToolCamera fileName Path_1.json", "gui Export");
		string[] lines = File.ReadAllLines(Path.Combine(TestGame.SaveFolder, "Path_1.json"));
		Assert.Equal(3, lines.Length);
		Assert.Equal("{\"step\":-1,\"posX\":0.0,\"posY\":0.0,\"posZ\":0.0}", lines[0]);
		Assert.StartsWith("{\"step\":0,", lines[1]);
		Assert.StartsWith("{\"step\":1,", lines[2]);
	}

	[Fact]
	public void TheUpperSceneIsSavedByLayersAndImportedBack()
	{
		string assets = bootForTool();
		// Imports scene01 and renames the scene edited, so save writes edited.txt into the data
		// folder. Layer lines start with a comma and child lines with "-,", followed by nine
		// numbers and any components with their sprite names.
		run("tool upscene", "call UpScene import scene01.txt", "set UpScene UpScene edited");
		// a sprite renderer with no sprite yet is saved without one
		Host.Find("UpScene/LayerForeground/Left").GetComponent<SpriteRenderer>().sprite = null;
		run("call UpScene save");
		string file = Path.Combine(assets, "edited.txt");
		string[] lines = File.ReadAllLines(file);
		Assert.Equal(14, lines.Length);
		Assert.Equal(",LayerBackground,0,0,0,0,0,0,1,1,1,", lines[0]);
		Assert.Equal("-,BG,0,0,0,0,0,0,1,1,1,SpriteRenderer:scene01_bg,", lines[1]);
		Assert.Equal("-,Left,0,0,0,0,0,0,1,1,1,", lines[3]);
		// Changing BG's first number to 5 and importing with no name, which reloads edited.txt,
		// moves BG to x = 5, so that field is localPosition.x.
		File.WriteAllText(file, File.ReadAllText(file).Replace("-,BG,0,", "-,BG,5,"));
		run("call UpScene import");
		Assert.Equal(5f, Host.Find("UpScene/LayerBackground/BG").transform.localPosition.x);
		Assert.Equal("scene01_bg", Host.Find("UpScene/LayerBackground/BG").GetComponent<SpriteRenderer>().sprite.name);
		// packed, the game imports it by name, every layer
		packAndBoot(assets);
		run("tool upscene", "call UpScene import edited.txt");
		Assert.Equal(5f, Host.Find("UpScene/LayerBackground/BG").transform.localPosition.x);
		Assert.NotNull(Host.Find("UpScene/LayerFourthground/Right"));
	}

	[Fact]
	public void AnUpperSceneWithFractionsIsSavedAndImportedBackUnderACommaDecimalCulture()
	{
		bootForTool();
		// Switches to a culture whose decimal mark is the comma, the same character as the file's
		// field separator. 0.5 must still come back as 0.5 after save and import. The finally
		// block restores the culture for other tests.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			run("tool upscene", "call UpScene import scene01.txt", "set UpScene UpScene edited");
			Host.Find("UpScene/LayerBackground/BG").transform.localPosition = new Vector3(0.5f, 0, 0);
			run("call UpScene save", "call UpScene import");
			Assert.Equal(new Vector3(0.5f, 0, 0), Host.Find("UpScene/LayerBackground/BG").transform.localPosition);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TheShihuiGiftOpensFromItsButtonAndGivesOnlyWhenPaid()
	{
		// The tips label shows charging entry 116's text. Unpaid, Buy gives nothing; once paid it
		// adds 3000 of good 0 and hides both the button and the panel.
		TestGame.Boot();
		EngineHost.Run(0.1f);
		Assert.True(Host.Click("UIRoot/MainPanel/B_shihuiGift"));
		Assert.Equal(DataSource.mapCharging[116].contents, TestGame.Label("UIRoot/UIPanel/UIShihuiGift/BuyTips"));
		int peaches = LocalData.getInstance().getGoodsNum(0);
		Host.Click("UIRoot/UIPanel/UIShihuiGift/Buy");
		EngineHost.Run(0.5f);
		Assert.Equal(peaches, LocalData.getInstance().getGoodsNum(0));
		AndroidHost.AnswerPaid(true);
		Host.Click("UIRoot/UIPanel/UIShihuiGift/Buy");
		EngineHost.Run(0.5f);
		Assert.Equal(peaches + 3000, LocalData.getInstance().getGoodsNum(0));
		Assert.False(Host.Find("UIRoot/MainPanel/B_shihuiGift").activeSelf);
		Assert.False(Host.Find("UIRoot/UIPanel/UIShihuiGift").activeSelf);
	}
}

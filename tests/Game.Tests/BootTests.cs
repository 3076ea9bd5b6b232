/*
 * Boots the game through the test host and checks the result in the save folder, the loaded scene,
 * the log and the UI labels. Tables and the save are held in statics (the DataSource maps and the
 * LocalData instance), so each test starts with TestGame.ResetStatics or TestGame.Boot. Game time
 * only moves through EngineHost.Run or TestGame.RunUntil. Timed effects are therefore checked at
 * fixed points before and after they end.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootLoadsTheTablesAndShowsTheSaveOnTheMainMenu()
	{
		TestGame.ResetStatics();
		Host.Boot(TestGame.NewSaveFolder(), Host.StreamingAssets());
		Assert.True(TestGame.RunUntil(() => DataSource.propMap.Count > 0, 1));
		Assert.True(File.Exists(Path.Combine(TestGame.SaveFolder, "res.db")));
		// the tips screen waits 1.5 s of game time before it loads the main scene
		EngineHost.Run(1.3f);
		// Together these two checks bracket the tips screen's 1.5 s wait: the first scene is still
		// up after 1.3 s, and MainScene loads within a further 0.5 s.
		Assert.Equal(Host.FirstScene, EngineHost.LoadedScene);
		Assert.True(TestGame.RunUntil(() => EngineHost.LoadedScene == "MainScene", 0.5f));
		EngineHost.Run(0.1f);
		LocalData save = LocalData.getInstance();
		Assert.Equal(save.getYuanbaoNum().ToString(), TestGame.Label("UIRoot/yuanbao/Label"));
		Assert.Equal(save.getBaoziNum() + "/" + save.getBaoziMaxNum(), TestGame.Label("UIRoot/baozi/Label"));

		// a second run reads the same save
		save.addYuanbaoNum(5);
		TestGame.Boot(TestGame.SaveFolder);
		EngineHost.Run(0.1f);
		Assert.Equal(LocalData.getInstance().getYuanbaoNum().ToString(), TestGame.Label("UIRoot/yuanbao/Label"));
		Assert.Equal(save.getYuanbaoNum(), LocalData.getInstance().getYuanbaoNum());
	}

	[Fact]
	public void AMissingTableEndsInTheCodesErrorNotAHang()
	{
		TestGame.ResetStatics();
		string assets = TestGame.NewSaveFolder();
		// Builds an assets folder holding every JSON table except DataShop.json, points the engine
		// at it and repacks the data with zipAllData, so the boot reads tables without the shop.
		foreach (string file in Directory.GetFiles(Host.StreamingAssets(), "*.json"))
			if (!file.EndsWith("DataShop.json")) File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
		EngineHost.SetPaths(assets, assets);
		DataSource.zipAllData();
		Host.Boot(TestGame.NewSaveFolder(), assets);
		// Three seconds is well past the scene wait. Staying on the first scene with an ERROR line
		// from DataSource.init shows that the boot stopped on the error.
		EngineHost.Run(3);
		Assert.Equal(Host.FirstScene, EngineHost.LoadedScene);
		Assert.Contains(EngineHost.Logged, l => l.StartsWith("ERROR:") && l.Contains("DataSource.init"));
	}

	[Fact]
	public void AMalformedCommandIsRefusedWithALineAndTheHostGoesOn()
	{
		TestGame.Boot();
		// Each command lacks an argument or has one the host cannot use. Execute must still return
		// true and write a non-empty reply.
		foreach (string command in new[] { "drag", "key", "key Nokey", "wait", "wait soon", "mouse 640", "set UpScene" })
		{
			StringWriter output = new StringWriter();
			Assert.True(Host.Execute(command, output));
			Assert.NotEqual("", output.ToString());
		}
	}

	[Fact]
	public void ATweenChainEndsInTheGamesCallback()
	{
		TestGame.Boot();
		GameObject prize = new GameObject("prize");
		XYAnimationControler.getInstance().prizeScaleTweenAnimation(prize);
		// By 0.32 s the first scale tween has landed on 3 in x. A further 0.32 s covers the move
		// and the destroy callback that follow it.
		EngineHost.Run(0.32f);
		Assert.Equal(3f, prize.transform.localScale.x, 3);
		// scaleTweenCallBack moves it on, then DestroyCallback destroys it
		EngineHost.Run(0.32f);
		Assert.True(prize == null);
	}

	[Fact]
	public void FadeInEndsAtFullAlphaAndCallsBack()
	{
		TestGame.Boot();
		UILabel label = new GameObject("fade").AddComponent<UILabel>();
		bool done = false;
		label.FadeIn(1, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), 0, () => done = true);
		// Halfway through the 1 s linear curve, alpha lies near 0.5. After 1.1 s in all it must be
		// exactly 1 and the callback must have run.
		EngineHost.Run(0.5f);
		Assert.InRange(label.color.a, 0.3f, 0.7f);
		EngineHost.Run(0.6f);
		Assert.Equal(1f, label.color.a);
		Assert.True(done);
	}
}

using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game in the host as the example does, each time on a new save folder.</summary>
public static class TestGame
{
	public static string SaveFolder;

	/// <summary>Forgets what a previous boot left in the game's statics (loaded tables, the save, the last scene's sound controller, an FB level being played), as a new process.</summary>
	public static void ResetStatics()
	{
		foreach (FieldInfo f in typeof(DataSource).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (f.GetValue(null) is IDictionary d) d.Clear();
			else if (f.GetValue(null) is IList l && !l.IsFixedSize) l.Clear();
		}
		DataSource.isInited = false;
		typeof(LocalData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(XYSoundEffectControler).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		XYParameterControler.uiType = UITypes.None;
		XYParameterControler.isFB = false;
		XYParameterControler.fbLevel = 0;
		XYParameterControler.showedSignPanel = XYParameterControler.showedGiftPanel = XYParameterControler.hasNewAtlas = false;
		typeof(GiftController).GetField("giftViewCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
	}

	public static string NewSaveFolder()
	{
		SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveFolder);
		return SaveFolder;
	}

	/// <summary>Boots into the main menu (or into the scene named) on a new save, or on the save folder given.</summary>
	public static void Boot(string saveFolder = null, string streamingAssets = null)
	{
		ResetStatics();
		Host.Boot(saveFolder ?? NewSaveFolder(), streamingAssets ?? Host.StreamingAssets());
		RunUntil(() => EngineHost.LoadedScene == "MainScene", 10);
	}

	/// <summary>Runs frames until the condition holds; false after the given game seconds.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f)
		{
			if (condition()) return true;
			EngineHost.Step();
		}
		return condition();
	}

	public static string Label(string path)
	{
		return Host.Find(path).GetComponent<UILabel>().text;
	}
}

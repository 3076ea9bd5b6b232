// The host: it plays Unity's part for the game's scripts. It sets the paths, builds the three scenes (their roots,
// the components and inspector fields the scenes would hold), loads the first, runs the frame loop and turns typed
// commands into a player's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	public const string FirstScene = "Loading";

	/// <summary>The folder of the game's packed data: GAME_STREAMING_ASSETS, else src/StreamingAssets above this program.</summary>
	public static string StreamingAssets()
	{
		string s = Environment.GetEnvironmentVariable("GAME_STREAMING_ASSETS");
		if (!string.IsNullOrEmpty(s)) return s;
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			string p = Path.Combine(d.FullName, "src", "StreamingAssets");
			if (Directory.Exists(p)) return p;
		}
		return Path.Combine(Directory.GetCurrentDirectory(), "src", "StreamingAssets");
	}

	/// <summary>The save folder: GAME_DATA, else ~/.match3-game.</summary>
	public static string SaveFolder()
	{
		string s = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(s)) s = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3-game");
		Directory.CreateDirectory(s);
		return s;
	}

	/// <summary>Resets the engine, registers the scenes and loads the first one.</summary>
	public static void Boot(string saveFolder, string streamingAssets)
	{
		EngineHost.Reset();
		EngineHost.SetPaths(streamingAssets, saveFolder);
		AndroidHost.Install();
		Scenes.Register();
		Application.LoadLevel(FirstScene);
	}

	/// <summary>A live object by its path from a root ("UIRoot/MainPanel/B_setting"); null if there is none.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		Transform t = null;
		foreach (GameObject root in EngineHost.Roots())
			if (root.name == parts[0]) { t = root.transform; break; }
		for (int i = 1; t != null && i < parts.Length; i++)
		{
			Transform next = null;
			for (int c = 0; c < t.childCount && next == null; c++)
				if (t.GetChild(c).name == parts[i]) next = t.GetChild(c);
			t = next;
		}
		return t == null ? null : t.gameObject;
	}

	/// <summary>The labels, active states and playing sounds under a path, one object a line.</summary>
	public static string Show(string path)
	{
		GameObject go = Find(path);
		if (go == null) return "no object " + path + "\n";
		StringBuilder sb = new StringBuilder();
		show(go.transform, 0, sb);
		return sb.ToString();
	}

	static void show(Transform t, int depth, StringBuilder sb)
	{
		sb.Append(new string(' ', depth * 2)).Append(t.name);
		if (!t.gameObject.activeSelf) sb.Append(" [inactive]");
		foreach (UILabel label in t.GetComponentsInChildren<UILabel>())
			if (label.gameObject == t.gameObject) sb.Append(" \"").Append(label.text).Append('"');
		foreach (AudioSource audio in t.GetComponentsInChildren<AudioSource>())
			if (audio.gameObject == t.gameObject && audio.isPlaying) sb.Append(" [playing ").Append(audio.clip.name).Append(']');
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++) show(t.GetChild(i), depth + 1, sb);
	}

	/// <summary>The play scene's board as the screen shows it: each cell's sprite, the top row first (row x, column y as in the cells' ButtonX_Y).</summary>
	public static string Board()
	{
		GameObject layer = Find("Panel/PlayField/LayerNode");
		if (layer == null) return "no board\n";
		string[,] cells = new string[7, 7];
		foreach (UI2DSprite s in layer.GetComponentsInChildren<UI2DSprite>())
		{
			Vector3 p = s.transform.localPosition;
			int x = (int)Math.Round(p.y / 90), y = (int)Math.Round(p.x / 90);
			if (s.transform.parent != layer.transform || !s.gameObject.activeSelf || s.sprite2D == null || x < 0 || x > 6 || y < 0 || y > 6 || Math.Abs(p.y - x * 90) > 1 || Math.Abs(p.x - y * 90) > 1) continue;
			cells[x, y] = cells[x, y] == null ? s.sprite2D.name : cells[x, y] + "+" + s.sprite2D.name;
		}
		StringBuilder sb = new StringBuilder();
		for (int x = 6; x >= 0; x--)
		{
			sb.Append(x);
			for (int y = 0; y < 7; y++) sb.Append(' ').Append((cells[x, y] ?? "-").PadRight(9));
			sb.Append('\n');
		}
		return sb.Append("  ").Append(string.Join(" ", new[] { "0", "1", "2", "3", "4", "5", "6" }.Select(c => c.PadRight(9)))).Append('\n').ToString();
	}

	/// <summary>A tap on a UI object: its listeners, its button's delegates and OnClick, then one frame.</summary>
	public static bool Click(string path)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy) return false;
		NGUIHost.Click(go);
		EngineHost.Step();
		return true;
	}

	/// <summary>Press on the first object and move over the others, holding, through the mouse; the screen points, or null
	/// when an object is not there.</summary>
	public static List<Vector3> Hold(params string[] paths)
	{
		List<Vector3> points = new List<Vector3>();
		foreach (string p in paths)
		{
			GameObject go = Find(p);
			if (go == null) return null;
			Transform root = go.transform.root;
			Camera cam = null;
			for (int i = 0; i < root.childCount && cam == null; i++)
				if (root.GetChild(i).name == "Camera") cam = root.GetChild(i).GetComponent<Camera>();
			if (cam == null) cam = Camera.main;
			points.Add(cam.WorldToScreenPoint(go.transform.position));
		}
		for (int i = 0; i < points.Count; i++)
		{
			EngineHost.SetMouse(points[i], true);
			EngineHost.Run(0.1f);
		}
		return points;
	}

	/// <summary>Press on the first object, move over the others, release on the last, through the mouse.</summary>
	public static bool Drag(params string[] paths)
	{
		List<Vector3> points = Hold(paths);
		if (points == null) return false;
		EngineHost.SetMouse(points[points.Count - 1], false);
		EngineHost.Run(0.1f);
		return true;
	}

	/// <summary>The command's one path, which may hold spaces ("UIMission/Scroll View/Grid").</summary>
	static string rest(string line) { line = line.Trim(); return line.Substring(line.IndexOf(' ') + 1).Trim(); }

	/// <summary>The words each command needs at least, its own name counted.</summary>
	static readonly Dictionary<string, int> words = new Dictionary<string, int> {
		{ "click", 2 }, { "drag", 2 }, { "key", 2 }, { "wait", 2 }, { "show", 2 }, { "tool", 2 }, { "mouse", 2 }, { "gui", 2 }, { "set", 3 }, { "call", 3 } };

	/// <summary>Runs one typed command (a malformed one is refused with a line saying so); returns false on quit.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		if (words.ContainsKey(w[0]) && w.Length < words[w[0]]) { output.WriteLine(w[0] + ": missing argument"); return true; }
		KeyCode key;
		float seconds;
		switch (w[0])
		{
		case "click":
			if (!Click(rest(line))) output.WriteLine("no active object " + rest(line));
			break;
		case "drag":
			if (!Drag(new List<string>(w).GetRange(1, w.Length - 1).ToArray())) output.WriteLine("no object to drag");
			break;
		case "key":
			if (!Enum.TryParse(w[1], out key)) { output.WriteLine("no key " + w[1]); break; }
			EngineHost.PressKey(key);
			EngineHost.Step();
			break;
		case "wait":
			if (!float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
			{
				output.WriteLine("wait takes seconds, not " + w[1]);
				break;
			}
			EngineHost.Run(seconds);
			break;
		case "show":
			output.Write(Show(rest(line)));
			break;
		case "board":
			output.Write(Board());
			break;
		case "pack":
			DataSource.zipAllData();
			output.WriteLine("packed " + Application.streamingAssetsPath + "/res.db, res1.db");
			break;
		case "quit":
			return false;
		default:
			if (EditorTools.Execute(w, output)) break;
			output.WriteLine("commands: click PATH | drag PATH PATH ... | key NAME | wait SECONDS | show PATH | board | pack | quit"
				+ " | tool NAME | mouse PATH|X Y [right] | gui TEXT | set PATH FIELD VALUE | call PATH METHOD [ARG] | stop");
			break;
		}
		return !EngineHost.QuitRequested;
	}
}

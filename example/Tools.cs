// The makers' tools as the Unity editor would start them: each a small scene holding the tool's object with its edit
// flag and inspector fields set, loaded on the booted game (its packed data read). Commands: `tool NAME` loads it,
// `mouse PATH|X Y [right]` clicks the mouse there, `gui TEXT` presses an OnGUI button, `set PATH FIELD VALUE` sets an
// inspector field, `call PATH METHOD [ARG]` runs a method as an inspector button does, `stop` ends play mode.
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

public static class EditorTools
{
	static readonly string[] names = { "point", "path", "road", "upscene" };

	/// <summary>Runs a tool command; false if the words are not one.</summary>
	public static bool Execute(string[] w, TextWriter output)
	{
		switch (w[0])
		{
		case "tool":
			if (Array.IndexOf(names, w[1]) < 0) { output.WriteLine("tools: " + string.Join(" | ", names)); break; }
			EngineHost.RegisterScene("Tool_" + w[1], () => build(w[1]));
			Application.LoadLevel("Tool_" + w[1]);
			EngineHost.Step();
			break;
		case "mouse":
			bool right = w[w.Length - 1] == "right";
			float x, y;
			Vector3 at;
			if (float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
				&& w.Length > 2 && float.TryParse(w[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y))
				at = new Vector3(x, y, 0);
			else if (Host.Find(w[1]) != null) at = Camera.main.WorldToScreenPoint(Host.Find(w[1]).transform.position);
			else { output.WriteLine("no object " + w[1]); break; }
			EngineHost.SetMouse(at, !right, right);
			EngineHost.Step();
			EngineHost.SetMouse(at, false, false);
			EngineHost.Step();
			break;
		case "gui":
			EngineHost.PressGUI(string.Join(" ", w, 1, w.Length - 1));
			EngineHost.Step();
			break;
		case "set":
		case "call":
			GameObject go = Host.Find(w[1]);
			// The inspector of a tool's own scene only: not the game's objects that live across scenes (the Android bridge).
			if (go == null || !EngineHost.LoadedScene.StartsWith("Tool_") || go.transform.root.name == AndroidHost.CallbackObject)
			{
				output.WriteLine("no tool object " + w[1]);
				break;
			}
			// A method's optional parameter, left out, takes its default ("").
			if (!(w[0] == "set" ? set(go, w[2], string.Join(" ", w, 3, w.Length - 3))
				: EngineHost.Call(go, w[2], w.Length > 3 ? new object[] { w[3] } : null) || w.Length == 3 && EngineHost.Call(go, w[2], new object[] { "" })))
				output.WriteLine("no " + w[2] + " on " + w[1]);
			EngineHost.Step();
			break;
		case "stop":
			foreach (GameObject root in EngineHost.Roots()) UnityEngine.Object.DestroyImmediate(root);
			break;
		default:
			return false;
		}
		return true;
	}

	/// <summary>Sets a public field of the object's components, as the inspector does.</summary>
	static bool set(GameObject go, string field, string value)
	{
		foreach (Component c in go.GetComponentsInChildren<Component>())
		{
			FieldInfo f = c.gameObject == go ? c.GetType().GetField(field) : null;
			if (f == null) continue;
			f.SetValue(c, Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			return true;
		}
		return false;
	}

	static GameObject add(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static void build(string tool)
	{
		// The globe's ground, three levels below 3DGround as CreatePoint's edit mode expects; its name holds "ground"
		// as CreatePathPoint asks of the objects it adds points on.
		GameObject ground = add("ground0", add("Nation0", add("Ground0", add("3DGround", null).transform).transform).transform);
		ground.transform.localScale = new Vector3(8, 8, 1);
		GameObject camera = add("ToolCamera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.transform.position = new Vector3(0, 0, -10);
		switch (tool)
		{
		case "point":
			CreatePoint points = camera.AddComponent<CreatePoint>();
			points.editMode = true;
			points.ActivePoint = EngineHost.CreatePrefab("ActivePoint");
			points.ActivePoint.AddComponent<BoxCollider>();
			points.ActivePoint.transform.FindChild("3DText").gameObject.AddComponent<TextMesh>();
			points.mScale = Vector3.one;
			break;
		case "path":
			ground.AddComponent<MeshCollider>();
			CreatePathPoint paths = camera.AddComponent<CreatePathPoint>();
			paths.editMode = true;
			paths.xianhePrefab = EngineHost.CreatePrefab("xianhe");
			JsonConvert.DefaultSettings = () => new JsonSerializerSettings { Converters = { new UnityStructConverter() } };
			break;
		case "road":
			ground.AddComponent<MeshCollider>();
			GameObject roadPoint = EngineHost.CreatePrefab("RoadPath");
			roadPoint.AddComponent<BoxCollider>();
			EngineHost.RegisterAsset("RoadPath", roadPoint);
			camera.AddComponent<AddRoadPath>();
			break;
		case "upscene":
			add("UpScene", null).AddComponent<SaveCurrentUpScene>();
			break;
		}
	}
}

/// <summary>Json.NET as the tool's Unity build wrote Unity's structs: their fields only (a Vector3's normalized is itself
/// a Vector3, which stock Json.NET takes for a reference loop).</summary>
class UnityStructConverter : JsonConverter
{
	public override bool CanConvert(Type t) { return t == typeof(Vector3) || t == typeof(Quaternion); }
	public override bool CanRead { get { return false; } }
	public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer) { throw new NotSupportedException(); }
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		writer.WriteStartObject();
		foreach (FieldInfo f in value.GetType().GetFields()) { writer.WritePropertyName(f.Name); writer.WriteValue(f.GetValue(value)); }
		writer.WriteEndObject();
	}
}

// Stand-in for iTween (Bob Berkebile's tweening library): MoveTo/ScaleTo/RotateBy run in the frame loop on game time and call oncomplete by name; it draws nothing (DrawPath/DrawLine are editor gizmos).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Only four ease types exist in this stub, while iTween has many more. A name given as a string
/// that matches none of these four ends as linear here.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInBack, easeInBounce, easeInOutExpo, linear }
	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> live = new List<iTween>();
	const float Eps = 1e-4f;

	string kind;                 // "move", "scale" or "rotate"
	Hashtable args;              // keys lower-cased, as iTween does
	float time, delay, elapsed;
	bool isLocal, running, reverse, disposed;
	LoopType loopType;
	EaseType? easeType;          // none given: iTween's default easeOutExpo
	Vector3[] points;            // start, (path points,) end

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void DrawPath(Vector3[] path, Color color) { }
	public static void DrawLine(Vector3[] line, Color color) { }

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		if (target == null) { Debug.LogError("iTween Error: target is null"); return; }
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.kind = kind; t.args = a;
		// Only "time" sets the duration in this stub. A "speed" argument, which iTween turns into
		// a duration, is ignored here. So is "ignoretimescale", so tweens here always run on
		// scaled game time.
		t.time = Num(a, "time", 1f); t.delay = Num(a, "delay", 0f);
		t.isLocal = a["islocal"] != null && Convert.ToBoolean(a["islocal"], CultureInfo.InvariantCulture);
		t.loopType = Parse(a["looptype"], LoopType.none);
		if (a["easetype"] != null) t.easeType = Parse(a["easetype"], EaseType.linear);
	}

	static float Num(Hashtable a, string key, float def) { return a[key] == null ? def : Convert.ToSingle(a[key], CultureInfo.InvariantCulture); }
	static T Parse<T>(object v, T def) where T : struct
	{
		T r;
		if (v is T) return (T)v;
		return v != null && Enum.TryParse(v.ToString(), true, out r) ? r : def;
	}

	void Awake() { live.Add(this); }
	void OnDestroy() { live.Remove(this); }

	void Update()
	{
		if (disposed) return;
		elapsed += Time.deltaTime;
		if (!running)
		{
			if (elapsed < delay - Eps) return;
			elapsed = Math.Max(0f, elapsed - delay);
			Begin();
		}
		float p = time > 0f ? elapsed / time : 1f;
		if (p < 1f - Eps)
		{
			Apply(reverse ? 1f - p : p, false);
			Callback("onupdate");
			return;
		}
		if (loopType == LoopType.none)
		{
			Apply(1f, true);
			Dispose();
			Callback("oncomplete");
			return;
		}
		// Looping tweens never complete: loop restarts from the start values, pingPong turns back.
		elapsed = Math.Max(0f, elapsed - time);
		if (loopType == LoopType.pingPong) reverse = !reverse;
		float q = time > 0f ? elapsed / time : 0f;
		Apply(reverse ? 1f - q : q, false);
	}

	// Start values are taken when the delay has run out; an older tween of the same kind on this object stops.
	void Begin()
	{
		running = true;
		live.RemoveAll(o => o == null);
		foreach (iTween o in live.ToArray())
			if (o != this && o.running && !o.disposed && o.kind == kind && o.gameObject == gameObject) o.Dispose();
		Transform tr = transform;
		Vector3 start, end;
		if (kind == "move")
		{
			start = isLocal ? tr.localPosition : tr.position;
			object path = args["path"];
			if (path is Vector3[] || path is Transform[])
			{
				List<Vector3> l = new List<Vector3>();
				if (args["movetopath"] == null || Convert.ToBoolean(args["movetopath"], CultureInfo.InvariantCulture)) l.Add(start);
				if (path is Vector3[]) l.AddRange((Vector3[])path);
				else foreach (Transform t in (Transform[])path) l.Add(isLocal ? t.localPosition : t.position);
				if (l.Count == 0) l.Add(start);
				points = l.ToArray();
				return;
			}
			end = args["position"] is Transform ? ((Transform)args["position"]).position : args["position"] is Vector3 ? (Vector3)args["position"] : start;
		}
		else if (kind == "scale")
		{
			start = tr.localScale;
			end = args["scale"] is Transform ? ((Transform)args["scale"]).localScale : args["scale"] is Vector3 ? (Vector3)args["scale"] : start;
		}
		else
		{
			start = isLocal ? tr.localEulerAngles : tr.eulerAngles;
			end = args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero;
		}
		end = new Vector3(Num(args, "x", end.x), Num(args, "y", end.y), Num(args, "z", end.z));
		if (kind == "rotate") end = start + end * 360f;   // RotateBy amounts are full turns
		points = new Vector3[] { start, end };
	}

	void Apply(float p, bool land)
	{
		Vector3 v = points[points.Length - 1];
		if (!land && points.Length > 1)
		{
			float e = Ease(p) * (points.Length - 1);
			int i = Mathf.Clamp((int)Math.Floor(e), 0, points.Length - 2);
			// Path points are joined by straight segments in this stub, so a path tween runs along
			// a polyline. iTween instead moves along a Catmull-Rom spline through the points.
			v = points[i] * (1f - (e - i)) + points[i + 1] * (e - i);
		}
		Transform tr = transform;
		if (kind == "scale") tr.localScale = v;
		else if (kind == "move") { if (isLocal) tr.localPosition = v; else tr.position = v; }
		else { if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v; }
	}

	float Ease(float p)
	{
		if (easeType == null) return 1f - (float)Math.Pow(2, -10 * p);
		switch (easeType.Value)
		{
			case EaseType.easeInBack: return p * p * (2.70158f * p - 1.70158f);
			case EaseType.easeInBounce: return 1f - BounceOut(1f - p);
			case EaseType.easeInOutExpo:
				return p < 0.5f ? 0.5f * (float)Math.Pow(2, 10 * (2 * p - 1)) : 0.5f * (2f - (float)Math.Pow(2, -10 * (2 * p - 1)));
			default: return p;
		}
	}
	static float BounceOut(float p)
	{
		if (p < 1f / 2.75f) return 7.5625f * p * p;
		if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
		if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
		p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
	}

	void Dispose() { disposed = true; Destroy(this); }

	// As iTween: SendMessage(method, params, DontRequireReceiver) to <name>target (default this object); a method without a parameter is called without it.
	void Callback(string name)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[name + "target"] as GameObject ?? gameObject;
		if (target == null) return;
		object p = args[name + "params"];
		if (p != null && EngineHost.Call(target, method, new object[] { p })) return;
		if (!EngineHost.Call(target, method, null) && p == null) EngineHost.Call(target, method, new object[] { null });
	}
}

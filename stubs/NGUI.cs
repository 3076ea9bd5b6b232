// Stand-in for NGUI (Tasharen's UI library): widgets keep their values, events and tweens run in the frame loop; it draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Taps and presses reach these components as OnClick and OnPress messages sent by NGUIHost to the
/// touched object. There, buttons, toggles and listeners run their EventDelegates, which call their
/// methods by name through EngineHost.Call. Tweens and frame animations advance only as Update
/// frames run.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	// The nearest UIRect on an ancestor (NGUITools.FindInParents on the parent), or null.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent(typeof(UIRect)) as UIRect;   // abstract: found, never added
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	/// <summary>
	/// Only Center exists here, while NGUI's Pivot has nine values, from TopLeft to BottomRight.
	/// </summary>
	public enum Pivot { Center }
	public Pivot pivot { get; set; }
	public Color color { get; set; } = Color.white;
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UI2DSprite : UIWidget
{
	public enum Type { Simple }
	float mFill = 1f;
	public Sprite sprite2D { get; set; }
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp(value, 0f, 1f); } }
	/// <summary>
	/// Only Simple exists and type has no public setter in this stub, unlike NGUI, where a sprite's
	/// type can be set to Sliced, Tiled, Filled or Advanced.
	/// </summary>
	public Type type { get; private set; }
}

// Plays frames into the UI2DSprite on the same object at framerate frames a second; framerate 0 stops.
public class UI2DSpriteAnimation : MonoBehaviour
{
	public enum modePlay { playLoop, playOnce }
	public Sprite[] frames;
	public int framerate = 20;
	public modePlay playSelect;
	int index; float timer;

	void Update()
	{
		if (frames == null || frames.Length < 2 || framerate <= 0) return;
		timer += Time.deltaTime;
		if (timer < 1f / framerate) return;
		timer -= 1f / framerate;
		if (index + 1 >= frames.Length && playSelect == modePlay.playOnce) { enabled = false; return; }
		index = (index + 1) % frames.Length;
		GetComponent<UI2DSprite>().sprite2D = frames[index];
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Sprite normalSprite2D { get; set; }
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

// A tap turns it on and the others of its group off; each change runs onChange (UIToggledObjects shows its objects).
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (value && group != 0) foreach (UIToggle t in list.ToArray()) if (t != this && t.group == group) t.value = false;
			UIToggle last = current; current = this; EventDelegate.Execute(onChange); current = last;
		}
	}
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void OnClick() { if (enabled && !(mValue && group != 0)) value = !mValue; }
}

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	void Awake() { GetComponent<UIToggle>().onChange.Add(new EventDelegate(this, "Toggle")); }
	public void Toggle() { foreach (GameObject go in activate) go.SetActive(UIToggle.current.value); }
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
}

// Lays its active children out in a row (or column) cellWidth/cellHeight apart.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public float cellWidth = 200f, cellHeight = 200f;

	public void AddChild(Transform t) { if (t != null) { t.parent = transform; Reposition(); } }
	// As NGUI: the child stays where it is in the hierarchy; the others close up without it.
	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform) return false;
		Layout(t);
		return true;
	}
	public int GetIndex(Transform t)
	{
		for (int i = 0; i < transform.childCount; i++) if (transform.GetChild(i) == t) return i;
		return -1;
	}
	public void Reposition() { Layout(null); }
	void Layout(Transform skip)
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform c = transform.GetChild(i);
			if (c == skip || !c.gameObject.activeSelf) continue;
			float z = c.localPosition.z;
			c.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * n, 0f, z) : new Vector3(0f, -cellHeight * n, z);
			n++;
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	GameObject centered;
	// The child the grid is centred on: the first child until another is centred.
	public GameObject centeredObject
	{
		get
		{
			if (centered != null && centered.transform.parent == transform) return centered;
			return transform.childCount > 0 ? transform.GetChild(0).gameObject : null;
		}
	}
	internal void CenterOn(Transform t) { centered = t.gameObject; }
}

public class UICenterOnClick : MonoBehaviour
{
	public void OnClick()
	{
		if (transform.parent == null) return;
		UICenterOnChild center = transform.parent.GetComponent<UICenterOnChild>();
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}

// A method on a MonoBehaviour called by name; each Parameter reads a field or property of its object when executed.
public class EventDelegate
{
	public class Parameter
	{
		readonly UnityEngine.Object obj;
		readonly string member;
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; member = field; }
		internal object value
		{
			get
			{
				if ((object)obj == null || string.IsNullOrEmpty(member)) return obj;
				const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (System.Type t = obj.GetType(); t != null; t = t.BaseType)
				{
					FieldInfo fi = t.GetField(member, f | BindingFlags.DeclaredOnly);
					if (fi != null) return fi.GetValue(obj);
					PropertyInfo pi = t.GetProperty(member, f | BindingFlags.DeclaredOnly);
					if (pi != null) return pi.GetValue(obj, null);
				}
				Debug.LogError("EventDelegate: " + obj.GetType() + " has no field or property '" + member + "'");
				return null;
			}
		}
	}

	readonly MonoBehaviour target;
	readonly string methodName;
	public Parameter[] parameters { get; private set; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target; this.methodName = methodName;
		int n = 0;
		if ((object)target != null)
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName) { n = m.GetParameters().Length; break; }
		parameters = new Parameter[n];
	}

	public bool Execute()
	{
		if (target == null) return false;
		object[] args = new object[parameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = parameters[i] == null ? null : parameters[i].value;
		return EngineHost.Call(target, methodName, args.Length == 0 ? null : args);
	}

	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// Only Linear and BounceIn exist here; NGUI also has EaseIn, EaseOut, EaseInOut and BounceOut,
	/// and a style for looping or ping-pong play, which this stub lacks.
	/// </summary>
	public enum Method { Linear, BounceIn }
	public Method method;
	public float delay;
	public float duration = 1f;
	/// <summary>
	/// Private here, so delegates are added only through AddOnFinished, whereas NGUI's onFinished
	/// is a public list.
	/// </summary>
	readonly List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, wait, direction = 1f;
	bool begun;

	public void PlayForward() { direction = 1f; enabled = true; }
	public void PlayReverse() { direction = -1f; enabled = true; }
	public void ResetToBeginning() { begun = false; factor = direction < 0f ? 1f : 0f; Sample(factor, false); }
	public void AddOnFinished(EventDelegate del) { if (del != null && !onFinished.Contains(del)) onFinished.Add(del); }

	// Waits delay (once per ResetToBeginning), then moves the factor 0..1 (or back) over duration; at the end it lands exactly, disables itself and runs the finish delegates.
	void Update()
	{
		float dt = Time.deltaTime;
		if (!begun) { begun = true; wait = delay; }
		if (wait > 0f) { wait -= dt; if (wait > 1e-4f) return; dt = Math.Max(0f, -wait); wait = 0f; }
		factor += direction * (duration > 0f ? dt / duration : 1f);
		bool done = direction > 0f ? factor >= 1f - 1e-4f : factor <= 1e-4f;
		if (!done) { Sample(factor, false); return; }
		factor = direction > 0f ? 1f : 0f;
		Sample(factor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float f, bool finished)
	{
		if (!finished && method == Method.BounceIn) f = Bounce(f);
		OnUpdate(f);
	}
	static float Bounce(float v)   // NGUI's BounceLogic
	{
		if (v < 0.363636f) return 7.5685f * v * v;
		if (v < 0.727272f) { v -= 0.545454f; return 7.5625f * v * v + 0.75f; }
		if (v < 0.909090f) { v -= 0.818181f; return 7.5625f * v * v + 0.9375f; }
		v -= 0.9545454f; return 7.5625f * v * v + 0.984375f;
	}
	internal abstract void OnUpdate(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	internal override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	internal override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	internal override void OnUpdate(float f)
	{
		// Only a UIWidget on the same object is tinted, whereas NGUI's TweenColor can also drive a
		// Light or a material.
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(from.r * (1f - f) + to.r * f, from.g * (1f - f) + to.g * f, from.b * (1f - f) + to.b * f, from.a * (1f - f) + to.a * f);
	}
}

public class RealTime : MonoBehaviour
{
	/// <summary>
	/// This gives scaled game time, unlike NGUI's RealTime, whose deltaTime ignores Time.timeScale.
	/// </summary>
	public static float deltaTime { get { return Time.deltaTime; } }
}

// Host side: the taps and presses that NGUI's UICamera would send (SendMessage OnClick/OnPress to the touched object).
public static class NGUIHost
{
	// UIEventListener.onClick, UIButton.onClick delegates and every OnClick() of the object's components; false if inactive or nothing received it.
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		return EngineHost.Call(go, "OnClick", null);
	}
	public static bool Press(GameObject go, bool pressed)
	{
		if (go == null || !go.activeInHierarchy) return false;
		return EngineHost.Call(go, "OnPress", new object[] { pressed });
	}
}

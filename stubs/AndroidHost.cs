// Stand-in for the game's Android activity (com.bf.bfgame1.UnityPlayerNativeActivity), which MsgNotifyMgr reaches
// through AndroidJavaClass.CallStatic("invokeJava", method, arg, ""). It answers each method as the activity does and,
// as the activity's UnitySendMessage does, calls back the matching method on the MsgNotifyMgr object the next frame.
// The first time the game calls it, it sends its sound switch (soundOn or soundOff), as the activity does at its start.
// Billing is not rebuilt: "pay" answers payFailed; only a test's own call to AnswerPaid makes it answer paySuccess.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidHost
{
	public const string ActivityClass = "com.bf.bfgame1.UnityPlayerNativeActivity";
	/// <summary>The object that holds MsgNotifyMgr, as the activity names it.</summary>
	public static string CallbackObject = "MsgNotifyMgr";
	/// <summary>The answers of the getters and switches.</summary>
	public static readonly Dictionary<string, string> Answers = new Dictionary<string, string>();
	public static readonly List<string> Calls = new List<string>();
	/// <summary>The activity's sound switch: GAME_SOUND, on unless "off".</summary>
	public static bool SoundOn;
	static bool paid, soundSent;

	static readonly Dictionary<string, string> callbacks = new Dictionary<string, string> {
		{ "getTDChannelId", "getTDChannelID_cb" }, { "getMobileCode", "getMobileCode_cb" }, { "getTelShow", "getTelShow_cb" },
		{ "getTipType", "getTipType_cb" }, { "login", "login_cb" }, { "isLuckShow", "isLuckShowCallback" },
		{ "isRichShow", "isRichShowCallback" }, { "isGrowupShow", "isGrowupShowCallback" }, { "isAssociateShow", "isAssociateShowCallback" },
		{ "isUnlockShow", "isUnlockShowCallback" }, { "isTimerShow", "isTimerShowCallback" } };

	public static void Install()
	{
		paid = soundSent = false;
		SoundOn = System.Environment.GetEnvironmentVariable("GAME_SOUND") != "off";
		Calls.Clear();
		Answers.Clear();
		Answers["getTDChannelId"] = "xy_local";
		Answers["getMobileCode"] = "cm";
		Answers["getTelShow"] = "true";
		Answers["getTipType"] = "0";
		Answers["getUserId"] = "0";
		Answers["login"] = "true";
		foreach (string s in new[] { "isLuckShow", "isRichShow", "isGrowupShow", "isAssociateShow", "isUnlockShow", "isTimerShow" })
			Answers[s] = "true";
		AndroidJavaClass.Handler = Invoke;
	}

	/// <summary>For a test only: the next payments answer paySuccess.</summary>
	public static void AnswerPaid(bool isPaid) { paid = isPaid; }

	static object Invoke(string cls, string name, object[] args)
	{
		if (cls != ActivityClass || name != "invokeJava") { Debug.LogError("no Java method " + cls + "." + name); return null; }
		string method = (string)args[0], arg = (string)args[1];
		Calls.Add(method + "(" + arg + ")");
		if (!soundSent)
		{
			soundSent = true;
			later(SoundOn ? "soundOn" : "soundOff", string.Empty);
		}
		if (method == "pay")
		{
			later(paid ? "paySuccess" : "payFailed", arg);
			return string.Empty;
		}
		if (method == "exitGame")
		{
			Application.Quit();
			return string.Empty;
		}
		string answer;
		if (!Answers.TryGetValue(method, out answer)) answer = string.Empty;
		string cb;
		if (callbacks.TryGetValue(method, out cb)) later(cb, answer);
		return answer;
	}

	static void later(string method, string arg)
	{
		GameObject go = GameObject.Find(CallbackObject);
		MonoBehaviour mb = (MonoBehaviour)go.GetComponent("MsgNotifyMgr");
		mb.StartCoroutine(send(go, method, arg));
	}

	static IEnumerator send(GameObject go, string method, string arg)
	{
		yield return null;
		EngineHost.SendMessage(go, method, arg);
	}
}

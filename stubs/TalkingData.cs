// Stand-in for TalkingData Game Analytics (Unity SDK): every call is recorded in memory (TalkingDataGA.Events) and printed; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

public enum AccountType { ANONYMOUS }

public static class TalkingDataGA
{
	public static readonly List<string> Events = new List<string>();
	static string deviceId;

	internal static void Record(string s) { lock (Events) Events.Add(s); Console.WriteLine("[TalkingData] " + s); }

	public static void OnStart(string appId, string channelId) { Record("OnStart " + appId + " " + channelId); }
	public static void OnEnd() { Record("OnEnd"); }
	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Record("OnEvent " + actionId + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}"));
	}
	/// <summary>
	/// Unlike the TalkingData SDK, which gets this id from its native layer on the device, this
	/// stub makes it from the local machine and user name, once, and then returns the cached
	/// string.
	/// </summary>
	public static string GetDeviceId()
	{
		if (deviceId == null)
		{
			// FNV-1a 64 over machine and user name: stable across runs of this machine.
			ulong h = 14695981039346656037UL;
			foreach (char c in Environment.MachineName + "/" + Environment.UserName) { h ^= c; h *= 1099511628211UL; }
			deviceId = h.ToString("x16");
		}
		return deviceId;
	}
}

public class TDGAAccount
{
	readonly string id;
	TDGAAccount(string id) { this.id = id; }
	public static TDGAAccount SetAccount(string accountId) { TalkingDataGA.Record("SetAccount " + accountId); return new TDGAAccount(accountId); }
	public void SetAccountType(AccountType type) { TalkingDataGA.Record("SetAccountType " + id + " " + type); }
	public void SetLevel(int level) { TalkingDataGA.Record("SetLevel " + id + " " + level); }
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int number, double price) { TalkingDataGA.Record(FormattableString.Invariant($"Item.OnPurchase {item} {number} {price}")); }
	public static void OnUse(string item, int number) { TalkingDataGA.Record("Item.OnUse " + item + " " + number); }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { TalkingDataGA.Record("Mission.OnBegin " + missionId); }
	public static void OnCompleted(string missionId) { TalkingDataGA.Record("Mission.OnCompleted " + missionId); }
	public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("Mission.OnFailed " + missionId + " " + cause); }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Record(FormattableString.Invariant($"OnChargeRequest {orderId} {iapId} {currencyAmount} {currencyType} {virtualCurrencyAmount} {paymentType}"));
	}
	public static void OnChargeSuccess(string orderId) { TalkingDataGA.Record("OnChargeSuccess " + orderId); }
}

// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d, Mob's social-sharing SDK): shares nothing, records open/callback name, answers every share with Success.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace cn.sharesdk.unity3d
{
	public enum ResponseState { Begin, Success, Fail, Cancel }
	public enum PlatformType { SinaWeibo = 1, TencentWeibo = 2, QZone = 6, WeChatSession = 22, WeChatTimeline = 23, QQ = 24, Any = 99 }
	public enum ContentType { Text = 0, Image = 1, News = 2 }
	public enum MenuArrowDirection { Up = 1, Down = 2, Left = 4, Right = 8, Any = 15 }
	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public class ShareSDK
	{
		public static string CallbackObjectName { get; private set; }
		public static string AppKey { get; private set; }
		public static void setCallbackObjectName(string objectName) { CallbackObjectName = objectName; }
		public static void open(string appKey) { AppKey = appKey; Console.WriteLine("[ShareSDK] open " + appKey); }
		public static void showShareMenu(PlatformType[] types, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
		{
			Console.WriteLine("[ShareSDK] showShareMenu (nothing shared) " + MiniJSON.jsonEncode(content));
			// Unlike ShareSDK, which shows a platform menu and reports what the user did, this
			// stub shares nothing and at once calls the handler with Success, platform value 0
			// (not a defined PlatformType) and end true.
			if (resultHandler != null) resultHandler(ResponseState.Success, default(PlatformType), content, null, true);
		}
	}

	public class MiniJSON
	{
		public static string jsonEncode(object json) { var sb = new StringBuilder(); Write(sb, json); return sb.ToString(); }

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) sb.Append("null");
			else if (v is string || v is char || v is Enum) WriteString(sb, v.ToString());
			else if (v is bool) sb.Append((bool)v ? "true" : "false");
			else if (v is IDictionary)
			{
				sb.Append('{'); bool first = true;
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					if (!first) sb.Append(','); first = false;
					WriteString(sb, e.Key.ToString()); sb.Append(':'); Write(sb, e.Value);
				}
				sb.Append('}');
			}
			else if (v is IList)
			{
				sb.Append('['); bool first = true;
				foreach (object o in (IList)v) { if (!first) sb.Append(','); first = false; Write(sb, o); }
				sb.Append(']');
			}
			else if (v is float || v is double || v is decimal || v is int || v is long || v is short || v is byte || v is uint || v is ulong || v is ushort || v is sbyte)
			{
				double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
				sb.Append(double.IsNaN(d) || double.IsInfinity(d) ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture));
			}
			else WriteString(sb, v.ToString());
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
				}
			}
			sb.Append('"');
		}
	}
}

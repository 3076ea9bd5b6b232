/*
 * Bridges the game to an Android Java layer. Static methods pass a method name and a string
 * argument through invokeJava to one Java class and return its string reply. Public instance
 * methods take string results and store them in XYParameterControler, LocalData or the pay
 * callback. The feature flags are fetched as a chain: each callback stores its flag and then
 * requests the next one, from isLuckShow to isTimerShow.
 */
using UnityEngine;
using System;
using AssemblyCSharp;
using System.Collections.Generic;
using LitJson;


	public class MsgNotifyMgr:MonoBehaviour
	{
		private static Dictionary<string,int> getiPayNo;
		private static Dictionary<string,int> getMdoPayNo;
		
		/// <summary>
		/// This is shared by all instances. Each XYPay call replaces it, so only the latest caller
		/// gets the result, and it must be set before paySuccess or payFailed runs.
		/// </summary>
		public static PayCallbackDelegate payCallback;  //聚合支付内容的回调  
		
		// Use this for initialization
		void Start ()
		{
		}

		void Update ()
		{
		
		}
		
		//TipType电信短代计费点指示灯处理
		public static int getTipType(){
			string result = invokeJava ("getTipType", string.Empty);
			// int.Parse throws on an empty or non-numeric reply.
			return int.Parse (result);
		}
		
		public void getTipType_cb(string result)//TipType电信短代计费点指示灯处理
		{
			Debug.Log ("tipType_cb:" + result);
			// Only a reply of 0 sets the flag true; any other integer, such as 2, sets it false.
			XYParameterControler.isRMBTipsClear = int.Parse (result) == 0 ? true : false;
		}
		
		//获取渠道号
		public static String getTDChannelId()
		{
			return invokeJava ("getTDChannelId", string.Empty);
		}
		//登录询问后台账号,在java中添加
		public static void login(){
			//调用java登录接口
			invokeJava ("login", string.Empty);
		}

		
		public void login_cb(string result){				
			bool loggedIn = result == "true" ? true : false;
			Debug.Log("login result:" + loggedIn);//在unity中接收java的信息
			XYParameterControler.isLogin = loggedIn;
		}
		
		public static void isLuckShow(){
			//在java中接收	C# -> Java
			invokeJava ("isLuckShow", string.Empty);
		}
		
		/// <summary>
		/// Each callback in the chain starts the next request; isTimerShowCallback ends the chain
		/// without a further call.
		/// </summary>
		public void isLuckShowCallback(string result){
			XYParameterControler.isLuckShow = result == "true" ? true : false;
			isRichShow ();
		}
		
		public static void isRichShow(){
			invokeJava ("isRichShow", string.Empty);
		}
		
		public void isRichShowCallback(string result){
			XYParameterControler.isRichShow = result == "true" ? true : false;
			isGrowupShow ();
		}
		
		public static void isGrowupShow(){
			invokeJava ("isGrowupShow", string.Empty);
		}
		
		public void isGrowupShowCallback(string result){
			XYParameterControler.isGrowupShow = result == "true" ? true : false;
			isAssociateShow ();
		}
		public static void isAssociateShow(){
			invokeJava ("isAssociateShow", string.Empty);
		}
		public void isAssociateShowCallback(string result){
			XYParameterControler.isAssocaiteShow = result == "true" ? true : false;
			isUnlockShow ();
		}
		public static void isUnlockShow(){
			invokeJava ("isUnlockShow", string.Empty);
		}
		public void isUnlockShowCallback(string result){
			XYParameterControler.isUnlockShow = result == "true" ? true : false;
			isTimerShow ();
		}
		public static void isTimerShow(){
			invokeJava ("isTimerShow", string.Empty);
		}
		public void isTimerShowCallback(string result){
			XYParameterControler.isTimerShow = result == "true" ? true : false;

		}
		
		#region 信息采集
		//TD账号初始化
		public void getTDChannelID_cb(string result)
		{
			Debug.Log("TDChannel"+result);
			XYTalkingData.getInstance().init(result);
		}
		
		//获取userID
		public static string getUserId()
		{
			string uid=invokeJava("getUserId",string.Empty);
			Debug.Log("getUserId:"+uid);
			// A reply of "0" is treated as no user, so callers get an empty string both for a
			// missing id and for a zero id.
			if (string.IsNullOrEmpty(uid) || uid == "0")
			{
				return string.Empty;
			}
			return  uid;			
		}
		//获取判断类型的值
		public static DNOType getMobileCode()
		{
			string type=invokeJava("getMobileCode",string.Empty);
			// "other" and any unrecognised reply, including an empty one, fall back to cm, the
			// same as "cm".
			switch (type)
			{
			case "cm":
				return DNOType.cm;
			case "ct":
				Debug.Log(DNOType.ct);
				return DNOType.ct;
			case "other":
				Debug.Log(DNOType.other);
				return DNOType.cm;
			case "uni":
				return DNOType.uni;
			default:
				return DNOType.cm;
			}
			
		}
		//获取判断类型的值
		public void getMobileCode_cb(string result)			
		{
			// The mapping matches getMobileCode, but the result is stored in dnoType, which
			// paySuccess reads to decide whether to shift the pay code.
			DNOType type;
			switch(result)
			{
			case "cm":
				type=DNOType.cm;
				break;
			case "ct":
				type=DNOType.ct;
				break;
			case "other":
				type=DNOType.cm;
				break;
			case "uni":
				type=DNOType.uni;
				break;
			default:
				type=DNOType.cm;
				break;
			}
			XYParameterControler.dnoType =type;
		}
		
		public static bool getTelShow(){
			
			// Only the exact reply "false" gives false; an empty reply or any other text gives
			// true.
			return  invokeJava("getTelShow",string.Empty)=="false"?false:true;
		}
		
		public void getTelShow_cb(string result){
			Debug.Log("getTelShow_cb:" + result);
			XYParameterControler.isTelShow = result == "false" ? false : true;
		}
		#endregion
		
		//支付SDK调用
		
		
		#region 支付SDK
		#region 8元
		//聚合支付
		public static String XYPay(string payCode, PayCallbackDelegate callback)
		{
			payCallback = callback;
			// The returned string is only Java's immediate reply; the payment outcome arrives
			// later through paySuccess or payFailed.
			return invokeJava ("pay", payCode);
		}
		
		public static void exitGame(){
			
			invokeJava ("exitGame",string.Empty);
		}
		
		#endregion
		
		#endregion
		
		#region 私有方法、
		private static string invokeJava(string method,string arg){
			AndroidJavaClass jc = new AndroidJavaClass("com.bf.bfgame1.UnityPlayerNativeActivity");
			string sInfo = string.Empty;
			//invokeJava方法通过反射实现帮助C#代码调用非静态成员变量及方法,无需在具体类中加入C#实现代码
			sInfo = jc.CallStatic<string>("invokeJava",new object[]{method,arg,string.Empty});
			return sInfo;
		}

		#endregion
		
		#region 回调函数
		public void paySuccess(string payCode){	
			
			// For cm the code is passed on unchanged. For other types it is parsed and reduced by
			// 100, so "105" reaches the callback as "5", and a non-numeric code makes int.Parse
			// throw.
			if (XYParameterControler.dnoType == DNOType.cm) {
				payCallback(payCode, true);
			} else {
				payCallback((int.Parse(payCode) - 100).ToString(),true);
			}
			Debug.Log("paySuccess: " + payCode);
		}
		public void soundOn(string arg){
			LocalData.getInstance().setBGMOn(true);
			LocalData.getInstance().setSoundOn(true);
			Debug.Log("soundOn");
		}
		public void soundOff(string arg){
			LocalData.getInstance().setBGMOn(false);
			LocalData.getInstance().setSoundOn(false);
			Debug.Log("soundOff");
		}
		public void payFailed( string payCode)
		{
			// The code is passed on without the shift that paySuccess applies.
			payCallback (payCode, false);
			Debug.Log ("payFailed :" + payCode);
		}
		#endregion
		
	}

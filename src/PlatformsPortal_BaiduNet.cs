/*
 * Connects the shared portal to SDKBaiduNetManager. Login and binding URLs carry both the SDK
 * session token and a cached uid. That uid is copied from the game's userId after a type-1 login,
 * and a binding reply may replace it with its own userId attribute before the base binding handler
 * runs. Logout, payment, screen timeout and the video-tape float are forwarded to the SDK. The
 * SDK's login result is routed by mIsInBinding.
 */
using System;
using System.Security.Cryptography;

public class PlatformsPortal_BaiduNet : PlatformsPortalBase {
	
	private static PlatformsPortal_BaiduNet m_Instance;
	
	public static PlatformsPortal_BaiduNet Singleton() {
		return m_Instance;
	}
	
	void Awake () {
		m_Instance = this;
	}
	
	protected override void OnEnable() {
	}

	protected override void OnDisable() {
	}

	object OnHandleBaiduNetLoginStart(object IsSuccess) {
		LogManager.Log("Start Login Baidu Net Server");
		RequestLogin(0, null);

		return null;
	}

	/// <summary>
	/// Twelve placeholders: the token goes out as sessionid and UID_KeyBaiduNet as uid, after the
	/// same MD5 verify over auth, timestamp and fixed key.
	/// </summary>
	protected override String GetLoginURL() {
		String token = GetLoginToken();
		String authbase64 = GetLoginAuth();
		String key = "SIGNING_KEY_PLACEHOLDER";
		String hash = IxvoNo_Base.GetDeviceHash();
		String timestamp = IxvoNo_Base.GetTimeStamp();
		String verify = TextEncode.Convert.MD5ByString(authbase64 + timestamp + key);
		
		String strOperator = "2";
		String platform = GetPlatformID();
		return String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sessionid={9}&uid={10}&md5={11}",
		                     mURL,
		                     authbase64,
		                     verify,
		                     GlobalConst.gameName,
		                     timestamp,
		                     strOperator,
		                     "0",
		                     hash,
		                     platform,
		                     token,
		                     GlobalCacheValueManager.UID_KeyBaiduNet,
		                     GlobalCacheValueManager.mCacheMD5);
	}

	/// <summary>
	/// Binding sends the same sessionid and uid with an empty serverRealmID, loginLevel "2" and the
	/// current account ID as guestId.
	/// </summary>
	protected override String GetBindingLoginURL() {
		String token = GetLoginToken();
		String authbase64 = GetLoginAuth();
		String key = "SIGNING_KEY_PLACEHOLDER";
		String hash = IxvoNo_Base.GetDeviceHash();
		String timestamp = IxvoNo_Base.GetTimeStamp();
		String verify = TextEncode.Convert.MD5ByString(authbase64 + timestamp + key);
		
		String strOperator = "2";
		String platform = GetPlatformID();
		string UID = GetAccountID();
		return String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sessionid={9}&uid={10}&loginLevel={11}&guestId={12}",
		                     			mURL,
										authbase64,
										verify,
										GlobalConst.gameName,
										timestamp,
										strOperator,
										string.Empty,
										hash,
										platform,
										token,
										GlobalCacheValueManager.UID_KeyBaiduNet,
										"2",
										UID);
	}

	/// <summary>
	/// The base handler runs first, so userId is read as that call left it; only login type 1
	/// copies it into UID_KeyBaiduNet.
	/// </summary>
	protected override void LoginGame(String url, String error, String reply, object userData){
		base.LoginGame (url, error, reply, userData);
		if (GlobalValueManager.GetLoginType () == 1) {
			GlobalCacheValueManager.UID_KeyBaiduNet = GlobalCacheValueManager.userId;
		}
	}

	protected override object OnHandleSetScreenOffTime(object pSender)
	{
		// pSender must be a boxed uint; the cast to int turns values above Int32.MaxValue into
		// negatives.
		SDKBaiduNetManager.Singleton().SetScreenOffTime((Int32)(UInt32)pSender);
		return null;
	}

	/// <summary>
	/// Error and empty replies show a tip and return without calling the base handler, so the base
	/// never sees a failed binding.
	/// </summary>
	protected override void BindingGame(String url, String error, String reply, object userData){
		if (error != null) {
			LogManager.Log ("LoginGame error:" + error);
			
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[]{
				Localization.Get("UITIP_OK")},null,null,null,true,true));
			
			return;
		}
		if (reply == String.Empty) {
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_2"), new string[]{
				Localization.Get("UITIP_OK")},null,null,null,true,true));
			return;
		}
		
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (reply);
		String errorno = String.Empty;
		// Expects a belravel root; the state element is optional, and its userId attribute, when
		// present, overwrites the cached uid.
		System.Xml.XmlNode xmlnode = xmlDoc.SelectSingleNode("belravel");
		System.Xml.XmlNode state = xmlnode.SelectSingleNode("state");
		System.Xml.XmlElement xmelt = state as System.Xml.XmlElement;
		if (xmelt != null) {
			if (xmelt.HasAttribute ("userId")) {
				GlobalCacheValueManager.UID_KeyBaiduNet = xmelt.GetAttribute ("userId");
			}

		}

		// Called last, so UID_KeyBaiduNet already holds the bound user's ID when the base handler
		// continues; the reply is passed through unchanged.
		base.BindingGame (url, error, reply, userData);

	}



	protected override String GetLoginToken() {
		return GlobalCacheValueManager.Token_KeyBaiduNet;
	}

	protected override void DoPay(int Price, uint ProductID, String BillNo, String ItemName, String UID, int Count) {
		// All six arguments, Count included, reach the SDK together with the notify URI.
		SDKBaiduNetManager.Singleton().DoPay(Price, ProductID, BillNo, ItemName, UID, Count, GetPlatformNotifyURI());
	}

	object OnHandleBaiduNetReLogin(object arg) {
		Reconnect ();
		
		return null;
	}
	
	protected override object OnHandleLogOut(object pSender){
		// The SDK logout runs for login type 1, or when the sender is a boxed Int32 equal to
		// GAMEAPP_PAUSE.
		if (1 == GlobalValueManager.GetLoginType() || (pSender is Int32 && ((Int32)pSender == (int)GameEvent.SysEvent.GAMEAPP_PAUSE))) {
			SDKBaiduNetManager.Singleton().Logout();
		}
		return null;
	}
	
	protected override object OnHandleRequestBindingLogin(object pSender){
		base.OnHandleRequestBindingLogin (pSender);
		SDKBaiduNetManager.Singleton().Login();
		return null;
	}
	
	protected override object OnHandleLoginSDK(object pSender){
		UnityEngine.Debug.Log ("LoginSDK");
		base.OnHandleLoginSDK (pSender);
		SDKBaiduNetManager.Singleton().Login();
		return null;
	}
	
	
	/// <summary>
	/// pSender must be a boxed bool. mIsInBinding 2 leads to the binding portal and 1 to the
	/// login-start event; the flag is reset to 0 whatever the outcome.
	/// </summary>
	object OnHandleBaiduNetLoginResult(object pSender) {
		if ((bool)pSender) {
			if (mIsInBinding == 2){
				this.RequestBindingPortal();
			}
			else if (mIsInBinding == 1){
				this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_NET_LOGIN_START, null);
			}
		} else {
			this.OnLoginFailed();
		}
		mIsInBinding = 0;
		
		return null;
	}
	
	protected override object OnHandleRequestPayInfoCallBack(object pSender){
		base.OnHandleRequestPayInfoCallBack (pSender);
		if (GlobalValueManager.GetLoginType () == 2) {
			// Only login type 2 schedules it: after 3 seconds Unity calls
			// DelayCancelResetPayButton by name, which sends the pay-not-finished event.
			Invoke ("DelayCancelResetPayButton", 3);
		}
		return null;
	}
	
	void DelayCancelResetPayButton(){
		SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
	}
	
	protected override object OnHandleInitVideoTape(object pSender){
		SDKBaiduNetManager.Singleton().InitVideoTape();
		return null;
	}
	
	protected override object OnHandleShowVideoTape(object pSender){
		SDKBaiduNetManager.Singleton().ShowVideoTapeFloat();
		return null;
	}
	
	protected override object OnHandleHideVideoTape(object pSender){
		SDKBaiduNetManager.Singleton().HideVideoTapeFloat();
		return null;
	}
}

/*
 * Connects the shared portal to SDKCoolpadManager and keeps three cached values in step: the SDK
 * auth code sent at login, the access token, and the open ID used as playerId when paying.
 * LoginGame and BindingGame both read the state element of the server's XML reply to refresh the
 * token and open ID. GetPayURL signs the pay request and adds that open ID. Logout reaches the SDK
 * only on an app pause, and OnSwitchLoginSDK logs the SDK out where the other login handlers log
 * in.
 */
using System;
using System.Security.Cryptography;

public class PlatformsPortal_Coolpad : PlatformsPortalBase {
	
	private static PlatformsPortal_Coolpad m_Instance;
	
	public static PlatformsPortal_Coolpad Singleton() {
		return m_Instance;
	}
	
	void Awake () {
		m_Instance = this;
	}
	
	protected override void OnEnable() {
	}

	protected override void OnDisable() {
	}
	
	object OnHandlCoolpadLoginStart(object IsSuccess) {
		LogManager.Log("Start Login Coolpad Server");
		RequestLogin(0, null);

		return null;
	}

	/// <summary>
	/// Login sends GetLoginToken, here the cached auth code, as auth_code; verify is the MD5 of
	/// auth, timestamp and fixed key in that order.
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
		return String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&auth_code={9}&md5={10}",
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
		                     GlobalCacheValueManager.mCacheMD5);
	}

	/// <summary>
	/// Binding repeats the auth_code, leaves serverRealmID empty, and adds loginLevel "2" and the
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
		return String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&auth_code={9}&loginLevel={10}&guestId={11}",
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
										"2",
										UID);
	}

	/// <summary>
	/// The base handler runs first on every reply; this override parses further only when there is
	/// no error and the body is non-empty.
	/// </summary>
	protected override void LoginGame(String url, String error, String reply, object userData){
		base.LoginGame (url, error, reply, userData);
		if (error != null) {
			return;
		}

		if (reply == String.Empty) {
			return;
		}
		
		LogManager.Log ("LoginGame reply=" + reply);
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (reply);
		String errorno = String.Empty;
		System.Xml.XmlNode xmlnode = xmlDoc.SelectSingleNode("belravel");
		System.Xml.XmlNode state = xmlnode.SelectSingleNode("state");
		System.Xml.XmlElement xmelt = state as System.Xml.XmlElement;
		if (xmelt != null) {
			errorno = xmelt.GetAttribute("value");
			// TryParse writes straight into GlobalCacheValueManager.state and leaves 0 there when
			// the text is not a number: "-3" stores -3, "abc" stores 0.
			Int32.TryParse(errorno, out GlobalCacheValueManager.state);
			// GetAttribute returns an empty string when access_token is absent, so a reply without
			// it clears the cached token.
			GlobalCacheValueManager.Token_KeyCoolpad = xmelt.GetAttribute("access_token");
		}
		// Runs even without a state element, copying userId as the base handler left it into the
		// open ID that GetPayURL sends.
		GlobalCacheValueManager.OpenID_Coolpad = GlobalCacheValueManager.userId;
		UnityEngine.Debug.Log("Receive Token:" + GlobalCacheValueManager.OpenID_Coolpad);
	}
	
	/// <summary>
	/// Failures show a tip and return before the base handler. On success, the userId and
	/// access_token attributes, each only when present, refresh the cache before the base handler
	/// runs with the unchanged reply.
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
		System.Xml.XmlNode xmlnode = xmlDoc.SelectSingleNode("belravel");
		System.Xml.XmlNode state = xmlnode.SelectSingleNode("state");
		System.Xml.XmlElement xmelt = state as System.Xml.XmlElement;
		if (xmelt != null) {
			if (xmelt.HasAttribute ("userId")) {
				GlobalCacheValueManager.OpenID_Coolpad = xmelt.GetAttribute ("userId");
			}
			if (xmelt.HasAttribute ("access_token")) {
				GlobalCacheValueManager.Token_KeyCoolpad = xmelt.GetAttribute ("access_token");
			}
		}
		
		base.BindingGame (url, error, reply, userData);
	}
	
	
	protected override String GetLoginToken() {
		// Returns the auth code, not the access token, which is cached separately from the
		// server's replies.
		return GlobalCacheValueManager.Auth_KeyCoolpad;
	}

	/// <summary>
	/// arg must be a boxed uint product ID, or the unboxing throws. verify is the MD5 of gameCheck,
	/// auth, timestamp and a pay key in that order; product 5 yields auth from GetPayAuth("5"), and
	/// reordering the four parts changes the signature.
	/// </summary>
	protected override String GetPayURL(object arg) {
		String gameCheck = GlobalCacheValueManager.gameCheck;
		String strProductID = ((uint)arg).ToString();
		string auth = GetPayAuth(strProductID);
		String timestamp = IxvoNo_Base.GetTimeStamp();

		String key = "PAY_SIGNING_KEY_PLACEHOLDER";
		String verify = TextEncode.Convert.MD5ByString(gameCheck + auth + timestamp + key);
		// The current user info must already be loaded, since its ID is read directly as roleID.
		String roleID = DataUserManager.Singleton().GetUserInfo().ID.ToString();
		String platform = GetPlatformID();
		// playerId is OpenID_Coolpad as last set by LoginGame or BindingGame.
		return String.Format("{0}/pp/billno?req=getBillno&gameName={1}&verify={2}&auth={3}&time={4}&roleID={5}&platform={6}&playerId={7}", mURL, 
		                      	GlobalConst.gameName,
		                        verify, 
		                        auth,
		                        timestamp,
		                        roleID,
		                        platform,
		                        GlobalCacheValueManager.OpenID_Coolpad);
	}
	
	protected override void RequestPayInfo (object arg) {
		base.RequestPayInfo (arg);
	}
	
	
	protected override void DoPay(int Price, uint ProductID, String BillNo, String ItemName, String UID, int Count) {
		// Count is dropped; only UID, bill number, item name, product ID and price reach the SDK.
		SDKCoolpadManager.Singleton().DoPay(UID, BillNo, ItemName, ProductID, Price);
	}
	
	object OnHandleCoolpadReLogin(object arg) {
		Reconnect ();
		return null;
	}

	protected override object OnHandleLogOut(object pSender){
		// Login type alone never triggers the SDK logout here; only a boxed Int32 sender equal to
		// GAMEAPP_PAUSE does.
		if (pSender is Int32 && ((Int32)pSender == (int)GameEvent.SysEvent.GAMEAPP_PAUSE)) {
			SDKCoolpadManager.Singleton().Logout();
		}
		return null;
	}
	
	protected override object OnHandleRequestBindingLogin(object pSender){
		base.OnHandleRequestBindingLogin (pSender);
		SDKCoolpadManager.Singleton().Login();
		return null;
	}
	
	protected override object OnHandleLoginSDK(object pSender){
		base.OnHandleLoginSDK (pSender);
		SDKCoolpadManager.Singleton().Login();
		return null;
	}
	
	/// <summary>
	/// Runs the base login-SDK handling, then logs the SDK out instead of logging in.
	/// </summary>
	protected object OnSwitchLoginSDK(object pSender){
		base.OnHandleLoginSDK (pSender);
		SDKCoolpadManager.Singleton().Logout();
		return null;
	}
	
	
	/// <summary>
	/// pSender must be a boxed bool. mIsInBinding 2 requests the binding portal and 1 sends the
	/// login-start event; the flag returns to 0 on every path.
	/// </summary>
	object OnHandleCoolpadLoginResult(object pSender) {
		if ((bool)pSender) {
			if (mIsInBinding == 2){
				this.RequestBindingPortal();
			}
			else if (mIsInBinding == 1){
				this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_COOLPAD_LOGIN_START, null);
			}
		} else {
			this.OnLoginFailed();
		}
		mIsInBinding = 0;
		
		return null;
	}
	
	protected override object OnHandleSetScreenOffTime(object pSender)
	{
		// pSender must be a boxed uint; values above Int32.MaxValue become negative after the cast
		// to int.
		SDKCoolpadManager.Singleton().SetScreenOffTime((Int32)(UInt32)pSender);
		return null;
	}

	protected override object OnHandleInitVideoTape(object pSender){
		SDKCoolpadManager.Singleton().InitVideoTape();
		return null;
	}
	
	protected override object OnHandleShowVideoTape(object pSender){
		SDKCoolpadManager.Singleton().ShowVideoTapeFloat();
		return null;
	}
	
	protected override object OnHandleHideVideoTape(object pSender){
		SDKCoolpadManager.Singleton().HideVideoTapeFloat();
		return null;
	}
}

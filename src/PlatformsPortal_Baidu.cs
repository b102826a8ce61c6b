/*
 * Handles a portal variant whose account list comes from a game-server query keyed by a hashed
 * device identifier. OnHandleBaiduAccount sends the GET, and LoginAccount parses the XML reply
 * into the userId-to-userName map mBaiduToken and publishes it. Login signs the token inside the
 * base64 auth string instead of sending it as its own parameter. Payment goes through
 * SDKBaiduManager with a product-specific platform ID. Logout, screen-timeout and video-tape
 * handlers do nothing, and AddAccount parses a reply of the same shape, leading through a tip
 * button to GoToLogin.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PlatformsPortal_Baidu : PlatformsPortalBase {
	
	private static PlatformsPortal_Baidu m_Instance;
	
	/// <summary>
	/// Maps userId to userName; rebuilt by each LoginAccount reply and returned by reference from
	/// GetBaiduTokenList, so callers see later changes.
	/// </summary>
	protected Dictionary<string, string> mBaiduToken = new Dictionary<String, String>();

	public static PlatformsPortal_Baidu Singleton() {
		return m_Instance;
	}
	
	void Awake () {
		m_Instance = this;
	}
	
	protected override void OnEnable() {
	}

	protected override void OnDisable() {
	}

	object OnHandleBaiduAccount(object pSender){
		// The device identifier is sent only as its MD5 hex digest, in the mac parameter.
		String mac = TextEncode.Convert.MD5ByString (UnityEngine.SystemInfo.deviceUniqueIdentifier);
		String platform = GetPlatformID ();
		String url = String.Format ("{0}/pp/bdsingel_account?req=doInfo&mac={1}&platform={2}", mURL, mac, platform);
		LogManager.Log ("AccountGame url=" + url);

		HttpRequest request = HttpRequest.Singleton();
		// LoginAccount is passed as the completion callback and receives the url, error and reply.
		request.GET(url, LoginAccount);
		
		return null;
	}

	object OnHandleBaiduAddAccount(object pSender){
		return null;
	}

	public Dictionary<String, String> GetBaiduTokenList(){
		return mBaiduToken;
	}
	
	protected void LoginAccount(String url, String error, String reply, object userData){
		// Cleared first, so after a network error, an empty reply or a non-zero state the map is
		// empty rather than holding the previous list.
		mBaiduToken.Clear ();
		if (error != null) {
			LogManager.Log ("LoginGame error:" + error);
			
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_FAILED);
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[]{
				Localization.Get("UITIP_OK")},null,null,null,true,true)); 
			
			return;
		}
		// An empty body with no error is still treated as a failed login and shown with the
		// PPHelper_2 text.
		if (reply == String.Empty) {
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_FAILED);
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_2"), new string[]{
				Localization.Get("UITIP_OK")},null,null,null,true,true));
			return;
		}
		
		LogManager.Log ("LoginGame reply=" + reply);
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument ();
		// With no resolver the parser fetches no external DTDs or entities named in the reply.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (reply);
		String errorno = String.Empty;
		// The reply is expected to have a belravel root holding an optional state element and an
		// accounts element.
		System.Xml.XmlNode xmlnode = xmlDoc.SelectSingleNode("belravel");
		System.Xml.XmlNode state = xmlnode.SelectSingleNode("state");
		System.Xml.XmlElement xmelt = state as System.Xml.XmlElement;
		// A missing state element is not an error and parsing goes on to the accounts; a state
		// value other than "0" ends quietly, with no event and an empty map.
		if (xmelt != null) {
			errorno = xmelt.GetAttribute("value");
			if (errorno != "0"){
				return;
			}
		}
		System.Xml.XmlNode accounts = xmlnode.SelectSingleNode ("accounts");
		
		// Each child of accounts is cast to XmlElement, so a text or comment node there throws,
		// and Dictionary.Add throws if two accounts share a userId.
		foreach (System.Xml.XmlElement node in accounts.ChildNodes) {
			mBaiduToken.Add(node.GetAttribute("userId"), node.GetAttribute("userName"));
		}
		
		// The receive event fires only with at least one account and carries the same map
		// instance.
		if (mBaiduToken.Count > 0) {
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_RECEIVE_ACCOUNT, mBaiduToken);
		}
	}
	
	/// <summary>
	/// Handles errors and empty replies as LoginAccount does but leaves the map untouched; only a
	/// state value of "0" shows the BAIDU_0 tip, whose button callback is GoToLogin.
	/// </summary>
	protected void AddAccount(String url, String error, String reply, object userData){
		if (error != null) {
			LogManager.Log ("LoginGame error:" + error);
			
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_FAILED);
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[]{
				Localization.Get("UITIP_OK")},null,null,null,true,true)); 
			
			return;
		}
		if (reply == String.Empty) {
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_FAILED);
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_2"), new string[]{
				Localization.Get("UITIP_OK")},null,null,null,true,true));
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
			if (errorno == "0"){
				this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("BAIDU_0"), new string[]{
					Localization.Get("UITIP_OK")},null,new UITipShowInfo.TipButtonClickCallBack(GoToLogin),null,true,true));
			}
		}
	}

	/// <summary>
	/// Fires the full logout event, then stores the number of known accounts as the login account
	/// ID; with three entries in mBaiduToken the ID becomes 3.
	/// </summary>
	void GoToLogin(int index,object vObj) {
		this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
		GlobalValueManager.SetLoginAccountID(this.mBaiduToken.Count);
	}

	object OnHandlBaiduLoginStart(object IsSuccess) {
		LogManager.Log("Start Login Baidu Server");
		RequestLogin(0, null);
		
		return null;
	}

	/// <summary>
	/// Builds "serverRealmID=&amp;userName={token}&amp;hash={device hash}" and base64-encodes it.
	/// Token u1 and hash h9 give serverRealmID=&amp;userName=u1&amp;hash=h9 before encoding, so the
	/// token is covered by the verify MD5 in GetLoginURL.
	/// </summary>
	public override string GetLoginAuth () {
		String authsrc = String.Format("serverRealmID=&userName={0}&hash={1}",
            				GlobalCacheValueManager.Token_keyBaidu,
				            IxvoNo_Base.GetDeviceHash());
		LogManager.Log ("GetLoginAuth src=" + authsrc);
		return IxvoNoThirdParty.EncodeToBase64(authsrc);
	}

	/// <summary>
	/// No separate token parameter is added because the token travels inside auth; ten
	/// placeholders, with serverRealmID "0" and the cached MD5 last.
	/// </summary>
	protected override String GetLoginURL() {
		String authbase64 = GetLoginAuth();
		String key = "SIGNING_KEY_PLACEHOLDER";
		String hash = IxvoNo_Base.GetDeviceHash();
		string timestamp = IxvoNo_Base.GetTimeStamp();
		String verify = TextEncode.Convert.MD5ByString(authbase64 + timestamp + key);
		
		String strOperator = "2";
		String platform = GetPlatformID();
		return String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&md5={9}",
		                     mURL,
		                     authbase64,
		                     verify,
		                     GlobalConst.gameName,
		                     timestamp,
		                     strOperator,
		                     "0",
		                     hash,
		                     platform
							,GlobalCacheValueManager.mCacheMD5);
	}
	
	protected override String GetLoginToken() {
		return GlobalCacheValueManager.Token_keyBaidu;
	}

	protected override void RequestPayInfo (object arg) {
		base.RequestPayInfo (arg);
	}

	protected override void DoPay(int Price, uint ProductID, String BillNo, String ItemName, String UID, int Count) {
		// The shop config entry for ProductID supplies the platform product ID, and the notify URI
		// is passed along with it; Count is dropped.
		SDKBaiduManager.Singleton().DoPay(UID, BillNo, ItemName, ProductID, DataConfigShop.Singleton().getShopConfigInfo(ProductID).PlatID_Baidu, Price, GetPlatformNotifyURI());
	}

	object OnHandleBaiduReLogin(object arg) {
		Reconnect ();

		return null;
	}
	
	protected override object OnHandleLogOut(object pSender){
		return null;
	}
	
	protected override object OnHandleSetScreenOffTime(object pSender)
	{
		return null;
	}

	protected override object OnHandleInitVideoTape(object pSender){
		return null;
	}
	
	protected override object OnHandleShowVideoTape(object pSender){
		return null;
	}
	
	protected override object OnHandleHideVideoTape(object pSender){
		return null;
	}

}

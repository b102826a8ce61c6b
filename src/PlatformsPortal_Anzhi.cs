/*
 * Binds the shared platform portal to the SDKAnzhiManager SDK. It builds signed login and
 * account-binding URLs from cached tokens, and forwards payment, logout, screen-timeout and
 * video-tape requests to that SDK. It turns the SDK's login result into either a binding request
 * or a login-start event. The inherited flag mIsInBinding picks that branch and is cleared after
 * every result. The static instance exists only once Unity has run Awake.
 */
using System;
using System.Security.Cryptography;

public class PlatformsPortal_Anzhi : PlatformsPortalBase {
	
	private static PlatformsPortal_Anzhi m_Instance;
	
	/// <summary>
	/// Returns null until Awake has run; if several components exist, the one whose Awake ran last
	/// is returned.
	/// </summary>
	public static PlatformsPortal_Anzhi Singleton() {
		return m_Instance;
	}
	
	void Awake () {
		m_Instance = this;
	}
	
	protected override void OnEnable() {
	}

	protected override void OnDisable() {
	}

	object OnHandlAnzhiLoginStart(object IsSuccess) {
		LogManager.Log("Start Login Anzhi Server");
		RequestLogin(0, null);

		return null;
	}

	/// <summary>
	/// verify is an MD5 over the base64 auth, the timestamp and a fixed key, in that order; with
	/// auth "QUJD" and time "123" the hashed text is "QUJD123" followed by the key, so changing the
	/// order or any part changes the signature.
	/// </summary>
	protected override string GetLoginURL() {
		String token = GetLoginToken();
		String authbase64 = GetLoginAuth();
		String key = "SIGNING_KEY_PLACEHOLDER";
		String hash = IxvoNo_Base.GetDeviceHash();
		String timestamp = IxvoNo_Base.GetTimeStamp();
		String verify = TextEncode.Convert.MD5ByString(authbase64 + timestamp + key);
		
		String strOperator = "2";
		String platform = GetPlatformID();
		// Eleven placeholders {0} to {10}: serverRealmID is sent as "0", the SDK token as
		// anzhi_sid and the cached MD5 last; a new parameter needs both a placeholder and an
		// argument at the same position.
		return String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&anzhi_sid={9}&md5={10}",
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
	/// Signed like the login URL, but serverRealmID is empty, loginLevel is fixed at "2" and
	/// guestId carries the current account ID.
	/// </summary>
	protected override string GetBindingLoginURL() {
		String token = GetLoginToken();
		String authbase64 = GetLoginAuth();
		String key = "SIGNING_KEY_PLACEHOLDER";
		String hash = IxvoNo_Base.GetDeviceHash();
		String timestamp = IxvoNo_Base.GetTimeStamp();
		String verify = TextEncode.Convert.MD5ByString(authbase64 + timestamp + key);
		
		String strOperator = "2";
		String platform = GetPlatformID();
		string UID = GetAccountID();
		return String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&anzhi_sid={9}&loginLevel={10}&guestId={11}",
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

	protected override String GetLoginToken() {
		return GlobalCacheValueManager.Token_Anzhi;
	}

	protected override void RequestPayInfo (object arg) {
		base.RequestPayInfo (arg);
	}

	/// <summary>
	/// Count is not passed on; the SDK receives UID, bill number, item name, product ID and price
	/// only.
	/// </summary>
	protected override void DoPay(int Price, uint ProductID, String BillNo, String ItemName, String UID, int Count) {
		SDKAnzhiManager.Singleton().DoPay(UID, BillNo, ItemName, ProductID, Price);
	}

	object OnHandleAnzhiReLogin(object arg){
		Reconnect ();
		
		return null;
	}

	protected override object OnHandleLogOut(object pSender){
		// The SDK logout runs when the login type is 1, or when the sender is a boxed Int32 equal
		// to GAMEAPP_PAUSE; the is-check keeps other sender types from an invalid cast.
		if (1 == GlobalValueManager.GetLoginType() || (pSender is Int32 && ((Int32)pSender == (int)GameEvent.SysEvent.GAMEAPP_PAUSE))) {
			SDKAnzhiManager.Singleton ().Logout ();
		}
		return null;
	}

	protected override object OnHandleRequestBindingLogin(object pSender){
		base.OnHandleRequestBindingLogin (pSender);
		SDKAnzhiManager.Singleton ().Login ();
		return null;
	}

	protected override object OnHandleLoginSDK(object pSender){
		base.OnHandleLoginSDK (pSender);
		SDKAnzhiManager.Singleton ().Login ();
		return null;
	}


	/// <summary>
	/// pSender must be a boxed bool or the unboxing throws. On success, mIsInBinding 2 requests the
	/// binding portal, 1 fires the login-start event, and any other value does nothing. The flag is
	/// reset to 0 on every path, so a later result cannot reuse a stale mode.
	/// </summary>
	object OnHandleAnzhiLoginResult(object pSender) {
		if ((bool)pSender) {
			if (mIsInBinding == 2){
				this.RequestBindingPortal();
			}
			else if (mIsInBinding == 1){
				this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_ANZHI_LOGIN_START, null);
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
			// Invoke finds the method by name after 3 seconds, so renaming
			// DelayCancelResetPayButton breaks this call without a compile error.
			Invoke ("DelayCancelResetPayButton", 3);
		}
		return null;
	}
	
	void DelayCancelResetPayButton(){
		SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
	}

	protected override object OnHandleSetScreenOffTime(object pSender)
	{
		// pSender must be a boxed uint; it is unboxed and then cast to int, so in an unchecked
		// context 4294967295 arrives as -1.
		SDKAnzhiManager.Singleton().SetScreenOffTime((Int32)(UInt32)pSender);
		return null;
	}

	protected override object OnHandleInitVideoTape(object pSender){
		SDKAnzhiManager.Singleton ().InitVideoTape ();
		return null;
	}

	protected override object OnHandleShowVideoTape(object pSender){
		SDKAnzhiManager.Singleton ().ShowVideoTapeFloat ();
		return null;
	}

	protected override object OnHandleHideVideoTape(object pSender){
		SDKAnzhiManager.Singleton ().HideVideoTapeFloat ();
		return null;
	}
}

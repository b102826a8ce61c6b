/*
 * Adapts the shared platform portal to the 360 SDK. It builds signed login and binding URLs,
 * records the 360 user id from their replies into UID_Key360 and hands it to SDK360Manager, and
 * forwards login, logout, payment, screen-off and video-tape requests to that SDK.
 * OnHandleLoginSDK or OnHandleRequestBindingLogin starts an SDK login. Its outcome arrives in
 * OnHandle360LoginResult, which uses mIsInBinding to choose between the binding request and the
 * plain server login. DoPay later reads UID_Key360 again.
 */
using System;

public class PlatformsPortal_360 : PlatformsPortalBase
{
	/// <summary>
	/// Awake sets this field, so Singleton returns null until a component has awoken, and
	/// afterwards returns the last one to wake.
	/// </summary>
	private static PlatformsPortal_360 m_Instance;

	public PlatformsPortal_360()
	{
	}

	public static PlatformsPortal_360 Singleton()
	{
		return PlatformsPortal_360.m_Instance;
	}

	private void Awake()
	{
		PlatformsPortal_360.m_Instance = this;
	}

	protected override void OnEnable()
	{
	}

	protected override void OnDisable()
	{
	}

	private object OnHandle360LoginStart(object IsSuccess)
	{
		LogManager.Log("Start Login 360 Server");
		base.RequestLogin(0, null);
		return null;
	}

	protected override string GetLoginURL()
	{
		string loginToken = this.GetLoginToken();
		string loginAuth = this.GetLoginAuth();
		string salt = "LOGIN_SALT_PLACEHOLDER";
		string deviceHash = IxvoNo_Base.GetDeviceHash();
		string timeStamp = IxvoNo_Base.GetTimeStamp();
		// The signature is the digest of auth, time stamp and salt joined in that order. The
		// server must rebuild the same string, so both the order and the time value sent in the
		// query must match.
		string verify = TextEncode.Convert.MD5ByString(string.Concat(new string[]
		{
			loginAuth,
			timeStamp,
			salt
		}));
		string operatorId = "2";
		string platformID = this.GetPlatformID();
		// Values are inserted without URL escaping, so each one must already be valid inside a
		// query string. serverRealmID is fixed at 0.
		return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&360_token={9}&md5={10}", new object[]
		{
			this.mURL,
			loginAuth,
			verify,
			GlobalConst.gameName,
			timeStamp,
			operatorId,
			"0",
			deviceHash,
			platformID,
			loginToken,
			(string)GlobalCacheValueManager.mCacheMD5
		});
	}

	protected override string GetBindingLoginURL()
	{
		string loginToken = this.GetLoginToken();
		string loginAuth = this.GetLoginAuth();
		string salt = "LOGIN_SALT_PLACEHOLDER";
		string deviceHash = IxvoNo_Base.GetDeviceHash();
		string timeStamp = IxvoNo_Base.GetTimeStamp();
		string verify = TextEncode.Convert.MD5ByString(string.Concat(new string[]
		{
			loginAuth,
			timeStamp,
			salt
		}));
		string operatorId = "2";
		string platformID = this.GetPlatformID();
		string guestId = this.GetAccountID();
		// Uses the same signature as the login URL but targets the binding endpoint. It sends an
		// empty serverRealmID, loginLevel 2, the current account id as guestId, and no md5 field.
		return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&360_token={9}&loginLevel={10}&guestId={11}", new object[]
		{
			this.mURL,
			loginAuth,
			verify,
			GlobalConst.gameName,
			timeStamp,
			operatorId,
			string.Empty,
			deviceHash,
			platformID,
			loginToken,
			"2",
			guestId
		});
	}

	protected override void LoginGame(string url, string error, string reply, object userData)
	{
		base.LoginGame(url, error, reply, userData);
		// Runs after the base handler. For login type 1 it copies the cached userId into
		// UID_Key360, so later payments use that id.
		if (GlobalValueManager.GetLoginType() == 1)
		{
			GlobalCacheValueManager.UID_Key360 = GlobalCacheValueManager.userId;
			SDK360Manager.Singleton().SetUserInfo(GlobalCacheValueManager.userId);
		}
	}

	protected override void BindingGame(string url, string error, string reply, object userData)
	{
		if (error != null)
		{
			LogManager.Log("LoginGame error:" + error);
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), error, new string[]
			{
				Localization.Get("UITIP_OK", true)
			}, null, null, null, true, true));
		}
		else if (reply == string.Empty)
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("PPHelper_2", true), new string[]
			{
				Localization.Get("UITIP_OK", true)
			}, null, null, null, true, true));
		}
		else
		{
			System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
			// Stops the parser from fetching external DTDs or entities that the reply may
			// reference.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(reply);
			// The reply must have a belravel root with a state child. The user id is taken only
			// when state is an element with a userId attribute; otherwise the previous UID_Key360
			// is kept.
			System.Xml.XmlNode xmlNode = xmlDocument.SelectSingleNode("belravel");
			System.Xml.XmlNode xmlNode2 = xmlNode.SelectSingleNode("state");
			System.Xml.XmlElement xmlElement = xmlNode2 as System.Xml.XmlElement;
			if (xmlElement != null && xmlElement.HasAttribute("userId"))
			{
				GlobalCacheValueManager.UID_Key360 = xmlElement.GetAttribute("userId");
				SDK360Manager.Singleton().SetUserInfo(xmlElement.GetAttribute("userId"));
			}
			// Only this parsed-reply branch reaches the base binding handler. The error and
			// empty-reply branches end with the tip.
			base.BindingGame(url, error, reply, userData);
		}
	}

	protected override string GetLoginToken()
	{
		return GlobalCacheValueManager.Token_Key360;
	}

	protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
	{
		SDK360Manager.Singleton().DoPay(GlobalCacheValueManager.UID_Key360, UID, ProductID.ToString(), Price, DataUserManager.Singleton().GetUserInfo().UserName, BillNo, ItemName, this.GetPlatformNotifyURI());
	}

	private object OnHandle360ReLogin(object arg)
	{
		base.Reconnect();
		return null;
	}

	protected override object OnHandleLogOut(object pSender)
	{
		// Only a boxed int 15 matches here. A boxed 15u or a long fails the "is int" test, so
		// without login type 1 no SDK logout happens.
		if (GlobalValueManager.GetLoginType() == 1 || (pSender != null && pSender is int && (int)pSender == 15))
		{
			SDK360Manager.Singleton().Logout();
		}
		return null;
	}

	protected override object OnHandleRequestBindingLogin(object pSender)
	{
		base.OnHandleRequestBindingLogin(pSender);
		SDK360Manager.Singleton().Login();
		return null;
	}

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDK360Manager.Singleton().Login();
		return null;
	}

	private object OnHandle360LoginResult(object pSender)
	{
		if ((bool)pSender)
		{
			// pSender must be a boxed bool, or the cast throws. On success, mIsInBinding 2
			// continues the binding, 1 raises the server login-start event, and any other value
			// does nothing. The field is reset to 0 afterwards, so a stray later result cannot
			// repeat the step.
			if (this.mIsInBinding == 2)
			{
				base.RequestBindingPortal();
			}
			else if (this.mIsInBinding == 1)
			{
				base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_360_LOGIN_START, null);
			}
		}
		else
		{
			this.OnLoginFailed();
		}
		this.mIsInBinding = 0;
		return null;
	}

	protected override object OnHandleRequestPayInfoCallBack(object pSender)
	{
		base.OnHandleRequestPayInfoCallBack(pSender);
		if (GlobalValueManager.GetLoginType() == 2)
		{
			// Invoke finds the method by its name, so renaming DelayCancelResetPayButton silently
			// stops the ACT_CARD_PAY_NOT_FINISHED event that is sent 3 seconds later.
			base.Invoke("DelayCancelResetPayButton", 3f);
		}
		return null;
	}

	private void DelayCancelResetPayButton()
	{
		base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
	}

	protected override object OnHandleSetScreenOffTime(object pSender)
	{
		// pSender must be exactly a boxed uint. The conversion to int wraps large values, so
		// 4294967295 becomes -1.
		SDK360Manager.Singleton().SetScreenOffTime((int)((uint)pSender));
		return null;
	}

	protected override object OnHandleInitVideoTape(object pSender)
	{
		SDK360Manager.Singleton().InitVideoTape();
		return null;
	}

	protected override object OnHandleShowVideoTape(object pSender)
	{
		SDK360Manager.Singleton().ShowVideoTapeFloat();
		return null;
	}

	protected override object OnHandleHideVideoTape(object pSender)
	{
		SDK360Manager.Singleton().HideVideoTapeFloat();
		return null;
	}
}

/*
 * Adapts the shared platform portal to the 4399 SDK. It builds signed login, binding and
 * bill-number URLs that carry the cached 4399 uid and token, and forwards login, logout, payment,
 * screen-off and video-tape requests to SDK4399Manager. OnHandleLoginSDK or
 * OnHandleRequestBindingLogin starts the SDK login, and OnHandle4399LoginResult picks the next
 * step from mIsInBinding. The base handling of login and binding replies is kept unchanged here.
 */
using System;

public class PlatformsPortal_4399 : PlatformsPortalBase
{
	private static PlatformsPortal_4399 m_Instance;

	public PlatformsPortal_4399()
	{
	}

	public static PlatformsPortal_4399 Singleton()
	{
		return PlatformsPortal_4399.m_Instance;
	}

	private void Awake()
	{
		PlatformsPortal_4399.m_Instance = this;
	}

	protected override void OnEnable()
	{
	}

	protected override void OnDisable()
	{
	}

	private object OnHandl4399LoginStart(object IsSuccess)
	{
		LogManager.Log("Start Login 4399 Server");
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
		// verify is the digest of auth, time stamp and salt joined in that order. For example,
		// with auth "a1" and time "100", the digest input is "a1100" followed by the salt.
		string verify = TextEncode.Convert.MD5ByString(loginAuth + timeStamp + salt);
		string operatorId = "2";
		string platformID = this.GetPlatformID();
		// uid and token come from GlobalCacheValueManager and are inserted unescaped, so they must
		// already be valid in a query string.
		return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&uid={9}&token={10}&md5={11}", new object[]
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
			GlobalCacheValueManager.UID_4399,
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
		string verify = TextEncode.Convert.MD5ByString(loginAuth + timeStamp + salt);
		string operatorId = "2";
		string platformID = this.GetPlatformID();
		string guestId = this.GetAccountID();
		// Adds loginLevel 2 and the current account id as guestId. It sends an empty serverRealmID
		// and, unlike the login URL, no md5 field.
		return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&uid={9}&token={10}&loginLevel={11}&guestId={12}", new object[]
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
			GlobalCacheValueManager.UID_4399,
			loginToken,
			"2",
			guestId
		});
	}

	protected override string GetLoginToken()
	{
		return GlobalCacheValueManager.Token_key4399;
	}

	/// <summary>
	/// arg must be a boxed uint product id. This signature hashes gameCheck + payAuth + time + the
	/// pay salt, which differs in both salt and field order from the login URLs.
	/// </summary>
	protected virtual string GetPayURL(object arg)
	{
		string gameCheck = GlobalCacheValueManager.gameCheck;
		string productId = ((uint)arg).ToString();
		string payAuth = this.GetPayAuth(productId);
		string timeStamp = IxvoNo_Base.GetTimeStamp();
		string salt = "PAY_SALT_PLACEHOLDER";
		string verify = TextEncode.Convert.MD5ByString(gameCheck + payAuth + timeStamp + salt);
		// Needs user info to be loaded already; the role id is its numeric ID converted to text.
		string roleId = DataUserManager.Singleton().GetUserInfo().ID.ToString();
		string platformID = this.GetPlatformID();
		return string.Format("{0}/pp/billno?req=getBillno&gameName={1}&verify={2}&auth={3}&time={4}&roleID={5}&platform={6}&playerId={7}", new object[]
		{
			this.mURL,
			GlobalConst.gameName,
			verify,
			payAuth,
			timeStamp,
			roleId,
			platformID,
			GlobalCacheValueManager.UID_4399
		});
	}

	private object OnHandle4399ReLogin(object arg)
	{
		base.Reconnect();
		return null;
	}

	protected override object OnHandleLogOut(object pSender)
	{
		// Logs out of the SDK for login type 1, or when pSender is exactly a boxed int 15.
		if (GlobalValueManager.GetLoginType() == 1 || (pSender != null && pSender is int && (int)pSender == 15))
		{
			SDK4399Manager.Singleton().Logout();
		}
		return null;
	}

	protected override object OnHandleRequestBindingLogin(object pSender)
	{
		base.OnHandleRequestBindingLogin(pSender);
		SDK4399Manager.Singleton().Login();
		return null;
	}

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDK4399Manager.Singleton().Login();
		return null;
	}

	protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
	{
		// Passes ProductID as a uint and an empty string as the final argument.
		SDK4399Manager.Singleton().DoPay(UID, BillNo, ItemName, ProductID, Price, string.Empty);
	}

	private object OnHandle4399LoginResult(object pSender)
	{
		// pSender must be a boxed bool. On success, mIsInBinding 2 continues the binding and 1
		// raises the 4399 login-start event. The field is reset to 0 either way.
		if ((bool)pSender)
		{
			if (this.mIsInBinding == 2)
			{
				base.RequestBindingPortal();
			}
			else if (this.mIsInBinding == 1)
			{
				base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_4399_LOGIN_START, null);
			}
		}
		else
		{
			this.OnLoginFailed();
		}
		this.mIsInBinding = 0;
		return null;
	}

	protected override object OnHandleSetScreenOffTime(object pSender)
	{
		// Unboxes a uint and converts it to int, so values above int.MaxValue wrap to negative
		// numbers.
		SDK4399Manager.Singleton().SetScreenOffTime((int)((uint)pSender));
		return null;
	}

	protected override object OnHandleInitVideoTape(object pSender)
	{
		SDK4399Manager.Singleton().InitVideoTape();
		return null;
	}

	protected override object OnHandleShowVideoTape(object pSender)
	{
		SDK4399Manager.Singleton().ShowVideoTapeFloat();
		return null;
	}

	protected override object OnHandleHideVideoTape(object pSender)
	{
		SDK4399Manager.Singleton().HideVideoTapeFloat();
		return null;
	}
}

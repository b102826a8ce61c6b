/*
 * Connects portal login, account binding and payment to SDKUCManager. OnHandleUCLoginResult takes
 * a boxed bool login result and, on success, either requests the binding portal or sends the login
 * start event, depending on mIsInBinding. It then resets that mode to 0. The login and binding
 * URLs are rebuilt on every call from the cached session token, the device hash, a fresh timestamp
 * and an MD5 verify over auth, time and key.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using static GameEvent;
/// <summary>
/// UC connector; sign-in uses the session token cached in GlobalCacheValueManager.
/// </summary>
public class PlatformsPortal_UC : PlatformsPortalBase
{
    private static PlatformsPortal_UC m_Instance = null;
    public PlatformsPortal_UC()
        : base()
    {
    }
    /// <summary>
    /// Returns the instance whose Awake ran last, or null if none has run yet; a second component
    /// replaces the first.
    /// </summary>
    public static PlatformsPortal_UC Singleton()
    {
        return m_Instance;
    }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	/// <summary>
	/// This override is empty and does not call base, so the base OnEnable body never runs for this
	/// connector; OnDisable below does the same.
	/// </summary>
	protected override void OnEnable()
    {
    
    }
	
	protected override void OnDisable()
    {
    }
    private object OnHandlUCLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login UC Server");
        this.RequestLogin(0, null);
        return null;
    }

    protected override string GetLoginURL()
    {
        // The token is read from the cache on every call, and String.Format writes a null token as
        // an empty sessionid value. Values are inserted as they are, with no URL encoding.
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        // Example: auth "abc" and time "1700" give the MD5 of "abc1700" followed by the key. Since
        // the timestamp is fresh on each call, two URLs built apart differ in both time and
        // verify.
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string serialNumber = "0";
        string platID = GetPlatformID();
        // The token goes out as sessionid, and operator carries sID "2" with serverRealmID "0".
        string result = String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sessionid={9}&md5={10}", mURL, auth, verify, GlobalConst.gameName, time, sID, serialNumber, hash, platID, token, GlobalCacheValueManager.mCacheMD5);
        return result;
    }

    protected override string GetBindingLoginURL()
	{
		string token = GetLoginToken();
		string auth = GetLoginAuth();
		string key = "YOUR_PORTAL_SIGN_KEY";
		string hash = IxvoNo_Base.GetDeviceHash();
		string time = IxvoNo_Base.GetTimeStamp();
		// Same signature rule as login: MD5 of auth + time + key, in that order.
		string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
		string platID = GetPlatformID();
        string guestId = GetAccountID();
		// Unlike the login URL, this one sends no md5 parameter and leaves serverRealmID empty.
		string result = String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sessionid={9}&loginLevel={10}&guestId={11}",
		                              mURL, auth, verify, GlobalConst.gameName, time, sID, string.Empty, hash, platID, token, "2", guestId);
		return result;
	}
	protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_keyUC;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }

    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        // The UC SDK also receives the user name and the platform notify URI for the server-side
        // payment callback.
        SDKUCManager.Singleton().DoPay(UID, DataUserManager.Singleton().GetUserInfo().UserName, BillNo, ItemName, ProductID, Price, GetPlatformNotifyURI());
    }

    private object OnHandleUCReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    /// <summary>
    /// Example: login type 2 with pSender as a boxed int 15 logs out of the SDK. A boxed uint 15
    /// fails the is int test and does not log out.
    /// </summary>
    protected override object OnHandleLogOut(object pSender)
    {
        // SDK logout happens when login type is 1 or when the sender is the boxed int 15;
        // otherwise only game state is affected.
        if (GlobalValueManager.GetLoginType() == 1 || (pSender != null && (pSender is int) && (int)pSender == 15))
        {
            SDKUCManager.Singleton().Logout();
        }
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
		base.OnHandleRequestBindingLogin(pSender);
		SDKUCManager.Singleton().Login();
        return null;
    }

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDKUCManager.Singleton().Login();
		return null;
	}

	private object OnHandleUCLoginResult(object pSender)
	{
		// pSender must be a boxed bool; a null or another type throws here.
		if((bool)pSender == false)
		{
			OnLoginFailed();
		}
		else
		{
			// Example: a true result with mIsInBinding 2 requests the binding portal, while a true
			// result with mode 0 does nothing here. In every branch the mode then drops to 0.
			if(mIsInBinding == 2)
			{
				RequestBindingPortal();
			}
			else if(mIsInBinding == 1)
			{
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_UC_LOGIN_START);
			}
		}
		mIsInBinding = 0;
		return null;
	}

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // The uint is cast to int in the default unchecked context, so 4294967295 would arrive as
        // -1.
        SDKUCManager.Singleton().SetScreenOffTime((int)((uint)pSender));
       return null;
    }


    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKUCManager.Singleton().InitVideoTape();
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKUCManager.Singleton().ShowVideoTapeFloat();
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKUCManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

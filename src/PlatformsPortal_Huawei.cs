/*
 * Links the Huawei channel to the portal by building login and binding URLs from
 * GlobalCacheValueManager.Token_keyHuawei. It passes sign-in, logout, payment, screen timeout and
 * screen recording requests to SDKHuaweiManager. OnHandleHuaweiLoginResult checks the binding
 * state and either binds the guest account or raises the login-start event that leads to
 * RequestLogin(0).
 */
using UnityEngine;
using static GameEvent;
using System.Security.Cryptography;
using System;

public class PlatformsPortal_Huawei : PlatformsPortalBase
{
    static PlatformsPortal_Huawei m_Instance = null;
    public PlatformsPortal_Huawei()
    {
	}
	
	public static PlatformsPortal_Huawei Singleton() 
	{
		return m_Instance;
	}
	
	void Awake()
	{
		m_Instance = this;
	}

    /// <summary>
    /// Overridden without calling base.OnEnable or base.OnDisable, so nothing the base does there
    /// runs for this channel.
    /// </summary>
    protected override void OnEnable()
    {
    }

    protected override void OnDisable()
    {
    }
    private object OnHandlHuaweiLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Huawei Server");
        RequestLogin(0);
        return null;
    }

    /// <summary>
    /// verify is the MD5 of auth, then the timestamp, then the key, and that timestamp is also sent
    /// as time. serverRealmID is 0 and md5 carries GlobalCacheValueManager.mCacheMD5.
    /// </summary>
    protected override string GetLoginURL()
    {
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "<portal-verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string timestamp_hashed = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + timestamp_hashed + key);
        string op = "2";
        string platform = GetPlatformID();
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&token={9}&md5={10}", mURL, auth, verify, GlobalConst.gameName, timestamp_hashed, op, 0, hash, platform, token, GlobalCacheValueManager.mCacheMD5);
    }

    /// <summary>
    /// Signs the same way as the login URL, but targets user_binding with serverRealmID empty,
    /// loginLevel "2" and the current account as guestId.
    /// </summary>
    protected override string GetBindingLoginURL()
    {
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "<portal-verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string timestamp_hashed = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + timestamp_hashed + key);
        string op = "2";
        string platform = GetPlatformID();
        string accountID = GetAccountID();
        return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&token={9}&loginLevel={10}&guestId={11}", mURL, auth, verify, GlobalConst.gameName, timestamp_hashed, op, string.Empty, hash, platform, token, "2", accountID);
    }

    protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_keyHuawei;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }

    /// <summary>
    /// Passes the portal's price, bill number and item name, plus the player's user name and the
    /// notify URI, to the SDK; Count is not forwarded.
    /// </summary>
    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        SDKHuaweiManager.Singleton().DoPay(UID, DataUserManager.Singleton().GetUserInfo().UserName, BillNo, ItemName, ProductID, Price, GetPlatformNotifyURI());
    }

    private object OnHandleHuaweiReLogin(object arg)
    {
        Reconnect();
        return null;
    }
    /// <summary>
    /// Logs out of the SDK only for login type 1, or when the argument is a boxed int equal to
    /// Err.ePlatFormTokenInvalid. The base handler is not called.
    /// </summary>
    protected override object OnHandleLogOut(object pSender)
    {
        if(GlobalValueManager.GetLoginType() == 1 || (pSender != null && pSender is int && ((int)pSender) == (int)Err.ePlatFormTokenInvalid))
        {
            SDKHuaweiManager.Singleton().Logout();
        }
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        base.OnHandleRequestBindingLogin(pSender);
        SDKHuaweiManager.Singleton().Login();
        return null;
    }

    protected override object OnHandleLoginSDK(object pSender)
    {
        base.OnHandleLoginSDK(pSender);
        SDKHuaweiManager.Singleton().Login();
        return null;
    }

    /// <summary>
    /// The argument is unboxed as bool. On success, binding state 2 binds, state 1 raises login
    /// start and any other state does nothing; failure calls OnLoginFailed. The state returns to 0
    /// in every case, so a second success does nothing.
    /// </summary>
    private object OnHandleHuaweiLoginResult(object pSender)
    {
        if (((bool)pSender) == true)
        {
            if (mIsInBinding == 2)
            {
                RequestBindingPortal();
            }
            else if (mIsInBinding == 1)
            {
                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HUAWEI_LOGIN_START);
            }
        }
        else
        {
            OnLoginFailed();
        }
        mIsInBinding = 0;
        return null;
    }

    /// <summary>
    /// The argument must be a boxed uint. In an unchecked context, values above int.MaxValue become
    /// negative when cast to int.
    /// </summary>
    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        SDKHuaweiManager.Singleton().SetScreenOffTime((int)((uint)pSender));
        return null;
    }

    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKHuaweiManager.Singleton().InitVideoTape();
        return null;
    }

    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKHuaweiManager.Singleton().ShowVideoTapeFloat();
        return null;
    }

    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKHuaweiManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

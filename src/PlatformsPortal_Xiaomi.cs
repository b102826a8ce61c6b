/*
 * Connects portal login, account binding and payment to SDKXiaomiManager. Login and binding URLs
 * are rebuilt per call from the cached uid and session token, the device hash, a fresh timestamp
 * and an MD5 verify over auth, time and key. Pay requests go through the base RequestPayInfo, and
 * DoPay passes the user name with the bill to the SDK. OnHandleXiaomiLoginResult takes a boxed
 * bool and uses the shared mIsInBinding mode.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using static GameEvent;
/// <summary>
/// Xiaomi connector; requests carry the Xiaomi uid and session token from the cache.
/// </summary>
public class PlatformsPortal_Xiaomi : PlatformsPortalBase
{
    private static PlatformsPortal_Xiaomi m_Instance = null;
    public PlatformsPortal_Xiaomi()
        : base()
    {
    }
    /// <summary>
    /// Null before any Awake; the last instance to run Awake replaces any earlier one.
    /// </summary>
    public static PlatformsPortal_Xiaomi Singleton()
    {
        return m_Instance;
    }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	/// <summary>
	/// Neither this override nor OnDisable calls base, so the base enable and disable bodies never
	/// run here.
	/// </summary>
	protected override void OnEnable()
    {
    
    }
	
	protected override void OnDisable()
    {
    }
    private object OnHandlXiaomiLoginStart(object IsSuccess)
    {
        // The log text says Baidu although this is the Xiaomi start handler.
        LogManager.Log("Start Login Baidu Server");
        this.RequestLogin(0, null);
        return null;
    }

    protected override string GetLoginURL()
    {
        // Token and uid are both read from the cache when the URL is built, and null values format
        // as empty parameters.
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        // Example: auth "q" and time "9" give the MD5 of "q9" plus the key. The time parameter in
        // the URL is the same string, so the two stay in step.
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string serialNumber = "0";
        string platID = GetPlatformID();
        // The double ampersand before xiaomi_uid yields an empty parameter, and the same pattern
        // is in the binding URL.
        string result = String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&&xiaomi_uid={9}&xiaomi_session={10}&md5={11}", mURL, auth, verify, GlobalConst.gameName, time, sID, serialNumber, hash, platID, GlobalCacheValueManager.UID_KeyXiaomi, token,GlobalCacheValueManager.mCacheMD5);
        return result;
    }

    protected override string GetBindingLoginURL()
	{
		string token = GetLoginToken();
		string auth = GetLoginAuth();
		string key = "YOUR_PORTAL_SIGN_KEY";
		string hash = IxvoNo_Base.GetDeviceHash();
		string time = IxvoNo_Base.GetTimeStamp();
		string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
		string platID = GetPlatformID();
        string guestId = GetAccountID();
		// Besides dropping md5 and leaving serverRealmID empty, the binding URL sends loginLevel 2
		// and the current account ID as guestId.
		string result = String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&&xiaomi_uid={9}&xiaomi_session={10}&loginLevel={11}&guestId={12}",
		                              mURL, auth, verify, GlobalConst.gameName, time, sID, string.Empty, hash, platID, GlobalCacheValueManager.UID_KeyXiaomi, token, "2", guestId);
		return result;
	}
	protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_KeyXiaomi;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }

    private object OnHandleXiaomiReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    protected override object OnHandleLogOut(object pSender)
    {
        // Example: login type 1 logs out whatever pSender is. Login type 2 with a boxed uint 15
        // fails the is int test and stays signed in.
        if (GlobalValueManager.GetLoginType() == 1 || (pSender != null && (pSender is int) && (int)pSender == 15))
        {
            SDKXiaomiManager.Singleton().Logout();
        }
        return null;
    }

    /// <summary>
    /// Count is not passed on, and the user name is read from DataUserManager at pay time.
    /// </summary>
    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        // No notify URI is passed to the Xiaomi SDK, unlike UC and Unicom.
        SDKXiaomiManager.Singleton().DoPay(UID, DataUserManager.Singleton().GetUserInfo().UserName, BillNo, ItemName, ProductID, Price);
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        // The base handler runs before the SDK login starts. mIsInBinding is reset in the result
        // handler, but this class never sets it to 1 or 2.
        base.OnHandleRequestBindingLogin(pSender);
        SDKXiaomiManager.Singleton().Login();
        return null;
    }

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDKXiaomiManager.Singleton().Login();
		return null;
	}


	/// <summary>
	/// Same flow as the other providers: failure calls OnLoginFailed, success follows mIsInBinding,
	/// then the mode resets to 0.
	/// </summary>
	private object OnHandleXiaomiLoginResult(object pSender)
	{
		if((bool)pSender == false)
		{
			OnLoginFailed();
		}
		else
		{
			if(mIsInBinding == 2)
			{
				RequestBindingPortal();
			}
			else if(mIsInBinding == 1)
			{
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_XIAOMI_LOGIN_START);
			}
		}
		mIsInBinding = 0;
		return null;
	}

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // pSender must be a boxed uint; values above int.MaxValue become negative in the unchecked
        // int cast.
        SDKXiaomiManager.Singleton().SetScreenOffTime((int)((uint)pSender));
       return null;
    }

    /// <summary>
    /// The three video handlers ignore pSender and forward straight to SDKXiaomiManager.
    /// </summary>
    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKXiaomiManager.Singleton().InitVideoTape();
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKXiaomiManager.Singleton().ShowVideoTapeFloat();
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKXiaomiManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

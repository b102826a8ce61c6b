/*
 * Connects portal login, account binding and payment to SDKWDJManager. Each login or binding URL
 * is rebuilt per call and carries both the cached uid and token, along with the device hash, a
 * fresh timestamp and an MD5 verify over auth, time and key. OnHandleWDJLoginResult takes a boxed
 * bool and, on success, requests binding or sends the login start event according to mIsInBinding.
 * It then resets the mode to 0.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using static GameEvent;
/// <summary>
/// WDJ connector; requests carry both the cached WDJ uid and the token.
/// </summary>
public class PlatformsPortal_WDJ : PlatformsPortalBase
{
    private static PlatformsPortal_WDJ m_Instance = null;
    public PlatformsPortal_WDJ()
        : base()
    {
    }
    /// <summary>
    /// Returns the instance from the most recent Awake, or null before any has run.
    /// </summary>
    public static PlatformsPortal_WDJ Singleton()
    {
        return m_Instance;
    }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	/// <summary>
	/// There is no base call, so the base OnEnable body does not run; OnDisable below does the
	/// same.
	/// </summary>
	protected override void OnEnable()
    {
    
    }
	
	protected override void OnDisable()
    {
    }
    private object OnHandlWDJLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login WDJ Server");
        this.RequestLogin(0, null);
        return null;
    }

    protected override string GetLoginURL()
    {
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        // Example: auth "k" with time "42" hashes the string "k42" followed by the key, so
        // changing time alone changes verify.
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string serialNumber = "0";
        string platID = GetPlatformID();
        // uid and token must come from the same SDK login, since both are read from the cache at
        // build time.
        string result = String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&uid={9}&token={10}&md5={11}", mURL, auth, verify, GlobalConst.gameName, time, sID, serialNumber, hash, platID, GlobalCacheValueManager.UID_WDJ, token,GlobalCacheValueManager.mCacheMD5);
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
		// uid goes before token here, as in login. The binding URL drops md5, leaves serverRealmID
		// empty and adds loginLevel 2 and guestId.
		string result = String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&uid={9}&token={10}&loginLevel={11}&guestId={12}",
		                              mURL, auth, verify, GlobalConst.gameName, time, sID, string.Empty, hash, platID, GlobalCacheValueManager.UID_WDJ, token, "2",guestId);
		return result;
	}
	protected override string GetLoginToken()
    {
        // Read from the static cache on each call; String.Format writes a null value as empty.
        return GlobalCacheValueManager.Token_keyWDJ;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }

    /// <summary>
    /// Count is not forwarded; the SDK receives the notify URI from GetPlatformNotifyURI.
    /// </summary>
    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        SDKWDJManager.Singleton().DoPay(UID, BillNo, ItemName, ProductID, Price, GetPlatformNotifyURI());
    }

    private object OnHandleWDJReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    /// <summary>
    /// Example: login type 1 with a null pSender keeps the SDK signed in; only a boxed int 15 calls
    /// Logout.
    /// </summary>
    protected override object OnHandleLogOut(object pSender)
    {
        // Unlike UC, Unicom and Xiaomi, login type does not trigger SDK logout here; only sender
        // 15 does.
        if (pSender != null && (pSender is int) && (int)pSender == 15)
        {
            SDKWDJManager.Singleton().Logout();
        }
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
		// Base handling runs first, then the SDK login starts. mIsInBinding is reset in the result
		// handler but is never set to 1 or 2 in this class.
		base.OnHandleRequestBindingLogin(pSender);
		SDKWDJManager.Singleton().Login();
        return null;
    }

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDKWDJManager.Singleton().Login();
		return null;
	}


	private object OnHandleWDJLoginResult(object pSender)
	{
		if((bool)pSender == false)
		{
			OnLoginFailed();
		}
		else
		{
			// Example: true with mode 2 calls RequestBindingPortal, while true with mode 0 only
			// resets the mode.
			if(mIsInBinding == 2)
			{
				RequestBindingPortal();
			}
			else if(mIsInBinding == 1)
			{
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_WDJ_LOGIN_START);
			}
		}
		mIsInBinding = 0;
		return null;
	}

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // A boxed int here throws at the uint unbox, and large uint values wrap negative in the
        // int cast.
        SDKWDJManager.Singleton().SetScreenOffTime((int)((uint)pSender));
       return null;
    }
    

    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKWDJManager.Singleton().InitVideoTape();
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKWDJManager.Singleton().ShowVideoTapeFloat();
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKWDJManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

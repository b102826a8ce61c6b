/*
 * Connects portal login, account binding and payment to SDKVivoManager. Login and binding URLs are
 * rebuilt per call from the cached token, the device hash, a fresh timestamp and an MD5 verify
 * over auth, time and key. Payment builds its own pay request, fills in product details from shop
 * config, and hands the reply plus those details to the SDK's portal callback.
 * OnHandleVivoLoginResult reads a boxed bool and, on success, follows mIsInBinding before
 * resetting it to 0.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using static GameEvent;
/// <summary>
/// Vivo connector; payment goes through the portal with product details that the Vivo SDK callback
/// uses.
/// </summary>
public class PlatformsPortal_Vivo : PlatformsPortalBase
{
    private static PlatformsPortal_Vivo m_Instance = null;
    public PlatformsPortal_Vivo()
        : base()
    {
    }
    /// <summary>
    /// Null until some instance runs Awake; the latest Awake wins.
    /// </summary>
    public static PlatformsPortal_Vivo Singleton()
    {
        return m_Instance;
    }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	/// <summary>
	/// Both this override and OnDisable are empty and skip base, so the base OnEnable and OnDisable
	/// bodies do not run here.
	/// </summary>
	protected override void OnEnable()
    {
    
    }
	
	protected override void OnDisable()
    {
    }
    private object OnHandlVivoLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Vivo Server");
        this.RequestLogin(0, null);
        return null;
    }

    protected override string GetLoginURL()
    {
        // The token is read afresh on each call, and a null token formats as an empty token value.
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        // verify changes with every timestamp, so a URL has to be sent with the same time string
        // it was signed with.
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string serialNumber = "0";
        string platID = GetPlatformID();
        // The Vivo token is sent as token.
        string result = String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&token={9}&md5={10}", mURL, auth, verify, GlobalConst.gameName, time, sID, serialNumber, hash, platID, token,GlobalCacheValueManager.mCacheMD5);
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
		// The binding URL leaves serverRealmID empty, fixes loginLevel at 2 and passes the current
		// account as guestId. Unlike the login URL, it has no md5 parameter.
		string result = String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&token={9}&loginLevel={10}&guestId={11}",
		                              mURL, auth, verify, GlobalConst.gameName, time, sID, string.Empty, hash, platID, token, "2",guestId);
		return result;
	}
	protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_Vivo;
    }

    /// <summary>
    /// Replaces the base RequestPayInfo entirely; the base method is not called.
    /// </summary>
    protected override void RequestPayInfo(object arg)
    {
        // arg must be a boxed uint product ID, used both for the URL and for the shop lookup.
        string url = GetPayURL(arg);
        LogManager.Log("RequestPayInfo url=" + url);
        HttpRequest services = HttpRequest.Singleton();
        // subPayInfo travels as user data to the portal callback, so it must be filled before GET
        // is called.
        SDKVivoGetPortalPayInfo subPayInfo = new SDKVivoGetPortalPayInfo();
        
        // A product missing from shop config gives null, and reading config.ID then throws.
        ShopConfigInfo config = DataConfigShop.Singleton().getShopConfigInfo((uint)arg);
        // extInfo carries the shop config ID as text, and the shop name fills both the product
        // name and the description.
        subPayInfo.extInfo = config.ID.ToString();
        subPayInfo.productName = config.ShopName;
        subPayInfo.productDes = config.ShopName;
        
        // The reply is handled by the Vivo SDK portal callback, with subPayInfo passed as user
        // data.
        services.GET(url, SDKVivo.GetInstance()._onPortalCB, subPayInfo);
    }

    private object OnHandleVivoReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    /// <summary>
    /// Logout does not call the Vivo SDK.
    /// </summary>
    protected override object OnHandleLogOut(object pSender)
    {
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
		base.OnHandleRequestBindingLogin(pSender);
		SDKVivoManager.Singleton().Login();
        return null;
    }

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDKVivoManager.Singleton().Login();
		return null;
	}


	private object OnHandleVivoLoginResult(object pSender)
	{
		// Example: true with mIsInBinding 1 sends the login start event, while false calls
		// OnLoginFailed whatever the mode. Both paths end with the mode at 0.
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
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_VIVO_LOGIN_START);
			}
		}
		mIsInBinding = 0;
		return null;
	}

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // Unboxes to uint, then casts to int unchecked, so values above int.MaxValue turn
        // negative.
        SDKVivoManager.Singleton().SetScreenOffTime((int)((uint)pSender));
       return null;
    }

    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKVivoManager.Singleton().InitVideoTape();
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKVivoManager.Singleton().ShowVideoTapeFloat();
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKVivoManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

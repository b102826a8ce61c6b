/*
 * Builds signed login, account-binding and purchase request URLs for one platform SDK, and passes
 * login, logout, screen and video-tape requests on to SDKAmigoManager. Each URL carries a verify
 * value: the MD5 of auth, time and a private key, with gameCheck added in front for payment, so
 * those inputs and their order must stay in step. Login results come back through
 * OnHandleAmigoLoginResult. It reads the shared mIsInBinding flag to choose between a binding
 * request and the ordinary login-start event, then resets the flag to 0.
 */
using System;
public class PlatformsPortal_Amigo: PlatformsPortalBase 
{
	/// <summary>
	/// Set only in Awake. Singleton returns null until an instance has woken, and a later instance
	/// replaces an earlier one.
	/// </summary>
	private static PlatformsPortal_Amigo m_Instance;

	public static PlatformsPortal_Amigo Singleton()
	{
		return m_Instance;
	}
    private void Awake()
    {
        m_Instance = this;
    }
	/// <summary>
	/// Empty override with no base call, so the base class's version never runs for this portal, on
	/// enable or on disable.
	/// </summary>
	protected override void OnEnable()
	{
	}


	protected override void OnDisable(){
	}

	/// <summary>
	/// The argument is ignored. It always starts RequestLogin and returns null.
	/// </summary>
	object OnHandlAmigoLoginStart(object IsSuccess)
	{
        LogManager.Log("Start Login Amigo Server");

		RequestLogin();
		return null;
	}
		
	protected override string GetLoginURL()
	{
		string token = GetLoginToken();
		string auth = GetLoginAuth();
		string privatekey = "LOGIN_PRIVATE_KEY_PLACEHOLDER";
		string hash = IxvoNo_Base.GetDeviceHash();
		string time = IxvoNo_Base.GetTimeStamp();
		// The digest covers auth, time and key in that order, so reordering or adding a field
		// changes verify.
		string verify = TextEncode.Convert.MD5ByString(auth + time + privatekey);
		string operator_ = "2"; //游戏运营商编号（联通，电信，移动，第三方运营商）
		string platform = GetPlatformID();
		// Fixed to "0" here, while the binding URL sends an empty realm.
		string serverRealmID = "0";
		string url = mURL + "/pp/login?"+"req=doAfterlogin&auth="+auth + "&verify=" + verify + "&gameName=" + GlobalConst.gameName + "&time=" + time	+"&operator="+operator_+"&serverRealmID="+serverRealmID  + "&hash=" + hash + "&platform=" + platform + "&token=" + token + "&md5=" + (string)GlobalCacheValueManager.mCacheMD5;
		return url;
	}

    protected override string GetBindingLoginURL()
    {
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string privatekey = "LOGIN_PRIVATE_KEY_PLACEHOLDER";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + privatekey);
        string operator_ = "2"; //游戏运营商编号（联通，电信，移动，第三方运营商）
        string platform = GetPlatformID();
        string guestId = GetAccountID();
        string serverRealmID = "";//为了加速登陆。不想同步服务器列表。
        // Unlike the login URL, this one sends no md5 field. It adds a fixed loginLevel of 2 and
        // the guest account ID.
        string url = mURL + "/pp/user_binding?" + "req=doBinding&auth=" + auth + "&verify=" + verify + "&gameName=" + GlobalConst.gameName + "&time=" + time + "&operator=" + operator_ + "&serverRealmID=" + serverRealmID + "&hash=" + hash + "&platform=" + platform + "&token=" + token + "&loginLevel=" + "2" + "&guestId=" + guestId;
        return url;
    }

	protected override string GetLoginToken()
	{		
		return GlobalCacheValueManager.Token_keyAmigo;
	}
	
	protected virtual string GetPayURL(object arg)
	{
        string gameCheck = GlobalCacheValueManager.gameCheck;
		string shopId = arg.ToString();
		string auth = GetPayAuth(shopId);
		string time = IxvoNo_Base.GetTimeStamp();
        string privatekey = "PAY_PRIVATE_KEY_PLACEHOLDER";
		// The pay digest puts gameCheck first, so it covers gameCheck, auth, time and key in that
		// order.
		string verify = TextEncode.Convert.MD5ByString(gameCheck + auth + time + privatekey);
		string userSID = DataUserManager.Singleton().GetUserInfo().ID.ToString();
		string platform = GetPlatformID();

        string url = mURL + "/pp/billno?req=getBillno&gameName=" + GlobalConst.gameName + "&verify=" + verify + "&auth=" + auth + "&time=" + time + "&roleID=" + userSID + "&platform=" + platform + "&playerId=" + GlobalCacheValueManager.UID_Amigo;
        return url;
	}

	protected override void RequestPayInfo (object arg)
	{
		string url = GetPayURL (arg);
		LogManager.Log("RequestPayInfo url=" + url);
		HttpRequest vHttpReq = HttpRequest.Singleton();
		SDKVivoGetPortalPayInfo vShopInfo  = new SDKVivoGetPortalPayInfo();
        // The cast unboxes arg, so arg must be a boxed uint; any other boxed type throws
        // InvalidCastException. The same value already went into the URL through ToString.
        ShopConfigInfo vShopButtonInfo = DataConfigShop.Singleton().getShopConfigInfo((uint)arg);
		vShopInfo.extInfo = vShopButtonInfo.ID.ToString();
		vShopInfo.productName = vShopButtonInfo.ShopName;
		vShopInfo.productDes = vShopButtonInfo.ShopName;
		// vShopInfo travels as the request's user data to onPortalCB. It carries the shop config
		// ID, with ShopName used for both the product name and the description.
		vHttpReq.GET(url, SDKAmigo.GetInstance().onPortalCB,vShopInfo);

	}
	object OnHandleAmigoReLogin(object arg)
	{
		Reconnect();
		return null;
	}
	protected override object OnHandleLogOut(object pSender)
	{
		// Logs out of the SDK when the login type is 1, or when the sender is a boxed int equal to
		// 15. The is check keeps the cast from throwing on any other sender.
		if(GlobalValueManager.GetLoginType() == 1 || (pSender!=null && pSender is int  && (int)pSender == 15))
		{
			SDKAmigoManager.Singleton().Logout();
		}
		return null;
	}

	protected override object OnHandleRequestBindingLogin(object pSender)
	{
        // The base handler runs before the SDK login is started.
        base.OnHandleRequestBindingLogin(pSender);
		SDKAmigoManager.Singleton().Login();
		return null;
	}
	
	protected override object OnHandleLoginSDK(object pSender)
	{
        base.OnHandleLoginSDK(pSender);
        SDKAmigoManager.Singleton().Login();
		return null;
	}

	object OnHandleAmigoLoginResult(object pSender)
	{
		// pSender must be a boxed bool. On success, mIsInBinding 2 requests the binding portal, 1
		// sends the login-start event, and any other value does nothing.
		if((bool)pSender)
		{
            if (mIsInBinding == 2)
            {
                RequestBindingPortal();
            }
            else if (mIsInBinding == 1)
            {
                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_AMIGO_LOGIN_START);
            }
		}
		else
		{
			OnLoginFailed();
		}
        // Reset after both success and failure, so each result uses up the pending binding mode.
        mIsInBinding = 0;
		return null;
	}

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // Unboxes as UInt32 and then converts. In an unchecked context, values above
        // Int32.MaxValue wrap: 4294967295 becomes -1.
        SDKAmigoManager.Singleton().SetScreenOffTime((Int32)(UInt32)pSender);

        return null;
    }


    protected override object OnHandleInitVideoTape(object pSender)
    {
        // The video-tape handlers ignore pSender and only pass the call on to the SDK manager.
        SDKAmigoManager.Singleton().InitVideoTape();
        return null;

    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKAmigoManager.Singleton().ShowVideoTapeFloat();
       
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKAmigoManager.Singleton().HideVideoTapeFloat();
        return null;
    }



}

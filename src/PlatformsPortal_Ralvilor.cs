/*
 * Links the Ralvilor channel to the portal using the SDK user ID, SDK timestamp and token kept in
 * GlobalCacheValueManager. RequestResInfo and HandleServer fetch an XML reply and store the
 * resource server path in FileUtils.ResServerPath. Payment has two steps: the portal's XML answer
 * to a bill request reaches PayBill, then the string-product DoPay overload hands the bill number
 * to SDKRalvilorManager. Logout, sign-in, screen timeout and screen recording also go to that
 * manager.
 */
using UnityEngine;
using static GameEvent;
using System.Security.Cryptography;
using System;
using System.Xml;

public class PlatformsPortal_Ralvilor:PlatformsPortalBase
{
    static PlatformsPortal_Ralvilor m_Instance = null;
    public PlatformsPortal_Ralvilor()
    {
	}
	
	public static PlatformsPortal_Ralvilor Singleton() 
	{
		return m_Instance;
	}
	
	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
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
    private object OnHandleRalvilorLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Ralvilor Server");
        RequestLogin(0);
        return null;
    }

    /// <summary>
    /// Sends Token_UIDRalvilor as userid, Token_TimeRalvilor as timestamp and the token as sign.
    /// These are separate from the local timestamp that goes into verify and time.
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
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&userid={9}&timestamp={10}&sign={11}&md5={12}", mURL, auth, verify, GlobalConst.gameName, timestamp_hashed, op, 0, hash, platform, GlobalCacheValueManager.Token_UIDRalvilor, GlobalCacheValueManager.Token_TimeRalvilor, token, GlobalCacheValueManager.mCacheMD5);
    }

    /// <summary>
    /// Sends the same three SDK values as the login URL, plus loginLevel "2" and the current
    /// account as guestId, with serverRealmID empty.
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
        return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&&userid={9}&timestamp={10}&sign={11}&loginLevel={12}&guestId={13}", mURL, auth, verify, GlobalConst.gameName, timestamp_hashed, op, string.Empty, hash, platform, GlobalCacheValueManager.Token_UIDRalvilor, GlobalCacheValueManager.Token_TimeRalvilor, token, "2", accountID);
    }

    /// <summary>
    /// The argument is ignored; a GET is always made for realm 0, and the reply goes to
    /// HandleServer.
    /// </summary>
    protected object RequestResInfo(object pSender)
    {
        string url = string.Format("http://portal.example/portal/pp/get_resource_server?serverRealmID=0");
        LogManager.Log("RequestPayInfo url=" + url);
        HttpRequest req = HttpRequest.Singleton();
        req.GET(url, (HttpRequest.GETCB)HandleServer);
        return null;
    }

   /// <summary>
   /// An error or empty reply shows a tip whose OK button calls OnTipReqResURLError, which repeats
   /// the request, so each failure offers another retry. XmlResolver is null, so external
   /// references in the reply are not resolved. The path attribute of belravel/state becomes
   /// FileUtils.ResServerPath; if state is missing or is not an element, no event is sent.
   /// </summary>
   protected void HandleServer(string url, string error, string reply, object userData)
    {
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("Get Ralvilor Server Error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[1] { Localization.Get("UITIP_OK") }, null, OnTipReqResURLError));
            return;
        }
        LogManager.Log("Get Ralvilor Server = " + reply);
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(reply);
        XmlNode node = doc.SelectSingleNode("belravel");
        XmlNode state_node = node.SelectSingleNode("state");
        XmlElement state_element = state_node as XmlElement;
        if (state_element != null)
        {
            FileUtils.ResServerPath = state_element.GetAttribute("path");
            SendEvent(SysEvent.EVENT_SYS_PLATFORM_RALVILOR_RECEIVE_RES_URL);
        }
    }

    /// <summary>
    /// Called by the error tip's button; it repeats the resource request.
    /// </summary>
    private void OnTipReqResURLError(int index,object vObj)
    {
        RequestResInfo(null);
    }
    protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_KeyRalvilor;
    }

    /// <summary>
    /// The int-priced override is left empty; payment instead runs through PayBill and the overload
    /// that takes a double price and a string product ID.
    /// </summary>
    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        
    }

    /// <summary>
    /// The reply is XML read at belravel/state. A value equal to DataConfigGame.Car_Sale_Full_Flag
    /// shows the CAR_SALE_7 tip and stops. Otherwise a non-empty billno starts the SDK payment, and
    /// userData must be the boxed uint product ID. An error or empty reply only shows the error
    /// text.
    /// </summary>
    protected override void PayBill(string url, string error, string reply, object userData)
    {
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("PayBill error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[1] { Localization.Get("UITIP_OK") }));
            return;
        }
        LogManager.Log("PayBill reply=" + reply);
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(reply);
        XmlNode node = doc.SelectSingleNode("belravel");
        XmlNode state_node = node.SelectSingleNode("state");
        XmlElement state_element = state_node as XmlElement;
        if (state_element != null)
        {
            string mBillNo = state_element.GetAttribute("billno");
            string result = state_element.GetAttribute("value");
            string mUserUID = state_element.GetAttribute("userUID");
            if (result == DataConfigGame.Car_Sale_Full_Flag)
            {
                string strShowContent = Localization.Get("CAR_SALE_7");
                Action func = null;
                Action funcCircle = null;
                TipManager.Instance.ShowTip(strShowContent, null, null, null);
            }
            else
            {
                if (mBillNo != null && mBillNo.Length > 0)
                {
                    uint pId = (uint)userData;
                    ShopConfigInfo pShopInfo = DataConfigShop.Singleton().getShopConfigInfo(pId);
                    string UID = DataUserManager.Singleton().GetUserInfo().ID.ToString();
                    // Price and SDK product come from the shop entry's Ralvilor fields, not from
                    // the portal reply, and the count is always 1.
                    double Price = pShopInfo.Buy_Resource_Ralvilor_Value;
                    currProductID = pId;
                    LogManager.Log("PayBill productID=" + pId + "; billNo=" + mBillNo + "; ShopName=" + pShopInfo.ShopName);
                    DoPay(Price, pShopInfo.Buy_Resource_Ralvilor_ID, mBillNo, pShopInfo.ShopName, UID, 1);
                }
            }
            
        }

    }

    /// <summary>
    /// Overload resolution picks this method because Price is double and ProductID is string. The
    /// SDK receives the SDK user ID, game user ID, product, price, user name, realm ID, bill
    /// number, item name and notify URI, in that order.
    /// </summary>
    protected void DoPay(double Price, string ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        SDKRalvilorManager.Singleton().DoPay(GlobalCacheValueManager.Token_UIDRalvilor, UID, ProductID, Price,
            DataUserManager.Singleton().GetUserInfo().UserName, GlobalCacheValueManager.serverRealmID.ToString() , BillNo, ItemName, GetPlatformNotifyURI());
    }

    private object OnHandleRalvilorReLogin(object arg)
    {
        Reconnect();
        return null;
    }
    /// <summary>
    /// Logs out only for login type 1 or a boxed int equal to Err.ePlatFormTokenInvalid. The SDK
    /// gets the game user ID, user name, SDK user ID and realm ID.
    /// </summary>
    protected override object OnHandleLogOut(object pSender)
    {
        if (GlobalValueManager.GetLoginType() == 1 || (pSender != null && pSender is int && ((int)pSender) == (int)Err.ePlatFormTokenInvalid))
        {
            SDKRalvilorManager.Singleton().Logout(DataUserManager.Singleton().GetUserInfo().ID.ToString(), DataUserManager.Singleton().GetUserInfo().UserName,
                GlobalCacheValueManager.Token_UIDRalvilor, GlobalCacheValueManager.serverRealmID.ToString());
        }
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        base.OnHandleRequestBindingLogin(pSender);
        SDKRalvilorManager.Singleton().Login();
        return null;
    }

    protected override object OnHandleLoginSDK(object pSender)
    {
        base.OnHandleLoginSDK(pSender);
        SDKRalvilorManager.Singleton().Login();
        return null;
    }

    /// <summary>
    /// On success, binding state 2 binds, state 1 raises login start and any other state does
    /// nothing; failure calls OnLoginFailed. The state returns to 0 either way.
    /// </summary>
    private object OnHandleRalvilorLoginResult(object pSender)
    {
        if(((bool)pSender) == true)
        {
            if(mIsInBinding == 2)
            {
                RequestBindingPortal();
            }
            else if(mIsInBinding == 1)
            {
                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_LOGIN_START);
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
    /// For login type 2 only, ACT_CARD_PAY_NOT_FINISHED is raised three seconds after the base
    /// callback. Invoke finds DelayCancelResetPayButton by name.
    /// </summary>
    protected override object OnHandleRequestPayInfoCallBack(object pSender)
    {
        base.OnHandleRequestPayInfoCallBack(pSender);
        
        if (GlobalValueManager.GetLoginType() == 2)
        {
            this.Invoke("DelayCancelResetPayButton", 3);
        }
        return null;
    }

    private void DelayCancelResetPayButton()
    {
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
    }

    /// <summary>
    /// The argument must be a boxed uint, which is cast to int for the SDK.
    /// </summary>
    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        SDKRalvilorManager.Singleton().SetScreenOffTime((int)((uint)pSender));
        return null;
    }

    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKRalvilorManager.Singleton().InitVideoTape();
        return null;
    }

    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKRalvilorManager.Singleton().ShowVideoTapeFloat();
        return null;
    }

    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKRalvilorManager.Singleton().HideVideoTapeFloat();
        return null;
    }
    
}

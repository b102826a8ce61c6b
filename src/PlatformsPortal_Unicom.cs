/*
 * Connects the portal login, binding and payment flow to the Unicom SDK, reached through
 * SDKUnicomManager. The login and binding URLs are signed with the MD5 of auth, time and key, and
 * they carry the cached Unicom token. A payment starts when the portal's XML bill reply is parsed
 * in PayBill. That yields a bill number for DoPay, which finds an agent ID in the shop
 * configuration or the main-unit agent configuration before calling the SDK. The SDK's boolean
 * login result is routed through mIsInBinding the same way as the other portal, and the flag is
 * reset to 0 afterwards.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Xml;
using static GameEvent;

public class PlatformsPortal_Unicom : PlatformsPortalBase
{
    private static PlatformsPortal_Unicom m_Instance = null;
    public PlatformsPortal_Unicom()
        : base()
    {
    }
    public static PlatformsPortal_Unicom Singleton()
    {
        return m_Instance;
    }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	protected override void OnEnable()
    {
    
    }
	
	protected override void OnDisable()
    {
    }
    private object OnHandlUnicomLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Unicom Server");
        this.RequestLogin(0, null);
        return null;
    }

    /// <summary>
    /// Operator is sent as "2" and serverRealmID as "0"; accessToken comes from GetLoginToken, that
    /// is, the cached Unicom token.
    /// </summary>
    protected override string GetLoginURL()
    {
        string token = GetLoginToken();
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string serialNumber = "0";
        string platID = GetPlatformID();
        string result = String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&accessToken={9}&md5={10}", mURL, auth, verify, GlobalConst.gameName, time, sID, serialNumber, hash, platID, token, GlobalCacheValueManager.mCacheMD5);
        return result;
    }

    /// <summary>
    /// Unlike the login URL, this leaves serverRealmID empty, fixes loginLevel at "2", and passes
    /// the current account ID as guestId.
    /// </summary>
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
		string result = String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&accessToken={9}&loginLevel={10}&guestId={11}",
		                              mURL, auth, verify, GlobalConst.gameName, time, sID, string.Empty, hash, platID, token, "2",guestId);
		return result;
	}
	protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_keyUnicom;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }

    protected override void PayBill(string url, string error, string reply, object userData)
    {
        // A non-null error or an empty reply shows the error text in a tip and stops before any
        // XML parsing.
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("PayBill error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error,
                 new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
            return;
        }
        LogManager.Log("PayBill reply="+reply);
        XmlDocument doc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the reply refers
        // to.
        doc.XmlResolver = null;
        doc.LoadXml(reply);
        // Expects a root element belravel containing a state element; if either is missing, root or
        // node is null and the next access throws.
        XmlNode root = doc.SelectSingleNode("belravel");
        XmlNode node = root.SelectSingleNode("state");
        XmlElement el = node as XmlElement;
        // If state is not an element, the reply is ignored without paying.
        if (el != null)
        {
            string billno = el.GetAttribute("billno");
            string userUID = el.GetAttribute("userUID");
            string valStr = el.GetAttribute("value");
            // GetAttribute returns an empty string for a missing attribute, so the length test is
            // what rejects a reply with no bill number.
            if (billno != null && billno.Length > 0)
            {
                // userData must be the boxed uint product ID given with the bill request, or
                // unboxing throws. currProductID is stored before DoPay, which is called with
                // price 0, an empty item name and a count of 1.
                uint productID = (uint)userData;
                string UID = DataUserManager.Singleton().GetUserInfo().ID.ToString();
                currProductID = productID;
                LogManager.Log("PayBill productID="+productID+"; billNo="+billno);
                DoPay(0, productID, billno, string.Empty, UID, 1);
            }
        }
        
    }

    /// <summary>
    /// The shop configuration is checked first. The main-unit agent table is the fallback; it looks
    /// up the same ProductID and reads info.AgentID instead of AgentID_Unicom. If neither has the
    /// ID, no payment call is made and only the log line remains.
    /// </summary>
    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        ShopConfigInfo config = DataConfigShop.Singleton().getShopConfigInfo(ProductID);
        if (config != null)
        {
            SDKUnicomManager.Singleton().DoPay(UID, BillNo, ItemName, config.AgentID_Unicom, Price, GetPlatformNotifyURI(), GetPlatformID());
        }
        else
        {
            MainUnitAgentConfigInfo info = DataConfigMainUintAgent.Singleton().GetConfigInfoWithID(ProductID);
            Debug.Log(ProductID + "|" + info);
            if (info != null)
            {
                SDKUnicomManager.Singleton().DoPay(UID, BillNo, ItemName, info.AgentID, Price, GetPlatformNotifyURI(), GetPlatformID());
            }
        }
    }

    private object OnHandleUnicomReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    protected override object OnHandleLogOut(object pSender)
    {
        // The is-int test lets a non-int pSender fall through without a cast exception. The SDK
        // logout runs when login type is 1 or pSender is exactly 15.
        if (GlobalValueManager.GetLoginType() == 1 || (pSender != null && (pSender is int) && (int)pSender == 15))
        {
            SDKUnicomManager.Singleton().Logout();
        }
        return null;
    }

    private object OnHandlePaySuccess(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("Unicom_1"),
                new string[] { Localization.Get("UITIP_OK") }, null, null, null, true, true));
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
		// Unlike the other portal, base runs first and the SDK login starts at once, with no
		// platform choice.
		base.OnHandleRequestBindingLogin(pSender);
		SDKUnicomManager.Singleton().Login();
        return null;
    }

	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		SDKUnicomManager.Singleton().Login();
		return null;
	}

	/// <summary>
	/// pSender must be a boxed bool. false calls OnLoginFailed whatever the binding mode is. true
	/// requests binding when mIsInBinding is 2, starts the portal login when it is 1, and does
	/// nothing when it is 0.
	/// </summary>
	private object OnHandleUnicomLoginResult(object pSender)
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
				SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_UNICOM_LOGIN_START);
			}
		}
		// Every result clears the mode, so a later result cannot reuse a stale binding request.
		mIsInBinding = 0;
		return null;
	}


    protected override object OnHandleRequestPayInfoCallBack(object pSender)
    {
        base.OnHandleRequestPayInfoCallBack(pSender);
        // Only login type 2 schedules the not-finished event, 3 seconds later; Invoke finds
        // DelayCancelResetPayButton by name, so the name must stay in step.
        if (GlobalValueManager.GetLoginType() == 2)
        {
            Invoke("DelayCancelResetPayButton",3);
        }
        return null;
    }

    private void DelayCancelResetPayButton()
    {
        SendEvent(SysEvent.ACT_CARD_PAY_NOT_FINISHED); 
    }

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // pSender must be a boxed uint, cast unchecked to int as in the other portal.
        SDKUnicomManager.Singleton().SetScreenOffTime((int)((uint)pSender));
       return null;
    }

    protected override object OnHandleInitVideoTape(object pSender)
    {
        // These three handlers pass the video-tape requests straight to SDKUnicomManager.
        SDKUnicomManager.Singleton().InitVideoTape();
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKUnicomManager.Singleton().ShowVideoTapeFloat();
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKUnicomManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

/*
 * Adapts the portal base to a telecom SDK through SDKTelecomManager. The login uses no token and
 * identifies the player by a device-derived auth string. Payment follows the base RequestPayInfo,
 * then PayBill parses the XML bill reply, and DoPay takes the telecom agent ID from the shop table
 * or the main-unit table. The SDK login result either continues a pending binding, starts the
 * telecom game login or reports failure, and it always clears mIsInBinding. Logout, screen-timeout
 * and video-tape requests are accepted and do nothing.
 */
using UnityEngine;
using System.Xml;
using System;

public class PlatformsPortal_Telecom : PlatformsPortalBase
{
    private static PlatformsPortal_Telecom m_Instance = null;

    public PlatformsPortal_Telecom()
    {
    }

    public static PlatformsPortal_Telecom Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    protected override void OnEnable()
    {

    }


    protected override void OnDisable()
    {

    }

    private object OnHandlTelecomLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Telecom Server");

        // Sends the login request without checking any token, because this platform's URLs carry
        // none.
        RequestLogin(0, null);

        return null;
    }

    /// <summary>
    /// Matches the mobile login URL except that it has no userId parameter; the player's identity
    /// comes from GetLoginAuth alone. md5 is then the tenth argument, at index 9.
    /// </summary>
    protected override string GetLoginURL()
    {
        string loginToken = GetLoginToken();
        string auth = GetLoginAuth();
        string code = "<LOGIN_VERIFY_SALT>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string text = IxvoNo_Base.GetTimeStamp();
        string text2 = TextEncode.Convert.MD5ByString(auth + text + code);
        string text3 = "2";
        string text4 = GetPlatformID();
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&md5={9}", new object[]
        {
            this.mURL,
            auth,text2,GlobalConst.gameName,text,text3,"0",hash,text4,(string)GlobalCacheValueManager.mCacheMD5
        });
    }

    public override string GetLoginAuth()
    {
        // userName is the MD5 of Unity's deviceUniqueIdentifier and serverRealmID is left empty.
        // The whole query-style string is Base64-encoded, and the readable source is logged before
        // encoding.
        string arg = string.Format("serverRealmID={0}&userName={1}&hash={2}", "", TextEncode.Convert.MD5ByString(SystemInfo.deviceUniqueIdentifier), IxvoNo_Base.GetDeviceHash());
        LogManager.Log("GetLoginAuth src=" + arg);
        return IxvoNoThirdParty.EncodeToBase64(arg);
    }

    /// <summary>
    /// The binding URL carries no token parameter; the device-based auth and hash identify the
    /// account.
    /// </summary>
    protected override string GetBindingLoginURL()
    {
        string loginToken = GetLoginToken();
        string loginAuth = GetLoginAuth();
        string code = "<LOGIN_VERIFY_SALT>";
        string deviceHash = IxvoNo_Base.GetDeviceHash();
        string timeStamp = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(loginAuth + timeStamp + code);
        string operatorID = "2";
        string platformID = GetPlatformID();
        string accountID = GetAccountID();
        return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}",
            new object[]
        {
            this.mURL,
            loginAuth,
            verify,
            GlobalConst.gameName,
            timeStamp,
            operatorID,
            String.Empty,
            deviceHash,
            platformID
        });
    }

    protected override string GetLoginToken()
    {
        // Always empty; nothing in this portal's URLs uses a token.
        return string.Empty;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }
    protected override void PayBill(string url, string error, string reply, object userData)
    {
        // Same flow as the mobile portal: an error or empty reply shows the error text; otherwise
        // billno is read from belravel/state, and payment starts only when it is non-empty.
        // userData must be a boxed uint product ID.
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("PayBill error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), error, new string[] { Localization.Get("UITIP_OK") }));
            return;
        }
        LogManager.Log("PayBill reply=" + reply);
        XmlDocument xmlDoc = new XmlDocument();
        // With a null resolver, parsing cannot fetch external DTDs or entities referenced by the
        // reply.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(reply);
        XmlNode root = xmlDoc.SelectSingleNode("belravel");
        XmlNode nodeState = root.SelectSingleNode("state");
        XmlElement eleState = nodeState as XmlElement;
        if (eleState != null)
        {
            string retBillNo = eleState.GetAttribute("billno");
            string retValue = eleState.GetAttribute("value");
            string retUserUID = eleState.GetAttribute("userUID");
            if (retBillNo != null && retBillNo.Length > 0)
            {
                uint productID = (uint)userData;
                string uid = DataUserManager.Singleton().GetUserInfo().ID.ToString();
                currProductID = productID;
                LogManager.Log("PayBill productID=" + productID + "; billNo=" + retBillNo);
                DoPay(0, productID, retBillNo, String.Empty, uid, 1);
            }
        }
    }

    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        // Both lookups read AgentID_Telecom. A ProductID missing from both tables means no SDK
        // call and no message.
        ShopConfigInfo shopConfigInfo = DataConfigShop.Singleton().getShopConfigInfo(ProductID);
        if (shopConfigInfo != null)
        {            
            SDKTelecomManager.Singleton().DoPay(UID, BillNo, ItemName, shopConfigInfo.AgentID_Telecom, Price, GetPlatformNotifyURI(), GetPlatformID());
        }
        else
        {
            MainUnitAgentConfigInfo agentConfig = DataConfigMainUintAgent.Singleton().GetConfigInfoWithID(ProductID);
            Debug.Log(ProductID + "|" + agentConfig);
            if (agentConfig != null)
            {
                SDKTelecomManager.Singleton().DoPay(UID, BillNo, ItemName, agentConfig.AgentID_Telecom, Price, GetPlatformNotifyURI(), GetPlatformID());
            }
        }
    }

    private object OnHandleTelecomReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    protected override object OnHandleLogOut( object pSender)
    {
        // Logout needs no SDK call on this platform, so the handler only returns null.
        return null;
    }

    private object OnHandlePaySuccess(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("Telecom_1"), new string[] { Localization.Get("UITIP_OK") }));
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        base.OnHandleRequestBindingLogin(pSender);
        return null;
    }

    protected override object OnHandleLoginSDK(object pSender)
    {
        base.OnHandleLoginSDK(pSender);
        return null;
    }
    private object OnHandleTelecomLoginResult(object pSender)
    {
        // pSender must be a boxed bool. Unlike the PP portal, a false result calls OnLoginFailed.
        bool isLoginSuccess = (bool)pSender;
        if (isLoginSuccess)
        {
            if (mIsInBinding == (int)TELECOMBINGDING.BINDING_LOGIN)
            {
                RequestBindingPortal();
            }
            //登录SDK成功之后，自动登录游戏
            else if (mIsInBinding == (int)TELECOMBINGDING.COMMON_LOGIN)
            {                
                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TELECOM_LOGIN_START, null);
            }
        }
        else
        {
            OnLoginFailed();
        }
        // Cleared on every result, so a repeated callback cannot rerun a binding or a login.
        mIsInBinding = (int)TELECOMBINGDING.NOTTO_LOGIN;
        return null;
    }

    protected override object OnHandleRequestPayInfoCallBack(object pSender)
    {
        base.OnHandleRequestPayInfoCallBack(pSender);
        // Telecom card-pay logins send ACT_CARD_PAY_NOT_FINISHED 3 seconds later. Invoke finds
        // DelayCancelResetPayButton by its name string, so that method must keep its name.
        if (GlobalValueManager.GetLoginType() == (int)LOGINTYPE.LOGIN_TELECOM_CARDPAY)
        {
            Invoke("DelayCancelResetPayButton", 3.0f);//免得设备提醒用户还没处理完毕
        }
        return null;
    }
    private void DelayCancelResetPayButton()
    {
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
    }

    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        return null;
    }

    protected override object OnHandleInitVideoTape(object pSender)
    {
        return null;
    }

    protected override object OnHandleShowVideoTape(object pSender)
    {
        return null;
    }

    protected override object OnHandleHideVideoTape(object pSender)
    {
        return null;
    }
}

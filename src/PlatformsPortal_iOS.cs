/*
 * Runs login, push-token registration and App Store payment for the iOS build against the portal.
 * Login replies are XML under a belravel root. WeChatLoginGame stores the account state, tokens
 * and server lists in GlobalCacheValueManager and then moves on to the server list. A purchase
 * goes from the pay-request handler to IOSStoreKitUtil, comes back as a receipt, and is audited by
 * the portal. The receipt is kept in PlayerPrefs so that a second audit can be sent ten seconds
 * later if no transaction ID has arrived. Every request URL carries a device hash, a timestamp and
 * an MD5 verify value built from them.
 */
using UnityEngine;
using static GameEvent;
using System;
using System.Net.NetworkInformation;
using System.Xml;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using TextEncode;
using zenvodor.protocol.login;
public class PlatformsPortal_iOS : PlatformsPortalBase
{
    static PlatformsPortal_iOS m_Instance;

    public PlatformsPortal_iOS() { }
    public static PlatformsPortal_iOS Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
        initStore();
    }

    private void initStore()
    {
        // The store is set up once, from Awake, and only on the iPhone player; other runtimes skip
        // it.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSStoreKitUtil.initAppStore();
        }
    }

    protected override void OnEnable()
    {
        // Paired with the unregister in OnDisable, so a disabled portal stops reacting to push
        // tokens.
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_IOS_INIT_PUSH, OnHandleDeviceTokenCallBack);
    }

    protected override void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_IOS_INIT_PUSH, OnHandleDeviceTokenCallBack);
    }

    protected override object OnHandleShowVideoTape(object pSender)
    {
        IOSRecNowUtil.showControl();
        return null;
    }

    protected override object OnHandleHideVideoTape(object pSender)
    {
        IOSRecNowUtil.hideControl();
        return null;
    }

    object OnHandleInitGameCallBack(object arg)
    {
        LogManager.Log("OnHandleInitGameCallBack url = " + GetIDFA_URL(arg.ToString()));
        HttpRequest.Singleton().GET(GetIDFA_URL(arg.ToString()), AdvertisingIdentifierBack);

        return null;
    }

    object OnHandleDeviceTokenCallBack(object arg)
    {
        // The argument must be a string, and the reply to this request is only logged.
        LogManager.Log("OnHandleDeviceTokenCallBack url = " + GetDeviceTokenURL((string)arg));
        HttpRequest.Singleton().GET(GetDeviceTokenURL((string)arg), DeviceToken);

        return null;
    }

    object OnHandleIOSLoginCallBack(object arg)
    {
        RequestLogin(0, null);
        return null;
    }

    object OnHandleIOSReLoginCallBack(object arg)
    {
        Reconnect();
        return null;
    }

    object OnHandleIOSWeChatLoginCallBack(object arg)
    {
        GlobalValueManager.SetLoginType(LoginType.LT_AccountLogin);
        LogManager.Log("GetWeChatLoginURL requested");
        // Sets the login type before the request goes out, and WeChatLoginGame handles the reply.
        HttpRequest.Singleton().GET(GetWeChatLoginURL((string)arg), WeChatLoginGame);
        return null;
    }

    object OnHandleAppStoreRequestPayInfoCallBack(object arg)
    {
        // The argument must be a boxed uint. currProductID stays set for the later audit URL and
        // the success log, so a second purchase started before the first is audited overwrites it.
        currProductID = (uint)arg;
        string appstoreId = DataConfigShop.Singleton().getShopConfigInfo(currProductID).PlatID_iOS;
        LogManager.Log("OnHandleAppStoreRequestPayInfoCallBack productID = " + currProductID + ";appstoreId = " + appstoreId);
        IOSStoreKitUtil.payIOSStore(appstoreId);
        return null;
    }

    /// <summary>
    /// A receipt containing falied ends the purchase. Any other receipt is stored and audited, then
    /// audited again after ten seconds unless PayAppStoreBill has cleared the stored copy by then.
    /// </summary>
    public void GetTransactionReceipt(string receipt)
    {
        LogManager.Log("GetTransactionReceipt receipt = " + receipt);
        if (receipt.Contains("falied"))
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
        else
        {
            LogManager.Log("RequestPayInfo url=" + GetiOSPayURL(receipt));
            // Stored before the request so that InvokeReceipt can resend it, and only a reply with
            // a transaction ID clears it.
            PlayerPrefs.SetString("AppStoreTransactionReceipt", receipt);
            HttpRequest https = HttpRequest.Singleton();
            https.GET(GetiOSPayURL(receipt), PayAppStoreBill);
            // Invoke finds the method by its name, and a single retry is scheduled for each
            // receipt.
            Invoke("InvokeReceipt", 10);
        }
        
    }

    private void InvokeReceipt()
    {
        // GetString falls back to an empty string when nothing is stored, and that skips the
        // resend.
        string receipt = PlayerPrefs.GetString("AppStoreTransactionReceipt", string.Empty);
        LogManager.Log("InvokeReceipt receipt" + receipt);
        if (!string.IsNullOrEmpty(receipt))
        {
            HttpRequest https = HttpRequest.Singleton();
            https.GET(GetiOSPayURL(receipt), PayAppStoreBill);
        }
    }

    protected virtual void DeviceToken(string url, string error, string reply, object userData)
    {
        LogManager.Log("DeviceToken error:" + error + ";reply:" + reply);
    }

    private void AdvertisingIdentifierBack(string url, string error, string reply, object userData)
    {
        LogManager.Log("AdvertisingIdentifierBack error:" + error + ";reply:" + reply);
    }

    private void WeChatLoginGame(string url, string error, string reply, object userData)
    {
        // A transport error and an empty reply both hide the transparent loading overlay, show a
        // tip and stop there.
        if (error != null)
        {
            LogManager.Log("LoginGame error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
            error, new string[] { Localization.Get("UITIP_OK") }));
        }
        else if (reply == string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
            Localization.Get("PPHelper_2"), new string[] { Localization.Get("UITIP_OK") }));
        }
        else
        {
            LogManager.Log("WeChatLoginGame reply received");
            XmlDocument document = new XmlDocument();
            // With no resolver, no external entities or DTDs are fetched while the portal reply is
            // parsed.
            document.XmlResolver = null;
            document.LoadXml(reply);
            string resul = string.Empty;
            // A reply without a belravel root makes the lookups that follow throw.
            XmlNode Root_BelravelNode = document.SelectSingleNode("belravel");
            XmlNode refNode = Root_BelravelNode.SelectSingleNode("state");
            XmlElement refElem = refNode as XmlElement;
            if (refElem != null)
            {
                resul = refElem.GetAttribute("value");
                // TryParse writes 0 into state when value is missing or is not a number.
                int.TryParse(resul, out GlobalCacheValueManager.state);
                GlobalCacheValueManager.gameCheck = refElem.GetAttribute("gamecheck");
                GlobalCacheValueManager.account = refElem.GetAttribute("userName");
                GlobalCacheValueManager.userName = refElem.GetAttribute("userName");
                GlobalCacheValueManager.userId = refElem.GetAttribute("userId");
                CalteViaUtil.SetRefreshToken(refElem.GetAttribute("refresh_token"));
                CalteViaUtil.SetAccessToken(refElem.GetAttribute("access_token"));
                CalteViaUtil.SetOpenId(refElem.GetAttribute("openid"));
                // An unauthorized result wipes the tokens that were just saved and stops, so no
                // server list is requested and the next login starts without them.
                if (GlobalCacheValueManager.state == (int)GlobalValue.ePlatformLoginResultState.EPlatformLoginResult_noAuthorize)
                {
                    CalteViaUtil.SetRefreshToken(string.Empty);
                    CalteViaUtil.SetAccessToken(string.Empty);
                    CalteViaUtil.SetOpenId(string.Empty);
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                        Localization.Get("TENCENT_31"), new string[] { Localization.Get("UITIP_OK") }));
                    return;
                }

                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOS_INIT, "2");
            }

            // This is reached even when there is no state element, because serverInfo alone
            // decides whether login continues.
            XmlNode ServerNode = Root_BelravelNode.SelectSingleNode("serverInfo");
            if (ServerNode == null)
            {
                Debug.LogError("No server information. state:" + GlobalCacheValueManager.state);
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                Localization.Get("UITIP_OUT_OF_SERVER"), new string[] { Localization.Get("UITIP_OK") }));
                return;
            }
            // Cast without a null check, so a serverInfo node that is not an element would throw
            // below.
            refElem = ServerNode as XmlElement;
            // The closed and played server lists are filled from preServer and userServers before
            // the server list is requested.
            DataUserServerInfo.Singleton().InitCloseServer(refElem.GetAttribute("preServer"));
            DataUserServerInfo.Singleton().InitPlayedServer(refElem.GetAttribute("userServers"));

            GlobalCacheValueManager.token = refElem.GetAttribute("token");
           
            // Only the exact string 1 turns the flag on; a missing attribute reads as empty and
            // gives false.
            GlobalCacheValueManager.whiteListFlag = refElem.GetAttribute("whiteListFlag") == "1" ? true : false;

            GlobalCacheValueManager.hash = IxvoNo_Base.GetDeviceHash();

            // Set directly, which bypasses the m_Platform setter that normally keeps this value in
            // step.
            GlobalCacheValueManager.isUsePortal = true;
            LogManager.Log("EVENT_WEB_REQUEST_CONNECT");
            // Continues to the shared server-list step with no argument.
            OnHandleGetServerList(null);
        }//end else if (reply == string.Empty)
    }

    private void PayAppStoreBill(string url, string error, string reply, object userData)
    {
        // The loading overlay is hidden first, on every path.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
        if (error != null ||
            reply == string.Empty)
        {
            LogManager.Log("PayAppStoreBill error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
            error, new string[] { Localization.Get("UITIP_OK") }));
        }
        else
        {
            LogManager.Log("PayAppStoreBill reply=" + reply);

            string state = string.Empty;
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(reply);
            XmlNode Root_BelravelNode = document.SelectSingleNode("belravel");
            XmlNode stateNode = Root_BelravelNode.SelectSingleNode("state");
            XmlElement stateElem = stateNode as XmlElement;
            if (stateElem != null)
            {
                state = stateElem.GetAttribute("value");
            }

            // Success is signalled only by a non-empty transactionID. Without one the stored
            // receipt stays, so the scheduled InvokeReceipt sends it again.
            stateNode = Root_BelravelNode.SelectSingleNode("transactionID");
            if (stateNode != null)
            {
                stateElem = stateNode as XmlElement;
                string transactionID = stateElem.GetAttribute("value");
				if (transactionID != null &&
                    transactionID.Length > 0)
                {
                    LogManager.Log("PayAppStoreBill productID=" + currProductID + "; billNo=" + transactionID);
                    // Clearing the stored receipt stops the delayed resend from auditing the same
                    // purchase a second time.
                    PlayerPrefs.SetString("AppStoreTransactionReceipt", string.Empty);
                    SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                    Localization.Get("Belravel_1"), new string[] { Localization.Get("UITIP_OK") }));
                }
            }
        }
    }
    /// <summary>
    /// Device tokens go to a fixed portal address rather than mURL. The verify order here is hash,
    /// key, time, unlike the auth, time, key order of the login URLs.
    /// </summary>
    protected string GetDeviceTokenURL(string deviceToken)
    {
        string key = "<device-token-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string Version = GlobalValueManager.GetClientVersion(true);
        string verify = TextEncode.Convert.MD5ByString(hash + key + time);

        string portalURL = @"http://sp.devices.example/spportal_car";
        return string.Format("{0}/deviceupdate?req=token&deviceToken={1}&gameName={2}&hash={3}&time={4}&version={5}&verify={6}",
                             portalURL, deviceToken, GlobalConst.gameName, hash, time, Version, verify);
    }
    protected string GetWeChatLoginURL(string code)
    {
        string auth = GetiOSLoginAuth();
        string str_key = "<verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + str_key);
        string Operator = "2";
        string platformID = GetPlatformID();

        // Adds openid and the access and refresh tokens, read back from CalteViaUtil, where
        // WeChatLoginGame stores them.
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&md5={9}&openid={10}&access_token={11}&refresh_token={12}",
                             mURL, auth, verify, GlobalConst.gameName, time, Operator, "0", hash, platformID, GlobalCacheValueManager.mCacheMD5, CalteViaUtil.GetOpenId(), CalteViaUtil.GetAccessToken(), CalteViaUtil.GetRefreshToken());
    }

    protected override string GetTouristLoginURL()
    {
        // Tourist auth leaves serverRealmID empty and uses the device identifier as userName. The
        // request is sent with loginLevel 1.
        string auth = IxvoNoThirdParty.EncodeToBase64(string.Format("serverRealmID=&userName={0}&hash={1}", SystemInfo.deviceUniqueIdentifier, IxvoNo_Base.GetDeviceHash()));
        string str_key = "<verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + str_key);
        string Operator = "2";
        string platformID = GetPlatformID();

        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&loginLevel={9}&md5={10}",
                             mURL, auth, verify, GlobalConst.gameName, time, Operator, string.Empty, hash, platformID, "1", GlobalCacheValueManager.mCacheMD5);
    }

    protected override string GetLoginURL()
    {
        string auth = GetiOSLoginAuth();
        string str_key = "<verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + str_key);
        string Operator = "2";
        string platformID = GetPlatformID();

        // uid and sessionid come from CalteViaUtil rather than from GlobalCacheValueManager.
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&uid={9}&sessionid={10}&md5={11}",
                             mURL, auth, verify, GlobalConst.gameName, time, Operator, "0", hash, platformID, CalteViaUtil.GetUID(), CalteViaUtil.GetSessionID(), GlobalCacheValueManager.mCacheMD5);
    }

    string GetiOSPayURL(string receipt)
    {
        string gameCheck = GlobalCacheValueManager.gameCheck;
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string key = "<receipt-key>";

        // gameCheck is the value WeChatLoginGame cached from the login reply. It goes into the
        // signature first, followed by the game name, hash, time and key.
        string verify = TextEncode.Convert.MD5ByString(gameCheck + GlobalConst.gameName + hash + time + key);
        // The current user info must be loaded, because the role ID is read from it.
        string roleID = DataUserManager.Singleton().GetUserInfo().ID.ToString();
        string platformID = GetPlatformID();

        return string.Format("{0}/receipt?req=audit&gameName={1}&userName={2}&verify={3}&receipt_data={4}&serverRealmID={5}&hash={6}&productID={7}&roleID={8}&time={9}&platform={10}",
                             mURL, GlobalConst.gameName, GlobalCacheValueManager.userName, verify, receipt, GlobalCacheValueManager.serverRealmID, hash, currProductID.ToString(), roleID, time, platformID);
    }

    private string GetIDFA_URL(string step)
    {
        return string.Empty;
    }

    string GetiOSServerAuth()
    {
        // The udid field is always sent empty.
        string str = string.Format("version={0}&mac={1}&udid={2}&uuid={3}",
                        GlobalValueManager.S_ClientVersion, GetMacAddress(), string.Empty, GetDeviceUUID());
        LogManager.Log("GetiOSServerAuth src=" + str);
        return IxvoNoThirdParty.EncodeToBase64(str);
    }

    string GetiOSLoginAuth()
    {
        // For realm 5, the plain text is serverRealmID=5&userName=<device id>&hash=<hash>, which
        // is then Base64-encoded.
        string str = string.Format("serverRealmID={0}&userName={1}&hash={2}", GlobalCacheValueManager.serverRealmID, UnityEngine.SystemInfo.deviceUniqueIdentifier,
                                   IxvoNo_Base.GetDeviceHash());
        LogManager.Log("GetiOSLoginAuth src=" + str);
        return IxvoNoThirdParty.EncodeToBase64(str);
    }

    string GetiOSKey()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent, so the length test
        // falls through to the built-in default.
        string key = PlayerPrefs.GetString("iOSTempKey");
        if (key != null && key.Length > 0)
        {
            return key;
        }

        LogManager.Log("GetiOSKey = " + key);
        return "<ios-temp-key>";
    }

    protected override string GetRequestLoginHint()
    {
        return "iOSError! GetRequestLoginHint";
    }

    public static string GetOSVersion()
    {
        string str = SystemInfo.operatingSystem;
        // Spaces and dots are removed, so iOS 16.4.1 becomes iOS1641.
        str = str.Replace(" ", string.Empty);
        str = str.Replace(".", string.Empty);
        return str;
    }

    public static string GetDeviceUUID()
    {
        return GlobalConst.UDID();
    }

    public static string GetDeviceType()
    {
        // Outside the iPhone player, and for models that match neither test, the result is MacOS.
        // An iPod model counts as iPhone.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string devName = SystemInfo.deviceModel;
            LogManager.Log("GetDeviceType = " + devName);
            if (devName.Contains("iPad"))
            {
                return "iPad";
            }
            else if (devName.Contains("iPhone") || devName.Contains("iPod"))
            {
                return "iPhone";
            }
        }

        return "MacOS";
     }

    public static string GetMacAddress()
    {
        string strMAC = string.Empty;
        NetworkInterface[] Num = NetworkInterface.GetAllNetworkInterfaces();
        // An interface described as en0 wins at once. Otherwise the first interface with a
        // non-empty address is used. If every address is empty, a fixed fallback value is
        // returned.
        for (int i = 0; i < Num.Length; i++)
        {
            if (Num[i].Description == "en0")
            {
                strMAC = Num[i].GetPhysicalAddress().ToString();
                break;
            }
            strMAC = Num[i].GetPhysicalAddress().ToString();
            if (strMAC != string.Empty)
                break;
        }
        if((strMAC == null) || (strMAC.Length<=0))
        {
            return "086266472DD0";
        }
        
        return strMAC;
    }

    public override void NeedToLoginUI(int vIndex, object vObj)
    {
        // Only forwards to the base behaviour.
        base.NeedToLoginUI(vIndex, vObj);
    }
}

/*
 * Drives a game client's conversation with a web portal: tourist or account login, fetching the
 * server list, account binding and fetching a bill number before payment, all as HTTP GETs whose
 * XML replies are parsed into GlobalCacheValueManager and DataUserServerInfo. Requests start from
 * events registered in OnEnable, and each reply arrives in a callback that updates shared state,
 * raises UI tips and often starts the next request. A successful login feeds straight into the
 * server-list request, which reads the token and white-list flag the login reply just stored.
 * Payment can be parked in mCachePayInfo while a binding login runs, then replayed or dropped by
 * OnBingingResult. Subclasses supply the per-platform URLs and the actual payment through the
 * empty virtual members.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TextEncode;
using System.Xml;

public class PlatformsPortalBase : Controller 
{
    // 平台来源标示
    [HideInInspector]
    public string mURL = "http://test-platform.example";
    /// <summary>
    /// Set in PayBill just before DoPay, so code that runs during or after the payment can tell
    /// which shop item was bought.
    /// </summary>
    public uint currProductID = 0;

    /// <summary>
    /// Handlers are registered on enable and removed on disable, so a disabled portal ignores
    /// login, pay and server-list events; overrides must call this base method or lose all of them.
    /// Both the change-user listen and the platform quit-login event go to OnHandleLogOut.
    /// </summary>
    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_BILL, new RegistFunction(OnHandleRequestPayInfoCallBack));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_SHOW_REQ_LOGIN, new RegistFunction(OnHandleShowReqLogin));
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, new RegistFunction(OnHandleLogOut));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_QUIT_LOGIN, new RegistFunction(OnHandleLogOut));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TOURSIT_LOGIN, new RegistFunction(OnHandleRequestTouristLogin));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BINDING_LOGIN, new RegistFunction(OnHandleRequestBindingLogin));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_SET_SCREEN_OFF_TIME, new RegistFunction(OnHandleSetScreenOffTime));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_INIT_VIDEOTAPE, new RegistFunction(OnHandleInitVideoTape));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_SHOW_VIDEOTAPE, new RegistFunction(OnHandleShowVideoTape));
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HIDE_VIDEOTAPE, new RegistFunction(OnHandleHideVideoTape));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_LIST, new RegistFunction(OnHandleGetServerList));
    }

    /// <summary>
    /// Mirrors OnEnable one to one; an event added there needs its matching removal here.
    /// </summary>
    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_BILL, new RegistFunction(OnHandleRequestPayInfoCallBack));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_SHOW_REQ_LOGIN, new RegistFunction(OnHandleShowReqLogin));
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, new RegistFunction(OnHandleLogOut));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_QUIT_LOGIN, new RegistFunction(OnHandleLogOut));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TOURSIT_LOGIN, new RegistFunction(OnHandleRequestTouristLogin));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BINDING_LOGIN, new RegistFunction(OnHandleRequestBindingLogin));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_SET_SCREEN_OFF_TIME, new RegistFunction(OnHandleSetScreenOffTime));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_INIT_VIDEOTAPE, new RegistFunction(OnHandleInitVideoTape));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_SHOW_VIDEOTAPE, new RegistFunction(OnHandleShowVideoTape));
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HIDE_VIDEOTAPE, new RegistFunction(OnHandleHideVideoTape));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_LIST, new RegistFunction(OnHandleGetServerList));
    }


    /// <summary>
    /// Builds the tourist login request: the device identifier and device hash form the auth text,
    /// and verify is the digest of that text, the timestamp and the secret concatenated in that
    /// order, so changing any part or the order changes verify. The operator field carries the
    /// fixed success marker, serverRealmID is left empty and loginLevel is always 1.
    /// </summary>
    protected virtual string GetTouristLoginURL()
    {
        //doafterlogin接口检查参数时需要该参数
        string auth = GetLoginToken();
        string userinfo=IxvoNoThirdParty.EncodeToBase64(string.Format("serverRealmID=&userName={0}&hash={1}",SystemInfo.deviceUniqueIdentifier,IxvoNo_Base.GetDeviceHash()));
        //doafterlogin接口检查参数时需要该参数
        string secret = "<TOURIST_LOGIN_SECRET>";
        //游客登陆可设置为deviceId
        string hash = IxvoNo_Base.GetDeviceHash();
        string timeStamp = IxvoNo_Base.GetTimeStamp();
        string src = userinfo + timeStamp + secret;
        string verify = TextEncode.Convert.MD5ByString(src);

        //成功标示 (value字 段，游客登陆暂定2为成功标示） 
        const string success = "2";

        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&loginLevel={9}",
            mURL, userinfo, verify, GlobalConst.gameName, timeStamp, success, string.Empty,hash, GetPlatformID(), 1);
    }

    /// <summary>
    /// Returns an empty string here; RequestLogin sends whatever this returns straight to
    /// HttpRequest, so a subclass using RequestLogin must override it.
    /// </summary>
    protected virtual string GetLoginURL()
    {
        return string.Empty;
    }

    /// <summary>
    /// Signs the server-list request with a digest of device hash, secret and timestamp, in an
    /// order different from the tourist and pay requests. whiteListFlag is sent as 1 or 0, so it
    /// must already have been set by LoginGame for a logged-in user.
    /// </summary>
    protected virtual string GetServerListURL()
    {
        LogManager.Log("请求服务器列表");
        string secret = "<SERVER_LIST_SECRET>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string timeStamp = IxvoNo_Base.GetTimeStamp();
        string src = hash + secret + timeStamp;
        string verify = TextEncode.Convert.MD5ByString(src);

        string auth = GetLoginAuth();

        string serverListURL = string.Format("{0}/pp/getServers?req=getServersIpPort&hash={1}&gameName={2}&verify={3}&time={4}&auth={5}&platform={6}&whiteListFlag={7}",
            mURL, hash, GlobalConst.gameName, verify, timeStamp, auth, GetPlatformID(), GlobalCacheValueManager.whiteListFlag ? 1 : 0 );
        return serverListURL;
    }

    /// <summary>
    /// Empty by default; OnHandleSelectServer passes its event argument here unchanged.
    /// </summary>
    protected virtual string GetServerSelectURL(object args)

    {
        return string.Empty;
    }

    protected virtual string GetBindingLoginURL()
    {
        return string.Empty;
    }

    protected virtual string GetLoginToken()
    {
        return string.Empty;
    }

    protected virtual string GetLoginUID()
    {
        return string.Empty;
    }

    /// <summary>
    /// Anything other than Android, iPhone or WP8, including the editor and desktop players,
    /// reports "Windows".
    /// </summary>
    protected virtual string GetOSName()
    {
        string os = "Windows";
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                os = "android";
                break;
            case RuntimePlatform.IPhonePlayer:
                os = "ios";
                break;
            case RuntimePlatform.WP8Player:
                os = "wp";
                break;
        }

        return os;
    }

    protected virtual string GetPlatformID()
    {
        return DataConfigAppMaster.Singleton().m_Info.GetPlatformID().ToString();
    }

    protected string GetHongKongPayUrl()
    {
        return DataConfigAppMaster.Singleton().m_Info.GetHongKongPayUrl();
    }

    protected virtual string GetAccountID()
    {
        return DataUserManager.Singleton().GetUserInfo().Account_id.ToString();
    }

    protected virtual string GetPlatformNotifyURI()
    {
        return DataConfigAppMaster.Singleton().m_Info.GetPlatformNotifyURI();
    }

    /// <summary>
    /// In AUTO (tourist) login mode a purchase first needs a binding login; the binding handler
    /// clears mCachePayInfo, so the product is cached only after that call, to be replayed by
    /// OnBingingResult on success. In any other mode the cache is cleared and the bill request goes
    /// out at once.
    /// </summary>
    protected virtual object OnHandleRequestPayInfoCallBack(object pSender)
    {
        LogManager.Log("OnHandlePPRequestPayInfoCallBack");

        //此处处理非登录取值IM
        if (GlobalValueManager.GetLoginType() == (int)GlobalValueManager.PortalBindingType.AUTO)
        {
            OnHandleRequestBindingLogin(null);
            mCachePayInfo = pSender;
        }
        else
        {
            mCachePayInfo = null;
            RequestPayInfo(pSender);
        }

        return null;
    }
    /// <summary>
    /// A purchase waiting on login is abandoned and announced before the general SDK-login failure
    /// event, so listeners see the pay cancellation first.
    /// </summary>
    protected virtual void OnLoginFailed()
    {
        if (mCachePayInfo != null)
        {
            mCachePayInfo = null;
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_FAIL_SDK_LOGIN);
    }

    /// <summary>
    /// "0" means binding succeeded: login type becomes MANUAL and a parked purchase is resumed,
    /// otherwise a NET_14 tip is shown; "-15" and every other code log out and show NET_13 or
    /// NET_12 respectively. For example "-3" takes the last branch and shows NET_12.
    /// </summary>
    protected virtual void OnBingingResult(string IsSuccess)
    {
        if (IsSuccess == "0")
        {
            GlobalValueManager.SetLoginType((int)GlobalValueManager.PortalBindingType.MANUAL);
            if (mCachePayInfo != null)
            {
                RequestPayInfo(mCachePayInfo);
                mCachePayInfo = null;
            }
            else
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , Localization.Get("NET_14")
                    , new string[] { Localization.Get("UITIP_SUBMIT") }
                    , null
                    , null
                    , null
                    , true, true));
            }
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BINDING_SUCCESS);
        }
        else if (IsSuccess == "-15")
        {
            // The logout handler receives the number 15 boxed as its sender.
            OnHandleLogOut(15);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , Localization.Get("NET_13")
                    , new string[] { Localization.Get("UITIP_SUBMIT") }
                    , null
                    , null
                    , null
                    , true, true));
        }
        else
        {
            OnHandleLogOut(15);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , Localization.Get("NET_12")
                    , new string[] { Localization.Get("UITIP_SUBMIT") }
                    , null
                    , null
                    , null
                    , true, true));
        }

        // Runs after the branch above so every non-zero code, including the empty string, also
        // drops a parked purchase and reports it as not finished.
        if (IsSuccess != "0")
        {
            if (mCachePayInfo != null)
            {
                mCachePayInfo = null;
                SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
            }
        }
    }

    protected virtual object OnHandleSetScreenOffTime(object pSender)
    {
        return null;
    }

    /// <summary>
    /// Marks the login as AUTO before the request, so a later pay request knows it must bind first;
    /// the reply is handled by LoginGame.
    /// </summary>
    protected virtual object OnHandleRequestTouristLogin(object pSender)
    {
        GlobalValueManager.SetLoginType((int)GlobalValueManager.PortalBindingType.AUTO);
        string url = GetTouristLoginURL();
        LogManager.Log("TouristLogin url=" + url);

        HttpRequest http = HttpRequest.Singleton();
        http.GET(url, LoginGame);

        return null;
    }

    /// <summary>
    /// Same flow as tourist login but marked MANUAL and using the subclass URL from GetLoginURL.
    /// </summary>
    protected virtual void RequestLogin(int vIndex = 0, object vObj = null)
    {
        GlobalValueManager.SetLoginType((int)GlobalValueManager.PortalBindingType.MANUAL);
        string url = GetLoginURL();
        LogManager.Log("LoginGame url=" + url);

        HttpRequest http = HttpRequest.Singleton();
        http.GET(url, LoginGame);
    }

    /// <summary>
    /// Only records 1 in mIsInBinding; 2 is recorded by the binding handler below.
    /// </summary>
    protected virtual object OnHandleLoginSDK(object pSender)
    {
        mIsInBinding = 1;
        return null;

    }
    /// <summary>
    /// Dropping mCachePayInfo here cancels any pending purchase; OnHandleRequestPayInfoCallBack
    /// re-caches it right after calling this.
    /// </summary>
    protected virtual object OnHandleRequestBindingLogin(object pSender)
    {
        mIsInBinding = 2;
        mCachePayInfo = null;//取消充值
        return null;
    
    }



    /// <summary>
    /// 发送绑定登录请求 第二层
    /// </summary>
    protected void RequestBindingPortal()
    {
        string url = GetBindingLoginURL();
        LogManager.Log("BingingLogin url=" + url);

        HttpRequest http = HttpRequest.Singleton();
        http.GET(url, BindingGame);
    }

    /// <summary>
    /// Transport errors and empty replies hide the transparent loading mask and show a tip, then
    /// stop; the raw error text is shown as-is, while an empty reply shows PPHelper_2.
    /// </summary>
    protected virtual void LoginGame(string url, string error, string reply, object userData)
    {
        if (error != null)
        {
            LogManager.Log("LoginGame error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , error
                    , new string[] { Localization.Get("UITIP_OK") }
                    , null
                    , null
                    , null
                    , true, true));
            return;
        }

        if (reply == string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , Localization.Get("PPHelper_2")
                    , new string[] { Localization.Get("UITIP_OK") }
                    , null
                    , null
                    , null
                    , true, true));
            return;
        }

        LogManager.Log("LoginGame reply=" + reply);
        // LoadXml throws on a reply that is not well-formed XML, and the code expects a root
        // belravel element, since its SelectSingleNode result is used without a null check.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(reply);

        string strValue = string.Empty;
        XmlNode node = null;

        XmlNode belravelNode = doc.SelectSingleNode("belravel");
        node = belravelNode.SelectSingleNode("state");
        XmlElement element = node as XmlElement;
        if (element != null)
        {
            strValue = element.GetAttribute("value");
            // TryParse writes 0 to state when the attribute is missing or not numeric, which the
            // no-server branch below treats as having no specific error.
            int.TryParse(strValue, out GlobalCacheValueManager.state);
            GlobalCacheValueManager.gameCheck = element.GetAttribute("gamecheck");
            // account and userName both take the userName attribute.
            GlobalCacheValueManager.account = element.GetAttribute("userName");
            GlobalCacheValueManager.userName = element.GetAttribute("userName");
            GlobalCacheValueManager.userId = element.GetAttribute("userId");
            Debug.Log("Receive Form Portal:" + GlobalCacheValueManager.gameCheck);
        }

        node = belravelNode.SelectSingleNode("serverInfo");
        // No serverInfo means the login did not yield a server; state picks a localized message,
        // e.g. state -3 looks up UITIP_LOGIN_PORTAL_ERROR_3.
        if (node == null)
        {
			Debug.LogError("No server information. state:" + GlobalCacheValueManager.state);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            string uiTipsLanStr = "UITIP_LOGIN_PORTAL_ERROR_" + Mathf.Abs(GlobalCacheValueManager.state);
            string content = null;
            if(GlobalCacheValueManager.state != 0)
                content =  Localization.Get(uiTipsLanStr);//防止游化平台修改配置表的状态值
            // If the lookup is empty or comes back equal to the key itself, no text exists for
            // that code and the generic UITIP_OUT_OF_SERVER tip is shown instead.
            if(GlobalCacheValueManager.state != 0 && !string.IsNullOrEmpty(content) && uiTipsLanStr != content)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , content
                    , new string[] { Localization.Get("UITIP_OK") }
                    , null
                    , null
                    , null,
                    true, true));
            }
            else
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , Localization.Get("UITIP_OUT_OF_SERVER")
                    , new string[] { Localization.Get("UITIP_OK") }
                    , null
                    , null
                    , null,
                    true, true));
            }
            return;
        }

        element = node as XmlElement;
        DataUserServerInfo.Singleton().InitCloseServer(element.GetAttribute("preServer"));
        DataUserServerInfo.Singleton().InitPlayedServer(element.GetAttribute("userServers"));


        // token and whiteListFlag must be stored before OnHandleGetServerList runs below, because
        // GetServerListURL reads the white-list flag; only the exact text "1" sets the flag.
        GlobalCacheValueManager.token = element.GetAttribute("token");
        GlobalCacheValueManager.whiteListFlag = element.GetAttribute("whiteListFlag") == "1";

        GlobalCacheValueManager.hash = IxvoNo_Base.GetDeviceHash();
        GlobalCacheValueManager.isUsePortal = true;
        LogManager.Log("EVENT_WEB_REQUEST_CONNECT");
        
		//此处可以不需要重连 直接获取服务器列表
		OnHandleGetServerList(null);
    }



    /// <summary>
    /// Shows the transparent loading mask; HandleServerList hides it as its first step, so every
    /// outcome of the request clears it.
    /// </summary>
    protected object OnHandleGetServerList(object pSender )
    {

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
        string url = GetServerListURL();
        LogManager.Log("GetServer url=" + url);

        HttpRequest http = HttpRequest.Singleton();
        http.GET(url, HandleServerList, null);
        return null;
    }



    /// <summary>
    /// Not registered in OnEnable; it uses the subclass URL from GetServerSelectURL and hands the
    /// reply to HandleServerSelect, which is empty here.
    /// </summary>
    protected object OnHandleSelectServer( object pSender )
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
        string url = GetServerSelectURL(pSender);
        LogManager.Log("GetServerSelect url=" + url);

        HttpRequest http = HttpRequest.Singleton();
        http.GET(url, HandleServerSelect, null);
        return null;
    }


    /// <summary>
    /// Error and empty-reply handling matches LoginGame; after parsing, any state value other than
    /// "0" is an error tip with the code appended, for example the tip text followed by ":-2". A
    /// reply with no state element is processed as a success.
    /// </summary>
    protected virtual void HandleServerList(string url, string error, string reply, object userData)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
        if (error != null)
        {
            LogManager.Log("LoginGame error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT")
                    , error
                    , new string[] { Localization.Get("UITIP_OK") }
                    , null
                    , null
                    , null,
                    true, true));

            return;
        }

        if (reply == string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                    Localization.Get("PPHelper_2"),
                                    new string[] { Localization.Get("UITIP_OK") },
                                    null,
                                    null,
                                    null,
                                    true, true));
            return;
        }

        LogManager.Log("GetServer reply=" + reply);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(reply);
        string strValue = string.Empty;
        XmlNode node = null;

        XmlNode belravelNode = doc.SelectSingleNode("belravel");
        node = belravelNode.SelectSingleNode("state");
        XmlElement element = node as XmlElement;
        if (element != null && element.GetAttribute("value") != "0")
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            string errorText = Localization.Get("UITIP_GET_SERVER_ERROR") + ":" + element.GetAttribute("value");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                    errorText,
                                    new string[] { Localization.Get("UITIP_OK") },
                                    null,
                                    null,
                                    null,
                                    true, true));
            return;
        }

        node = belravelNode.SelectSingleNode("servers");
        if (node != null)
        {
            // The recommended server is stored only when rec-server is present; its absence leaves
            // the earlier value untouched.
            XmlNode recNode = node.SelectSingleNode("rec-server");
            if (recNode != null)
            {
                element = recNode as XmlElement;
                DataUserServerInfo.Singleton().InitRecommendServer(element.GetAttribute("serverRealmID"));
            }

            XmlNode allNode = node.SelectSingleNode("all-servers");
            if (allNode != null)
            {
                List<DataServerNodeInfo> servers = new List<DataServerNodeInfo>();
                // Every child of all-servers must be an element, since the foreach casts each
                // child to XmlElement and any other node type would throw.
                foreach (XmlElement xml in allNode.ChildNodes)
                {
                    servers.Add(new DataServerNodeInfo(xml));
                }
                // The full list replaces the stored server info under index 0, and
                // EVENT_WEB_RECEIVE_SERVER_LIST fires only when all-servers was present.
                DataUserServerInfo.Singleton().InitServerInfo(0, servers);
                SendEvent(GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST);
            }
        }
    }


    protected virtual void HandleServerSelect(string url, string error, string reply, object userData)
    {
    }

    /// <summary>
    /// Every outcome ends in exactly one OnBingingResult call: transport errors, empty replies or a
    /// missing state element give "-1"; otherwise the state value is passed through.
    /// </summary>
    protected virtual void BindingGame(string url, string error, string reply, object userData)
    {
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("Binging error:" + error);
            OnBingingResult("-1");
            return;
        }

        LogManager.Log("Binging reply=" + reply);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(reply);
        string strValue = string.Empty;
        XmlNode node = null;

        XmlNode belravelNode = doc.SelectSingleNode("belravel");
        node = belravelNode.SelectSingleNode("state");
        XmlElement element = node as XmlElement;
        if (element != null)
        {
            strValue = element.GetAttribute("value");
            // User fields are overwritten only on success and only for attributes actually
            // present, so a partial reply keeps earlier values.
            if (strValue != null && strValue == "0")
            {
                if (element.HasAttribute("userName"))
                    GlobalCacheValueManager.account = element.GetAttribute("userName");
                if (element.HasAttribute("userName"))
                    GlobalCacheValueManager.userName = element.GetAttribute("userName");
                if (element.HasAttribute("userId"))
                    GlobalCacheValueManager.userId = element.GetAttribute("userId");
            }
            Debug.Log(element.HasAttribute("userName")+"|"+GlobalCacheValueManager.userName);
            // GetAttribute returns an empty string rather than null for a missing attribute, so
            // this branch runs whenever a state element exists, and a missing value reaches
            // OnBingingResult as "" and counts as failure.
            if (strValue != null)
            {
                OnBingingResult(strValue);
                return;
            }
        }

        OnBingingResult("-1");
    }

    /// <summary>
    /// The argument travels to PayBill as userData, so PayBill can recover the product id.
    /// </summary>
    protected virtual void RequestPayInfo(object arg)
    {
        string url = this.GetPayURL(arg);
        LogManager.Log("RequestPayInfo url=" + url);

        HttpRequest http = HttpRequest.Singleton();
        http.GET(url, PayBill, arg);
    }

    /// <summary>
    /// arg must be a boxed uint product id, or the cast throws. verify is the digest of gameCheck
    /// from the login reply, the pay auth, the timestamp and the secret, in that order, so a pay
    /// request before login signs with whatever gameCheck is cached.
    /// </summary>
    protected virtual string GetPayURL(object arg)
    {
        string gameCheck = GlobalCacheValueManager.gameCheck;
        string product_id = ((uint)arg).ToString();
        string auth = GetPayAuth(product_id);
        string timeStamp = IxvoNo_Base.GetTimeStamp();
        string secret = "<PAY_SECRET>";
        string src = gameCheck + auth + timeStamp + secret;
        string verify = TextEncode.Convert.MD5ByString(src);
        string uid = DataUserManager.Singleton().GetUserInfo().ID.ToString();
        string platform = GetPlatformID();
        Debug.Log("Pay Game Check:" + GlobalCacheValueManager.gameCheck);
        return string.Format("{0}/pp/billno?req=getBillno&gameName={1}&verify={2}&auth={3}&time={4}&roleID={5}&platform={6}&imei={7}&mac={8}",
            mURL, GlobalConst.gameName, verify, auth, timeStamp, uid, platform
            ,GlobalCacheValueManager.Phone_IMei,GlobalCacheValueManager.Phont_Mac);
    }

    /// <summary>
    /// Transport failures and empty replies show a tip with the error text and stop. In a parsed
    /// reply, a value equal to DataConfigGame.Car_Sale_Full_Flag shows CAR_SALE_7 and stops before
    /// any bill handling.
    /// </summary>
    protected virtual void PayBill(string url, string error, string reply, object userData)
    {
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("PayBill error:" + error);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                    error,
                                    new string[] { Localization.Get("UITIP_OK") },
                                    null,
                                    null,
                                    null,
                                    true, true));

            return;
        }

        LogManager.Log("PayBill reply=" + reply);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(reply);

        XmlNode belravelNode = doc.SelectSingleNode("belravel");
        XmlNode node = belravelNode.SelectSingleNode("state");
        XmlElement element = node as XmlElement;
        if (element != null)
        {
            string billno = element.GetAttribute("billno");
            string msg = element.GetAttribute("value");

            string uid_idx = element.GetAttribute("userUID"); //商城-苹果 充值特殊情况，需要uid_idx
            if (msg == DataConfigGame.Car_Sale_Full_Flag)
            {
                string hints = Localization.Get("CAR_SALE_7");
                TipManager.Instance.ShowTip(hints, null, null, null);
                return;
            }
            // An empty or missing billno ends the flow silently; otherwise the shop entry for the
            // product sets the price, truncated to int, and DoPay is called with a count of 1.
            if (billno != null && billno.Length > 0)
            {
                uint id = (uint)userData;
                ShopConfigInfo cfgInfo = DataConfigShop.Singleton().getShopConfigInfo(id);
                string uid = DataUserManager.Singleton().GetUserInfo().ID.ToString();
                int price = (int)cfgInfo.Buy_Resource_Value;
                currProductID = id;
                LogManager.Log("PayBill productID=" + id + "; billNo=" + billno + "; ShopName=" + cfgInfo.ShopName);
                DoPay(price, cfgInfo.ID, billno, cfgInfo.ShopName, uid, 1);
            }
        }
    }

    /// <summary>
    /// Empty here; the platform subclass performs the actual purchase with the bill number obtained
    /// from the portal.
    /// </summary>
    protected virtual void DoPay( int Price ,uint ProductID ,string BillNo, string ItemName, string UID, int Count )
    {

    }

    /// <summary>
    /// Used as the OK-button callback of the login-required tip; it broadcasts a total logout so
    /// the game returns to its login flow.
    /// </summary>
    public virtual void NeedToLoginUI(int vIndex, object vObj)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
    }
    


    /// <summary>
    /// Builds the pay auth text from realm, cached user name, device hash and product; for realm 5,
    /// user "abc" and product "1001" it is serverRealmID=5&amp;userName=abc&amp;hash=(device
    /// hash)&amp;productID=1001, then encoded with IxvoNoThirdParty.EncodeToBase64.
    /// </summary>
    public string GetPayAuth(string productID)
    {
        string serverRealmID = DataUserManager.Singleton().GetUserInfo().realm_idx.ToString();
        string userName = GlobalCacheValueManager.userName;
        string authSrc = string.Format("serverRealmID={0}&userName={1}&hash={2}&productID={3}", serverRealmID, userName, IxvoNo_Base.GetDeviceHash(), productID);
        LogManager.Log("GetPayAuth src="+authSrc);
        return IxvoNoThirdParty.EncodeToBase64(authSrc);
    }

    //对授权信息进行字段拆 拼接 加密处理
    public virtual string GetLoginAuth()
    {
        // Realm and user name are left empty, so this auth depends only on the device hash.
        string authSrc = string.Format("serverRealmID=&userName=&hash={0}", IxvoNo_Base.GetDeviceHash());
        LogManager.Log("GetLoginAuth src=" + authSrc);
        return IxvoNoThirdParty.EncodeToBase64(authSrc);
    }
    /// <summary>
    /// Concatenates the dictionary values in ascending key order, appends key, and hashes the
    /// result; for {b:"2", a:"1"} and key "k" it hashes "12k". Keys are sorted so the output does
    /// not depend on dictionary enumeration order.
    /// </summary>
    public virtual string GetLoginAuth(Dictionary<string,string> dic,string key)
    {
        string result = string.Empty;
        string[] keys = new string[dic.Keys.Count];
        dic.Keys.CopyTo(keys, 0);
        List<string> list = new List<string>(keys);
        list.Sort(new SortStringClass());

        for (int i = 0; i < list.Count; i++)
        {
            result += dic[list[i]];
        }
        result = TextEncode.Convert.MD5ByString(result + key);
        return result;
    }

    /// <summary>
    /// Sends the cached ip and port as a two-element string array, the port converted to text.
    /// </summary>
    protected virtual void Reconnect()
    {
        SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalCacheValueManager.ip, GlobalCacheValueManager.port.ToString() });
    }
    /// <summary>
    /// Set to 1 by OnHandleLoginSDK and to 2 by OnHandleRequestBindingLogin; it starts at 0.
    /// </summary>
    protected int mIsInBinding = 0;
    /// <summary>
    /// Holds the boxed product id of a purchase waiting for a binding login; null means nothing is
    /// pending. It is cleared on replay, login failure, binding failure and a new binding request.
    /// </summary>
    protected object mCachePayInfo = null;
    /// <summary>
    /// Shows the login-required hint with a single OK button that calls NeedToLoginUI.
    /// </summary>
    private object OnHandleShowReqLogin(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                GetRequestLoginHint(),
                                new string[] { Localization.Get("UITIP_OK") },
                                null,
                                new UITipShowInfo.TipButtonClickCallBack(NeedToLoginUI),
                                null,
                                true, true));

        return null;
    }

    /// <summary>
    /// Returns a fixed text rather than a Localization key; subclasses can override it to supply
    /// another hint.
    /// </summary>
    protected virtual string GetRequestLoginHint()
    {
        return "对不起，您还未登陆，请登陆后继续操作。";
    }

    /// <summary>
    /// Does nothing here, yet binding failures and the logout events all route through it, so the
    /// platform logout belongs in a subclass override.
    /// </summary>
    protected virtual object OnHandleLogOut(object pSender)
    {
        return null;
    }

    protected virtual object OnHandleInitVideoTape(object pSender)
    {
        return null;
    }

    protected virtual object OnHandleShowVideoTape(object pSender)
    {
        return null;
    }

    protected virtual object OnHandleHideVideoTape(object pSender)
    {
        return null;
    }

}

/// <summary>
/// Orders keys for GetLoginAuth; string.CompareTo compares with the current culture, and a null x
/// throws.
/// </summary>
public class SortStringClass : IComparer<string>
{
    #region IComparer<string> 成员

    public int Compare(string x, string y)
    {
        return x.CompareTo(y);
    }

    #endregion
}

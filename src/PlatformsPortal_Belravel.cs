/*
 * Connects the shared portal login, binding and payment flow to SDKBelravelManager. The base class
 * drives the flow through the hooks overridden here. The login and binding handlers start the SDK
 * login. The SDK result handler then requests binding or raises the login-start event, and that
 * event leads to RequestLogin, which uses the URL built here. Payments go straight to the SDK
 * together with the notify URI and the platform ID. Awake publishes the single instance, and
 * Singleton reads it.
 */
using UnityEngine;
using static GameEvent;
using System;
using zenvodor.protocol.login;

public class PlatformsPortal_Belravel : PlatformsPortalBase
{
    static PlatformsPortal_Belravel m_Instance;

    public PlatformsPortal_Belravel() { }
    /// <summary>
    /// Returns null until Awake has run on the scene component.
    /// </summary>
    public static PlatformsPortal_Belravel Singleton()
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

    private object OnHandlBelravelLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Belravel Server");
        RequestLogin(0, null);
        return null;
    }

    protected override string GetLoginURL()
    {
        string BelravelToken = GetLoginToken();
        string auth = GetLoginAuth();
        string str_key = "<verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        // The same timestamp goes into both verify and the time parameter, so both must come from
        // this one call. The signature is MD5 over auth, then time, then the key, in that order.
        string verify = TextEncode.Convert.MD5ByString(auth + time + str_key);
        string Operator = "2";
        string platformID = GetPlatformID();
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sessionid={9}&uid={10}&md5={11}",
                             mURL, auth, verify, GlobalConst.gameName, time, Operator, "0", hash, platformID, BelravelToken, GlobalCacheValueManager.UID_Belravel, GlobalCacheValueManager.mCacheMD5);
    }

    /// <summary>
    /// Differs from GetLoginURL in three ways: it sends an empty serverRealmID, loginLevel 2 and
    /// the guest account ID, and it leaves out md5.
    /// </summary>
    protected override string GetBindingLoginURL()
    {
        string BelravelToken = GetLoginToken();
        string auth = GetLoginAuth();
        string str_key = "<verify-key>";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + str_key);
        string Operator = "2";
        string platformID = GetPlatformID();
        string guestId = GetAccountID();
        return string.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sessionid={9}&uid={10}&loginLevel={11}&guestId={12}",
                             mURL, auth, verify, GlobalConst.gameName, time, Operator, string.Empty, hash, platformID, BelravelToken, GlobalCacheValueManager.UID_Belravel, "2", guestId);
    }

    protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.Token_keyBelravel;
    }

    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
    }

    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        SDKBelravelManager.Singleton().DoPay(UID, BillNo, ItemName, ProductID, Price, GetPlatformNotifyURI(), GetPlatformID());
    }

    object OnHandleBelravelReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    protected override object OnHandleLogOut(object pSender)
    {
        // Logs out of the SDK for account logins. It also logs out for any login type when the
        // sender is the boxed kLOGOUT state. The is int test keeps a sender of another type from
        // throwing when it is unboxed.
        if (GlobalValueManager.GetLoginType() == LoginType.LT_AccountLogin
            || (pSender != null && pSender is int && (int)pSender == (int)GlobalValue.LoginState.kLOGOUT))
        {
            SDKBelravelManager.Singleton().Logout();
        }
        return null;
    }

    object OnHandlePaySuccess(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
            Localization.Get("Belravel_1"), new string[] { Localization.Get("UITIP_OK") }));
        return null;
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        base.OnHandleRequestBindingLogin(pSender);

        SDKBelravelManager.Singleton().Login();
        return null;
    }

    protected override object OnHandleLoginSDK(object pSender)
    {
        base.OnHandleLoginSDK(pSender);

        SDKBelravelManager.Singleton().Login();
        return null;
    }

    object OnHandleBelravelLoginResult(object pSender)
    {
        // The sender must be a boxed bool, or the cast throws. On success, the pending mode
        // decides between the binding request and the plain login start, and any other mode does
        // nothing.
        if ((bool)pSender)
        {
            if (mIsInBinding == (int)GlobalValue.LoginState.kLOGIN_BINDING)
            {
                RequestBindingPortal();
            }

            else if (mIsInBinding == (int)GlobalValue.LoginState.kLOGIN_START)
            {
                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BELRAVEL_LOGIN_START);
            }
        }
        else
        {
            OnLoginFailed();
        }
        // Reset after every result, success or failure, so that a later SDK result is not taken as
        // a binding request.
        mIsInBinding = (int)GlobalValue.LoginState.kLOGIN_NORMAL;
        return null;
    }

    protected override object OnHandleRequestPayInfoCallBack(object pSender)
    {
        base.OnHandleRequestPayInfoCallBack(pSender);
        if (GlobalValueManager.GetLoginType() == LoginType.LT_TouristLogin)
        {
            // Invoke finds the method by its name, so renaming DelayCancelResetPayButton silently
            // stops the delayed reset.
            this.Invoke("DelayCancelResetPayButton", 3);//立即恢复按钮状态,会导致统一帐号支付,超额支付
        }
        return null;
    }

    void DelayCancelResetPayButton()
    {
        this.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
    }
    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // The sender must be a boxed uint, because a boxed int fails the first cast.
        SDKBelravelManager.Singleton().SetScreenOffTime((int)(uint)pSender);
        return null;
    }
    protected override object OnHandleInitVideoTape(object pSender)
    {
        SDKBelravelManager.Singleton().InitVideoTape();
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        SDKBelravelManager.Singleton().ShowVideoTapeFloat();
        return null;
    }

    protected override object OnHandleHideVideoTape(object pSender)
    {
        SDKBelravelManager.Singleton().HideVideoTapeFloat();
        return null;
    }
}

/*
 * Adapts the portal base to the PP SDK through PPHelper: it signs the login URL, allows payment
 * only after an SDK login, and handles the SDK login result. mIsInBinding decides what a
 * successful result does: it either continues a binding through RequestBindingPortal or starts the
 * game login event. In both cases the field is reset to NOTTO_LOGIN afterwards. Awake stores the
 * instance for the static Singleton accessor.
 */
using UnityEngine;
using System;

public class PlatformsPortal_PP : PlatformsPortalBase
{
    private static PlatformsPortal_PP m_Instance = null;

    public PlatformsPortal_PP()
    {
    }

    public static PlatformsPortal_PP Singleton()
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

    private object OnHandlePPLoginCallBack(object arg)
    {
        // arg must be a string or null; the cast throws for any other type before RequestLogin
        // runs.
        LogManager.Log(base.gameObject.GetHashCode() + ":OnHandlePPCallBack arg=" + (string)arg);
        RequestLogin(0, null);
        return null;
    }

    private object OnHandlePPReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    protected override object OnHandleLogOut(object arg)
    {
        PPHelper.Singleton().Quit();
        return null;
    }

    private object OnHandlePaySuccess(object arg)
    {
        // currProductID, set earlier in the payment flow, chooses the message: the six listed bean
        // products get PPHelper_3, and any other product gets PPHelper_4.
        switch (currProductID)
        {
            case (uint)PPDownloadProductID.PPDOWNLOAD_20_BEAN:
            case (uint)PPDownloadProductID.PPDOWNLOAD_120_BEAN:
            case (uint)PPDownloadProductID.PPDOWNLOAD_420_BEAN:
            case (uint)PPDownloadProductID.PPDOWNLOAD_420_BIND_BEAN:
            case (uint)PPDownloadProductID.PPDOWNLOAD_820_BEAN:
            case (uint)PPDownloadProductID.PPDOWNLOAD_2820_BIND_BEAN:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_3"), new string[] { Localization.Get("UITIP_OK") }));
                break;
            default:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_4"), new string[] { Localization.Get("UITIP_OK") }));
                break;
        }
        return null;
    }

    /// <summary>
    /// Signed the same way as the other portals, with verify as the MD5 of auth, timestamp and
    /// salt. The token goes in the sid parameter rather than userId.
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
        return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}&platform={8}&sid={9}&md5={10}", new object[]
        {
            this.mURL,
            auth,text2,GlobalConst.gameName,text,text3,"0",hash,text4,loginToken,(string)GlobalCacheValueManager.mCacheMD5
        });
    }

    protected override string GetLoginToken()
    {
        return GlobalCacheValueManager.PPToken_Key;
    }

    protected override void RequestPayInfo(object arg)
    {
        // A login state of 0 blocks payment and shows a tip whose callback is NeedToLoginUI. Any
        // other state continues to the base request.
        int loginState = PPHelper.Singleton().LoginState();
        if (loginState == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PPHelper_1"), new string[] { Localization.Get("UITIP_OK") }, null, NeedToLoginUI, null));
        }
        else
        {
            base.RequestPayInfo(arg);
        }
    }

    protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
    {
        // Only the values PPHelper.Pay takes are passed on: ProductID and the Count argument are
        // ignored, and 1 is always sent.
        PPHelper.Singleton().Pay(Price, BillNo, ItemName, UID, 1);

    }

    public override void NeedToLoginUI(int vIndex, object vObj)
    {
        base.NeedToLoginUI(vIndex, vObj);
    }
    protected override string GetRequestLoginHint()
    {
        return Localization.Get("PPHelper_1");
    }

    protected override object OnHandleRequestBindingLogin(object pSender)
    {
        base.OnHandleRequestBindingLogin(pSender);
        //登录SDK
        PPHelper.Singleton().Login();
        return null;
    }

    protected override object OnHandleLoginSDK(object pSender)
    {
        base.OnHandleLoginSDK(pSender);
        //登录SDK
        PPHelper.Singleton().Login();
        return null;
    }
    private object OnHandlePPLoginResult(object pSender)
    {
        // pSender must be a boxed bool. A false result skips both branches and only the reset
        // below runs.
        bool isLoginSuccess = (bool)pSender;
        if (isLoginSuccess)
        {
            if (mIsInBinding == (int)PPBINGDING.BINDING_LOGIN)
            {
                RequestBindingPortal();
            }
            //登录SDK成功之后，自动登录游戏
            else if (mIsInBinding == (int)PPBINGDING.COMMON_LOGIN)
            {
                //登录游戏
                SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_LOGIN_PP_START, null);
            }
        }
        // The reset runs after success and failure alike, so a repeated result cannot start a
        // second binding or game login.
        mIsInBinding = (int)PPBINGDING.NOTTO_LOGIN;
        return null;
    }
}

/*
 * Connects the game's portal login and binding flow to the Tencent login results. It builds the
 * signed login and binding URLs from the auth string, a timestamp, the MD5 verify value and the
 * openId and tokens held by TencentUserDataMgr. An SDK login request or a choice in the binding
 * dialog becomes a WEIXIN or QQ login event. The shared mIsInBinding flag decides what a
 * successful login result does next: 2 requests the binding portal, 1 starts the portal login.
 * Every result resets the flag to 0.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using static GameEvent;
public class PlatformsPortal_Tencent : TencentPlatorm_Extern
{
    /// <summary>
    /// Set in Awake, so Singleton() returns null until an instance has woken, and a later
    /// instance's Awake replaces it.
    /// </summary>
    private static PlatformsPortal_Tencent m_Instance = null;
    public PlatformsPortal_Tencent()
        : base()
    {
    }
    public static PlatformsPortal_Tencent Singleton()
    {
        return m_Instance;
    }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	/// <summary>
	/// These empty overrides do not call base, so the base class's enable and disable bodies never
	/// run for this portal.
	/// </summary>
	protected override void OnEnable()
    {
    
    }
	
	protected override void OnDisable()
    {
    }
    /// <summary>
    /// The argument is ignored; it always requests the portal login with 0 and null.
    /// </summary>
    private object OnHandlTencentLoginStart(object IsSuccess)
    {
        LogManager.Log("Start Login Tencent Server");
        this.RequestLogin(0, null);
        return null;
    }

    /// <summary>
    /// Removes CR and LF so the auth value put into the URL and into the MD5 verify has no line
    /// breaks, for example "ab\r\ncd" becomes "abcd".
    /// </summary>
    public override string GetLoginAuth()
    {
        string tempM = base.GetLoginAuth();
        tempM = tempM.Replace("\r", string.Empty);
        tempM = tempM.Replace("\n", string.Empty);
        return tempM;
    }

    protected override string GetPlatformID()
    {
        return IxvoNoDef.GetPlatform().ToString();
    }

    /// <summary>
    /// The verify value is the MD5 of auth, then time, then key, joined in that order; changing the
    /// order or the key changes every signature. Operator is sent as 0 and serverRealmID as "0".
    /// </summary>
    protected override string GetLoginURL()
    {
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string result = String.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}"
                                       + "&platform={8}&openid={9}&openkey={10}&refresh_token={11}&channel={12}&md5={13}",
                                       mURL, auth, verify, GlobalConst.gameName, time, 0, "0", hash, IxvoNoDef.GetPlatform(),
                                       TencentUserDataMgr.Singleton().m_TencentLoginResult.openId,
                                       TencentUserDataMgr.Singleton().m_TencentLoginResult.accessToken,
                                       TencentUserDataMgr.Singleton().m_TencentLoginResult.refreshToken,
									   TencentUserDataMgr.Singleton().m_Channel,
									   GlobalCacheValueManager.mCacheMD5);
        return result;
    }

    /// <summary>
    /// Signs the request the same way as GetLoginURL but targets user_binding. It leaves
    /// serverRealmID empty, fixes loginLevel at "2", and adds the current account ID as guestId.
    /// </summary>
    protected override string GetBindingLoginURL()
    {
        string auth = GetLoginAuth();
        string key = "YOUR_PORTAL_SIGN_KEY";
        string hash = IxvoNo_Base.GetDeviceHash();
        string time = IxvoNo_Base.GetTimeStamp();
        string verify = TextEncode.Convert.MD5ByString(auth + time + key);
        string sID = "2";
        string guestId = GetAccountID();
        string result = String.Format("{0}/pp/user_binding?req=doBinding&auth={1}&verify={2}&gameName={3}&time={4}&operator={5}&serverRealmID={6}&hash={7}"
                                       + "&platform={8}&openid={9}&openkey={10}&refresh_token={11}&channel={12}&loginLevel={13}&guestId={14}", 
                                       mURL, auth, verify, GlobalConst.gameName, time, 0, string.Empty, hash,
                                       IxvoNoDef.GetPlatform(),
                                       TencentUserDataMgr.Singleton().m_TencentLoginResult.openId,
                                       TencentUserDataMgr.Singleton().m_TencentLoginResult.accessToken,
                                       TencentUserDataMgr.Singleton().m_TencentLoginResult.refreshToken,
									   TencentUserDataMgr.Singleton().m_Channel,
                                       "2",
                                       guestId);
        return result;
    }
    
    /// <summary>
    /// Invoke looks the method up by name, so renaming DelayFinishPay would quietly stop the
    /// not-finished event that fires 5 seconds after every request.
    /// </summary>
    protected override void RequestPayInfo(object arg)
    {
        base.RequestPayInfo(arg);
        Invoke("DelayFinishPay", 5);
    }

    private void DelayFinishPay()
    {
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
    }

    private object OnHandleTencentReLogin(object arg)
    {
        Reconnect();
        return null;
    }

    /// <summary>
    /// Logout does nothing here and does not call base.
    /// </summary>
    protected override object OnHandleLogOut(object pSender)
    {
        return null;
    }

    /// <summary>
    /// Unlike the base handler, this only shows a two-button tip; OnUITipButtonSelectBinding turns
    /// the chosen index into a login request.
    /// </summary>
    protected override object OnHandleRequestBindingLogin(object pSender)
    {
		//Send account binding request
		SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), 
			Localization.Get("TENCENT_19"), 
			new string[] {Localization.Get("TENCENT_21"), Localization.Get("TENCENT_20")},
			null, OnUITipButtonSelectBinding, null, true, true));
		return null;
	}
	
	/// <summary>
	/// pSender must be a boxed int or null; 1 requests WEIXIN login, 2 requests QQ login, and null
	/// or any other value sends no event.
	/// </summary>
	protected override object OnHandleLoginSDK(object pSender)
	{
		base.OnHandleLoginSDK(pSender);
		if(pSender != null && (int)pSender == 1)
			SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_WEIXIN_LOGIN);
		else if(pSender != null && (int)pSender == 2)
			SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_QQ_LOGIN);
		return null;
	}
    protected override object OnHandleSetScreenOffTime(object pSender)
    {
        // pSender must be a boxed uint; values above int.MaxValue wrap in the unchecked cast, for
        // example 4294967295 becomes -1.
        TencentPlatform_Android.Singleton().SetScreenOffTime((int)((uint)pSender));
        return null;
    }

	/// <summary>
	/// Index 0 is the first button, which leads to WEIXIN, and index 1 leads to QQ. Setting
	/// mIsInBinding to 2 first makes the later login result call RequestBindingPortal. Any other
	/// index leaves the flag unchanged.
	/// </summary>
	private void OnUITipButtonSelectBinding(int index, object vObj)
	{
		LogManager.Log("点击了按钮"+index);
		if (index == 0)
		{
			mIsInBinding = 2;
			SendEvent (GameEvent.EventTencent.Event_Tencent_REQ_WEIXIN_LOGIN);
		}
		else if (index == 1)
		{
			mIsInBinding = 2;
			SendEvent (GameEvent.EventTencent.Event_Tencent_REQ_QQ_LOGIN);
		}
	}
	
	/// <summary>
	/// With mIsInBinding 0, a success does nothing. Any flag other than SUCCESS calls OnLoginFailed
	/// whatever the binding mode was.
	/// </summary>
	private object OnHandleTencentLoginResult(object pSender)
	{
		TencentLoginResult result = pSender as TencentLoginResult;
		switch(result.m_Flag)
		{
		case TencentFlag.SUCCESS:
			{
				if(mIsInBinding == 2)
				{
					RequestBindingPortal();
				}
				else if(mIsInBinding == 1)
				{
					SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TENCENT_LOGIN_START);
				}
			}
			break;
			
		default:
			{
				OnLoginFailed();
			}
			break;
		}
		
		// Clearing the mode after every result means each login result consumes at most one
		// pending binding or login request.
		mIsInBinding = 0;
		return null;
	}

    protected override object OnHandleInitVideoTape(object pSender)
    {
        // The recorder is initialised with this GameObject's name.
        U3DVideoRecord.InitRecNowComponent(gameObject.name);
        return null;
    }
    protected override object OnHandleShowVideoTape(object pSender)
    {
        U3DVideoRecord.ShowRecNowToolbar();
        return null;
    }
    protected override object OnHandleHideVideoTape(object pSender)
    {
        U3DVideoRecord.HideRecNowToolbar();
        return null;
    }
}

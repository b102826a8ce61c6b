/*
 * Shows the iOS login screen. It arranges the temp, account and app-login buttons from the stored
 * login type and whether IOSIsInstalledWeChat() reports the app installed. Button handlers set
 * GlobalCacheValueManager.iOSLoginType, and Login then raises the matching platform event and
 * stores the corresponding LoginType through CalteViaUtil. A ShowUI argument of 1 starts an
 * automatic login only for stored type 2; any other argument raises the total logout event.
 */
using System;
using UnityEngine;
using zenvodor.protocol.login;

public class UILoginiOS : UILoginBase
{
    public GameObject m_AccountLogin;
    public GameObject m_TempLogin;
    public GameObject m_WechatLogin;

    /// <summary>
    /// Code passed to the app-login event in Login's case 2; OnHandleLoginSuccess sets it from its
    /// argument.
    /// </summary>
    private String wechatCode;


    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        
    }

    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1f);
        base.ShowUI(pSender);

        // Moves buttons to x = -300 or 300 so the remaining two sit side by side. For stored type
        // 0 or any unlisted value, only the app button is hidden, and only when the app is
        // missing.
        switch (CalteViaUtil.GetLoginType())
        {
            case 0:
                if (!IOSWeChatUtil.IOSIsInstalledWeChat())
                {
                    m_AccountLogin.transform.localPosition = new Vector3(-300f, 0f, 0f);
                    m_TempLogin.transform.localPosition = new Vector3(300f, 0f, 0f);

                    m_WechatLogin.SetActive(false);
                }
                break;
            // Type 1 hides the temp button, and the app button is either placed left of the
            // account button or hidden.
            case 1:
                m_TempLogin.SetActive(false);
                if (IOSWeChatUtil.IOSIsInstalledWeChat())
                {
                    m_AccountLogin.transform.localPosition = new Vector3(300f, 0f, 0f);
                    m_WechatLogin.transform.localPosition = new Vector3(-300f, 0f, 0f);
                }
                else
                {
                    m_WechatLogin.SetActive(false);
                }
                break;
            // Type 2 hides the temp button and places the app and account buttons without checking
            // whether the app is installed.
            case 2:
                m_TempLogin.SetActive(false);
                m_AccountLogin.transform.localPosition = new Vector3(300f, 0f, 0f);
                m_WechatLogin.transform.localPosition = new Vector3(-300f, 0f, 0f);
                break;
            default:
                if (!IOSWeChatUtil.IOSIsInstalledWeChat())
                {
                    m_AccountLogin.transform.localPosition = new Vector3(-300f, 0f, 0f);
                    m_TempLogin.transform.localPosition = new Vector3(300f, 0f, 0f);

                    m_WechatLogin.SetActive(false);
                }
                break;
        }

        mIsAutoLogin = false;
        // An automatic login only runs for stored type 2. For other types the flag is still set,
        // but no login starts.
        if (pSender != null && (int)pSender == 1)
        {
            mIsAutoLogin = true;

            if (CalteViaUtil.GetLoginType() == 2)
            {
                GlobalCacheValueManager.iOSLoginType = 2;
                Login();
            }
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    #region Logic


    /// <summary>
    /// Stores the argument's string form as the code and logs in with the current iOSLoginType.
    /// </summary>
    private object OnHandleLoginSuccess(object pSender)
    {
        this.wechatCode = pSender.ToString();
        this.Login();
        return null;
    }

    #endregion
    public void iOSTempLogin()
    {
        GlobalCacheValueManager.iOSLoginType = 0;
        Login();
    }

    public void iOSAccountLogin()
    {
        GlobalCacheValueManager.iOSLoginType = 1;
        // Opens UILoginAccount at page 0 instead of logging in directly.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo(UIDef.UILoginAccount, 0));
    }

    public void iOSWechatLogin()
    {
        // Without the app installed, shows a localized tip with one OK button and leaves
        // iOSLoginType unchanged.
        if (!IOSWeChatUtil.IOSIsInstalledWeChat())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TENCENT_32"), new string[] { Localization.Get("UITIP_OK") }, null, null, null));
        }
        else
        {
            GlobalCacheValueManager.iOSLoginType = 2;
            IOSWeChatUtil.IOSWeChatLogin();
        }
    }

    public override void Login()
    {
        if (!GetIsCanLogin())
        {
            return;
        }
        base.Login();

        // For each type, the event is raised before the type is stored. The default branch sends
        // the account request but stores no type.
        switch (GlobalCacheValueManager.iOSLoginType)
        {
            case 0:
                SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TOURSIT_LOGIN);
                CalteViaUtil.SetLoginType((int)LoginType.temp);
                break;
            case 1:
                SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_IOS_LOGIN);
                CalteViaUtil.SetLoginType((int)LoginType.account);
                break;
            case 2:
                SendEvent(GameEvent.SysEvent.EVENT_SYS_IOS_WECHAT_LOGIN, wechatCode);
                CalteViaUtil.SetLoginType((int)LoginType.wechat);
                break;
            default:
                SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_IOS_LOGIN);
                break;
        }
    }
}

using System;
using UnityEngine;

/// <summary>
/// Partner account sign-in the Hong Kong login screen opens (UILoginGoogleHK.AccountLogin, which
/// sets MycardUtil.AndroidHongKongLoginType to 1). The account and password go to the partner's
/// sign-in (PlatformsPortal_Mycard, EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN), which keeps the
/// token it hands back in MycardUtil and answers EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN_OVER, or
/// shows its own refusal. Then the account is kept, this screen closes and the login screen signs
/// in at the portal with the token (EVENT_SYS_PLATFORM_HONGKONG_UILOGIN), or, opened from the
/// settings' bind button, the portal binds the guest to the account.
/// </summary>
public class UIAccountHongKong : UIBase
{
    public UIInput m_Input_Account;
    public UIInput m_Input_Password;

    void OnEnable()
    {
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN_OVER, OnHandleLoginOverCallBack);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN_OVER, OnHandleLoginOverCallBack);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        m_Input_Account.value = MycardUtil.GetAccount();
        m_Input_Password.value = string.Empty;
    }

    public void OnButtonClicked_Login()
    {
        LogManager.Log("Account = " + m_Input_Account.value);
        String[] UserArr = new String[2];
        UserArr[0] = m_Input_Account.value.Trim();
        UserArr[1] = m_Input_Password.value;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN, UserArr);
    }

    public void OnButtonClicked_Close()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
    }

    private object OnHandleLoginOverCallBack(object arg)
    {
        MycardUtil.SetAccount(m_Input_Account.value.Trim());
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN);
        return null;
    }
}

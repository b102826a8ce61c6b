/*
 * Handles the account login page. It prefills account and password from CalteViaUtil and validates
 * both at six or more characters. It stores them and raises the SDK login event, and it routes the
 * other buttons to pages 1 to 4 through the shared page-change event. A login-over event moves the
 * view to page 5.
 */
using System;
using UnityEngine;

public class UILoginAccount_Login : Controller
{

    public UILabel m_Label_WarnAccount;
    public UILabel m_Label_WarnPassword;
    public UIInput m_Input_Account;
    public UIInput m_Input_Password;

    #region EnableEvent

    private void OnEnable()
    {
        InitData();
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_LOGIN_OVER, OnHandleLoginOverCallBack);
    }


    #endregion

    #region DisableEvent

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_LOGIN_OVER, OnHandleLoginOverCallBack);
    }

    #endregion

    public void OnButtonClicked_Login()
    {
        LogManager.Log("Account = " + m_Input_Account.value);
        // Both fields need at least 6 characters, and each short field shows its own warning.
        m_Label_WarnAccount.gameObject.SetActive(m_Input_Account.value.Length < 6);
        m_Label_WarnPassword.gameObject.SetActive(m_Input_Password.value.Length < 6);
        if (m_Input_Account.value.Length >= 6 && m_Input_Password.value.Length >= 6)
        {
            // The credentials are stored before the login is sent, so InitData prefills them the
            // next time, even if this login fails.
            CalteViaUtil.SetAccount(m_Input_Account.value);
            CalteViaUtil.SetPSW(m_Input_Password.value);
            String[] UserArr = new String[2];
            UserArr[0] = m_Input_Account.value;
            UserArr[1] = m_Input_Password.value;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_LOGIN_SDK, UserArr);
        }
    }

    public void OnButtonClicked_Register()
    {
        ChangeToPage(1);
    }
    public void OnButtonClicked_RegisterPhone()
    {
        ChangeToPage(2);
    }

    public void OnButtonClicked_SetPassword()
    {
        ChangeToPage(3);
    }


    public void OnButtonClicked_Forget()
    {
        ChangeToPage(4);
    }

    /// <summary>
    /// Hides the whole UILoginAccount view without changing pages.
    /// </summary>
    public void OnButtonClicked_Chosed()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, UIDef.UILoginAccount);
    }

    #region Logic

    private void InitData()
    {
        // The inputs are filled from the stored values instead of cleared, unlike the other
        // account pages.
        m_Input_Account.value = CalteViaUtil.GetAccount();
        m_Input_Password.value = CalteViaUtil.GetPSW();
        m_Label_WarnAccount.gameObject.SetActive(false);
        m_Label_WarnPassword.gameObject.SetActive(false);
    }
    /// <summary>
    /// 切换到界面
    /// </summary>
    /// <param name="idx">界面的ID</param>
    private void ChangeToPage(int idx)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_IOSACCOUNT_LOGIN_PAGE, idx);
        InitData();
    }

    #endregion

    #region EventCallBack
    /// <summary>
    /// Any login-over result switches to page 5; arg is not inspected.
    /// </summary>
    private object OnHandleLoginOverCallBack(object arg)
    {
        ChangeToPage(5);
        return null;
    }

    #endregion


}

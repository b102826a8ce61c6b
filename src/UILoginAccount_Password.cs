/*
 * Handles a change-password form. It checks the account, old password and both new-password
 * entries for at least six characters and requires the two new entries to match. It then raises
 * the SETPWD event with account, old and new password. When the set-password-over event arrives,
 * the account and new password are stored through CalteViaUtil and the view returns to page 0,
 * which also clears the form.
 */
using System;
using UnityEngine;
public class UILoginAccount_Password : Controller
{
    public UILabel m_Label_Account;
    public UILabel m_Label_OldPassword;
    public UILabel m_Label_NewPassword1;
    public UILabel m_Label_NewPassword2;
    public UIInput m_Input_Account;
    public UIInput m_Input_OldPassword;
    public UIInput m_Input_NewPassword1;
    public UIInput m_Input_NewPassword2;
    public UILabel m_Label_WarnAccount;
    public UILabel m_Label_WarnOldPWD;
    public UILabel m_Label_WarnNewPWD1;
    public UILabel m_Label_WarnNewPWD2;
    public UILabel m_Label_WarnPWDError;

    private void OnEnable()
    {
        InitData();
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_SETPWD_OVER, OnHandleSetPasswordOverCallBack);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_SETPWD_OVER, OnHandleSetPasswordOverCallBack);
    }

    /// <summary>
    /// Every warning is refreshed on each click. For example, new entries "abcdef" and "abcdeg"
    /// pass the length checks but show the mismatch warning and block sending.
    /// </summary>
    public void OnButtonClicked_Send()
    {
        m_Label_WarnAccount.gameObject.SetActive(m_Input_Account.text.Length < 6);
        m_Label_WarnOldPWD.gameObject.SetActive(m_Input_OldPassword.text.Length < 6);
        m_Label_WarnNewPWD1.gameObject.SetActive(m_Input_NewPassword1.text.Length < 6);
        m_Label_WarnNewPWD2.gameObject.SetActive(m_Input_NewPassword2.text.Length < 6);
        m_Label_WarnPWDError.gameObject.SetActive(m_Input_NewPassword1.text != m_Input_NewPassword2.text);
        if (m_Input_Account.text.Length >= 6
            && m_Input_OldPassword.text.Length >= 6 && m_Input_NewPassword1.text.Length >= 6
            && m_Input_NewPassword2.text.Length >= 6 && m_Input_NewPassword1.text == m_Input_NewPassword2.text)
        {
            // The order is account, old password, then new password. The second new entry is only
            // used for the match check.
            string[] strArr = new String[3];
            strArr[0] = m_Input_Account.value;
            strArr[1] = m_Input_OldPassword.value;
            strArr[2] = m_Input_NewPassword1.value;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_SETPWD, strArr);
        }
    }


    public void OnButtonClicked_Back()
    {
        ChangeToPage(0);
    }
    #region Logic

    /// <summary>
    /// Restores the gray localized placeholders and empties all four inputs.
    /// </summary>
    private void InitData()
    {
        m_Label_WarnAccount.gameObject.SetActive(false);
        m_Label_Account.text = Localization.Get("UILoginAccountAccount");
        m_Label_Account.color = Color.gray;
        m_Label_OldPassword.text = Localization.Get("UILoginAccountOldPassword");
        m_Label_OldPassword.color = Color.gray;
        m_Label_NewPassword1.text = Localization.Get("UILoginAccountPassword");
        m_Label_NewPassword1.color = Color.gray;
        m_Label_NewPassword2.text = Localization.Get("UILoginAccountNewPassword");
        m_Label_NewPassword2.color = Color.gray;
        m_Input_Account.text = string.Empty;
        m_Input_OldPassword.text = string.Empty;
        m_Input_NewPassword1.text = string.Empty;
        m_Input_NewPassword2.text = string.Empty;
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
    /// arg is ignored, so any completion stores the credentials. The inputs must be read before
    /// ChangeToPage clears them.
    /// </summary>
    private object OnHandleSetPasswordOverCallBack(object arg)
    {
        // The stored account and new password are the values that the login page's InitData reads
        // back.
        CalteViaUtil.SetAccount(m_Input_Account.value);
        CalteViaUtil.SetPSW(m_Input_NewPassword1.value);
        ChangeToPage(0);
        return null;
    }

    #endregion
}

/*
 * Drives a password-reset form. A valid number starts a 30-second countdown and raises the
 * SELECTUNAME event. Number, code and new password are then checked and sent as an update event. A
 * validation callback either unlocks the send button or cancels the countdown. A successful
 * find-password callback stores the number and new password through CalteViaUtil and returns to
 * page 0, which clears the form. The time field and the repeating UpdateTime invocation are shared
 * by ResetCountDown, UpdateTime and InitRetryButton.
 */
using System;
using UnityEngine;
public class UILoginAccount_Forget : Controller
{
    public UIInput m_Input_PhoneNo;
    public UIInput m_Input_VerifyCode;
    public UIInput m_Input_Password;
    //UILabel
    public UILabel m_Label_PhoneNo;
    public UILabel m_Label_VerifyCode;
    public UILabel m_Label_Password;
    public UILabel m_Label_Time;
    public UILabel m_Label_WarnPhone;
    public UILabel m_Label_WarnVerify;
    public UILabel m_Label_WarnPassword;
    public UILabel m_Label_Send;
    //UIButton
    public UIButton m_Button_Send;
    public UIButton m_ButtonRetry;

    /// <summary>
    /// Seconds left in the resend countdown; only ResetCountDown sets it and only UpdateTime lowers
    /// it.
    /// </summary>
    private int time;

    #region EnableEvent

    private void OnEnable()
    {
        // The form is reset before the callbacks are registered, so each showing starts empty with
        // the send button disabled.
        InitData();
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_VALIDATION_ERROR, OnHandleValidationErrorCallBack);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_FIND_OVER, OnHandleFindPasswordCallBack);
    }



    #endregion

    #region DisableEvent

    private void OnDisable()
    {
        // Cancels a running countdown so it cannot keep changing the retry button and label while
        // the page is hidden.
        InitRetryButton();
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_VALIDATION_ERROR, OnHandleValidationErrorCallBack);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_FIND_OVER, OnHandleFindPasswordCallBack);
    }


    #endregion

    public void OnButtonClicked_Send()
    {

        // Exact lengths of 11 and 6 are required for number and code, and at least 6 characters
        // for the password. For example, a 5-character password shows only its warning and blocks
        // sending.
        m_Label_WarnPhone.gameObject.SetActive(m_Label_PhoneNo.text.Length != 11);
        m_Label_WarnVerify.gameObject.SetActive(m_Label_VerifyCode.text.Length != 6);
        m_Label_WarnPassword.gameObject.SetActive(m_Label_Password.text.Length < 6);
        if (m_Label_PhoneNo.text.Length == 11 && m_Label_VerifyCode.text.Length == 6 && m_Label_Password.text.Length >= 6)
        {
            // The send button stays disabled until a validation callback with "1" re-enables it.
            m_Button_Send.SetEnable(false);

            // The order is phone number, password, then code, which differs from the order of the
            // fields above.
            String[] strArr = new String[3];
            strArr[0] = m_Input_PhoneNo.value;
            strArr[1] = m_Input_Password.value;
            strArr[2] = m_Input_VerifyCode.value;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_UPDATEPASSWORD, strArr);
        }
    }

    public void OnButtonClicked_GetVerityCode()
    {
        m_Label_WarnPhone.gameObject.SetActive(m_Label_PhoneNo.text.Length != 11);
        if (m_Label_PhoneNo.text.Length == 11)
        {
            // The countdown is started before the event is raised, so the retry button is locked
            // even if the request fails. A failure result then unlocks it through InitRetryButton.
            ResetCountDown();
            String phoneNo = m_Input_PhoneNo.value;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_SELECTUNAME,phoneNo);
        }
    }

    public void OnButtonClicked_Back()
    {
        ChangeToPage(0);
    }


    #region Logic

    private void InitData()
    {
        // Unlike the bind form, this reset also re-enables the retry button. A countdown still
        // running keeps ticking until its own end or a cancel.
        m_ButtonRetry.SetEnable(true);
        m_Button_Send.SetEnable(false);
        m_Label_WarnPhone.gameObject.SetActive(false);
        m_Label_WarnVerify.gameObject.SetActive(false);
        m_Label_WarnPassword.gameObject.SetActive(false);
        m_Input_PhoneNo.text = string.Empty;
        m_Input_VerifyCode.text = string.Empty;
        m_Input_Password.text = string.Empty;
        m_Label_Time.text = Localization.Get("UILoginAccountGetCode");
        m_Label_PhoneNo.text = Localization.Get("UILoginAccountPhone");
        m_Label_PhoneNo.color = UnityEngine.Color.gray;
        m_Label_VerifyCode.text = Localization.Get("UILoginAccountCode");
        m_Label_VerifyCode.color = UnityEngine.Color.gray;
        m_Label_Password.text = Localization.Get("UILoginAccountPassword");
        m_Label_Password.color = UnityEngine.Color.gray;
        m_Label_Send.color = Color.gray;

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
    private object OnHandleValidationErrorCallBack(object arg)
    {
        // "1" unlocks sending, and any other value cancels the countdown so a new code can be
        // requested.
        if (arg.ToString() == "1")
        {
            m_Button_Send.SetEnable(true);
            m_Label_Send.color = Color.white;
        }
        else
        {
            InitRetryButton();
        }
        return null;
    }
    private object OnHandleFindPasswordCallBack(object arg)
    {
        // Non-"1" results leave the form as it is. On success the inputs are read before
        // ChangeToPage clears them, so the stored values are the ones just entered.
        if (arg.ToString() == "1")
        {
            CalteViaUtil.SetAccount (m_Input_PhoneNo.value);
            CalteViaUtil.SetPSW (m_Input_Password.value);
            ChangeToPage(0);
        }
        return null;
    }

    #endregion

    private void InitRetryButton()
    {
        CancelInvoke("UpdateTime");
        m_ButtonRetry.SetEnable(true);
        m_Label_Time.text = Localization.Get("UILoginAccountGetCode");
    }


    /// <summary>
    /// Runs once a second. From 30 the label shows 29 down to 0, and the next call stops the timer
    /// and restores the retry button.
    /// </summary>
    private void UpdateTime()
    {
        if (time > 0)
        {
            --time;
            m_Label_Time.text = string.Format(Localization.Get("CalteVia_3"), time);
        }
        else
        {
            CancelInvoke("UpdateTime");
            m_ButtonRetry.SetEnable(true);
            m_Label_Time.text = Localization.Get("UILoginAccountGetCode");
        }
    }

    private void ResetCountDown()
    {
        time = 30;
        m_ButtonRetry.SetEnable(false);
        InvokeRepeating("UpdateTime", 0f, 1f);
    }


}

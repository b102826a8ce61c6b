/*
 * Drives a form that binds a phone number to an account. Requesting a code starts a 30-second
 * countdown that locks the retry button, and a valid number plus code is then submitted as a
 * platform event. Results come back through two callbacks registered while enabled. A validation
 * result either unlocks the bind button or resets the retry button, and the bind-over event hides
 * UILoginAccount and raises the iOS login event. The time field and the repeating UpdateTime
 * invocation are shared by ResetCountDown, UpdateTime and InitRetryButton.
 */
using System;
using UnityEngine;
public class UILoginAccount_Bind : Controller
{
    public UIInput m_Input_PhoneNo;
    public UIInput m_Input_VerifyCode;
    //UILabel
    public UILabel m_Label_PhoneNo;
    public UILabel m_Label_VerifyCode;
    public UILabel m_Label_Bind;
    public UILabel m_Label_Time;
    public UILabel m_Label_WarnPhone;
    public UILabel m_Label_WarnCode;
    //UIButton
    public UIButton m_ButtonBind;
    public UIButton m_ButtonRetry;

    /// <summary>
    /// Seconds left in the resend countdown; only ResetCountDown sets it and only UpdateTime lowers
    /// it.
    /// </summary>
    private int time;


    #region EnableEvent

    private void OnEnable()
    {
        // The form is reset before the callbacks are registered, so every showing starts with
        // empty inputs and a disabled bind button.
        InitData();
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_VALIDATION_ERROR, OnHandleValidationErrorCallBack);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_BIND_OVER, OnHandleBindOverCallBack);
    }



    #endregion

    #region DisableEvent

    private void OnDisable()
    {
        // Stops any running countdown and restores the retry button, so the next showing does not
        // open with it locked.
        InitRetryButton();
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_VALIDATION_ERROR, OnHandleValidationErrorCallBack);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_BIND_OVER, OnHandleBindOverCallBack);
    }


    #endregion

    /// <summary>
    /// Checks the label texts, requiring exactly 11 characters for the number and 6 for the code.
    /// Each failing field shows its own warning, and any correct field hides its warning.
    /// </summary>
    public void OnButtonClicked_Bind()
    {
        m_Label_WarnPhone.gameObject.SetActive(m_Label_PhoneNo.text.Length != 11);
        m_Label_WarnCode.gameObject.SetActive(m_Label_VerifyCode.text.Length != 6);
        if (m_Label_PhoneNo.text.Length == 11 && m_Label_VerifyCode.text.Length == 6)
        {
            // The bind button stays disabled until a validation callback with "1" re-enables it,
            // which blocks double submission.
            m_Label_Bind.color = Color.gray;
            m_ButtonBind.SetEnable(false);

            // The array carries the phone number at index 0 and the code at index 1.
            String[] BindArr = new String[2];
            BindArr[0] = m_Input_PhoneNo.value;
            BindArr[1] = m_Input_VerifyCode.value;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_MOBILEBIND, BindArr);
        }
    }

    public void OnButtonClicked_Send()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, UIDef.UILoginAccount);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOS_UILOGIN, "0");
    }

    /// <summary>
    /// A code request is only sent for an 11-character number, and the countdown starts before the
    /// event is raised.
    /// </summary>
    public void OnButtonClicked_Retry()
    {
        m_Label_WarnPhone.gameObject.SetActive(m_Label_PhoneNo.text.Length != 11);
        if (m_Label_PhoneNo.text.Length == 11)
        {
            ResetCountDown();
            String phoneNo = m_Input_PhoneNo.value;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_CALTEVIA_BUILDCODE,phoneNo);
        }
    }


    public void OnButtonClicked_Back()
    {
        ChangeToPage(0);
    }


    #region Logic


    /// <summary>
    /// Shows the localized placeholder texts in gray and clears both inputs. The bind button is
    /// disabled here, but the retry button and the countdown are left as they are.
    /// </summary>
    private void InitData()
    {
        m_ButtonBind.SetEnable(false);
        m_Label_WarnPhone.gameObject.SetActive(false);
        m_Label_Bind.color = Color.gray;
        m_Label_Time.text = Localization.Get("UILoginAccountGetCode");
        m_Label_VerifyCode.text = Localization.Get("UILoginAccountCode");
        m_Label_VerifyCode.color = Color.gray;
        m_Input_VerifyCode.text = string.Empty;
        m_Label_PhoneNo.text = Localization.Get("UILoginAccountPhone");
        m_Label_PhoneNo.color = Color.gray;
        m_Input_PhoneNo.text = string.Empty;
    }

    /// <summary>
    /// 切换到界面
    /// </summary>
    /// <param name="idx">界面的ID</param>
    private void ChangeToPage(int idx)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_IOSACCOUNT_LOGIN_PAGE, idx);
        // The form is cleared after the page change, so returning to this page shows empty fields.
        InitData();
    }

    #endregion

    #region EventCallBack
    private object OnHandleValidationErrorCallBack(object arg)
    {
        // Any value other than "1" is handled as a failure, which cancels the countdown so a new
        // code can be requested at once.
        if (arg.ToString() != "1")
        {
            InitRetryButton();
        }
        else
        {
            m_ButtonBind.SetEnable(true);
            m_Label_Bind.color = Color.white;
        }
        return null;
    }

    private object OnHandleBindOverCallBack(object arg)
    {
        // Hides UILoginAccount first and then raises the iOS login event with "0", the same pair
        // that OnButtonClicked_Send raises.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, UIDef.UILoginAccount);
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOS_UILOGIN, "0");
        return null;
    }


    #endregion

    /// <summary>
    /// Runs once a second under InvokeRepeating. When time starts at 30, the first call shows 29
    /// immediately and the thirtieth shows 0. The call after that, 30 seconds after the start,
    /// takes the else branch and stops the timer.
    /// </summary>
    void UpdateTime()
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

    void InitRetryButton()
    {
        CancelInvoke("UpdateTime");
        m_ButtonRetry.SetEnable(true);
        m_Label_Time.text = Localization.Get("UILoginAccountGetCode");
    }

    /// <summary>
    /// InvokeRepeating with a zero delay runs UpdateTime at once and then every second.
    /// </summary>
    void ResetCountDown()
    {
        time = 30;
        m_ButtonRetry.SetEnable(false);
        InvokeRepeating("UpdateTime", 0f, 1f);
    }


}

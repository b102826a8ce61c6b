using UnityEngine;

/// <summary>
/// Argument of EVENT_UI_SHOW_UITIP: a dialog with a title, a message and one button per entry of
/// m_HintArray. Clicking button i calls m_CallBack(i, m_UserInfo). A button label may start with
/// a UITipButtonType and a UITipButtonFontColor prefix; the tip screen reads and strips them.
/// </summary>
public class UITipShowInfo
{
    public delegate void TipButtonClickCallBack(int index, object userInfo);

    public string m_Title = string.Empty;
    public string m_Message = string.Empty;
    /// <summary>
    /// Button labels, left to right.
    /// </summary>
    public string[] m_HintArray;
    /// <summary>
    /// Script whose OnUITipButtonClicked(int index) a button click calls (ShopDataManager's stamina
    /// purchase); most callers give null.
    /// </summary>
    public object m_Delegate;
    public TipButtonClickCallBack m_CallBack;
    public object m_UserInfo;
    public UIWidget.Pivot m_Pivot = UIWidget.Pivot.Center;
    /// <summary>
    /// Non-zero tags let EVENT_UI_HIDE_UITIP_BY_TAG close this tip (e.g. 360 login, 361 version
    /// hint, 362 world match).
    /// </summary>
    public int m_Tag = 0;
    /// <summary>
    /// Panel depth; 100 puts the tip above every screen.
    /// </summary>
    public int m_Depth = 0;
    /// <summary>
    /// Message font size; 0 keeps the prefab's size.
    /// </summary>
    public int m_FontSize = 0;
    /// <summary>
    /// The tip closes itself when a button is clicked.
    /// </summary>
    public bool m_IsHideOnClick = true;
    /// <summary>
    /// A button click plays the button sound.
    /// </summary>
    public bool m_IsPlaySound = true;

    public UITipShowInfo()
    {
    }

    public UITipShowInfo(string vTitle, string vMessage, string[] vHintArray)
        : this(vTitle, vMessage, vHintArray, null, null, null, true, true)
    {
    }

    public UITipShowInfo(string vTitle, string vMessage, string[] vHintArray, TipButtonClickCallBack vCallBack)
        : this(vTitle, vMessage, vHintArray, null, vCallBack, null, true, true)
    {
    }

    public UITipShowInfo(string vTitle, string vMessage, string[] vHintArray, object vDelegate, TipButtonClickCallBack vCallBack)
        : this(vTitle, vMessage, vHintArray, vDelegate, vCallBack, null, true, true)
    {
    }

    public UITipShowInfo(string vTitle, string vMessage, string[] vHintArray, object vDelegate, TipButtonClickCallBack vCallBack, object vUserInfo)
        : this(vTitle, vMessage, vHintArray, vDelegate, vCallBack, vUserInfo, true, true)
    {
    }

    /// <summary>
    /// boostCloseBtnTween: a button click closes the tip (m_IsHideOnClick); clickTween: a button
    /// click plays its feedback sound (m_IsPlaySound).
    /// </summary>
    public UITipShowInfo(string vTitle, string vMessage, string[] vHintArray, object vDelegate, TipButtonClickCallBack vCallBack, object vUserInfo, bool boostCloseBtnTween, bool clickTween = true)
    {
        m_Title = vTitle;
        m_Message = vMessage;
        m_HintArray = vHintArray;
        m_Delegate = vDelegate;
        m_CallBack = vCallBack;
        m_UserInfo = vUserInfo;
        m_IsHideOnClick = boostCloseBtnTween;
        m_IsPlaySound = clickTween;
    }
}

/// <summary>
/// First prefix of a tip button label: whether the button does something beyond closing the tip.
/// </summary>
public class UITipButtonType
{
    public const string S_NoAction = "{N}";
    public const string S_WithAction = "{A}";
}

/// <summary>
/// Second prefix of a tip button label: an NGUI colour code for the label.
/// </summary>
public class UITipButtonFontColor
{
    public const string S_NoAction = "[ffffff]";
    public const string S_WithAction = "[ffd200]";
}

/// <summary>
/// Argument of EVENT_UI_SHOW_UITIPTEXT: a line of text that disappears after m_ShowTime seconds.
/// </summary>
public class UITipTextShowInfo
{
    public string m_Text;
    public float m_ShowTime = 2f;

    public UITipTextShowInfo(string vText)
    {
        m_Text = vText;
    }

    public UITipTextShowInfo(string vText, float vShowTime)
    {
        m_Text = vText;
        m_ShowTime = vShowTime;
    }
}

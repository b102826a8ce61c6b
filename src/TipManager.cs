/*
 * Builds tip dialogs and short text tips and dispatches them as UI events. ShowTip reads the
 * static vTitle and vPivot once and then resets them, so a caller must set them just before the
 * call.
 */
using UnityEngine;

public class TipManager : DataUserBase
{
    public TipManager()
    {
        m_instance = this;
    }

    private static TipManager m_instance;

    public static string vTitle = string.Empty;
    public static UIWidget.Pivot vPivot = UIWidget.Pivot.Center;

    public static TipManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public void ShowTip(string tip, UITipShowInfo.TipButtonClickCallBack callback = null, string[] btnName = null,object vUserInfo = null)
    {
        UITipShowInfo info = new UITipShowInfo();

        // An empty vTitle falls back to the localized hint title, which is also the value reset
        // writes back.
        info.m_Title = vTitle != string.Empty ? vTitle : Localization.Get(GlobalLanguage.UITIP_HINT,true);
        info.m_Message = tip;
        // With no button names, the dialog gets a single button labelled with the COMMON_KNOW
        // text.
        info.m_HintArray = btnName != null ? btnName : new string[] { Localization.Get(GlobalLanguage.COMMON_KNOW,true) };
        info.m_Delegate = null;
        info.m_CallBack = callback;
        info.m_UserInfo = vUserInfo;
        info.m_Pivot = vPivot;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, info);
        reset();
    }

    /// <summary>
    /// Shows text for second seconds, which is 2 by default, with no title or buttons.
    /// </summary>
    public void ShowTipTxt(string tip,uint second = 2)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(tip,second));
    }
    /// <summary>
    /// Restores the title to the localized hint text rather than empty, and the pivot to centre.
    /// </summary>
    private void reset()
    {
        vTitle = Localization.Get(GlobalLanguage.UITIP_HINT,true);
        vPivot = UIWidget.Pivot.Center;
    }
}

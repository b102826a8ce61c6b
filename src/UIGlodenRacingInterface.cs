/*
 * Handles the server's reply to an instant settlement of the gold and material race items. While
 * the screen is enabled it listens for the calc-result message. OnHandleResult turns the result
 * type into a localized tip: on failure it clears isOverNow on both items, and on success it
 * refreshes them. It then shows the tip.
 */
using UnityEngine;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;

public class UIGlodenRacingInterface : UIBase
{
    public UIGlodenRacingItemGold m_itemGold;
    public UIGlodenRacingItemMaterial m_itemMater;

    void OnEnable()
    {
        // Registration is paired with UnRegistEvent in OnDisable, so a hidden screen ignores
        // settlement replies.
        InitButtonMessage(transform);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT, OnHandleResult);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT, OnHandleResult);
    }

    object OnHandleResult(object pSender)
    {
        // This is a direct cast, so it throws InvalidCastException if the payload is any other
        // type.
        RepCalcInsResultAtOnceResult reback = (RepCalcInsResultAtOnceResult)pSender;

        string tipString = string.Empty;
        // Any failure lets the gold and material items be settled again. On success both are
        // refreshed. A result not listed here shows no tip.
        switch (reback.result_type)
        {
            case CalcResultAtOnce.eCALC_AT_ONCE_ERROR:
                tipString = Localization.Get("UIGlodenRace_1");
                m_itemGold.isOverNow = false;
                m_itemMater.isOverNow = false;
                break;
            case CalcResultAtOnce.CALC_EXCUTOR_NULL:
                tipString = Localization.Get("UIGlodenRace_2");
                m_itemGold.isOverNow = false;
                m_itemMater.isOverNow = false;
                break;
            case CalcResultAtOnce.CALC_INS_NULL:
                tipString = Localization.Get("UIGlodenRace_3");
                m_itemGold.isOverNow = false;
                m_itemMater.isOverNow = false;
                break;
            case CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS:
                tipString = Localization.Get("UIGlodenRace_4");
                m_itemGold.refresh();
                m_itemMater.refresh();
                break;
        }
        if (tipString != string.Empty)
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), tipString, new string[] { Localization.Get("COMMON_KNOW")}));
        return null;
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回");
        // The screen is hidden by this fixed name string, not by base.name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGlodenRacingInterface");
    }
}

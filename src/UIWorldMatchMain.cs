using UnityEngine;

/// <summary>
/// The world league's own screen (also the prefab UIWorldMatch the league's race and result go
/// back to): the player's grade, score and the day's joins against the VIP limit; the race button
/// goes to matching (UIWorldLeagueRacingStartInterface), the others to the weekly ranks
/// (UIWorldMatchTop) and the grade awards (UIWorldMatchAward).
/// </summary>
public class UIWorldMatchMain : UIBase
{
    public UILabel m_GradeLabel;
    public UILabel m_ScoreLabel;
    public UILabel m_TimesLabel;

    void OnEnable()
    {
        RegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.unit.UnitModType.UMT_world_integral, OnHandleCharInfoChange);
        ShowInfo();
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.unit.UnitModType.UMT_world_integral, OnHandleCharInfoChange);
    }

    private object OnHandleCharInfoChange(object pSender)
    {
        ShowInfo();
        return null;
    }

    void ShowInfo()
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        WorldMatchCfg cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(userInfo.world_grade_show);
        m_GradeLabel.text = cfg != null ? cfg.Name : userInfo.world_grade_show.ToString();
        m_ScoreLabel.text = cfg != null ? userInfo.world_integral + "/" + cfg.EndScore : userInfo.world_integral.ToString();
        VipConfigInfo vipInfo = DataConfigVip.Singleton().GetConfigInfo(userInfo.VipLevel);
        m_TimesLabel.text = userInfo.world_comp_join_times + "/" + (vipInfo != null ? vipInfo.WorldMatchTimes : 0);
    }

    public void OnClickRace()
    {
        if (!WorldMatchDataManager.Singleton().CanEnterWorldMatch())
        {
            return;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldLeagueRacingStartInterface");
    }

    public void OnClickTop()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchTop");
    }

    public void OnClickAward()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchAward");
    }

    /// <summary>
    /// The league's runes (UIRune): its cells open by league rank, and its unlock hint leads back here.
    /// </summary>
    public void OnClickRune()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, GlobalConst.UIRune);
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
}

using UnityEngine;
using zenvodor.app.activity;

/// <summary>
/// Entrance of the world league, opened from the main interface and the race selection once
/// WorldMatchDataManager.CanOpenWorldMatch has passed: shows whether the league's activity is open
/// and enters the league's own screen (UIWorldMatchMain) when it is.
/// </summary>
public class UIWorldMatchEnter : UIBase
{
    public UILabel m_StateLabel;

    void OnEnable()
    {
        ShowState();
    }

    void ShowState()
    {
        bool isOpen = DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE);
        m_StateLabel.text = isOpen ? Localization.Get("WORLD_MATCH_32") : Localization.Get("WORLD_MATCH_26");
    }

    /// <summary>
    /// Enters the league when its activity is open; the join count is checked by the league's race
    /// button.
    /// </summary>
    public void OnClickEnter()
    {
        if (!WorldMatchDataManager.Singleton().CanEnterWorldMatch(false))
        {
            return;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchMain");
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
}

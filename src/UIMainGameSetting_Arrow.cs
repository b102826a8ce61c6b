/*
 * Standalone arrow toggle. Start shows the stored arrow flag, and each click flips a local copy,
 * swaps which of the two sprites is enabled and broadcasts the new value through the enable-arrow
 * event.
 */
using UnityEngine;
using Protocol = zenvodor.protocol;

public class UIMainGameSetting_Arrow : Controller
{
    public UISprite mEnable;
    public UISprite mDisable;

    private bool IsSelect;

    // Use this for initialization
    void Start()
    {
        IsSelect = GlobalValueManager.GetIsEnableArrow();
        SetIsSelect(IsSelect);
    }

    public void SetIsSelect(bool IsSelect)
    {
        if (IsSelect)
        {
            mEnable.enabled = true;
            mDisable.enabled = false;
        }
        else
        {
            mEnable.enabled = false;
            mDisable.enabled = true;
        }
    }

    private void ClickIcon()
    {
        IsSelect = !IsSelect;
        SetIsSelect(IsSelect);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_ARROW, IsSelect);
    }
}

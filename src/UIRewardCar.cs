using UnityEngine;

/// <summary>
/// The reward-car event's page, opened by the main interface's button that DataSet's
/// Campaign/BmwRace shows; its close button hides it and tells the listeners of
/// EventRewardCar.CLOSE_REWARDCAR.
/// </summary>
public class UIRewardCar : UIBase
{
    public void OnClickClose()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
        SendEvent(GameEvent.EventRewardCar.CLOSE_REWARDCAR);
    }
}

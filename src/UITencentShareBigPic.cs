using UnityEngine;

/// <summary>
/// The big-picture share screen, opened when the car detail's screenshot is taken
/// (Event_Tencent_SHARE_SCREEN_SHOT_FINISH): the picture goes to a friend or to the zone through
/// the Tencent SDK events.
/// </summary>
public class UITencentShareBigPic : UIBase
{
    public void OnClickShareFriend()
    {
        SendEvent(GameEvent.EventTencent.Event_Tencent_SHARE_BIG_PIC_TO_FRIEND);
        OnClickClose();
    }

    public void OnClickShareZone()
    {
        SendEvent(GameEvent.EventTencent.Event_Tencent_SHARE_BIG_PIC_TO_ZONE);
        OnClickClose();
    }

    public void OnClickClose()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UITencentShareBigPic");
    }
}

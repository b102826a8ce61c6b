using UnityEngine;

/// <summary>
/// The invite screen (UIMainInterface's invite button): inviting friends or posting to the zone
/// hands the Tencent SDK the share texts of the AppMaster table, as UIDebug's "iqf"/"iqz" do.
/// </summary>
public class UITencentInvite : UIBase
{
    public void OnClickInviteFriend()
    {
        SendEvent(GameEvent.EventTencent.Event_Tencent_INVITE_TO_FRIEND, GetShareTexts());
    }

    public void OnClickInviteZone()
    {
        SendEvent(GameEvent.EventTencent.Event_Tencent_INVITE_TO_ZONE, GetShareTexts());
    }

    public void OnClickClose()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UITencentInvite");
    }

    private string[] GetShareTexts()
    {
        DataConfigAppMasterInfo vInfo = DataConfigAppMaster.Singleton().m_Info;
        return new string[] { vInfo.Tecncent_Share_title, vInfo.Tecncent_Share_desc, vInfo.Tecncent_Share_shareUrl, vInfo.Tecncent_Share_imgUrl };
    }
}

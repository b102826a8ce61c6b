using zenvodor.app.unit;

/// <summary>
/// Team event the team detail screen watches through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER +
/// value: joining a team changes the player's group field, so JOIN_GROUP keeps the UnitModType
/// number DataUserInfo raises that field with.
/// </summary>
public enum eCarServerTeamChatMsgType
{
    JOIN_GROUP = (int)UnitModType.UMT_group_idx,
}

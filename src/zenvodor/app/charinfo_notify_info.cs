using zenvodor.app.unit;

namespace zenvodor.app
{
    /// <summary>
    /// Character fields a screen watches through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field.
    /// DataUserInfo raises that event with the field's UnitModType number, so each name keeps it.
    /// </summary>
    public enum charinfo_notify_info
    {
        kFIELD_IDX_LEAGUE_TICKET_FLAG = (int)UnitModType.UMT_league_ticket_flag,
    }
}

using zenvodor.app.unit;

namespace zenvodor.protocol
{
    /// <summary>
    /// Character fields watched through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field, by the
    /// UnitModType number DataUserInfo raises the event with.
    /// </summary>
    public enum user_char_field_t
    {
        kGrade = (int)UnitModType.UMT_world_grade,      //世界赛当前段位
    }
}

using zenvodor.app.unit;

namespace zenvodor.app.player
{
    /// <summary>
    /// The signed-in player as the team screens name its fields.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Character fields watched through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field, by
        /// the UnitModType number DataUserInfo raises the event with: the team the player is in
        /// (0 for none) and what the player has given to it.
        /// </summary>
        public enum CharInfoType
        {
            kClubName = (int)UnitModType.UMT_group_idx,
            kClubDevo = (int)UnitModType.UMT_group_consume_funds_count,
        }
    }
}

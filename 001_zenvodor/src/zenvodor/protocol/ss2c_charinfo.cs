using zenvodor.app.unit;

namespace zenvodor.protocol
{
    public partial class ss2c
    {
        /// <summary>
        /// Character fields the top bar watches through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER
        /// + field, by the UnitModType number DataUserInfo raises the event with. ENERGYNEXT is the
        /// stamina recovery count, whose change restarts the recovery countdown.
        /// </summary>
        public enum CharInfoField
        {
            FIELD_DIAMOND = (int)UnitModType.UMT_gold,
            FIELD_COIN = (int)UnitModType.UMT_copper,
            FIELD_ENERGY = (int)UnitModType.UMT_physical,
            FIELD_ENERGYNEXT = (int)UnitModType.UMT_physical_auto_recover_count,
            FIELD_VIP = (int)UnitModType.UMT_vip_level,
        }

        /// <summary>
        /// Character fields the car port watches, by the same UnitModType numbers.
        /// </summary>
        public enum CharInfoType
        {
            CHARINfO_CUR_CUP = (int)UnitModType.UMT_cup,
        }
    }
}

using zenvodor.app.unit;

namespace zenvodor.protocol
{
    public partial class ss2c
    {
        /// <summary>
        /// Character fields the top bar watches through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER
        /// + field, by the UnitModType number DataUserInfo raises the event with. ENERGYNEXT is the
        /// stamina recovery count, whose change restarts the recovery countdown. uint constants, as
        /// the top bar adds them to the event id uncast.
        /// </summary>
        public static class CharInfoField
        {
            public const uint FIELD_DIAMOND = (uint)UnitModType.UMT_gold;
            public const uint FIELD_COIN = (uint)UnitModType.UMT_copper;
            public const uint FIELD_ENERGY = (uint)UnitModType.UMT_physical;
            public const uint FIELD_ENERGYNEXT = (uint)UnitModType.UMT_physical_auto_recover_count;
            public const uint FIELD_VIP = (uint)UnitModType.UMT_vip_level;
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

/*
 * Groups shared uint constants for map, city and character ids, name and description limits, and
 * cooldown and revive times; MIN_CITY_ID, MAP_FLAGS and MIN_CHAR_ID share one value.
 */
using zenvodor.app;

namespace zenvodor.app.unit
{
    public class TDCONST
    {
        public const uint MIN_CITY_ID = 1000000;
        public const uint MAP_FLAGS = 1000000;
        public const uint MIN_CHAR_ID = 1000000;
        public const uint POS_FLAGS = 1000;

        public const uint MAX_MAP_NAME = 32;
        public const uint MAX_MAP_DESCRIBE = 1024;
        public const uint MAX_CITY_NAME = 32;

        public const uint MAIN_CITY_MAP_ID = 1;
        public const uint MAX_SPECIAL_CD_TIME = 36000;

        public const uint Max_Hp_Revive_Time = 43200;
    }
}

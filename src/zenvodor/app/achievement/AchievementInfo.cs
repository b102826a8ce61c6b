/*
 * Field-only records that describe achievements: an achievement record holds an id, a type, a
 * progress byte, two count bytes and three-slot arrays of LimitInfo and PraiseInfo, each of which
 * pairs a type byte with a uint value.
 */
namespace zenvodor.app.achievement
{
    public class LimitInfo
    {
        byte limit_type;
        uint limit_value;
    }

    public class PraiseInfo
    {
        byte praise_type;
        uint praise_value;
    }

    public class ValueInfo
    {
        byte limit_T_count;
        uint[] value = new uint[3];

        private ValueInfo()
        {
        }
    }

    public class AchievementInfoDB
    {
        uint id;
        AchievementType type_idx;
        byte progress;
        byte ach_limit_count_max;
        byte ach_praise_count_max;
        LimitInfo[] limit_info = new LimitInfo[3];
        PraiseInfo[] praise_info = new PraiseInfo[3];
    }
}

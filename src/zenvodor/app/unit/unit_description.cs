/*
 * Holds two helpers. BinLookAchievementData reads one uint per achievement_stage slot from a
 * ByteArray. UnitModTypeHelper maps a UnitModType to its display suffix and returns an empty
 * string for any type other than gold and copper.
 */
using Net;

namespace zenvodor.app.unit
{
    public class BinLookAchievementData
    {
        public uint[] achievement_stage = new uint[1];

        public void FromBin(ByteArray bin)
        {
            for (int i = 0; i < achievement_stage.Length; i++)
            {
                bin.Get_(out achievement_stage[i]);
            }
        }
    }

    public class UnitModTypeHelper
    {
        /// <summary>
        /// 单位后缀
        /// </summary>
        public static string PostfixByUnitModType(UnitModType vType)
        {
            switch (vType)
            {
                case UnitModType.UMT_gold:
                    return "钻石";
                case UnitModType.UMT_copper:
                    return "金币";
                default:
                    return string.Empty;
            }
           
        }
    }
}

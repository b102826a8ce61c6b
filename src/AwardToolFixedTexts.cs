/*
 * Turns numbers into short display text for rewards. GetTypeName maps a reward type code to its
 * label. ChangeValue and ChangeWan shorten large amounts with the Chinese unit suffixes for ten
 * thousand and a hundred million.
 */
using System;
using UnityEngine;
using zenvodor.app.unit;

public class AwardTool
{
    private const uint HUNDRED_MILLION = 100000000;
    private const uint TEN_THOUSAND = 10000;
    private const uint HUNDRED_THOUSAND = 100000;

    public AwardTool()
    {
    }

    public static String GetTypeName(uint type)
    {
        // An unknown code does not throw. It returns error text that includes the raw number, so
        // the problem shows up on screen.
        switch ((UnitModType)type)
        {
            case UnitModType.UMT_copper:
                return "金币";
            case UnitModType.UMT_gold:
                return "钻石";
			case UnitModType.UMT_honor:
				return "荣誉";
            default: return "类型错误,type = " + type;
        }
    }

    /// <summary>
    /// The larger unit is tested first. With roundCount 0 the quotient is floored, so 123456 gives
    /// "12万". If isRound is also set and the value does not divide evenly, the full number is
    /// returned instead, so 123456 stays "123456".
    /// </summary>
    public static string ChangeValue(uint value, int roundCount = 0, bool isRound = false)
    {
        if (value >= HUNDRED_MILLION)
        {
            if (roundCount == 0)
            {
                bool dividable = value % HUNDRED_MILLION == 0;
                if (isRound && !dividable)
                    return value.ToString();
                return Mathf.FloorToInt(value / (float)HUNDRED_MILLION) + "亿";
            }
            else
            {
                // In the hundred-million branch a nonzero roundCount rounds the float quotient to
                // that many decimals, so 250000000 with roundCount 1 gives "2.5亿".
                var mod = value / (float)HUNDRED_MILLION;
                return Math.Round(mod, roundCount) + "亿";
            }
        }
        else if (value >= TEN_THOUSAND)
        {
            if (roundCount == 0)
            {
                bool dividable = value % TEN_THOUSAND == 0;
                if (isRound && !dividable)
                    return value.ToString();
                return Mathf.FloorToInt(value / (float)TEN_THOUSAND) + "万";
            }
            else
            {
                // In the ten-thousand branch the digits are truncated, not rounded: 123456 with
                // roundCount 2 gives (int)1234.56 = 1234, then 12.34, so "12.34万".
                int num = (int)(value * Math.Pow(10, roundCount) / TEN_THOUSAND);
                return (float)(num / Math.Pow(10, roundCount)) + "万";
            }
        } 
        else
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// The unit is used only from one hundred thousand up: 150000 gives "15万", while 99999 stays
    /// "99999".
    /// </summary>
    public static string ChangeWan(uint value)
    {
        if (value >= HUNDRED_THOUSAND)
        {
            return Mathf.FloorToInt(value / (float)TEN_THOUSAND) + "万";
        }
        else
        {
            return value.ToString();
        }
    }
}

/*
 * Formats currency names and large amounts for display. GetTypeName maps an attribute type to a
 * localized currency name, and ChangeValue and ChangeWan shorten amounts into units of ten
 * thousand or a hundred million with localized suffixes; RewardElemInfo.value relies on
 * ChangeValue.
 */
using System;

using UnityEngine;

using zenvodor.app.unit;

/// <summary>
/// 奖励相关实用工具
/// </summary>
public class AwardTool
{
	private const uint HUNDRED_MILLION = 100000000; //1亿
	private const uint TEN_THOUSAND = 10000;	//1万
	private const uint HUNDRED_THOUSAND = 100000;	//10万
	
	/// <summary>
	/// 根据货币类型获取货币名字
	/// </summary>
	/// <returns>The type name.</returns>
	/// <param name="type">货币类型.</param>
	public static string GetTypeName(uint type)
	{
		// Unlisted types return a fixed diagnostic string containing the number instead of a
		// localized name.
		switch((UnitModType)type)
		{
		case UnitModType.UMT_copper:
			return Localization.Get("CURRENCY_GOLD");
		case UnitModType.UMT_gold:
			return Localization.Get("CURRENCY_DIAMOND");
		case UnitModType.UMT_honor:
			return Localization.Get("CURRENCY_HONOR");
		case UnitModType.UMT_group_consume_funds_count:
			return Localization.Get("CURRENCY_CONTRIBUTION");
		default:		
			return "类型错误,type = " + type;
		}
	}
	
	/// <summary>
	/// 数值转换字符串
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="value">Value.</param>
	/// <param name="roundCount">Round count.</param>
	public static string ChangeValue(uint value, int roundCount = 0, bool isRound = false)
	{
		// Amounts of a hundred million and up use TXT_26, those of ten thousand and up use TXT_24,
		// and smaller values are returned as plain digits.
		if(value >= AwardTool.HUNDRED_MILLION)
		{
			if(roundCount == 0)
			{
				bool int_value = (value % AwardTool.HUNDRED_MILLION) == 0;
				// With isRound set, an amount that is not an exact multiple is shown in full
				// rather than floored: 250000000 gives all its digits, while 300000000 gives 3
				// plus the suffix.
				if(isRound == true && int_value == false)
				{
					return value.ToString();
				}
				return Mathf.FloorToInt(value / 100000000f) + Localization.Get("TXT_26");//亿";
			}
			else
			{
				float value_transform = ((float)value) / AwardTool.HUNDRED_MILLION;
				// Math.Round keeps roundCount decimal places, e.g. 150000000 with roundCount 1
				// gives 1.5.
				return Math.Round(value_transform, roundCount) + Localization.Get("TXT_26");//"亿";
			}
		}
		else if(value >= AwardTool.TEN_THOUSAND)
		{
			if(roundCount == 0)
			{
				bool int_value = (value % AwardTool.TEN_THOUSAND) == 0;
				if(isRound == true && int_value == false)
				{
					return value.ToString();
				}
				return Mathf.FloorToInt(value / 10000f) + Localization.Get("TXT_24");
			}
			else
			{
				// Scales up, truncates to an int, then divides back, so decimals are cut rather
				// than rounded: 123456 with roundCount 1 gives 1234560/10000 = 123.456, truncated
				// to 123 and shown as 12.3.
				int new_value = (int)(value * Math.Pow(10, roundCount) / AwardTool.TEN_THOUSAND);
				return ((float)(new_value / Math.Pow(10, roundCount))) + Localization.Get("TXT_24");
			}
		}
		else
		{
			return value.ToString();
		}
	}
	/// <summary>
	/// Only amounts of 100000 and up are shortened, floored to whole ten-thousands: 123456 gives 12
	/// plus TXT_24, while 99999 stays as digits.
	/// </summary>
	public static string ChangeWan(uint value)
	{
		if(value >= AwardTool.HUNDRED_THOUSAND)
		{
			return Mathf.FloorToInt(value / 10000f) + Localization.Get("TXT_24");
		}
		else
		{
			return value.ToString();
		}
	}
}

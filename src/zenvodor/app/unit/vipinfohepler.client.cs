/*
 * Month card tiers: invalid 0, forever 1, one month 2, special year 3, and eVIP_CARD_LEVEL_MAX 4
 * one past them.
 */
namespace zenvodor.app.unit
{
	//! 月卡档位
	public enum VipCardLevel
	{
		eVIP_CARD_LEVEL_INVALID	=	0,
		eVIP_CARD_COMMON_FOREVER,	//永久月卡
		eVIP_CARD_ONE_MONTH,
		eVIP_CARD_SPECIAL_YEAR,
		eVIP_CARD_LEVEL_MAX,
	
	};
}

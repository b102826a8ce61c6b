/*
 * Declares a buy requirement, a buy type with a value, and the main kinds of shop goods.
 */
namespace zenvodor.app.shop{

    public struct BuyRequirement
    {
	uint	buy_type;
	/// <summary>
	/// As a ushort the value is capped at 65535.
	/// </summary>
	ushort	value;

    };

	//!! 商店物品类型
	public enum CommodityMainType
	{
		COMMODITY_MAIN_NULL_TYPE			= 0,
		COMMODITY_MAIN_EXHANGE_TYPE			= 1,
		COMMODITY_MAIN_ITME_TYPE			= 2
	};
}

/*
 * Kinds of item creation rule: none 0, time-based 1, count-based 2.
 */
namespace zenvodor.app.shop{

	//!! 物品创建规则类型
	public enum ItemCreateType	
	{
		ITEM_CREATE_NULL_TYPE		= 0,
		ITEM_CREATE_TIME_TYPE		= 1,
		ITEM_CREATE_COUNT_TYPE		= 2
	};
}

/*
 * Pairs a creation rule kind with its parameter, a time or a count.
 */
namespace zenvodor.app.shop{

    public struct ItemCreateRule
    {
	//!! 创建规则类型
	ItemCreateType create_type;
	//!! 创建参数（时间或者次数）
	uint create_value;
    };
}

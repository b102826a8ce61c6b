/*
 * Login constants: account flags, anti-addiction time limits and age classes.
 */
namespace zenvodor.protocol
{

namespace login
{

public enum AccountFlags
{
	ACCOUNT_FLAG_NONE						= 0,
	ACCOUNT_FLAG_VERIFIED					= 1,
	ACCOUNT_FLAG_BOUND_THIS_MOBILE_DEVICE	= 2,
};

//anti addiction 
public enum AntiTime 
{
	/// <summary>
	/// 3600 * 3 = 10800, three hours counted in seconds.
	/// </summary>
	ANTI_TIME_MAX_ONLINE_TIME		= 3600 * 3,	    //最大允许连续在线时间
	/// <summary>
	/// 3600 * 5 = 18000, five hours counted in seconds.
	/// </summary>
	ANTI_TIME_TIME_INTERVAL			= 3600 * 5	    //最大允许间断时间
}

//防沉迷类型
public enum AdultType
{
	ADULT_TYPE_ADULT		= 0,	//已成年
	ADULT_TYPE_PRE_ADULT	= 1,	//未成年
	ADULT_TYPE_IMMATURE		= 2,	//童年
}

}
}

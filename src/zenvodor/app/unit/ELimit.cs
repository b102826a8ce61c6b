/*
 * Internal to its assembly, this holds one limit: 10 openings of the gold competition.
 */
namespace zenvodor.app.unit
{
	//生命周期限制区间
	internal enum ELimit
	{
		MAX_GOLD_JOIN_AMOUNT = 10,//!!金发烧友周末派对比赛开启次数
	};
}

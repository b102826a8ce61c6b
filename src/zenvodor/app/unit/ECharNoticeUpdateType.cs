/*
 * Notice update kinds: initialise at 0 and recalculate at 1, in declaration order.
 */
namespace zenvodor.app.unit
{
    public enum ECharNoticeUpdateType
    {
	CHAR_NOTICE_UPDATE_TYPE_INIT = 0,//初始化
	CHAR_NOTICE_UPDATE_TYPE_RECALC,//重新计算
    }
}

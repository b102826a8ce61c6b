/*
 * Constants for character notices: award result codes ending in a count, limits on notice message
 * counts, and whether a notice award can be claimed.
 */
namespace zenvodor.app.unit
{
    //!! 公告操作类型
    public enum ECharNoticeAwardResultType
    {
        CHAR_NOTICE_AWARD_RESULT_TYPE_NONE = 0,
        CHAR_NOTICE_AWARD_RESULT_TYPE_FAILED,
        /// <summary>
        /// Implicitly 2, one past the failed code.
        /// </summary>
        MAX_CHAR_NOTICE_AWARD_RESULT,
    };

    //!! 公告操作类型
    public enum ENoticeConst
    {
        INVALID_CHAR_NOTICE_MSG_IDX = 0,
	MAX_SYSTEM_AWARD_MSG_COUNT	= 40,	//! 系统播报（走马灯）最大长度（最新插入的放最前）
	MAX_NOTICE_AWARD_SEND_SIZE 	= 20,	//! 查询时不需要所有公告
    };

    public enum ENoticeGetType
    {
	NOTICE_GET_TYPE_NOT = 0,		//!!未达到公告领取表条件
	NOTICE_GET_TYPE_ALREADY = 1, //!!已经领取
	NOTICE_GET_TYPE_ALLOW_GET = 2, //!!可以领取
    };
}

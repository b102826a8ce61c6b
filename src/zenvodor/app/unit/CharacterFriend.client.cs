/*
 * Byte-backed friend constants: MAX_REQ_CHAR_NAME of 50, and present results numbered 0 to 4 in
 * declaration order.
 */
namespace zenvodor.app.unit
{
	public enum FriendBase : byte
	{
		MAX_REQ_CHAR_NAME	= 50,
	};
	
	public enum PresentResult : byte
	{
		ePRESENT_SUCCESS = 0 , 					//赠送成功；
		eBE_PRESENT_CNT_FULL , 					//被赠送者当天体力赠送已满；
		eALREADY_PRESENT , 							//你已经进行过一次给该好友的赠送
		eNOT_FRIEND ,										//你某已有这个好友；
		ePLAYER_NOT_EXIST ,							//玩家不存在
	}
}

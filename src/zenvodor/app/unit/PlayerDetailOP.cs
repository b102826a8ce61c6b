/*
 * Byte-backed player detail requests: request details at 0 and search at 1.
 */
namespace zenvodor.app.unit
{

  public enum PlayerDetailOP : byte
	{
		eREQ_PLAYER_DETAIL,                //请求玩家明细
		eREQ_PLAYER_SEARCH,                //搜索玩家明细
	};

    
}

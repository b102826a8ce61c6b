/*
 * Numbers the events of a match, from match ready (0) and a player entering (1) through ending,
 * settlement, quitting and a player's settlement finishing (5).
 */
namespace zenvodor.app.scene
{

    public enum InstanceEventType
    {
	//!!! 战局进场初始化成功
	ET_INTO_COMBAT_READY				= 0,

	//!!! 玩家进场成功
	ET_INTO_COMBAT_SUCCED				= 1,

	//!!! 玩家战局结束
	ET_ING_COMBAT_OVER					= 2,
	//!!! 战局开始结算（即战局结束）
	ET_ING_COMBAT_CALC					= 3,
	//!!! 玩家退出
	ET_ING_PLAYER_QUIT					= 4,
	//!!! 玩家结算结束
	ET_ING_PLAYER_FINISH				= 5,

    }

}

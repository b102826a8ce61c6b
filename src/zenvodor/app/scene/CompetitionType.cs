namespace zenvodor.app.scene
{

    /// <summary>
    /// Byte-backed, so every kind must stay within 0 to 255; values 17 to 19 are client-only guesses, and
    /// eCOMPETITION_TYPE_MAX sits one above the highest kind, 20.
    /// </summary>
    public enum CompetitionType : byte
    {
	//!个人生涯比赛
	eCAREER_COMPETITION = 0,
	//!缎带大奖赛
	eCAR_MASTER_COMPETITION = 1,
	//!金发烧友周末派对
	eGOLD_COMPETITION = 2,
	//!经典竞技赛
	eCLASSICAL_COMPETITION = 3,
	//!接力赛
	eRELAY_COMPETITION = 4,
	//!赏金赛
	eREWARD_COMPETITION = 5,
	//!车队对抗赛
	eCARTEAM_COMPETITION = 6,
	//!在线赛
	eONLINE_COMPETITION = 7,
	//!大奖赛
	eBIG_AWARD_COMPETITION = 8,
	//!极速竞赛
	eDISTANCE_COMPETITION = 9,
	//!漂移竞赛
	eDRIFT_COMPETITION = 10,
	//!疯狂冲刺
	eMADMAN_COMPETITION = 11,
	//!车辆挑战
	eCAR_CHALLENGE_COMPETITION = 12,
	//!车队挑战
	eCAR_TEAM_CHALL_COMPETITION = 13,
	//!零件收集
	eMATERIAL_COMPETITION = 14,

	//! 联赛
	eBIG_LEAGUE = 15,
	//!世界赛
	eWORLD_COMPETITION = 16,
	//! 唯一新手比赛
	eGREENHAND_COMPETITION = 20,

	//! client-only kinds, values are guesses: levels whose start screen skips level init, and the TIME text key
	TYPE_DEVIL = 17,
	TYPE_GUIDE = 18,
	TIME = 19,

	//!最大值
	eCOMPETITION_TYPE_MAX = 21,

	//! scene checks of the world match screen (waiting scene, start scene); values are guesses
	WORLD_MCH_SHANGHAI_WAIT = 22,
	NULL = 23
    };

}

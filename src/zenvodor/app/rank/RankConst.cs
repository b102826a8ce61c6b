namespace zenvodor.app.rank {
	public enum RankBase
	{
		CAR_TEAM_HISTORY_SHOW_MAX_COUNT = 100,					// 车队在列表展示的最大数量
		CAR_TEAM_HISTORY_PERIOD_MAX_COUNT = 10,					// 车队历史保存周期时间
	}

	// 排行榜类型
	public enum ERankType
	{
		ERankType_Invalid = 0,
		ERankType_Instance = 1,									// 副本排行
		ERankType_Friend = 2,									// 好友排行
	}

	// 排行榜时间类型
	public enum ERankTimeType
	{
		ERankTimeType_Invalid = 0,
		ERankTimeType_Day = 1,									// 每日排行
		ERankTimeType_Week = 2,									// 每周排行
	}

	// 排行时间期数
	public enum ERankPeriodType
	{
		/// <summary>
		/// Current and previous periods are kept only for daily and weekly rankings.
		/// </summary>
		eRank_Period_Curr = 1,									// 当期排行版 只存每日和每周时间类型排行
		eRank_Period_Last = 2,									// 上一期排行版 只存每日和每周时间类型排行
	}

	// 疯人榜类型
	public enum MadManRankType
	{
		RANK_MAD_RACE = 0,		// 狂飙赛车王
		RANK_MAD_DRIFT = 1,		// 狂飙漂移王
		RANK_MAD_JET = 2,		// 狂飙氮气王
		RANK_MAD_CHASE = 3		// 狂飙追击王
	}
}

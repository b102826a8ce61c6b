/*
 * Declares codes for car girls: whether one lasts forever or by use count, count limits, list and
 * update operations with their result codes, an on/off state, and the skill attribute IDs.
 */
namespace zenvodor.app.girl
{
	public enum CarGirlTimeLiness : byte
	{
		Car_Girl_TimeLiness = 1,	//永久
		Car_Girl_Times      = 2,	//次数
	}

	/// <summary>
	/// Another enum named Base exists in zenvodor.app.item, so a file that imports both namespaces
	/// must qualify the name.
	/// </summary>
	public enum Base
	{
		CAR_GIRL_MAX_COUNT = 8,
		CAR_GIRL_MAX_SKILL_COUNT = 3,
	}

	//------------------------------------------------------------------------
	// 结果类型
	//------------------------------------------------------------------------
	public enum OptResultType : byte
	{
		CarGirl_List = 1,		//请求
		CarGirl_Add = 2,		//增加 
		CarGirl_Del = 3,		//删除
		CarGirl_Active = 4,		//激活
		CarGirl_Aging = 5,		//老化
		CarGirl_UpLevel = 6,	//升级
		CarGirl_Update = 7,		//更新聊天信息
	}

	//------------------------------------------------------------------------
	// 结果类型
	//------------------------------------------------------------------------
	public enum OptType : byte
	{
		Opt_Active   = 1,		//激活
		Opt_UpLevel  = 2,		//升级
	}

	/// <summary>
	/// Codes 0 to 3 are generic outcomes, while 4 to 7 report upgrade and activation success or
	/// failure separately.
	/// </summary>
	public enum ECarGirlOptResult : byte
	{
		ECarGirl_Opt_Fail					= 0,	//操作失败
		ECarGirl_Opt_Succed					= 1,	//操作成功
		ECarGirl_Opt_Not_Exist_ID 			= 2,	//不存在车妹ID 
		ECarGirl_Opt_Req_Param_Error	    = 3,	//请求参数有错
		ECarGirl_Opt_Req_UpLevel_Suceed	    = 4,	//升级成功		
		ECarGirl_Opt_Req_UpLevel_Fail 		= 5,	//升级失败		
		ECarGirl_Opt_Req_Active_Suceed	    = 6,	//激活成功
		ECarGirl_Opt_Req_Active_Fail	    = 7,	//激活失败
	}


	public enum State : byte
	{
		State_Unabel = 0,	
		State_Enable = 1,
	}



	//------------------------------------------------------------------------
	// 车妹的技能属性值类型
	//------------------------------------------------------------------------
	public enum CarGirlSkillAttribID
	{
        /// <summary>
        /// Only the first member has an explicit value and the rest count up by one, so each flat
        /// attribute gets an odd number and its ratio twin the next even one, e.g. GasCapacity = 11
        /// and GasCapacity_Increase = 12, with the unpaired Init_Gas ending at 19. Inserting or
        /// reordering members renumbers everything after that point.
        /// </summary>
        CarGirl_Attrib_HpMax = 1, //血量
        CarGirl_Attrib_HpMax_Increase, //血量比例

        CarGirl_Attrib_SpeedUp,          //PVE加速度
        CarGirl_Attrib_SpeedUp_Increase, //PVE加速度比例

        CarGirl_Attrib_SpeedMax, //PVE最大速度
        CarGirl_Attrib_SpeedMax_Increase, //PVE最大速度

        CarGirl_Attrib_SpeedDown, //PVE减速
        CarGirl_Attrib_SpeedDown_Increase, //PVE减速比例

        CarGirl_Attrib_SpeedUp_Extra, //PVE玩家应用的附加加速度
        CarGirl_Attrib_SpeedUp_Extra_Increase, //PVE玩家应用的附加加速度比例

        CarGirl_Attrib_GasCapacity, //上限
        CarGirl_Attrib_GasCapacity_Increase, //上限比例

        CarGirl_Attrib_GasSpeedTime, //漂移释放时间
        CarGirl_Attrib_GasSpeedTime_Increase, //漂移释放时间比例

        CarGirl_Attrib_GasSecRecover, //每秒回归氮气
        CarGirl_Attrib_GasSecRecover_Increase, //每秒回归氮气比例

        CarGirl_Attrib_HpSecRecover, //战斗中汽车每秒回血量
        CarGirl_Attrib_HpSecRecover_Increase, //战斗中汽车每秒回血量比例

        CarGirl_Attrib_Init_Gas, //车妹氮气加成
	}


}

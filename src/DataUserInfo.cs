/*
 * Holds the local player's profile as fields and keeps it current from server messages. OnEnable
 * subscribes five handlers: the full profile, sticker flag updates, field change notices, the name
 * event and client settings. OnDisable removes the same five. A full profile overwrites the
 * fields, restarts the stamina and team-challenge timers and calls SetIsInit(true). A change
 * notice is split into records, and the table built in Awake routes each record to a handler that
 * updates its field and raises a per-field event carrying the old value. The profile load, the
 * stamina handler and PhyaicalCountDown share thisCountDownTime, receivedPhysicalTime and
 * physicalPercent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameEvent;
using zenvodor.protocol;
using Mod = zenvodor.app.unit.UnitModType;
using zenvodor.app.unit;
using static zenvodor.protocol.ss2c;
using Net;
using CodeStage;

/// <summary>
/// Client copy of the signed-in player's profile. A full CharacterInfo message fills every field,
/// and per-field change notices then update single fields and raise one event per field.
/// </summary>
public class DataUserInfo : DataUserBase
{
    /// <summary>
    /// Fields the main interface watches (EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field, by
    /// the Mod number this class raises it with): morale and the driver level.
    /// </summary>
    public enum ChangeFieldDefine { CHARINFO_MORALE = (int)Mod.UMT_morale, CHARINFO_MASTEXP = (int)Mod.UMT_driver_level }
    /// <summary>
    /// Receives only the bytes of one change record, sliced to the length that record declares.
    /// Handlers read from offset 0.
    /// </summary>
    public delegate void HandleCharacterInfoFieldChange(byte[] data);
    //角色属性field改变
    public uint ID = 2;//玩家编号--key
    /// <summary>
    /// Written only by the full profile load. No change-notice handler updates it, so it keeps the
    /// value from the last CharacterInfo.
    /// </summary>
    public uint Account_id;//账户ID

    /// <summary>
    /// Starts as a placeholder. The full load replaces it with the server name, and
    /// OnHandleNameInfo can replace it again with the name from the player config.
    /// </summary>
    public string UserName = "玩家名称";//玩家名称
    /// <summary>
    /// Only ever holds this constant. The full load writes the same string back rather than reading
    /// one from the message.
    /// </summary>
    public string QQName = "QQName";
    public ushort Title = 0; //称号
    public ushort title_max =0 ; //称号上限
    /// <summary>
    /// Currency and counter fields are held in Obscured types so they are not stored as plain
    /// values in memory. The public properties convert to and from the plain type.
    /// </summary>
    private ObscuredULong m_CoinCount;//金币
    /// <summary>
    /// Filled from char_info.copper on a full load and from an 8-byte record by the copper handler.
    /// GetIsEnough uses it for COPPER, and GetValueByModeType returns it for UMT_copper.
    /// </summary>
    public ulong CoinCount { get { return m_CoinCount; } set { m_CoinCount = value; } }
    /// <summary>
    /// Set only by the full load from max_copper. No change-notice handler touches it, so it can
    /// lag behind CoinCount until the next full profile arrives.
    /// </summary>
    public ulong MaxCoin = 0;//金币上限
    private ObscuredULong m_DiamondCount;//钻石
    /// <summary>
    /// Filled from the protocol's gold field. GetIsEnough checks TARGUNITMONEY_GOLD against it and
    /// GetValueByModeType returns it for UMT_gold, so protocol gold and this diamond count are the
    /// same value.
    /// </summary>
    public ulong DiamondCount { get { return m_DiamondCount; } set { m_DiamondCount = value; } }
    /// <summary>
    /// Copied from the CharacterBase view of char_info on a full load and not updated by any change
    /// notice.
    /// </summary>
    public uint Flags = 0; //Unit Flags
    private ObscuredUInt m_cup;//奖杯个数
    /// <summary>
    /// Each write here, whether from the full load or the cup handler, is followed by a
    /// recomputation of freeLotteryTime, so the two stay consistent.
    /// </summary>
    public uint cup { get { return m_cup; } set { m_cup = value; } }
    public uint car_team_idx = 0;//车队ID
    private ObscuredInt m_freeLotteryTime; // 免费10连抽次数
    /// <summary>
    /// Never read from the server directly. It is derived from cup and lies between 1 and 10 once a
    /// profile or cup notice has arrived.
    /// </summary>
    public int freeLotteryTime {get{return m_freeLotteryTime;} set{ m_freeLotteryTime = value;}}
    private ObscuredInt m_treasure_box_free_count;//免费夺宝的使用次数
    /// <summary>
    /// Stored as an int, but the change handler reads a single byte, so a notice can only set
    /// values from 0 to 255.
    /// </summary>
    public int treasure_box_free_count {get{return m_treasure_box_free_count;} set { m_treasure_box_free_count = value;}}
    /// <summary>
    /// The default of 5 equals the stamina cap tested in PhyaicalCountDown and the profile load, so
    /// no countdown runs before the first profile arrives. The field is a float, while notices
    /// deliver whole numbers.
    /// </summary>
    public float PhysicalCount = 5;//体力
    /// <summary>
    /// sex is computed from this on every read, and the full load also copies it into pictureId, so
    /// both must be refreshed together if another writer is added.
    /// </summary>
    public byte pic_id = 0;//图片编号
    /// <summary>
    /// Derived from the parity of pic_id. Even ids give 0 and odd ids give 1, so there is no
    /// separate field to keep in step.
    /// </summary>
    public byte sex { get { return (byte)(pic_id % 2 == 0 ? 0 : 1); } }//0:male  1:female
    /// <summary>
    /// Updated from a 4-byte record. Its change event number equals
    /// ChangeFieldDefine.CHARINFO_MORALE because that enum member is defined from the same Mod
    /// value.
    /// </summary>
    public uint morale = 0;//士气，身价
    /// <summary>
    /// Stays 1 until a profile arrives. The VIP handler then replaces it with the first byte of its
    /// record.
    /// </summary>
    public byte VipLevel = 1;//vip等级
    public uint car_master_times = 0;//超级大师赛数量
    /// <summary>
    /// Filled on the full load and by OnHandleTotalStar from a 4-byte record.
    /// </summary>
    public uint total_star = 0;//总星数

    /// <summary>
    /// Updated by a 4-byte change record as well as by the full load.
    /// </summary>
    public uint totalBuyDiamond = 0;//购买钻石总数
    /// <summary>
    /// Of the fields from here to vacation_online_awards, only last_enter_day_count has a change
    /// handler. The others change only when a new full profile is loaded.
    /// </summary>
    public byte be_present_energy_count = 0;//领取过的赠送体-力次数
    public uint online_record_day = 0;//连续上线记录
    public byte last_enter_day_count = 0;//上次上线时间 
    public uint vip_verify_day = 0;//vip检验天数
    public byte online_awards = 0;//领取在线奖励状态
    public byte vip_online_awards = 0;//vip专属在线奖励活动
    public byte vacation_online_awards = 0;//假期在线奖励活动
    /// <summary>
    /// Held as 64 bits and updated by an 8-byte change record, so every bit the server sends is
    /// kept.
    /// </summary>
    public ulong vip_forever_reward_flag = 0;//vip专属福利领取标记
    /// <summary>
    /// The three crown counts are ushorts, and their handlers each read 2 bytes.
    /// </summary>
    public ushort gold_crown=0;//金冠
    public ushort silver_crown=0;//银冠
    public ushort copper_crown=0;//铜冠

    /// <summary>
    /// The five skill levels are each replaced by the first byte of their change record. Their
    /// select_* counterparts further down are not touched by those notices.
    /// </summary>
    public byte  reaction_level = 0;			//反应速度，取值范围0~3，0，表示没有本系列科技，对应NPC赛专属
    public byte  control_level = 0;			//操控技术,，取值范围0~3，0，表示没有本系列科技，对应NPC赛专属
    public byte  drift_level = 0;			//飘移技术
    public byte  injection_two_level = 0;
    public byte  injection_ultimate_level = 0;
    /// <summary>
    /// Defaults to 5 until the profile sets it. The change handler reads 2 bytes into it.
    /// </summary>
    public ushort treasure_step_count = 5;//夺宝一次移动步长
    public uint treasure_play_count = 0;//夺宝次数 
    public ushort treasure_free_count = 0;//每天免费寻宝次数
    public ushort treasure_honour_count = 0;//当天用荣誉寻宝次数
    /// <summary>
    /// instance_backup_id and instance_backup_duration are written only by the full load.
    /// </summary>
    public uint instance_backup_id = 0;//副本战斗恢复
    public uint instance_backup_duration = 0;//副本战斗恢复
    /// <summary>
    /// A server-clock second count. It is used only during the full load, where it is subtracted
    /// from cur_server_time_sec to find how far into a recovery period the player already is.
    /// </summary>
    public uint last_update_physical_time = 0;//上一次更新体力时间
    public ushort buy_physical_count = 0;//用钻石买菜次数
    /// <summary>
    /// Compared with physicalMaxRecoveryCount in PhyaicalCountDown. Once it reaches that limit, the
    /// countdown and percentage both read 0 even while stamina is below the cap.
    /// </summary>
    public byte physicalAutoRecoverCount = 0; //体力恢复次数
    public ushort pvpWinStreakTimes = 0;  //PVP连胜次数
    /// <summary>
    /// The change handler converts the server's end time into seconds remaining. The full load
    /// stores car_team_chall_cd as received. Both paths also stamp receiveTeamChallCDTime.
    /// </summary>
    public uint carTeamChallengeCD = 0;//车队挑战赛挑战冷却时间
    /// <summary>
    /// Whole seconds of Time.realtimeSinceStartup, truncated by the uint cast, taken when the
    /// cooldown was last received.
    /// </summary>
    public uint receiveTeamChallCDTime = 0;//time.realtime 收到车队挑战赛挑战冷却时间
    public uint carTeamChallFightTimes = 0;//车队挑战赛已挑战次数
    public ushort pvpWinStreakAwardTimes = 0;//pvp已领取的连胜次数
    public ulong vipActivityForeverFlag = 0;//vip礼包活动永久奖励领取标记 
    public ulong vipActivityDailyFlag = 0;//vip每日礼包领取标记 
    /// <summary>
    /// Its change event number equals ChangeFieldDefine.CHARINFO_MASTEXP, which is defined from
    /// Mod.UMT_driver_level.
    /// </summary>
    public byte driversLv = 0;//车手等级
    public uint group_consume_funds_count = 0;//帮派贡献消费量
    public uint league_left_join_times = 0;//大联赛剩余参赛次数
    public byte league_ticket_flag = 0;//大奖赛入场券使用标志
    /// <summary>
    /// A 32-bit value updated by a 4-byte change record.
    /// </summary>
    public uint investFlag = 0;//投资车行标记
    
    private ObscuredByte m_select_reaction_level;//玩家选择升级的技能等级
    /// <summary>
    /// No change-notice handler writes the select levels. They change here only on a full load or
    /// through these public setters, and each read converts back from the obscured byte.
    /// </summary>
    public byte select_reaction_level { get { return (byte)m_select_reaction_level; } set { m_select_reaction_level = value; } }
    private ObscuredByte m_select_control_level;//玩家选择升级的技能等级
    public byte select_control_level { get { return (byte)m_select_control_level; } set { m_select_control_level = value; } }
    private ObscuredByte m_select_drift_level;//玩家选择升级的技能等级
    public byte select_drift_level { get { return (byte)m_select_drift_level; } set { m_select_drift_level = value; } }
    private ObscuredByte m_select_injection_two_level;//玩家选择升级的技能等级
    public byte select_injection_two_level { get { return (byte)m_select_injection_two_level; } set { m_select_injection_two_level = value; } }
    private ObscuredByte m_select_injection_ultimate_level;//玩家选择升级的技能等级
    public byte select_injection_ultimate_level { get { return (byte)m_select_injection_ultimate_level; } set { m_select_injection_ultimate_level = value; } }

    /// <summary>
    /// The three PVP counters are each refreshed by their own 4-byte change record as well as by
    /// the full load.
    /// </summary>
    public uint pvp_score = 0;//积分
    public uint pvp_total_times = 0;//PVP总次数
    public uint pvp_win_times = 0;//PVP胜利数
    /// <summary>
    /// These three counters come from the lanbetec fields of the profile, and each has its own
    /// 4-byte change record.
    /// </summary>
    public uint LANBETECTodayDistance = 0;//OPPO今日挑战距离
    public uint LANBETECTodayTime = 0;//OPPO今日挑战时间
    public uint LANBETECLastWeekDistance = 0;//OPPO上周挑战距离
    /// <summary>
    /// Updated by a 2-byte change record.
    /// </summary>
    public ushort newHandAwardStep = 0;//玩家新手领奖阶段ID
    /// <summary>
    /// Anchor for GetPVPFirstWinTime. It holds whole seconds of realtimeSinceStartup, taken when
    /// the full load or the first-win handler last set pvpFirstWinTime.
    /// </summary>
    private uint firstWinReceivedTime = 0;
    /// <summary>
    /// car_team_period is written only by the full load.
    /// </summary>
    public uint car_team_period = 0;//车队上次变更时间
    public byte costGiftCount = 0;//充值领取物品的次数
    /// <summary>
    /// Replaced as a whole 32-bit value by its change record rather than having single bits set.
    /// </summary>
    public uint chapterRewardFlag = 0;//章节领奖标志位(章节内的所有关卡都通过后才能领取)
    /// <summary>
    /// Written only by the full load. No change record updates it.
    /// </summary>
    public uint classicalTotalScore=0;//积分赛总积分--key
    public byte vip_card_lv = 0;//月卡等级
    /// <summary>
    /// Only the full load writes the card end time. The card level and reward flag have change
    /// handlers, but this field does not.
    /// </summary>
    public uint vip_card_end_time = 0;//月卡过期时间
    public bool has_rec_vip_card_reward = false;//月卡奖励是否已领取
    public uint code_key_flag = 0;//激活码类型
    public uint noble_gift_lv = 0;//豪车礼包等级
    /// <summary>
    /// Updated by a 4-byte change record.
    /// </summary>
    public uint item_equip_up_buff_time = 0;//改装 buff 时间
    /// <summary>
    /// create_time is assigned once per full load.
    /// </summary>
    public uint create_time = 0;//玩家创建时间
    private ObscuredUInt m_honor;//荣誉
    /// <summary>
    /// GetIsEnough checks TARGUNITMONEY_HONOR against this value, so an honor notice immediately
    /// changes what that check returns.
    /// </summary>
    public uint honor { get { return m_honor; }set { m_honor = value; } }
    /// <summary>
    /// Slot-machine state. The free and copper counts are single bytes, the gold count is 2 bytes,
    /// and the period and operation time are 4 bytes each in their change records.
    /// </summary>
    public byte lottery_free_count = 0;//免费抽奖次数
    public byte lottery_copper_count = 0;//当前界铜币抽奖次数
    public uint lottery_period = 0;//当前老虎机界数
    public ushort lottery_gold_count = 0;//用金币抽奖次数
    public uint lottery_op_time = 0;//最近一次操作时间
    /// <summary>
    /// active_sum and active_award_flag are each updated from 2 bytes.
    /// </summary>
    public ushort active_sum = 0;//活跃值
    public ushort active_award_flag = 0;//活动领取标记
    /// <summary>
    /// Separate from car_team_idx. It has its own change record (UMT_group_idx) and is not derived
    /// from the other field.
    /// </summary>
    public uint group = 0;//新车队
    public byte hasExchangeClassicalIntegral = 0;//积分字段 领取标记
    /// <summary>
    /// group_gift_flag is set only by the full load.
    /// </summary>
    public uint group_gift_flag = 0;
    /// <summary>
    /// Always assigned together with pic_id from the same profile field. No change handler updates
    /// either of them.
    /// </summary>
    public byte pictureId = 0;
    public uint realm_idx = 0;
    public string sign_name = "";
    /// <summary>
    /// Updated by a 4-byte change record.
    /// </summary>
    public uint carTeamRewardFlag = 0;//车队赛奖励领取标志

    /// <summary>
    /// The world-league values are read raw through these fields. The *_show properties below hide
    /// grade and integral until placement is complete.
    /// </summary>
    public uint world_comp_join_times = 0;    // 世界联赛参赛次数
    public byte world_grade = 0;   // 世界联赛段位
    public uint world_integral = 0;// 世界联赛积分
    public byte classify_times = 0;    // 定级赛已经打的次数
    /// <summary>
    /// A 64-bit value replaced whole by its 8-byte change record.
    /// </summary>
    public ulong grade_award_flag = 0;	// 段位奖励标记
    public uint world_max_grade = 0; //世界联赛历史最大段位
    /// <summary>
    /// Replaced by the instance inside each full profile message. This initial object is only what
    /// callers see before the first load.
    /// </summary>
    public CharClassifyRankInfo classifyRankInfo = new CharClassifyRankInfo();//定级赛排名信息

    // 世界联赛段位（定级赛未打完时为0）
    public byte world_grade_show
    {
        // For example, with WorldMatchClassifyTimes at 3, classify_times of 0, 1 or 2 makes this
        // return 0, and from 3 onward it returns world_grade.
        get
        {
            // Until the configured number of placement matches has been played, the grade shown is
            // 0 whatever world_grade holds. The setter still writes world_grade directly.
            if (classify_times < DataConfigGame.WorldMatchClassifyTimes)
            {
                return 0;
            }
            return world_grade;
        }
        set { world_grade = value; }
    }

    // 世界联赛积分（定级赛未打完时为0）
    public uint world_integral_show
    {
        get
        {
            // Same placement rule as world_grade_show. Integral is reported as 0 until
            // classify_times reaches DataConfigGame.WorldMatchClassifyTimes.
            if (classify_times < DataConfigGame.WorldMatchClassifyTimes)
            {
                return 0;
            }
            // Reached only after the placement count check passes, so the value the league notices
            // last wrote is what callers see from then on.
            return world_integral;
        }
        set { world_integral = value; }
    }

    /// <summary>
    /// Loaded from pvp_first_win_time by the full load. The first-win change handler does not read
    /// its record bytes and sets this from DataConfigGame.FirstWinTime instead.
    /// </summary>
    private uint pvpFirstWinTime = 0;//pvp领取首胜奖励时间

    public uint GetPVPFirstWinTime { get { 
        // Remaining first-win time, counted from firstWinReceivedTime, which is the
        // realtimeSinceStartup moment pvpFirstWinTime was last set.
        return TimeUtils.RemainTime (pvpFirstWinTime, firstWinReceivedTime);
        } }

    /// <summary>
    /// Maps each change-notice field type to its handler. It is filled once in Awake, and types
    /// that are not in it are logged and skipped.
    /// </summary>
    private Dictionary<Mod,HandleCharacterInfoFieldChange> _typeToFuncHandle;
    /// <summary>
    /// Replaced by reference both on a full load and on a RepClientSettings message. Each
    /// replacement is followed by copying guide_function_flag into UIGuideManager.
    /// </summary>
    public CharacterClientSettings bin_client_settings = new CharacterClientSettings ();
    /// <summary>
    /// Each byte in flagList holds eight sticker bits, and OnHandleCarDecalsFlagUpdate flips single
    /// bits in place. A full load swaps in the message's own object.
    /// </summary>
    public CharacterDecalsFlagData decalsFlagData = new CharacterDecalsFlagData ();

    /// <summary>
    /// Seconds in one stamina recovery period, copied from DataConfigGame.EnergyRecoveryTime on
    /// each full load. PhyaicalCountDown divides by it to get the progress fraction.
    /// </summary>
    public uint physicalCountDownTime;//体力倒计时
    /// <summary>
    /// Length of the countdown currently running from receivedPhysicalTime. It is a full period
    /// after the stamina handler restarts the timer, and can be shorter after a full load that
    /// found time already elapsed.
    /// </summary>
    public uint thisCountDownTime;//本次倒计时  因为收到体力恢复，倒计时重新更新

	/// <summary>
	/// Cache written by every read of CurrentCountDownTime or PhysicalPercent, because both
	/// recompute through PhyaicalCountDown. Reading one also refreshes the other.
	/// </summary>
	float currentCountDownTime;
	public float CurrentCountDownTime
	{
		get 
		{
			PhyaicalCountDown(out currentCountDownTime, out physicalPercent);
			// Clamped so the display never shows a negative remaining time once the countdown has
			// run past zero.
			currentCountDownTime = Math.Max(0.0f, currentCountDownTime);
			return currentCountDownTime;
		}
	}

    /// <summary>
    /// Also reset to 0 directly by the full load and the stamina handler, so a read of this field
    /// before the next recompute shows the restarted state.
    /// </summary>
    float physicalPercent;
    /// <summary>
    /// Unlike CurrentCountDownTime, the value is returned without clamping.
    /// </summary>
    public float PhysicalPercent{
        get{
            PhyaicalCountDown(out currentCountDownTime, out physicalPercent);
            return physicalPercent;
        }
    }

    /// <summary>
    /// Copied from DataConfigGame.EnergyRecovery on each full load. Until then it holds the field
    /// default, which PhyaicalCountDown compares physicalAutoRecoverCount against.
    /// </summary>
    public uint physicalMaxRecoveryCount;// 最大恢复次数
    /// <summary>
    /// Float realtimeSinceStartup at which the current stamina countdown began. Only the full load
    /// (when stamina is below 5) and the stamina handler (on restart) set it.
    /// </summary>
    float receivedPhysicalTime;

    /// <summary>
    /// Returns true when the player holds at least MoneyCount of the given currency. GOLD is
    /// checked against DiamondCount and COPPER against CoinCount. Any type not listed returns
    /// false, so an unrecognised currency always reads as unaffordable.
    /// </summary>
    public bool GetIsEnough(uint TargetType, uint MoneyCount)
    {
        // For example, TargetType GOLD with MoneyCount 100 and DiamondCount 80 returns false, and
        // with DiamondCount 100 it returns true, because equality counts as enough.
        switch (TargetType)
        {
            case ((uint)TargUnitMoney.TARGUNITMONEY_GOLD):
                return MoneyCount <= DiamondCount;
            case ((uint)TargUnitMoney.TARGUNITMONEY_COPPER):
                return MoneyCount <= CoinCount;
            case ((uint)TargUnitMoney.TARGUNITMONEY_PHYSICAL):
                // Stamina is a float, so the comparison is done in floating point. A cost of 5
                // against 4 stamina is not enough.
                return MoneyCount <= PhysicalCount;
            case ((uint)TargUnitMoney.TARGUNITMONEY_HONOR):
                // Reads the honor property, which decodes the obscured backing field on each call.
                return MoneyCount <= honor;
            case ((uint)TargUnitMoney.TARGUNITMONEY_GROUP_GOLD):
                // Group gold is not stored here. It is read from the fleet member data at call
                // time.
                return MoneyCount <= FleetMyData.Instance().GetMyMemberData.contribution;
            default:
                break;
        }
        return false;
    }

    //是否是自身
    public bool IsMySelf(uint vUserId)
    {
        // True only for the id loaded from the profile. Before the profile arrives, ID holds its
        // field default.
        return vUserId == this.ID;
    }

    /// <summary>
    /// Adds no behaviour of its own beyond the base call. The full profile load calls it with true
    /// once every field has been written.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);

        if (IsInit)
        {
            return;
        }
    }

    void OnEnable()
    {
        // Each registration here is paired with an UnRegistEvent in OnDisable. A new handler must
        // be added to both so that re-enabling does not leave a stale or duplicate subscription.
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleReceiveUserInfo));//接收玩家信息结果
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_RACE_CAR_DECALS_FLAG_UPDATE, new RegistFunction(this.OnHandleCarDecalsFlagUpdate));//贴纸信息更新
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION, new RegistFunction(OnHandleNotifyCharModification));//玩家信息属性通知改变
        // This registration uses a FightingEvent id rather than one of the WebEvent message ids.
        // Its handler only re-resolves UserName from the player config.
        RegistEvent((uint)GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(this.OnHandleNameInfo));
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_CLIENT_SETTINGS, new RegistFunction(this.OnHandleClientSetting));//收到玩家的多个累加的设置
    }

    void OnDisable()
    {
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleReceiveUserInfo));//接收玩家信息结果
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_RACE_CAR_DECALS_FLAG_UPDATE, new RegistFunction(this.OnHandleCarDecalsFlagUpdate));//贴纸信息更新
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION, new RegistFunction(OnHandleNotifyCharModification));//玩家信息属性通知改变
        UnRegistEvent((uint)GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(this.OnHandleNameInfo));
        UnRegistEvent ((uint)GameEvent.WebEvent.kMSGIDX_REP_CLIENT_SETTINGS, new RegistFunction(this.OnHandleClientSetting));//收到玩家的多个累加的设置
    }

    /// <summary>
    /// Unity calls Awake before OnEnable on the same object, so this table exists before any change
    /// notice can reach OnHandleNotifyCharModification.
    /// </summary>
    void Awake()
    {
        // Dictionary.Add throws on a duplicate key, so each Mod value may appear only once in this
        // table.
        _typeToFuncHandle = new Dictionary<Mod, HandleCharacterInfoFieldChange>();
        // Copper and gold are handled at different widths. The copper handler reads 8 bytes and
        // the gold handler reads 4, so the server record lengths must match those widths.
        _typeToFuncHandle.Add(Mod.UMT_copper, handleCharacterInfoFieldChange_Copper);
        _typeToFuncHandle.Add(Mod.UMT_gold, handleCharacterInfoFieldChange_Diamond);
        _typeToFuncHandle.Add(Mod.UMT_physical, handleCharacterInfoFieldChange_Physical);
        _typeToFuncHandle.Add(Mod.UMT_physical_auto_recover_count, handleCharacterInfoFieldChange_PhysicalRecoverCount);
        _typeToFuncHandle.Add(Mod.UMT_vip_level, handleCharacterInfoFieldChange_vip_level);
        _typeToFuncHandle.Add(Mod.UMT_vip_forever_reward_flag, handleCharacterInfoFieldChange_vip_forever_reward_flag);
        _typeToFuncHandle.Add (Mod.UMT_vip_activity_forever_flag, handle_vip_activity_forever_flag);
        _typeToFuncHandle.Add (Mod.UMT_vip_activity_daily_flag, handle_vip_activity_daily_flag);
        _typeToFuncHandle.Add (Mod.UMT_invest, handle_invest_flag);
        _typeToFuncHandle.Add (Mod.UMT_driver_level, handle_driver_level);
        _typeToFuncHandle.Add (Mod.UMT_group_consume_funds_count, handle_group_consume_funds_count);
        _typeToFuncHandle.Add (Mod.UMT_league_left_join_times, handle_league_left_join_times);
        _typeToFuncHandle.Add (Mod.UMT_league_ticket_flag, handle_league_ticket_flag);

        // A notice type must appear in this table to take effect. Any Mod value added to the
        // protocol without an entry here is only logged by the notice handler.
        _typeToFuncHandle.Add(Mod.UMT_total_buy_diamond, handleCharacterInfoFieldChange_total_buy_diamond);
        _typeToFuncHandle.Add(Mod.UMT_cost_gift_count, handleGiftCountFieldChange);
        _typeToFuncHandle.Add(Mod.UMT_morale, handleCharacterInfoFieldChange_morale);
        _typeToFuncHandle.Add(Mod.UMT_reaction_level, handleCharacterInfoFieldChange_reaction_level);
        _typeToFuncHandle.Add(Mod.UMT_control_level, handleCharacterInfoFieldChange_control_level);
        _typeToFuncHandle.Add(Mod.UMT_drift_level, handleCharacterInfoFieldChange_drift_level);
        _typeToFuncHandle.Add(Mod.UMT_injection_two_level, handleCharacterInfoFieldChange_injection_two_level);
        _typeToFuncHandle.Add(Mod.UMT_injection_ultimate_level, handleCharacterInfoFieldChange_injection_ultimate_level);
        _typeToFuncHandle.Add(Mod.UMT_treasure_step_count, handleCharacterInfoFieldChange_treasure_step_count);
        _typeToFuncHandle.Add(Mod.UMT_treasure_play_count, handleCharacterInfoFieldChange_treasure_play_count);
        _typeToFuncHandle.Add(Mod.UMT_treasure_free_count, handleCharacterInfoFieldChange_treasure_free_count);
        _typeToFuncHandle.Add(Mod.UMT_buy_physical_count, handleCharacterInfoFieldChange_buy_physical_count);
        _typeToFuncHandle.Add(Mod.UMT_cup, handleCharacterInfoFieldChangeCupCount);
        _typeToFuncHandle.Add(Mod.UMT_car_team_idx, handleCharacterInfoFieldChange_CarTeamID);
        _typeToFuncHandle.Add(Mod.UMT_treasure_box_free_count, handleCharacterInfoFieldChange_treasure_box_free_count);
        // From here the handlers follow the OnHandle naming, but they have the same delegate shape
        // as those above, taking only the record's value bytes.
        _typeToFuncHandle.Add(Mod.UMT_new_hand_award_step, this.OnHandleNewHandAwardStep);
        _typeToFuncHandle.Add(Mod.UMT_chater_reward_flag, this.OnHandleChaterRewardFlag);
        _typeToFuncHandle.Add((Mod.UMT_honor), this.OnHandleHonor);
        _typeToFuncHandle.Add(Mod.UMT_vip_card_level, this.OnHandleVipCardLevel);
        _typeToFuncHandle.Add(Mod.UMT_vip_card_has_reward, this.OnHandleVipCardHasReward);
        _typeToFuncHandle.Add(Mod.UMT_noble_gift_level, this.OnHandleNobleGiftLevel);
        _typeToFuncHandle.Add(Mod.UMT_item_equip_up_buff_time, this.OnHandleEquipUpBuffTime);
        _typeToFuncHandle.Add(Mod.UMT_last_enter_day_count, this.OnHandleLastEnterDayCount);
        _typeToFuncHandle.Add(Mod.UMT_lottery_free_count, this.OnHandleLotteryFreeCount);
        _typeToFuncHandle.Add(Mod.UMT_lottery_copper_count, this.OnHandleLotteryCopperCount);
        _typeToFuncHandle.Add(Mod.UMT_lottery_period, this.OnHandleLotteryPeriod);
        _typeToFuncHandle.Add(Mod.UMT_lottery_gold_count, this.OnHandleLotteryGoldCount);
        _typeToFuncHandle.Add(Mod.UMT_lottery_op_time, this.OnHandleLotteryOpTime);
        _typeToFuncHandle.Add(Mod.UMT_active_sum, this.OnHandleActiviteSum);
        _typeToFuncHandle.Add(Mod.UMT_code_key_flag, this.OnHandleCodeKeyFlag);
        _typeToFuncHandle.Add(Mod.UMT_pvp_first_win_time, this.OnHandlePVPFirstWinTime);
        _typeToFuncHandle.Add(Mod.UMT_active_award_flag, this.OnHandleActiviteRewardFlag);
        _typeToFuncHandle.Add(Mod.UMT_has_exchange_classical_integral, this.OnHandleExchangeClassicFlag);
        _typeToFuncHandle.Add(Mod.UMT_treasure_honour_count, this.OnHandleTreasureHonourCount);
        _typeToFuncHandle.Add(Mod.UMT_group_idx, this.OnHandleGroupID);
        // The three crown entries each map to a handler that reads 2 bytes into a ushort field.
        _typeToFuncHandle.Add(Mod.UMT_gold_crown,OnHandleGoldCrown);
        _typeToFuncHandle.Add(Mod.UMT_silver_crown,OnHandleSilverCrown);
        _typeToFuncHandle.Add(Mod.UMT_copper_crown,OnHandleCopperCrown);
        _typeToFuncHandle.Add(Mod.UMT_car_team_reward_flag,OnHandleCarTeamRewardFlag);
        _typeToFuncHandle.Add(Mod.UMT_pvp_win_streak_times,OnHandlePVPWinTreakTimes);
        _typeToFuncHandle.Add (Mod.UMT_pvp_score, this.OnHandlePvpScore);
        _typeToFuncHandle.Add (Mod.UMT_pvp_total_times, this.OnHandlePvpTotalTimes);
        _typeToFuncHandle.Add (Mod.UMT_pvp_win_times, this.OnHandlePvpWinTimes);
        _typeToFuncHandle.Add (Mod.UMT_lanbetec_today_distance, this.OnHandleLanbetecTodayDistance);
        _typeToFuncHandle.Add (Mod.UMT_lanbetec_today_time, this.OnHandleLanbetecTodayTime);
        _typeToFuncHandle.Add (Mod.UMT_lanbetec_last_week_distance, this.OnHandleLanbetecLastWeekDistance);
        _typeToFuncHandle.Add (Mod.UMT_car_team_chall_cd, this.OnHandleCarTeamChallCD);
        _typeToFuncHandle.Add (Mod.UMT_car_team_chall_fight_times, this.OnHandleCarTeamChallTimes);
        _typeToFuncHandle.Add (Mod.UMT_pvp_win_streak_award_times, this.OnHandlePVPWinStreakAwardTimes);
        _typeToFuncHandle.Add (Mod.UMT_total_star, this.OnHandleTotalStar);

		// World-league entries. The grade and classify handlers read one byte, the max-grade
		// handler reads 4 bytes, and the award flag handler reads 8 bytes.
		_typeToFuncHandle.Add (Mod.UMT_world_comp_join_times, this.OnHandle_world_comp_join_times);
		_typeToFuncHandle.Add (Mod.UMT_world_grade, this.OnHandle_world_grade);
		_typeToFuncHandle.Add (Mod.UMT_world_integral, this.OnHandle_world_integral);
		_typeToFuncHandle.Add (Mod.UMT_classify_times, this.OnHandle_classify_times);
		_typeToFuncHandle.Add (Mod.UMT_grade_award_flag, this.OnHandle_grade_award_flag);
        _typeToFuncHandle.Add(Mod.UMT_world_max_grade, this.OnHandle_world_max_grade);
    }

    void Update()
    {
	        
    }

    /// <summary>
    /// Reached through kMSGIDX_REP_CLIENT_SETTINGS. The full profile load performs the same two
    /// assignments from char_info, so whichever message arrives last decides the settings and guide
    /// flag.
    /// </summary>
    object OnHandleClientSetting(object pSender){
		// The whole settings object is replaced rather than merged. The guide flag is copied out
		// again right after, so UIGuideManager follows the latest settings.
		RepClientSettings recCharInfoData = pSender as RepClientSettings;
        bin_client_settings = recCharInfoData.bin_client_settings;
        UIGuideManager.GuideFlag = bin_client_settings.client_settings.guide_function_flag;
        return null;
	}

	/// <summary>
	/// Applies num updates in order. opt_type 1 sets a sticker's bit, opt_type 2 clears it, and any
	/// other opt_type leaves the byte as it was.
	/// </summary>
	object OnHandleCarDecalsFlagUpdate(object pSender)
	{
		NotifyRaceCarDecalsFlagUpdate recCharInfoData = pSender as NotifyRaceCarDecalsFlagUpdate;
		// The loop is bounded by num, not by infoList's length, so the message must hold at least
		// num entries.
		for (int i = 0; i < recCharInfoData.num; i++) {
		
            NotifyRaceCarDecalsFlag tmpData = recCharInfoData.infoList [i];
			// A sticker index is split into a byte row and a bit within that row. For example, idx
			// 13 gives row 1 and bit 5, so the mask is 32.
			uint row = (uint)((int)tmpData.decals_idx / 8);
			uint col = (uint)((int)tmpData.decals_idx % 8);
			// Turns the bit position 0 to 7 into its mask, from 1 up to 128. Math.Pow works in
			// doubles, and the result is cast back to uint.
			col = (uint)Math.Pow ((double)2, (double)col);
            // The row must index an existing byte of flagList. Sticker indices 0 to 7 use byte 0,
            // 8 to 15 use byte 1, and so on.
            uint key = decalsFlagData.flagList[row];

			// opt_type 2 clears the bit only when it is set, and opt_type 1 sets it only when it
			// is clear. A repeated notice therefore leaves the byte unchanged instead of adding or
			// subtracting the mask twice.
			if ((key & col) > 0) {
				if (tmpData.opt_type == 2) {
                    // Because the bit is known to be set, subtracting the mask clears exactly that
                    // bit. For example, 33 with mask 32 becomes 1.
                    decalsFlagData.flagList[row] = (byte)(key - col);
				}
			} else {
				if (tmpData.opt_type == 1) {
                    // Because the bit is known to be clear, adding the mask sets exactly that bit
                    // with no carry into the next bit. For example, 1 with mask 32 becomes 33.
                    decalsFlagData.flagList[row] = (byte)(key + col);
				}
			}
		}

		return null;
	}

    // 玩家信息
    object OnHandleReceiveUserInfo(object pSender)
    {
        // An as-cast gives null for any other message type, and the first field access below would
        // then throw a NullReferenceException.
        CharacterInfo recCharInfoData = pSender as CharacterInfo;
        // Anchor for the first-win countdown. It must be taken at the same moment pvpFirstWinTime
        // is loaded below so that RemainTime measures from receipt.
        firstWinReceivedTime = (uint)Time.realtimeSinceStartup;

        // The stamina recovery limits come from game config, not from the server message. Config
        // must be loaded before the profile arrives.
        physicalMaxRecoveryCount = DataConfigGame.EnergyRecovery;//当前体力最大恢复次数
        physicalCountDownTime = DataConfigGame.EnergyRecoveryTime;//每次恢复的时间

        // The id, name and flags are read through the CharacterBase view of char_info. Every other
        // field is read from char_info directly.
        ID = ((CharacterBase)recCharInfoData.char_info).char_id;
        UserName = ((CharacterBase)recCharInfoData.char_info).name;
        // Reset to the constant on every load rather than taken from the message.
        QQName = "QQName";
        Flags = ((CharacterBase)recCharInfoData.char_info).flags;
        Account_id = recCharInfoData.char_info.account_id;
        pic_id = recCharInfoData.char_info.pic_id;
        // Both currencies go through the obscured properties, so the plain values are converted as
        // they are stored.
        DiamondCount = recCharInfoData.char_info.gold;
		CoinCount = recCharInfoData.char_info.copper;
		MaxCoin = recCharInfoData.char_info.max_copper;
        Title = recCharInfoData.char_info.title;
        title_max = recCharInfoData.char_info.title_max;
        // The server stamina value decides below whether a countdown starts. A value of 5 or more
        // leaves the timer at a full period with no start time recorded.
        PhysicalCount = recCharInfoData.char_info.physical;
        VipLevel = recCharInfoData.char_info.vip_level;
        cup = recCharInfoData.char_info.cup;
        car_team_idx = recCharInfoData.char_info.car_team_idx;
        // Free draws grow by one per 10 cups, with a cap of 10. Cup 0 gives 1, cup 37 gives 4, and
        // cup 95 or more gives 10. The same formula is repeated in the cup change handler and must
        // stay identical.
        freeLotteryTime = (int)Math.Min(cup / 10 + 1, 10);
        total_star = recCharInfoData.char_info.total_star;

        totalBuyDiamond = recCharInfoData.char_info.total_buy_diamond;
        be_present_energy_count = recCharInfoData.char_info.be_present_energy_count;
        online_record_day = recCharInfoData.char_info.online_record_day;
        last_enter_day_count = recCharInfoData.char_info.last_enter_day_count;
        vip_verify_day = recCharInfoData.char_info.vip_verify_day;
        morale = recCharInfoData.char_info.morale;
        online_awards = recCharInfoData.char_info.online_awards;
        vip_online_awards = recCharInfoData.char_info.vip_online_awards;
        vacation_online_awards = recCharInfoData.char_info.vacation_online_awards;
        vip_forever_reward_flag = recCharInfoData.char_info.vip_forever_reward_flag;
        treasure_box_free_count = recCharInfoData.char_info.treasure_box_free_count;

        reaction_level = recCharInfoData.char_info.reaction_level;
        control_level = recCharInfoData.char_info.control_level;
        drift_level = recCharInfoData.char_info.drift_level;
        injection_two_level = recCharInfoData.char_info.injection_two_level;
        injection_ultimate_level = recCharInfoData.char_info.injection_ultimate_level;
        treasure_step_count = recCharInfoData.char_info.treasure_step_count;
        treasure_play_count = recCharInfoData.char_info.treasure_play_count;
        treasure_free_count = recCharInfoData.char_info.treasure_free_count;
        treasure_honour_count = recCharInfoData.char_info.treasure_honour_count;
        costGiftCount = recCharInfoData.char_info.cost_gift_count;

        instance_backup_id = recCharInfoData.char_info.instance_backup_id;
        last_update_physical_time = recCharInfoData.char_info.last_update_physical_time;
        // Passes the server's current second count to TimeUtils. The same cur_server_time_sec is
        // used again below to work out elapsed stamina time.
        TimeUtils.StoreServerTime(recCharInfoData.char_info.cur_server_time_sec);
        LogManager.Log("last_update_physical_time:" + this.last_update_physical_time);
        instance_backup_duration = recCharInfoData.char_info.instance_backup_duration;
        buy_physical_count = recCharInfoData.char_info.buy_physical_count;
        physicalAutoRecoverCount = recCharInfoData.char_info.physical_auto_recover_count;
        select_reaction_level = recCharInfoData.char_info.select_reaction_level;
        select_control_level = recCharInfoData.char_info.select_control_level;
        select_drift_level = recCharInfoData.char_info.select_drift_level;
        select_injection_two_level = recCharInfoData.char_info.select_injection_two_level;
        select_injection_ultimate_level = recCharInfoData.char_info.select_injection_ultimate_level;
        pvp_score = recCharInfoData.char_info.pvp_score;
        pvp_total_times = recCharInfoData.char_info.pvp_total_times;
        pvp_win_times = recCharInfoData.char_info.pvp_win_times;
        // The profile field is named hand_award_step, and it feeds newHandAwardStep, which the
        // 2-byte UMT_new_hand_award_step record also updates.
        newHandAwardStep = recCharInfoData.char_info.hand_award_step;
        chapterRewardFlag = recCharInfoData.char_info.chater_reward_flag;
        car_team_period = recCharInfoData.char_info.car_team_period;
        honor = recCharInfoData.char_info.honor;
        // Set from the same source as pic_id and kept alongside it as a separate field.
        pictureId = (byte)recCharInfoData.char_info.pic_id;
        realm_idx = recCharInfoData.char_info.realm_idx;
        // 积分赛总积分
        this.classicalTotalScore = recCharInfoData.char_info.classical_total_score;
        this.vip_card_lv = recCharInfoData.char_info.vip_card_lv;
        this.vip_card_end_time = recCharInfoData.char_info.vip_card_end_time;
        this.has_rec_vip_card_reward = recCharInfoData.char_info.has_rec_vip_card_reward;
        this.code_key_flag = recCharInfoData.char_info.code_key_flag;
        this.noble_gift_lv = recCharInfoData.char_info.noble_gift_lv;
        this.item_equip_up_buff_time = recCharInfoData.char_info.item_equip_up_buff_time;
        this.create_time = recCharInfoData.char_info.create_time;
        this.lottery_free_count = recCharInfoData.char_info.lottery_free_count;
        this.lottery_copper_count = recCharInfoData.char_info.lottery_copper_count;
        this.lottery_period = recCharInfoData.char_info.lottery_period;
        this.lottery_gold_count = recCharInfoData.char_info.lottery_gold_count;
        this.lottery_op_time = recCharInfoData.char_info.lottery_op_time;
        this.active_sum = recCharInfoData.char_info.active_sum;
		this.active_award_flag = recCharInfoData.char_info.active_award_flag;
        // Paired with firstWinReceivedTime, taken at the top of this method, so GetPVPFirstWinTime
        // counts down from the moment this profile arrived.
        pvpFirstWinTime = recCharInfoData.char_info.pvp_first_win_time;
        this.group = recCharInfoData.char_info.group;
        this.group_gift_flag = recCharInfoData.char_info.group_gift_flag;
        this.hasExchangeClassicalIntegral = recCharInfoData.char_info.has_exchange_classical_integral;
        this.gold_crown = recCharInfoData.char_info.gold_crown;
        this.silver_crown = recCharInfoData.char_info.silver_crown;
        this.copper_crown = recCharInfoData.char_info.copper_crown;
        this.carTeamRewardFlag = recCharInfoData.char_info.car_team_reward_flag;

        // sign_name is written only here. There is no change record for it.
        this.sign_name = recCharInfoData.char_info.sign_name;
        pvpWinStreakTimes = recCharInfoData.char_info.pvp_win_streak_times;
        this.LANBETECTodayDistance = recCharInfoData.char_info.lanbetec_today_distance;
        this.LANBETECTodayTime = recCharInfoData.char_info.lanbetec_today_time;
        this.LANBETECLastWeekDistance = recCharInfoData.char_info.lanbetec_last_week_distance;

        this.carTeamChallengeCD = recCharInfoData.char_info.car_team_chall_cd;
        // Local receipt time for carTeamChallengeCD, which holds seconds remaining. The two are
        // read together to count the cooldown down locally.
        this.receiveTeamChallCDTime = (uint)Time.realtimeSinceStartup;
        this.carTeamChallFightTimes = recCharInfoData.char_info.car_team_chall_fight_times;
        pvpWinStreakAwardTimes = recCharInfoData.char_info.pvp_win_streak_award_times;
        vipActivityForeverFlag = recCharInfoData.char_info.vip_activity_forever_flag;
        vipActivityDailyFlag = recCharInfoData.char_info.vip_activity_daily_flag;
        driversLv = recCharInfoData.char_info.driver_lv;
        group_consume_funds_count = recCharInfoData.char_info.group_consume_funds_count;
        league_left_join_times = recCharInfoData.char_info.league_left_join_times;
        league_ticket_flag = recCharInfoData.char_info.league_ticket_flag;
        investFlag = recCharInfoData.char_info.investFlag;

		this.world_comp_join_times = recCharInfoData.char_info.world_comp_join_times;
		this.world_grade = recCharInfoData.char_info.world_grade;
		this.world_integral = recCharInfoData.char_info.world_integral;
		this.classify_times = recCharInfoData.char_info.classify_times;
		this.grade_award_flag = recCharInfoData.char_info.grade_award_flag;
        this.world_max_grade = recCharInfoData.char_info.world_max_grade;

        // Settings, sticker flags and rank info are taken by reference from the message objects,
        // replacing the instances created at field initialisation.
        bin_client_settings = recCharInfoData.char_info.bin_client_settings;
        UIGuideManager.GuideFlag = bin_client_settings.client_settings.guide_function_flag;
        decalsFlagData = recCharInfoData.char_info.decalsFlagData;
        classifyRankInfo = recCharInfoData.char_info.classifyRankInfo;
        // Called only after every profile field above has been written, so code that checks the
        // initialised state afterwards reads a complete profile. The stamina countdown below is
        // set after this call.
        SetIsInit(true);

        // Every full load restarts the stamina countdown, so a reconnect resets the local timer to
        // the server's view.
        thisCountDownTime = physicalCountDownTime;//每次进来倒计时，就会重新开始计时

        // The countdown only runs below the stamina cap of 5. That cap is also hard-coded in
        // PhyaicalCountDown and in the stamina change handler.
        if (PhysicalCount < 5f)
        {
            // Stays 0 when the server has no last-update time, which makes the countdown start
            // from a full period.
            uint timeSpan = 0;
            if (last_update_physical_time != 0)
            {
                // Elapsed seconds since the server last updated stamina. An elapsed time longer
                // than one recovery period is treated as 0, so the timer restarts from a full
                // period.
                timeSpan = recCharInfoData.char_info.cur_server_time_sec - last_update_physical_time;
                if (timeSpan < 0)
                {
                    timeSpan = 0;
                    Debug.LogError("服务器数据错误！");
                }
                else if (timeSpan > physicalCountDownTime)
                {
                    timeSpan = 0;
                    Debug.LogError("服务器数据错误！");
                }
            }

            // Taken before thisCountDownTime is shortened, so the remaining time below is measured
            // from this instant.
            receivedPhysicalTime = Time.realtimeSinceStartup;
            if (physicalCountDownTime - timeSpan < 0)
            {
                Debug.LogError("体力时间：timeSpan" + timeSpan + " physicalCountDownTime - timeSpan:" + (physicalCountDownTime - timeSpan));
            }
            // Remaining time is one period minus the elapsed time. For example, a 300 s period
            // with 120 s elapsed leaves 180 s, counted from receivedPhysicalTime.
            thisCountDownTime = Math.Max(0, physicalCountDownTime - timeSpan);
            // Cleared so that a read of the physicalPercent field before the next recompute does
            // not show the previous countdown's progress.
            physicalPercent = 0; 
        }
        return null;
    }

    /// <summary>
    /// Public as well as registered for kMSGIDX_NOTIFY_CHAR_MODIFICATION. With mod_count 0 the loop
    /// does nothing and no field event is raised.
    /// </summary>
    public object OnHandleNotifyCharModification(object pSend)
    {
        NotifyCharModification rNotifyCharModification = pSend as NotifyCharModification;
        // Notice layout: mod_count records, each made of a ushort type, a byte length, then length
        // bytes of value.
        ByteArray temp = new ByteArray(rNotifyCharModification.buffer);
        LogManager.LogNet("==========char modify start==========");
        ushort type = 0;
        byte length = 0;
        for (ushort i = 0; i < rNotifyCharModification.mod_count; i++)
        {
            // Each record starts with a 2-byte type and a 1-byte length. For example, a copper
            // record has length 8, so the next 8 bytes become raw and the copper handler reads
            // them as one 64-bit value.
            temp.Get_(out type);
            temp.Get_(out length);
            // The value bytes are always consumed, even for unhandled types, so the read position
            // stays aligned with the next record.
            byte[] raw = temp.GetByteArray_(length);
            LogManager.Log((Mod)type);
            HandleCharacterInfoFieldChange handle;
            if (_typeToFuncHandle.TryGetValue((Mod)type, out handle))
            {
                // A handler that reads more bytes than its record holds makes BitConverter throw
                // ArgumentException. That ends this loop, and the records after it in the same
                // notice are not applied.
                handle(raw);
            }
            else
            {
                LogManager.Log("charModification unhandle type:" + (Mod)type);
            }
        }
        LogManager.LogNet("==========char modify end==========");
        return null;
    }

    /// <summary>
    /// Reads 8 bytes from offset 0. The old value is kept first so that it can go out as the event
    /// payload once the new one is stored.
    /// </summary>
    void handleCharacterInfoFieldChange_Copper(byte[] raw)
    {
        ulong oldValue = CoinCount;
		CoinCount = BitConverter.ToUInt64(raw, 0);
		LogManager.Log("金币 oldValue:" + oldValue + " /newValue:" + CoinCount + " /deltaValue:" + Mathf.Abs((long)(oldValue - CoinCount)));
        // The event id is the base id plus the field's Mod value, so listeners subscribe per
        // field. The payload is the old value, and the new value is read back from this object.
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_copper, oldValue);
    }
    /// <summary>
    /// Diamond records carry 4 bytes. The value widens into the 64-bit property, and the old value
    /// is narrowed to uint for the log and the event payload.
    /// </summary>
    void handleCharacterInfoFieldChange_Diamond(byte[] raw)
    {
        uint oldValue = (uint)DiamondCount;
		DiamondCount = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("钻石 oldValue:" + oldValue + " /newValue:" + DiamondCount + " /deltaValue:" + (oldValue - DiamondCount));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_gold, oldValue);
    }
    /// <summary>
    /// The stamina record is a single byte. The old value is truncated to a whole number, so 4.6
    /// stamina would be reported as 4.
    /// </summary>
    void handleCharacterInfoFieldChange_Physical(byte[] raw)
    {
        byte oldValue = (byte)PhysicalCount;
        PhysicalCount = raw[0];
        LogManager.Log("体力oldValue:" + oldValue + " /newValue:" + PhysicalCount + " /deltaValue:" + (oldValue - PhysicalCount) + " Time:" + DateTime.Now);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_physical, oldValue);
        // The countdown is restarted when stamina went up, or when it was at the cap of 5 or more
        // before the change, which means a consumption has just started regeneration.
        if (PhysicalCount - oldValue > 0 || oldValue >= 5)
        {
            receivedPhysicalTime = Time.realtimeSinceStartup;
            thisCountDownTime = physicalCountDownTime;
            physicalPercent = 0;
        }
    }
    /// <summary>
    /// A single byte. Once it reaches physicalMaxRecoveryCount, PhyaicalCountDown reports no
    /// countdown even when stamina is below 5.
    /// </summary>
    void handleCharacterInfoFieldChange_PhysicalRecoverCount(byte[] raw)
    {
        ushort oldValue = physicalAutoRecoverCount;
        physicalAutoRecoverCount = raw[0];
        LogManager.Log("体力恢复次数oldValue:" + oldValue + " /newValue:" + physicalAutoRecoverCount + " /deltaValue:" + (oldValue - physicalAutoRecoverCount) + " Time:" + DateTime.Now);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_physical_auto_recover_count, oldValue);
    }
    /// <summary>
    /// A single byte replaces VipLevel, and the event carries the previous level.
    /// </summary>
    void handleCharacterInfoFieldChange_vip_level(byte[] raw)
    {
        byte oldValue = VipLevel;
        VipLevel = raw[0];
        LogManager.Log("VIP oldValue:" + oldValue + " /newValue:" + VipLevel + " /deltaValue:" + (oldValue - VipLevel));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_vip_level, oldValue);
    }
    /// <summary>
    /// Replaced whole from 8 bytes rather than merged with the old flags.
    /// </summary>
    void handleCharacterInfoFieldChange_vip_forever_reward_flag(byte[] raw)
    {
        ulong oldValue = vip_forever_reward_flag;
        vip_forever_reward_flag = BitConverter.ToUInt64(raw, 0);
        LogManager.Log("vip领奖记录 oldValue:" + oldValue + " /newValue:" + vip_forever_reward_flag + " /deltaValue:" + (oldValue - vip_forever_reward_flag));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_vip_forever_reward_flag, oldValue);
    }

    // VIP礼包 永久奖励
    void handle_vip_activity_forever_flag(byte[] raw)
    {
        // Replaced whole from an 8-byte record. The old 64-bit value goes out as the payload.
        ulong oldValue = vipActivityForeverFlag;
        vipActivityForeverFlag = BitConverter.ToUInt64(raw, 0);
        LogManager.Log("vip礼包活动永久标记 oldValue:" + oldValue + " /newValue:" + vipActivityForeverFlag + " /deltaValue:" + (oldValue - vipActivityForeverFlag));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_vip_activity_forever_flag, oldValue);
    }

    // VIP礼包 每日限时领取
    void handle_vip_activity_daily_flag(byte[] raw)
    {
        // Same layout as the forever flag. An 8-byte record replaces the whole value.
        ulong oldValue = vipActivityDailyFlag;
        vipActivityDailyFlag = BitConverter.ToUInt64(raw, 0);
        LogManager.Log("vip每日礼包领取标记 oldValue:" + oldValue + " /newValue:" + vipActivityDailyFlag + " /deltaValue:" + (oldValue - vipActivityDailyFlag));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_vip_activity_daily_flag, oldValue);
    }

    // 投资车行
    void handle_invest_flag(byte[] raw)
    {
        // Reads 4 bytes into investFlag. A shorter record throws before the field is changed.
        uint oldValue = investFlag;
        investFlag = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("投资车行标记 oldValue:" + oldValue + " /newValue:" + investFlag + " /deltaValue:" + (oldValue - investFlag));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_invest, oldValue);
    }

    // 大联赛票
    void handle_league_ticket_flag(byte[] raw)
    {
        // Takes the first byte of the record. Any extra bytes are ignored.
        byte oldValue = league_ticket_flag;
        league_ticket_flag = raw[0];
        LogManager.Log("大奖赛入场券使用标志 oldValue:" + oldValue + " /newValue:" + league_ticket_flag + " /deltaValue:" + (oldValue - league_ticket_flag));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_league_ticket_flag, oldValue);
    }

    // 大联赛次数
    void handle_league_left_join_times(byte[] raw)
    {
        // Read as a 4-byte unsigned count and stored as is.
        uint oldValue = league_left_join_times;
        league_left_join_times = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("大联赛剩余参赛次数 oldValue:" + oldValue + " /newValue:" + league_left_join_times + " /deltaValue:" + (oldValue - league_left_join_times));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_league_left_join_times, oldValue);
    }

    // 车手等级
    void handle_driver_level(byte[] raw)
    {
        // Raises the event that ChangeFieldDefine.CHARINFO_MASTEXP names, with the previous level
        // as payload.
        byte oldValue = driversLv;
        driversLv = raw[0];
        LogManager.Log("车手等级 oldValue:" + oldValue + " /newValue:" + driversLv + " /deltaValue:" + (oldValue - driversLv));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_driver_level, oldValue);
    }

    // 帮派贡献
    void handle_group_consume_funds_count(byte[] raw)
    {
        // A 4-byte count replaces the stored consumption total.
        uint oldValue = group_consume_funds_count;
        group_consume_funds_count = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("帮派贡献消费量 oldValue:" + oldValue + " /newValue:" + group_consume_funds_count + " /deltaValue:" + (oldValue - group_consume_funds_count));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_group_consume_funds_count, oldValue);
    }

    void handleCharacterInfoFieldChange_total_buy_diamond(byte[] raw)
    {
        // A 4-byte total replaces the old one. The old value goes out as the payload.
        uint oldValue = totalBuyDiamond;
        totalBuyDiamond = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("购买钻石总数 oldValue:" + oldValue + " /newValue:" + totalBuyDiamond + " /deltaValue:" + (oldValue - totalBuyDiamond));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_total_buy_diamond, oldValue);
    }
    void handleGiftCountFieldChange(byte[] raw)
    {
        // The stored field is a byte filled from the record's first byte. The old value is widened
        // to uint for the event.
        uint oldValue = costGiftCount;
        costGiftCount = raw[0];
        LogManager.Log("充值礼包领取阶段 oldValue:" + oldValue + " /newValue:" + costGiftCount + " /deltaValue:" + (oldValue - costGiftCount));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_cost_gift_count, oldValue);
    }
    void handleCharacterInfoFieldChange_morale(byte[] raw)
    {
        // This event id equals the one that ChangeFieldDefine.CHARINFO_MORALE describes, because
        // that enum member is built from Mod.UMT_morale.
        uint oldValue = morale;
        morale = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("身价 oldValue:" + oldValue + " /newValue:" + morale + " /deltaValue:" + (oldValue - morale));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_morale, oldValue);
    }
    void handleCharacterInfoFieldChange_reaction_level(byte[] raw)
    {
        // Only the learned reaction level changes. select_reaction_level keeps its value from the
        // last full load.
        byte oldValue = reaction_level;
        reaction_level = raw[0];
        LogManager.Log("反应速度 oldValue:" + oldValue + " /newValue:" + reaction_level + " /deltaValue:" + (oldValue - reaction_level));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_reaction_level, oldValue);
    }
    void handleCharacterInfoFieldChange_control_level(byte[] raw)
    {
        // One byte replaces control_level. select_control_level is left unchanged.
        byte oldValue = control_level;
        control_level = raw[0];

        LogManager.Log("操控技术 oldValue:" + oldValue + " /newValue:" + control_level + " /deltaValue:" + (oldValue - control_level));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_control_level, oldValue);
    }
    void handleCharacterInfoFieldChange_drift_level(byte[] raw)
    {
        // One byte replaces drift_level. The player's selected drift level is left as it was.
        byte oldValue = drift_level;
        drift_level = raw[0];

        LogManager.Log("飘移技术 oldValue:" + oldValue + " /newValue:" + drift_level + " /deltaValue:" + (oldValue - drift_level));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_drift_level, oldValue);
    }
    void handleCharacterInfoFieldChange_injection_two_level(byte[] raw)
    {
        // Only the first byte of the record is used for injection_two_level.
        byte oldValue = injection_two_level;
        injection_two_level = raw[0];

        LogManager.Log("二级喷射技术 oldValue:" + oldValue + " /newValue:" + injection_two_level + " /deltaValue:" + (oldValue - injection_two_level));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_injection_two_level, oldValue);
    }
    void handleCharacterInfoFieldChange_injection_ultimate_level(byte[] raw)
    {
        // Only the first byte of the record is used for injection_ultimate_level.
        byte oldValue = injection_ultimate_level;
        injection_ultimate_level = raw[0];

        LogManager.Log("终极喷射技术 oldValue:" + oldValue + " /newValue:" + injection_ultimate_level + " /deltaValue:" + (oldValue - injection_ultimate_level));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_injection_ultimate_level, oldValue);
    }
    void handleCharacterInfoFieldChange_treasure_step_count(byte[] raw)
    {
        // Reads 2 bytes, matching the ushort field.
        ushort oldValue = treasure_step_count;
        treasure_step_count = BitConverter.ToUInt16(raw, 0);
        LogManager.Log("夺宝移动步长 oldValue:" + oldValue + " /newValue:" + treasure_step_count + " /deltaValue:" + (oldValue - treasure_step_count));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_treasure_step_count, oldValue);
    }
    void handleCharacterInfoFieldChange_treasure_play_count(byte[] raw)
    {
        // Reads 4 bytes. The log casts the difference to int so that an increase shows as a
        // negative delta rather than a wrapped number.
        uint oldValue = treasure_play_count;
        treasure_play_count = BitConverter.ToUInt32(raw, 0);
        LogManager.Log("夺宝次数 oldValue:" + oldValue + " /newValue:" + treasure_play_count + " /deltaValue:" + (int)(oldValue - treasure_play_count));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_treasure_play_count, oldValue);
    }
    void handleCharacterInfoFieldChange_treasure_free_count(byte[] raw)
    {
        // The field is a ushort read from 2 bytes. The old value is widened to uint for the
        // payload.
        uint oldValue = treasure_free_count;
        treasure_free_count = BitConverter.ToUInt16(raw, 0);
        LogManager.Log("免费夺宝使用次数 oldValue:" + oldValue + " /newValue:" + treasure_free_count + " /deltaValue:" + (int)(oldValue - treasure_free_count));
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_treasure_free_count, oldValue);
    }
    void handleCharacterInfoFieldChange_buy_physical_count(byte[] raw)
    {
        // Updates only the purchase count. The stamina countdown is not touched here.
        ushort oldValue = buy_physical_count;
        buy_physical_count = BitConverter.ToUInt16(raw, 0);
        LogManager.Log("体力购买次数 oldValue:" + oldValue + " /newValue:" + buy_physical_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_buy_physical_count, oldValue);
    }
    void handleCharacterInfoFieldChangeCupCount(byte[] raw)
    {
        uint oldValue = cup;
        // The free-draw count is recomputed right after this. For example, going from 19 to 20
        // cups moves freeLotteryTime from 2 to 3.
        cup = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("奖杯个数 oldValue:" + oldValue + " /newValue:" + cup);
        freeLotteryTime = (int)Math.Min(cup / 10 + 1, 10);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_cup, oldValue);
    }
    void handleCharacterInfoFieldChange_CarTeamID(byte[] raw)
    {
        // Read from 4 bytes. This is independent of the group field, which has its own record.
        uint oldValue = car_team_idx;
        car_team_idx = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("车队ID oldValue:" + oldValue + " /newValue:" + car_team_idx);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_car_team_idx, oldValue);
    }
    void handleCharacterInfoFieldChange_treasure_box_free_count(byte[] raw)
    {
        // A single byte is stored in the int property, so the new value is always between 0 and
        // 255.
        int oldValue = treasure_box_free_count;
        treasure_box_free_count = raw[0];

        LogManager.Log("免费夺宝使用次数 oldValue:" + oldValue + " /newValue:" + treasure_box_free_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_treasure_box_free_count, oldValue);
    }
    void OnHandleNewHandAwardStep(byte[] raw)
    {
        // Read from 2 bytes into the ushort step id.
        ushort oldValue = newHandAwardStep;
        newHandAwardStep = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("玩家新手领奖阶段ID oldValue:" + oldValue + " /newValue:" + newHandAwardStep);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_new_hand_award_step, oldValue);
    }
    void OnHandleChaterRewardFlag(byte[] raw)
    {
        // The whole 32-bit flag word is replaced from the record.
        uint oldValue = chapterRewardFlag;
        chapterRewardFlag = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("章节领奖标志位： oldValue:" + oldValue + " /newValue:" + chapterRewardFlag);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_chater_reward_flag, oldValue);
    }

    void OnHandleHonor(byte[] raw)
    {
        // The honor property stores through the obscured field, and the old value read from it
        // goes out as the payload.
        uint oldValue = honor;
        honor = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("荣誉值： oldValue:" + oldValue + " /newValue:" + honor);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_honor, oldValue);
    }

    void OnHandleVipCardLevel(byte[] raw)
    {
        // Only the card level changes here. vip_card_end_time stays as the last full load set it.
        byte oldValue = vip_card_lv;
        vip_card_lv = raw[0];

        LogManager.Log("月卡等级： oldValue:" + oldValue + " /newValue:" + vip_card_lv);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_vip_card_level, oldValue);
    }

    void OnHandleVipCardHasReward(byte[] raw)
    {
        // The flag is sent on the event as 1 or 0. Any nonzero byte received counts as true.
        byte oldValue = (byte)(has_rec_vip_card_reward ? 1 : 0);
        has_rec_vip_card_reward = raw [0] == 0 ? false : true;

        LogManager.Log("月卡奖励已领取： oldValue:" + oldValue + " /newValue:" + has_rec_vip_card_reward);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_vip_card_has_reward, oldValue);
    }

    void OnHandleNobleGiftLevel(byte[] raw)
    {
        // Read from 4 bytes into the gift level.
        uint oldValue = noble_gift_lv;
        noble_gift_lv = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("豪车礼包等级： oldValue:" + oldValue + " /newValue:" + noble_gift_lv);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_noble_gift_level, oldValue);
    }

    void OnHandleEquipUpBuffTime(byte[] raw)
    {
        // A 4-byte value replaces the buff time.
        uint oldValue = item_equip_up_buff_time;
        item_equip_up_buff_time = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("改装BUFF时间： oldValue:" + oldValue + " /newValue:" + item_equip_up_buff_time);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_item_equip_up_buff_time, oldValue);
    }

    void OnHandleLastEnterDayCount(byte[] raw)
    {
        // One byte replaces the day count.
        byte oldValue = last_enter_day_count;
        last_enter_day_count = raw[0];

        LogManager.Log("连续登录天： oldValue:" + oldValue + " /newValue:" + last_enter_day_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_last_enter_day_count, oldValue);
    }

    void OnHandleLotteryFreeCount(byte[] raw)
    {
        // One byte replaces the free draw count.
        byte oldValue = lottery_free_count;
        lottery_free_count = raw[0];

        LogManager.Log("老虎机免费抽奖次数： oldValue:" + oldValue + " /newValue:" + lottery_free_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lottery_free_count, oldValue);
    }

    void OnHandleLotteryCopperCount(byte[] raw)
    {
        // One byte replaces the copper draw count.
        byte oldValue = lottery_copper_count;
        lottery_copper_count = raw[0];

        LogManager.Log("老虎机金币抽奖次数： oldValue:" + oldValue + " /newValue:" + lottery_copper_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lottery_copper_count, oldValue);
    }

    void OnHandleLotteryPeriod(byte[] raw)
    {
        // A 4-byte value replaces the period number.
        uint oldValue = lottery_period;
        lottery_period = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("老虎机抽奖届数： oldValue:" + oldValue + " /newValue:" + lottery_period);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lottery_period, oldValue);
    }

    void OnHandleLotteryGoldCount(byte[] raw)
    {
        // The ushort count is read from 2 bytes. The old value is widened to uint for the event.
        uint oldValue = lottery_gold_count;
        lottery_gold_count = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("老虎机次数： oldValue:" + oldValue + " /newValue:" + lottery_gold_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lottery_gold_count, oldValue);
    }

    void OnHandleLotteryOpTime(byte[] raw)
    {
        // A 4-byte value replaces the last operation time.
        uint oldValue = lottery_op_time;
        lottery_op_time = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("老虎机最后抽奖时间： oldValue:" + oldValue + " /newValue:" + lottery_op_time);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lottery_op_time, oldValue);
    }

    void OnHandleActiviteSum(byte[] raw)
    {
        // 2 bytes are read into the ushort sum.
        uint oldValue = active_sum;
        active_sum = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("活跃值： oldValue:" + oldValue + " /newValue:" + active_sum);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_active_sum, oldValue);
    }

    void OnHandleCodeKeyFlag(byte[] raw)
    {
        // Only 2 bytes are read and widened into the 32-bit field, so the upper half is always
        // zero after this update.
        uint oldValue = code_key_flag;
        code_key_flag = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("激活码类型： oldValue:" + oldValue + " /newValue:" + code_key_flag);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_code_key_flag, oldValue);
    }

    void OnHandlePVPFirstWinTime(byte[] raw)
    {
        // The record bytes are not read. The anchor and the value are both reset here, so
        // GetPVPFirstWinTime counts a fresh DataConfigGame.FirstWinTime from this moment.
        firstWinReceivedTime = (uint)Time.realtimeSinceStartup;
        pvpFirstWinTime = DataConfigGame.FirstWinTime;
        uint oldValue = pvpFirstWinTime;

        LogManager.Log("pvp领取首胜奖励时间： oldValue:" + oldValue + " /newValue:" + pvpFirstWinTime);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_pvp_first_win_time, oldValue);
    }

    void OnHandleActiviteRewardFlag(byte[] raw)
    {
        // 2 bytes are read into the ushort flag.
        uint oldValue = active_award_flag;
        active_award_flag = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("活动领取标记： oldValue:" + oldValue + " /newValue:" + active_award_flag);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_active_award_flag, oldValue);
    }

    void OnHandleExchangeClassicFlag(byte[] raw)
    {
        // One byte replaces the exchange flag.
        byte oldValue = hasExchangeClassicalIntegral;
        hasExchangeClassicalIntegral = raw[0];


        LogManager.Log("积分赛领取标记： oldValue:" + oldValue + " /newValue:" + hasExchangeClassicalIntegral);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_has_exchange_classical_integral, oldValue);
    }

    void OnHandleTreasureHonourCount(byte[] raw)
    {
        // 2 bytes are read into the ushort count.
        uint oldValue = treasure_honour_count;
        treasure_honour_count = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("当天用荣誉寻宝次数： oldValue:" + oldValue + " /newValue:" + treasure_honour_count);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_treasure_honour_count, oldValue);
    }

    void OnHandleGroupID(byte[] raw)
    {
        uint oldValue = group;
        // A 4-byte id replaces group. car_team_idx is not changed.
        group = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("新车队ID： oldValue:" + oldValue + " /newValue:" + group);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_group_idx, oldValue);
    }

    // pvp积分
    void OnHandlePvpScore(byte[] raw)
    {
        // Replaced from a 4-byte record.
        uint oldValue = pvp_score;
        pvp_score = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("PVP积分： oldValue:" + oldValue + " /newValue:" + pvp_score);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_pvp_score, oldValue);
    }

    // pvp总次数
    void OnHandlePvpTotalTimes(byte[] raw)
    {
        // Replaced from a 4-byte record.
        uint oldValue = pvp_total_times;
        pvp_total_times = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("PVP总次数： oldValue:" + oldValue + " /newValue:" + pvp_total_times);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_pvp_total_times, oldValue);
    }

    // pvp胜利次数
    void OnHandlePvpWinTimes(byte[] raw)
    {
        // Replaced from a 4-byte record, independently of pvp_total_times.
        uint oldValue = pvp_win_times;
        pvp_win_times = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("PVP胜利次数： oldValue:" + oldValue + " /newValue:" + pvp_win_times);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_pvp_win_times, oldValue);
    }

    // 今日挑战距离
    void OnHandleLanbetecTodayDistance(byte[] raw)
    {
        // Read as 4 bytes.
        uint oldValue = LANBETECTodayDistance;
        LANBETECTodayDistance = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("Lanbetec 今日挑战距离： oldValue:" + oldValue + " /newValue:" + LANBETECTodayDistance);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lanbetec_today_distance, oldValue);
    }

    // 今日挑战时间
    void OnHandleLanbetecTodayTime(byte[] raw)
    {
        // Read as 4 bytes.
        uint oldValue = LANBETECTodayTime;
        LANBETECTodayTime = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("Lanbetec 今日挑战时间： oldValue:" + oldValue + " /newValue:" + LANBETECTodayTime);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lanbetec_today_time, oldValue);
    }

    // 上周挑战距离
    void OnHandleLanbetecLastWeekDistance(byte[] raw)
    {
        // Read as 4 bytes.
        uint oldValue = LANBETECLastWeekDistance;
        LANBETECLastWeekDistance = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("Lanbetec 上周挑战距离： oldValue:" + oldValue + " /newValue:" + LANBETECLastWeekDistance);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_lanbetec_last_week_distance, oldValue);
    }

    /// <summary>
    /// 车队挑战CD
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandleCarTeamChallCD(byte[] raw)
    {
        // The payload is the previous seconds-remaining value, not the previous end time.
        uint oldValue = carTeamChallengeCD;
        // The server sends an absolute end time in seconds, and it is stored as seconds remaining.
        // For example, an end time of 1000 with server time 940 gives 60, and an end time already
        // past gives 0.
        carTeamChallengeCD = (uint)Math.Max((long)BitConverter.ToUInt32(raw, 0) - (long)TimeUtils.CurrentServerTime, 0L);
        // Restarted together with the cooldown so that local countdown code measures from this
        // receipt.
        this.receiveTeamChallCDTime = (uint)Time.realtimeSinceStartup;

        LogManager.Log("车队挑战赛挑战冷却时间：oldValue:" + oldValue + " /newValue:" + carTeamChallengeCD);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_car_team_chall_cd, oldValue);
    }

    /// <summary>
    /// 车队挑战已挑战次数
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandleCarTeamChallTimes(byte[] raw)
    {
        // A 4-byte count replaces the number of challenges fought.
        uint oldValue = carTeamChallFightTimes;
        carTeamChallFightTimes = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("车队挑战赛已挑战次数：oldValue:" + oldValue + " /newValue:" + carTeamChallFightTimes);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_car_team_chall_fight_times, oldValue);
    }

    // 金冠
    void OnHandleGoldCrown(byte[] raw)
    {
        // 2 bytes are read, and the old ushort value is widened to uint for the payload.
        uint oldValue = gold_crown;
        gold_crown = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("金冠： oldValue:" + oldValue + " /newValue:" + gold_crown);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_gold_crown, oldValue);
    }

    // 银冠
    void OnHandleSilverCrown(byte[] raw)
    {
        // 2 bytes are read into silver_crown.
        uint oldValue = silver_crown;
        silver_crown = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("银冠： oldValue:" + oldValue + " /newValue:" + silver_crown);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_silver_crown, oldValue);
    }

    // 铜冠
    void OnHandleCopperCrown(byte[] raw)
    {
        // 2 bytes are read into copper_crown.
        uint oldValue = copper_crown;
        copper_crown = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("铜冠： oldValue:" + oldValue + " /newValue:" + copper_crown);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_copper_crown, oldValue);
    }

    void OnHandleCarTeamRewardFlag(byte[] raw)
    {
        // A 4-byte value replaces the reward flag.
        uint oldValue = carTeamRewardFlag;
        carTeamRewardFlag = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("车队赛每日奖励领取标志： oldValue:" + oldValue + " /newValue:" + carTeamRewardFlag);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_car_team_reward_flag, oldValue);
    }

    void OnHandlePVPWinTreakTimes(byte[] raw)
    {
        // 2 bytes are read into the ushort streak count.
        uint oldValue = pvpWinStreakTimes;
        pvpWinStreakTimes = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("PVP连胜次数： oldValue:" + oldValue + " /newValue:" + pvpWinStreakTimes);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_pvp_win_streak_times, oldValue);
    }

    void OnHandleTotalStar(byte[] raw)
    {
        // A 4-byte value replaces total_star.
        uint oldValue = total_star;
        total_star = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("关卡总星数： oldValue:" + oldValue + " /newValue:" + total_star);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_total_star, oldValue);
    }

    /// <summary>
    /// 世界联赛参赛次数
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandle_world_comp_join_times(byte[] raw)
    {
        // A 4-byte value replaces the join count.
        uint oldValue = world_comp_join_times;
        world_comp_join_times = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("世界联赛参赛次数： oldValue:" + oldValue + " /newValue:" + world_comp_join_times);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_world_comp_join_times, oldValue);
    }

    /// <summary>
    /// 世界联赛积分
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandle_world_integral(byte[] raw)
	{
		// The stored integral changes at once, but world_integral_show keeps returning 0 until
		// classify_times reaches the configured placement count.
		uint oldValue = world_integral;
		world_integral = BitConverter.ToUInt32(raw, 0);
		
		LogManager.Log("世界联赛积分： oldValue:" + oldValue + " /newValue:" + world_integral);
		base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_world_integral, oldValue);
	}

    /// <summary>
    /// 段位已领奖标记
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandle_grade_award_flag(byte[] raw)
	{
		// The whole 64-bit flag word is replaced from 8 bytes.
		ulong oldValue = grade_award_flag;
		grade_award_flag = BitConverter.ToUInt64(raw, 0);

		LogManager.Log("段位已领奖标记： oldValue:" + oldValue + " /newValue:" + grade_award_flag);
		base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_grade_award_flag, oldValue);
	}

    /// <summary>
    /// 历史最大段位
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandle_world_max_grade(byte[] raw)
    {
        // Read as 4 bytes into a uint, whereas world_grade itself is a byte filled from one byte.
        uint oldValue = world_max_grade;
        world_max_grade = BitConverter.ToUInt32(raw, 0);

        LogManager.Log("世界联赛历史最大段位： oldValue:" + oldValue + " /newValue:" + world_max_grade);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_world_max_grade, oldValue);
    }

    /// <summary>
    /// 世界联赛段位
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandle_world_grade(byte[] raw)
	{
		// Shown through world_grade_show, which hides this value while placement matches are still
		// unplayed.
		byte oldValue = world_grade;
		world_grade = raw[0];

		LogManager.Log("世界联赛段位： oldValue:" + oldValue + " /newValue:" + world_grade);
		base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_world_grade, oldValue);
	}

    /// <summary>
    /// 定级赛参赛次数
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandle_classify_times(byte[] raw)
    {
    	// Reaching DataConfigGame.WorldMatchClassifyTimes here makes world_grade_show and
    	// world_integral_show start returning the stored values without any other notice.
    	byte oldValue = classify_times;
    	classify_times = raw[0];

        LogManager.Log("定级赛参赛次数： oldValue:" + oldValue + " /newValue:" + classify_times);
    	base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_classify_times, oldValue);
    }

    /// <summary>
    /// PVP 连胜次数
    /// </summary>
    /// <param name="raw">Raw.</param>
    void OnHandlePVPWinStreakAwardTimes(byte[] raw)
    {
        // 2 bytes are read into the ushort award count.
        uint oldValue = pvpWinStreakAwardTimes;
        pvpWinStreakAwardTimes = BitConverter.ToUInt16(raw, 0);

        LogManager.Log("pvp已领取的连胜次数： oldValue:" + oldValue + " /newValue:" + pvpWinStreakAwardTimes);
        base.SendEvent((uint)WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)Mod.UMT_pvp_win_streak_award_times, oldValue);
    }

    object OnHandleNameInfo(object pSender)
    {
        // The name is resolved from the player config by ID, so it depends on ID having been set
        // by the profile load.
        UserName = DataConfigPlayer.Singleton().GetPlayerName(ID);
        return null;
    }

    /// <summary>
    /// 体力倒计时
    /// </summary>
    private void PhyaicalCountDown(out float currentTime, out float percent)
    {
        // No countdown runs when stamina is at the cap or the recovery count has reached
        // physicalMaxRecoveryCount. Both outputs are 0 in that case.
        if (PhysicalCount >= 5f || physicalAutoRecoverCount >= physicalMaxRecoveryCount)
        {
            currentTime = 0f;
            percent = 0f;
            return;
        }
        // Remaining time is worked out by TimeUtils from the countdown length and the moment it
        // began. Stamina below the cap alone is not enough to reach this line: the recovery limit
        // must also not have been reached.
        currentTime = TimeUtils.RemainTimeInFloat((float)thisCountDownTime, receivedPhysicalTime);
        // Progress through the current period, rounded to 3 decimals. With a 300 s period and 120
        // s left, it gives 0.6.
        percent = (float)Math.Round((1 - currentTime / physicalCountDownTime), 3);
    }

    #region 查找价值信息api
    /// <summary>
    /// 根据类型查找对应的价值
    /// </summary>
    public ulong GetValueByModeType(Mod type)
    {
        // Only diamonds (EUMT_GOLD) and coins (EUMT_COPPER) have a value here. Every other type
        // returns 0.
        switch (type)
        {
            case Mod.UMT_gold:
                return DiamondCount;
            case Mod.UMT_copper:
                return CoinCount;
            default:
                break;
        }
        return 0;
    }
    #endregion
}

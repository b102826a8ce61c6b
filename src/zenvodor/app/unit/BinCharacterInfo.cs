/*
 * Character data exchanged with the server, read and written through the Net ByteArray in strict
 * field order. CharacterBase supplies the prefix of id, name read with width 25, type and flags.
 * CharacterInfoForClient reads that prefix, then a long run of currency, level, pvp and event
 * fields, then a signature, and finally the nested client settings, decal flags and classify ranks
 * in that order, so any change to one reader shifts every field after it. Each ToBin builds a
 * fresh ByteArray and returns its data. The list types read a count and then that many elements
 * into fixed-size arrays.
 */
using Net;
using System.Collections.Generic;
using UnityEngine;

namespace zenvodor.app.unit
{
    /// <summary>
    /// Reads exactly 40 uints; the loop bound is written as 40 rather than msg_idx.Length, so both
    /// must change together.
    /// </summary>
    public class CharacterNotices
    {
        public uint[] msg_idx = new uint[40];

        public void FromBin(ByteArray bin)
        {
            for (int n = 0; n < 40; n++)
            {
                bin.Get_(out msg_idx[n]);
            }
        }
    }

    public class DriveLevelUpParam
    {
        public DriveParamType type;
        public uint value;
        public uint expend;
    }

    /// <summary>
    /// level_param is allocated with two slots whose elements start as null.
    /// </summary>
    public class DriveLevelUpRuleInfo
    {
        public uint rule_idx;
        public DriveType drive_type;
        public byte level;
        public byte next_level;
        public byte probability;
        public byte level_param_count;
        public DriveLevelUpParam[] level_param = new DriveLevelUpParam[2];
    }

    public class CharaPassEle
    {
        public uint instance_id;
        public byte star;
        public uint cost_time;
        public uint drift_distance;
        public ushort destory_car;

        /// <summary>
        /// The read order is instance_id, star, cost_time, drift_distance, destory_car;
        /// CharacterPassInfo and CarrerClientEle rely on this exact order to stay aligned with the
        /// stream.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out instance_id);
            bin.Get_(out star);
            bin.Get_(out cost_time);
            bin.Get_(out drift_distance);
            bin.Get_(out destory_car);
        }
    }

    public class CarrerClientEle
    {
        public uint times;
        public CharaPassEle pass_info = new CharaPassEle();

        /// <summary>
        /// Reads times first, then the nested pass entry from the next position in the same stream.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out times);
            pass_info.FromBin(bin);
        }
    }

    public class CharacterPassInfo
    {
        public ushort amount;
        public CharaPassEle[] pass_list = new CharaPassEle[200];
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out amount);
            // The ushort amount read first sets how many entries follow, and they fill pass_list
            // from index 0. An amount above 200 makes the loop index past the array and throw
            // IndexOutOfRangeException. Slots from amount upward keep whatever an earlier call
            // left there, so readers should stop at amount.
            for (int i = 0; i < amount; i++)
            {
                CharaPassEle passEle = new CharaPassEle();
                passEle.FromBin(bin);
                pass_list[i] = passEle;
            }
        }
    }

    public class MaxPassScoreEle
    {
        public uint instance_id;
        public uint time;
        public uint drift_len;
        public uint destory_car;
    }

    public class CharaMaxPassScoreInfo
    {
        public uint daily_amount;
        /// <summary>
        /// Both score arrays are declared without allocation and are null until assigned.
        /// </summary>
        public MaxPassScoreEle[] daily_score_list;
        public uint weekly_amount;
        public MaxPassScoreEle[] weekly_score_list;
    }

    public class CharaGoldJoinEle
    {
        public uint scene_id; // 场景Id
        public uint times; // 次数

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out scene_id);
            bin.Get_(out times);
        }
    }

    public class CharaGoldJoinInfo
    {
        public uint amount;
        public CharaGoldJoinEle[] join_list = new CharaGoldJoinEle[10];

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out amount);
            // Uses the same count-then-entries layout as CharacterPassInfo, but with a uint amount
            // and ten slots; an amount above 10 throws IndexOutOfRangeException, and slots past
            // amount are not cleared.
            for (ulong i = 0; i < amount; i++)
            {
                CharaGoldJoinEle joinEle = new CharaGoldJoinEle();
                joinEle.FromBin(bin);
                join_list[i] = joinEle;
            }
        }
    }

    public class UserBillInfo
    {
        public ulong bill_No; //订单号
        public ushort bill_num;//数量

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out bill_No);
            bin.Get_(out bill_num);
        }

        /// <summary>
        /// Writes bill_No and then bill_num, the order FromBin reads them in, so a written bill
        /// reads back unchanged.
        /// </summary>
        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(bill_No);
            byteArray.Put(bill_num);
            return byteArray.GetData();
        }
    }

    /// <summary>
    /// FromBin and ToBin handle the same thirteen fields in the same order; neither method reads or
    /// writes payBillList.
    /// </summary>
    public class ClientSetting
    {
        public uint guide_career_flag;
        public byte quest_flags;
        public ulong guide_function_flag;
        public byte guide_race_flag;
        public byte guide_user_control_flag;
        public uint guide_user_cost_time;
        public ushort gril_said_carrer_flag;
        public byte guide_greenhand_user_control_flag;
        public ushort DetectorsSpeed;
        public ushort DetertorsCheating;
        public ushort DetertorsInjection;
        /// <summary>
        /// Starts at 1, but FromBin overwrites it with the received byte and ToBin overwrites it
        /// again before writing.
        /// </summary>
        public byte ValidateMD5 = 0x01;
        public byte ShowRuneGift;
        public List<UserBillInfo> payBillList = new List<UserBillInfo>();

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out guide_career_flag);
            bin.Get_(out quest_flags);
            bin.Get_(out guide_function_flag);
            bin.Get_(out guide_race_flag);
            bin.Get_(out guide_user_control_flag);
            bin.Get_(out guide_user_cost_time);
            bin.Get_(out gril_said_carrer_flag);
            bin.Get_(out guide_greenhand_user_control_flag);
            bin.Get_(out DetectorsSpeed);
            bin.Get_(out DetertorsCheating);
            bin.Get_(out DetertorsInjection);
            bin.Get_(out ValidateMD5);
            bin.Get_(out ShowRuneGift);
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(guide_career_flag);
            byteArray.Put(quest_flags);
            byteArray.Put(guide_function_flag);
            byteArray.Put(guide_race_flag);
            byteArray.Put(guide_user_control_flag);
            byteArray.Put(guide_user_cost_time);
            byteArray.Put(gril_said_carrer_flag);
            byteArray.Put(guide_greenhand_user_control_flag);
            byteArray.Put(DetectorsSpeed);
            byteArray.Put(DetertorsCheating);
            byteArray.Put(DetertorsInjection);
            // ToBin sets ValidateMD5 to 1 or 0 from GlobalCacheValueManager.mValidateMD5 before
            // writing it, so the value read by FromBin is not the one sent back, and calling ToBin
            // changes the field.
            ValidateMD5 = (byte)(GlobalCacheValueManager.mValidateMD5 == true ? 1 : 0);
            byteArray.Put(ValidateMD5);
            byteArray.Put(ShowRuneGift);
            return byteArray.GetData();
        }
    }

    public class CharacterClientSettings
	{
		public ClientSetting client_settings = new ClientSetting();

        public void FromBin(ByteArray bin)
		{
			client_settings.FromBin(bin);
			
			// Skips 34 positions after the settings fields; ToBin appends a 34 margin at the same
			// point, so a read and a write cover the same span.
			bin.Move(34);
		}

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(client_settings.ToBin());
            byteArray.appendMargin(34);
            return byteArray.GetData();
        }
    }

    public class CharacterDecalsFlagData
    {
        public byte[] flagList = new byte[32];

        public void FromBin(ByteArray bin)
        {
            // Reads 32 flag bytes into flagList, then one more byte that is discarded, so the
            // block takes 33 reads from the stream.
            byte decalFlag;

            for (int i = 0; i < 32; ++i)
            {
                bin.Get_(out decalFlag);
                flagList[i] = decalFlag;
            }
            bin.Get_(out decalFlag); //字节对齐
        }
    }

    public class CharClassifyRankInfo
    {
        public const uint eCLASSIFY_COUNT = 3u;
        /// <summary>
        /// rank has eCLASSIFY_COUNT entries, which is 3, and FromBin reads one byte for each.
        /// </summary>
        public byte[] rank = new byte[eCLASSIFY_COUNT];

        public void FromBin(ByteArray bin)
        {
            for (int n = 0; n < eCLASSIFY_COUNT; n++)
            {
                bin.Get_(out rank[n]);
            }
        }
    }

    public class CharacterCreationParam
	{
		public string name = string.Empty;
		public byte avatar_idx;
		public byte char_type = 1; // (1:赛车手 2:赛车穿)
        public ushort qudao_id;

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            // UTFString2ServerBin converts the name to width 25 first; avatar_idx, char_type and
            // qudao_id are then appended in that order.
            byte[] data = TextEncode.Convert.UTFString2ServerBin(name, 25);
            byteArray.Put(data);
            byteArray.Put(avatar_idx);
            byteArray.Put(char_type);
            byteArray.Put(qudao_id);
            return byteArray.GetData();
        }
	}

	public class LoginInfo
	{
		public CharacterBase char_data;
		public byte avatar_id;

        public void FromBin(ByteArray bin)
        {
            // A new CharacterBase is created on each read, and avatar_id is read after its fields.
            char_data = new CharacterBase();
            char_data.FromBin(bin);
            bin.Get_(out avatar_id);
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            // char_data must be set, by FromBin or by the caller, before ToBin runs, or
            // char_data.ToBin() throws NullReferenceException.
            byteArray.Put(char_data.ToBin());
            byteArray.Put(avatar_id);
            return byteArray.GetData();
        }
    }

    public class CharacterBase
    {
        /// <summary>
        /// account_id is an alias for char_id, not a separate value.
        /// </summary>
        public uint account_id { get { return char_id; } }
        public uint char_id;
        public string name;
        public byte char_type;
        public uint flags;

        /// <summary>
        /// The order is char_id, a name read with width 25, char_type, flags; ToBin writes the same
        /// order and width, and the derived readers call this first.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_id);
            name = bin.GetStringData(25);
            bin.Get_(out char_type);
            bin.Get_(out flags);
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(char_id);
            byteArray.Put(name, 25);
            byteArray.Put(char_type);
            byteArray.Put(flags);
            return byteArray.GetData();
        }
    }

    public class CharacterInfoForClient : CharacterBase
	{
		/// <summary>
		/// This field hides the inherited account_id property: through a CharacterInfoForClient
		/// reference it is the value read from the stream, while through a CharacterBase reference
		/// account_id still returns char_id.
		/// </summary>
		public uint account_id;
		public byte pic_id;
		public uint gold;
        public ulong copper;
        public ulong max_copper;
        public ushort title;
        public ushort title_max;
        public byte physical;
        public byte vip_level;
        public uint cup;
        public uint car_team_idx;
        public uint total_star;
        public uint total_buy_diamond;
        public byte be_present_energy_count;
        public uint be_present_energy_resettime;
		public uint online_record_day;
		public byte last_enter_day_count;
		public uint vip_verify_day;
		public uint vacation_verify_day;
		public uint morale;
        public byte online_awards;
		public byte vip_online_awards;
	    public byte vacation_online_awards;
        public byte treasure_box_free_count;
		public ulong vip_forever_reward_flag;
		public byte reaction_level;
		public byte control_level;
		public byte drift_level;
		public byte injection_two_level;
		public byte injection_ultimate_level;
		public ushort treasure_step_count;
		public uint treasure_play_count;
		public ushort treasure_free_count;
		public ushort treasure_honour_count;
		public byte cost_gift_count;
		public uint instance_backup_id;
		public uint instance_backup_duration;
		public uint last_update_physical_time;
        public uint cur_server_time_sec;
		public ushort buy_physical_count;
		public byte physical_auto_recover_count;
		public byte select_reaction_level;
		public byte select_control_level;
		public byte select_drift_level;
		public byte select_injection_two_level;
		public byte select_injection_ultimate_level;
		public uint pvp_score;
		public uint pvp_total_times;
		public uint pvp_win_times;
		public ushort hand_award_step;
		public uint car_team_period;
		public uint chater_reward_flag;
		public uint honor;
		public uint realm_idx;  // 区域id
		public uint classical_total_score;
		public byte vip_card_lv;
		public uint vip_card_end_time;
		public bool has_rec_vip_card_reward;
        public uint code_key_flag;  //初级->0x0001； 中级->0x0002; 高级->0x0004。
		public uint pvp_first_win_time;
		public uint noble_gift_lv;
        public uint item_equip_up_buff_time;
        public uint investFlag; //投资标识位
        public uint create_time; //玩家创建的时间
        public byte lottery_free_count;
        public byte lottery_copper_count;
        public uint lottery_period;
        public ushort lottery_gold_count; //幸运转盘抽奖的次数
        public uint lottery_op_time; //幸运转盘交互开始时间
        public ushort active_sum; //累计活跃值
        public ushort active_award_flag; //活跃度奖励
        public uint group; //所在车队
        public byte has_exchange_classical_integral;
        public uint group_gift_flag; //车队礼包标记
        public ushort gold_crown; //金冠数量
        public ushort silver_crown; //银冠数量
        public ushort copper_crown; //铜冠数量
        public uint car_team_reward_flag;
        public ushort pvp_win_streak_times; //pvp连续胜利场数
        public uint lanbetec_today_distance; //仇人今日行驶总距离
        public uint lanbetec_today_time; //仇人上周周日的时间
        public uint lanbetec_last_week_distance; //仇人上周的行驶总距离
        public uint car_team_chall_cd;
        public uint car_team_chall_fight_times;
        public ushort pvp_win_streak_award_times; //连续胜利领奖的次数
        public ulong vip_activity_forever_flag; //VIP活动领取标记
        public ulong vip_activity_daily_flag; //VIP活动每日领取标记
        public byte driver_lv;
        public uint group_consume_funds_count;
        public uint league_left_join_times;  //当日剩余参加次数
        public byte league_ticket_flag;  // 是否购买门票
        public uint world_comp_join_times; // 一个赛季参赛次数
        public byte world_grade; // 排位赛段位
        public uint world_integral; // 排位积分
        public byte classify_times; // 排名进度
        public ulong grade_award_flag; //段位活动领奖标记 
        public uint world_max_grade; // 排位赛历史最高段位

        public CharacterClientSettings bin_client_settings = new CharacterClientSettings();
        // 补充：设置车队徽章状态及操作
        public CharacterDecalsFlagData decalsFlagData = new CharacterDecalsFlagData();

        // 签名数据
        public string sign_name;
        public CharClassifyRankInfo classifyRankInfo = new CharClassifyRankInfo();

        /// <summary>
        /// Hides CharacterBase.FromBin instead of overriding it, so a call through a CharacterBase
        /// reference reads only the base prefix. Here the base prefix is read first and every later
        /// field follows in the exact sequence below; inserting, removing or changing the type of
        /// one field shifts every field after it.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            bin.Get_(out account_id);
            bin.Get_(out pic_id);
            bin.Get_(out gold);
            bin.Get_(out copper); 
            bin.Get_(out max_copper);
            bin.Get_(out title); 
            bin.Get_(out title_max); 
            bin.Get_(out physical);
            bin.Get_(out vip_level);
            bin.Get_(out cup);
            bin.Get_(out car_team_idx);
            bin.Get_(out total_star);
            bin.Get_(out total_buy_diamond);
            bin.Get_(out be_present_energy_count);
            bin.Get_(out be_present_energy_resettime);
            bin.Get_(out online_record_day);
            bin.Get_(out last_enter_day_count);
            bin.Get_(out vip_verify_day);
            bin.Get_(out vacation_verify_day);
            bin.Get_(out morale);
            bin.Get_(out online_awards);
            bin.Get_(out vip_online_awards);
            bin.Get_(out vacation_online_awards);
            bin.Get_(out treasure_box_free_count);
            bin.Get_(out vip_forever_reward_flag);
            bin.Get_(out reaction_level);
            bin.Get_(out control_level);
            bin.Get_(out drift_level);
            bin.Get_(out injection_two_level);
            bin.Get_(out injection_ultimate_level);
            bin.Get_(out treasure_step_count);
            bin.Get_(out treasure_play_count);
            bin.Get_(out treasure_free_count);
            bin.Get_(out treasure_honour_count);
            bin.Get_(out cost_gift_count);
            bin.Get_(out instance_backup_id);
            bin.Get_(out instance_backup_duration);
            bin.Get_(out last_update_physical_time);
            bin.Get_(out cur_server_time_sec);
            bin.Get_(out buy_physical_count);
            bin.Get_(out physical_auto_recover_count);
            bin.Get_(out select_reaction_level);
            bin.Get_(out select_control_level);
            bin.Get_(out select_drift_level);
            bin.Get_(out select_injection_two_level);
            bin.Get_(out select_injection_ultimate_level);
            bin.Get_(out pvp_score);
            bin.Get_(out pvp_total_times);
            bin.Get_(out pvp_win_times);
            bin.Get_(out hand_award_step);
            bin.Get_(out car_team_period);
            bin.Get_(out chater_reward_flag);
            bin.Get_(out honor);
            bin.Get_(out realm_idx);
            bin.Get_(out classical_total_score);
            bin.Get_(out vip_card_lv);
            bin.Get_(out vip_card_end_time);
            byte u;
            bin.Get_(out u);
            // Any nonzero byte counts as true; only 0 gives false.
            has_rec_vip_card_reward = u == 0 ? false : true;
            bin.Get_(out code_key_flag); //恢复码权限标记
            bin.Get_(out pvp_first_win_time);
            bin.Get_(out noble_gift_lv);
            bin.Get_(out item_equip_up_buff_time);
            bin.Get_(out investFlag); //恢复投资标识位
            bin.Get_(out create_time);
            bin.Get_(out lottery_free_count); //幸运转盘抽奖次数
            bin.Get_(out lottery_copper_count); //幸运转盘消耗的铜钱次数
            bin.Get_(out lottery_period); //幸运转盘活动期数
            bin.Get_(out lottery_gold_count); //幸运转盘抽奖的次数
            bin.Get_(out lottery_op_time); //幸运转盘交互开始时间
            bin.Get_(out active_sum); //累计活跃值
            bin.Get_(out active_award_flag); //活跃度奖励
            bin.Get_(out group); //所在车队
            bin.Get_(out has_exchange_classical_integral);
            bin.Get_(out group_gift_flag); //车队礼包标记
            bin.Get_(out gold_crown); //金冠数量
            bin.Get_(out silver_crown); //银冠数量
            bin.Get_(out copper_crown); //铜冠数量
            bin.Get_(out car_team_reward_flag);
            bin.Get_(out pvp_win_streak_times);
            bin.Get_(out lanbetec_today_distance); //仇人今日行驶总距离
            bin.Get_(out lanbetec_today_time); //仇人上周周日的时间
            bin.Get_(out lanbetec_last_week_distance); //仇人上周的行驶总距离
            bin.Get_(out car_team_chall_cd);
            bin.Get_(out car_team_chall_fight_times);
            bin.Get_(out pvp_win_streak_award_times);
            bin.Get_(out vip_activity_forever_flag); //VIP活动领取标记
            bin.Get_(out vip_activity_daily_flag); //VIP活动每日领取标记
            bin.Get_(out driver_lv); //车手卡等级
            bin.Get_(out group_consume_funds_count);
            bin.Get_(out league_left_join_times); //当日剩余参加次数
            bin.Get_(out league_ticket_flag); // 是否购买门票
            bin.Get_(out world_comp_join_times); // 一个赛季参赛次数
            bin.Get_(out world_grade); // 排位赛段位
            bin.Get_(out world_integral); // 排位积分
            bin.Get_(out classify_times); // 排名进度
            bin.Get_(out grade_award_flag); //段位活动领奖标记 
            bin.Get_(out world_max_grade); // 排位赛历史最高段位
            // The signature is read with width 91. The nested blocks then follow: the client
            // settings including their 34 skipped positions, the 32 decal flags with their
            // trailing byte, and the three classify rank bytes.
            sign_name = bin.GetStringData(91);
            bin_client_settings.FromBin(bin);
            // 车队徽章解锁
            decalsFlagData.FromBin(bin);
            classifyRankInfo.FromBin(bin);
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(base.ToBin());
            Debug.LogError("haven't finish");
            return byteArray.GetData();
        }
    }

    /// <summary>
    /// Holds server-side character fields, with currency and level values all as uint. It declares
    /// no FromBin or ToBin of its own, so the inherited methods read and write only the
    /// CharacterBase fields.
    /// </summary>
    public class CharacterInfoForSs : CharacterBase
	{
		public uint account_idx;
		public uint gold;
		public uint copper;
		public uint max_copper;
		public uint title;
		public uint physical;
		public uint vip_level;
		public uint be_present_energy_count;
		public uint guild_idx;
		public zenvodor.app.scene.Location location;
		public zenvodor.app.scene.Location location_backup;

		public uint last_update_physical_time;
		public uint last_daily_reset_time;
		public uint last_weekly_reset_time;

		public uint cup;
		public uint curr_race_car_idx;
		public uint car_master_times;
		public uint consume_flags;

		CharacterClientSettings bin_client_settings;
		CharacterPassInfo bin_pass;
	}
}

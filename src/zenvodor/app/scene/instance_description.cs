/*
 * Describes race-instance data in its binary form. CarChallengeInfoDB and
 * CarChallengePlayerCarInfo are read from a ByteArray, and each hands the tail of its record to a
 * nested object's FromBin, so one call reads the whole record. InstanceResult is written with
 * ToBin. Fixed statistics come first, then a 64-byte area holding at most one of three
 * mode-specific payloads. After that come the purchase count, two eject values and a counted list
 * of picked-up items. The write order is set by ToBin, not by the order in which fields are
 * declared.
 */
using System;
using Net;
using zenvodor.app.unit;

namespace zenvodor.app.scene
{
    public class CarChallengeInfoDB
    {
        public uint char_idx;
        public uint slot_id;
        public uint cur_reward_time;
        public uint score;
        public CarChallengePlayerCarInfo playerInfo = new CarChallengePlayerCarInfo();

        public void FromBin(ByteArray bin)
        {
            // slot_id comes before char_idx on the wire, the reverse of the declarations; swapping
            // these two lines would exchange the values.
            bin.Get_(out slot_id);
            bin.Get_(out char_idx);
            bin.Get_(out cur_reward_time);
            bin.Get_(out score);
            // Runs after the four header values because the player info follows them in the
            // stream.
            playerInfo.FromBin(bin);
        }
    }

    public class CarChallengePlayerCarInfo
    {
        // player base info to show
        /// <summary>
        /// 角色ID
        /// </summary>
        public uint char_idx;

        // reaction speed level
        /// <summary>
        /// 反应速度等级
        /// </summary>
        public byte reaction_level;

        // control skill level
        /// <summary>
        /// 操控技巧等级
        /// </summary>
        public byte control_level;

        // drift skill level
        /// <summary>
        /// 漂移技巧等级
        /// </summary>
        public byte drift_level;

        // injection of ultimate one level
        /// <summary>
        /// 终极涡轮喷射等级
        /// </summary>
        public byte injection_two_level;

        // injection of ultimate two level
        /// <summary>
        /// 终极超级喷射等级
        /// </summary>
        public byte injection_ultimate_level;

        /// <summary>
        /// 赛车信息
        /// </summary>
        public SRaceCarAIInfoClient car_info = new SRaceCarAIInfoClient();

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out reaction_level);
            bin.Get_(out control_level);
            bin.Get_(out drift_level);
            bin.Get_(out injection_two_level);
            bin.Get_(out injection_ultimate_level);
            // The car info is read last, through SRaceCarAIInfoClient's own FromBin.
            car_info.FromBin(bin);
        }
    }

    public class InstanceResult
    {
        public uint instance_type_idx;
        public uint cost_time;
        public uint total_distance;
        public Byte ranking;
        public uint drift_distance;
        public UInt16 crash_count;          // 碰撞次数
        public UInt16 level_one_N2_times;   // 初级终极喷射触发次数
        public UInt16 level_two_N2_times;   // 高级终极喷射触发次数
        public Byte master_drift_times;     // 大师漂移触发次数
        public UInt16 drift_count;          // 漂移次数
        public uint perfect_drive_distance; // 完美行驶距离
        public uint perfect_drift_distance; // 完美漂移距离
        public uint master_drift_distance;  // 大师漂移距离
        public Byte destory_car;            // 击毁赛车数
        public uint perfect_drive;          // 完美行驶次数
        public uint perfect_dirft;          // 完美漂移次数
        public Byte trigger_third_N2;       // 触发最终喷射次数
        public UInt16 overtake_count;       // 超车次数

        /// <summary>
        /// At most one of these three is written. ToBin checks unionCarrer, then unionClassiacal,
        /// then unionQualifying, and uses the first non-null one.
        /// </summary>
        public UnionCarrer unionCarrer = null;
        public UnionClassiacal unionClassiacal = null;
        public UnionQualifying unionQualifying = null;

        public UInt16 base_speed;           // 基础车速
        public UInt16 max_speed;            // 最大车速
        public Byte buy_finish_count;       // 购买完成的次数
        public Byte item_count;
        /// <summary>
        /// Must hold at least item_count entries when item_count is nonzero. ToBin indexes it up to
        /// item_count - 1, and a null list then throws NullReferenceException.
        /// </summary>
        public PickUpAwardParam[] item_list = null;
        /// <summary>
        /// Always two entries, written as they are between buy_finish_count and item_count.
        /// </summary>
        public UInt16[] eject_info = new UInt16[2];

        public byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put(instance_type_idx);
            bin.Put(cost_time);
            bin.Put(total_distance);
            bin.Put(ranking);
            bin.Put(drift_distance);
            bin.Put(crash_count);
            bin.Put(level_one_N2_times);
            bin.Put(level_two_N2_times);
            bin.Put(master_drift_times);
            bin.Put(drift_count);
            bin.Put(perfect_drive_distance);
            bin.Put(perfect_drift_distance);
            bin.Put(master_drift_distance);
            bin.Put(destory_car);
            bin.Put(perfect_drive);
            bin.Put(perfect_dirft);
            bin.Put(trigger_third_N2);
            bin.Put(overtake_count);
            // base_speed and max_speed are written here, before the union block, even though they
            // are declared after it.
            bin.Put(base_speed);
            bin.Put(max_speed);
            if (unionCarrer != null)
            {
                bin.Put(unionCarrer.ToBin());
            }
            else if (unionClassiacal != null)
            {
                bin.Put(unionClassiacal.ToBin());
            }
            else if (unionQualifying != null)
            {
                bin.Put(unionQualifying.ToBin());
            }
            else
            {
                // With no branch set, 64 padding bytes keep the following fields at the same
                // offset as when a branch is written.
                bin.appendMargin(1 * 64);
            }
            bin.Put(buy_finish_count);
            for (int i = 0; i < eject_info.Length; i++)
            {
                bin.Put(eject_info[i]);
            }
            bin.Put(item_count);
            // Each item is packed as a byte and two uints with no padding, so the total length
            // grows with item_count.
            for (int i = 0; i < item_count; i++)
            {
                bin.Put(item_list[i].award_type);
                bin.Put(item_list[i].award_value);
                bin.Put(item_list[i].award_expend);
            }
            return bin.GetData();
        }

        public class UnionCarrer
        {
            public UInt16 left_hp;          // 剩余血量
            public UInt16 total_N2_times;   // 终极喷射总次数

            public byte[] ToBin()
            {
                ByteArray bin = new ByteArray();
                bin.Put(left_hp);
                bin.Put(total_N2_times);
                // 2 + 2 + 60 = 64 bytes, filling the shared union area.
                bin.appendMargin(60);
                return bin.GetData();
            }
        }
        public class UnionClassiacal
        {
            public uint pickup_copper;      // 通过拾取获取的铜钱数
            public Byte destory_sp;         // 销毁炸弹次数

            public byte[] ToBin()
            {
                ByteArray bin = new ByteArray();
                bin.Put(pickup_copper);
                bin.Put(destory_sp);
                // 4 + 1 + 59 = 64 bytes, the same width as the other branches.
                bin.appendMargin(59);
                return bin.GetData();
            }
        }
        public class UnionQualifying
        {
            public String address;  // address of animation file name

            public byte[] ToBin()
            {
                ByteArray bin = new ByteArray();
                // Passes 64 as the width, matching the size of the union area.
                bin.Put(address, 64);
                return bin.GetData();
            }
        }
    }
}

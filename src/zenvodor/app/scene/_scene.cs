/*
 * Decodes race-scene records from a ByteArray and encodes per-frame PVP car state back to bytes.
 * GroupInfoEle reads a robot flag and then parses either a ClientRobotInfo or a PlayerInfo. The
 * robot classes skip padding with Move, using the S_Len constants, so each entry consumes the same
 * byte length as its player counterpart. PlayerInfo and PvpPlayerCarInfo both nest
 * SRaceCarAIInfoClient for the car template, modules and parts. ClientPVPInfo keeps operations as
 * bits in operator_flag and writes and reads its fields in one shared order.
 */
using UnityEngine;
using Net;
using static zenvodor.protocol.ss2c;
using zenvodor.app.girl;

namespace zenvodor.app.scene
{
    public class GroupInfoEle
    {
        public byte is_robot;
        public PlayerInfo playerInfo = new PlayerInfo();
        public ClientRobotInfo robotInfo = new ClientRobotInfo();

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out is_robot);
            // A value of 1 selects the robot layout and 0 the player layout; any other value reads
            // nothing more and leaves both members unchanged.
            if (is_robot == 1)
            {
                robotInfo.FromBin(bin);
            }
            else if (is_robot == 0)
            {
                playerInfo.FromBin(bin);
            }
        }
    }
    public class PlayerInfo
    {
        /// <summary>
        /// Entry length in bytes: 4 (char_id) + 44 (car_info: 4 + 5×4 + 5×4) + 25 (name) + 1
        /// (avatar) = 74.
        /// </summary>
        public static byte S_Len = 74;

        public uint char_id;
        public string name;
        public byte avatar_idx;
         
        public SRaceCarAIInfoClient car_info = new SRaceCarAIInfoClient();

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_id);
            // Car info comes before the name here, so the order differs from the robot layout.
            car_info.FromBin(bin);
            name = bin.GetStringData(25);
            bin.Get_(out avatar_idx);
        }
    }
    public class PvpPlayerCarInfo
    {
        public static byte S_Len = 129; 
        public uint char_idx;
        public byte reaction_level;
        public byte control_level;
        public byte drift_level;
        public byte injection_two_level;
        public byte injection_ultimate_level;

        public string name;
        public byte avatar_idx;
        public BinLookCarGirlData car_gril_data = new BinLookCarGirlData();
        public SRaceCarAIInfoClient car_info = new SRaceCarAIInfoClient();
        public SRaceCarColorInfo bin_car_color = new SRaceCarColorInfo();
        public uint racer_lv;
        public uint painting_info;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out reaction_level);
            bin.Get_(out control_level);
            bin.Get_(out drift_level);
            bin.Get_(out injection_two_level);
            bin.Get_(out injection_ultimate_level);
            car_info.FromBin(bin);
            name = bin.GetStringData(25);
            bin.Get_(out avatar_idx);
            car_gril_data.FromBin(bin);                 
            // RobotPlayerInfo's padding assumes this whole block takes S_Len (129) bytes.
            bin_car_color.FromBin2(bin);                
            bin.Get_(out racer_lv);
            bin.Get_(out painting_info);
        }
    }
    public class ClientRobotInfo
    {
        /// <summary>
        /// Bytes read below: 4 + 4 + 4 + 1 + 25 = 38.
        /// </summary>
        public static byte S_Len = 38;

        public uint robot_id;
        public uint car_tmp_idx;
        public uint car_score;
        public byte avatar_idx;
        public string name;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out robot_id);
            bin.Get_(out car_tmp_idx);
            bin.Get_(out car_score);
            bin.Get_(out avatar_idx);
            name = bin.GetStringData(25);
            //old version no girl
            bin.Move((byte)(PlayerInfo.S_Len - ClientRobotInfo.S_Len));
        }
    }
    public class RobotPlayerInfo
    {
        public static byte S_Len = 70;

        public uint robot_id;
        public uint car_tmp_idx;
        public uint car_score;
        public byte avatar_idx;
        public string name;
        public BinLookCarGirlData car_gril_data = new BinLookCarGirlData();

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out robot_id);
            bin.Get_(out car_tmp_idx);
            bin.Get_(out car_score);
            bin.Get_(out avatar_idx);
            name = bin.GetStringData(25);
            car_gril_data.FromBin(bin);
            //old version no color

            bin.Move((byte)(PvpPlayerCarInfo.S_Len - RobotPlayerInfo.S_Len));
        }
    }

    public class SRaceCarAIInfoClient
    {
        public uint template_idx;
        public uint[] modules = new uint[5];
        public uint[] parts = new uint[5];

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out template_idx);
            // Five module ids and then five part ids, each a uint, so the block is 44 bytes
            // including the template id.
            for (int i = 0; i < modules.Length; ++i)
            {
                bin.Get_(out modules[i]);
            }
            for (int i = 0; i < parts.Length; ++i)
            {
                bin.Get_(out parts[i]);
            }
        }
    }
    public class ClientPVPInfo
    {
        public uint char_idx;
        public ushort operator_flag;
        public Vector3 speed = new UnityEngine.Vector3();
        public Vector3 position = new UnityEngine.Vector3();
        public float wheel_angle;
        public float package_timer;
        public float param;
        public void ClearOperate()
        {
            operator_flag = 0;
        }

        public void AddOperate(CarOPType OPType) 
        {
            // Each CarOPType sets one bit, 1 shifted left by its value; for example, a value of 3
            // sets 0x0008. The result is cast to ushort, so only values 0 to 15 fit and higher
            // bits are dropped.
            operator_flag = (ushort)((ushort)operator_flag | (ushort)(0x01 << (int)OPType));
        }
        public bool GetIsContainsOperate(CarOPType OPType)
        {
            // Tests the same bit that AddOperate sets.
            return (operator_flag & (0x01 << (int)OPType)) != 0;
        }


        public byte[] ToBin()
        {
            ByteArray bin = new ByteArray();

            // Order: char_idx, operator_flag, speed x/y/z, position x/y/z, wheel_angle,
            // package_timer, param. FromBin reads in the same order, so both methods must change
            // together.
            bin.Put(char_idx);
            bin.Put(operator_flag);
            bin.Put(speed.x);
            bin.Put(speed.y);
            bin.Put(speed.z);
            bin.Put(position.x);
            bin.Put(position.y);
            bin.Put(position.z);
            bin.Put(wheel_angle);
            bin.Put(package_timer);
            bin.Put(param);
            return bin.GetData();
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out operator_flag);
            // Vector3 is a struct held in a field, so its components can be read straight into it
            // by out.
            bin.Get_(out speed.x);
            bin.Get_(out speed.y);
            bin.Get_(out speed.z);
            bin.Get_(out position.x);
            bin.Get_(out position.y);
            bin.Get_(out position.z);
            bin.Get_(out wheel_angle);
            bin.Get_(out package_timer);
            bin.Get_(out param);
        }
    }

	/// <summary>
    /// Time competition notification sent by the server
	/// </summary>
    public class NotifyInstanceInfoTime
    {

    }

	/// <summary>
    /// Notification sent by the server competition is over
	/// </summary>
    public class NotifyInstanceInfoOver
    {
		// award gold coins
        public uint copper;
        // All round robin reward honor
        public uint honor;
		// Does the first win
        public byte isFirstWin;
		//Winning streak continuously
        public ushort pvp_win_streak_times;
		// Multiple players reward rule the corresponding value
        public uint[] rank_list = new uint[6];

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out copper);
            bin.Get_(out honor);
            bin.Get_(out isFirstWin);
            bin.Get_(out pvp_win_streak_times);
            // Six rank values follow the fixed header, and each is also logged with its index.
            for (int i = 0; i < 6; ++i)
            {
                bin.Get_(out rank_list[i]);
                LogManager.Log(i + " " + rank_list[i]);
            }
        }

    }

    /// <summary>
    /// The server sent notification team quit the game 
    /// </summary>
    public class NotifyInstanceInfoQuit
    {
		// The retiree's ID 
        public uint charid;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out charid);
        }
    }
}

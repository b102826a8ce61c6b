/*
 * Converts competition, location, instance-rule and ranking records to and from a ByteArray,
 * handling each field in a fixed order. Classes that have both ToBin and FromBin use the same
 * field order in each, so bytes written by one can be read back by the other. The remaining
 * classes only read.
 */
using System;
using Net;

namespace zenvodor.app.scene
{
	/// <summary>
	/// Structure content competitions
	/// </summary>
    public class ClientCompetitionEle
    {
        public CompetitionType competition_type;		// game type 
        public uint id;							// ID record game players 
        public uint scene_id;					// Competitions corresponding record ID
        public uint param_1;					// Logic game parameters, corresponding to the achievements of missions, time-challenge player
        public uint param_2;					// Logic game parameters, corresponding to the achievements of missions, wins
        public ushort times;					// The rest of the degree to reconfigure

        public ClientCompetitionEle()
        { }

        /// <summary>
        /// Only the type, id, scene and first parameter are required; param_2 and times default to
        /// zero. Example: ClientCompetitionEle(t, 7, 12, 3) gives param_2 = 0 and times = 0.
        /// </summary>
        public ClientCompetitionEle(CompetitionType Value_Type, uint Value_ID, uint Value_SceneID, uint Value_Param1, uint Value_Param2 = 0, ushort Value_Param3 = 0)
        {
            competition_type = Value_Type;
            this.id = Value_ID;
            scene_id = Value_SceneID;
            param_1 = Value_Param1;
            param_2 = Value_Param2;
            times = Value_Param3;
        }

        public void FromBin(ByteArray bin)
        {
            byte competition_type_;
            bin.Get_(out competition_type_);
            // The type travels as one byte, followed by id, scene_id, param_1 and param_2 as uints
            // and times as a ushort.
            competition_type = (CompetitionType)competition_type_;
            bin.Get_(out id);
            bin.Get_(out scene_id);
            bin.Get_(out param_1);
            bin.Get_(out param_2);
            bin.Get_(out times);
        }
    }

	/// <summary>
	/// Person structure coordinates
	/// </summary>
    public class Location
    {
        public Position pos;
        public uint scene_type_idx;
        public ulong scene_obj_idx;

        /// <summary>
        /// pos is created here so that ToBin and FromBin can reach its members.
        /// </summary>
        public Location()
        { pos= new Position(); }

        public Byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put(pos.x);
            bin.Put(pos.y);
            bin.Put(scene_type_idx);
            // scene_obj_idx is a ulong and takes eight bytes after the uint scene_type_idx.
            bin.Put(scene_obj_idx);
            return bin.GetData();
        }
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out pos.x);
            bin.Get_(out pos.y);
            bin.Get_(out scene_type_idx);
            bin.Get_(out scene_obj_idx);
        }
    }

	/// <summary>
	/// Create a scene policy structure
	/// </summary>
    public class CreateInstanceRule
    {
        public InstanceRuleType sub_rule_type;
        public uint max_allow_player_count;

        public CreateInstanceRule()
        {
        }

		// serialization structure to binary buffer
        public Byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            // The count is written before the rule byte, and FromBin reads them in the same order.
            bin.Put(max_allow_player_count);										            // [4 bytes] 创建多个副本时, 每个副本最大玩家数
            bin.Put((byte)sub_rule_type);											            // [1 bytes] 创建副本策略

            return bin.GetData();
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out max_allow_player_count);
            byte sub_rule_type_;
            bin.Get_(out sub_rule_type_);
            sub_rule_type = (InstanceRuleType)sub_rule_type_;
        }
    }

    public class CompetitionReflashInfo
    {
        public byte competition_type;
        public uint[] vip_scene = new uint[6];

        public byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            // A type byte followed by six uints, 25 bytes in all, read back in the same order.
            bin.Put(competition_type);
            for (int i = 0; i < vip_scene.Length; ++i)
            {
                bin.Put(vip_scene[i]);
            }
            return bin.GetData();
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out competition_type);
            for (int i = 0; i < vip_scene.Length; ++i)
            {
                bin.Get_(out vip_scene[i]);
            }
        }
    
    }

    public class CarMasterEle
    {
        public uint car_id;
        public uint scene_id;
		public byte times;			// The rest of the degree to challenge

        /// <summary>
        /// Only car_id and scene_id are read; times is not part of this layout.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out car_id);
            bin.Get_(out scene_id);
        }
    }

    /// <summary>
    /// Car Masters Rank structure
    /// </summary>
    public class CarMasterRankItem
    {
        public uint char_idx;
        public uint score;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out score);
        }
    }

    /// <summary>
    /// Big Awards Rank structure
    /// </summary>
    public class BigAwardRankItem
    {
        public uint char_idx;
        public uint score;
        public uint car_tid;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out score);
            bin.Get_(out car_tid);
        }
    }
}

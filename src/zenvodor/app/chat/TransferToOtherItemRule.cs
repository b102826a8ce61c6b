/*
 * Decoders for server chat and broadcast notices, where each class reads its fields in sequence
 * from a shared ByteArray, so the caller must pick the class that matches the notice and read
 * nothing in between. Most notices open with a player id and a name read through
 * GetStringData(25), and fleet names use GetStringData(19). Byte codes are cast straight to enums
 * such as ItemSubType or CompetitionType. Several classes reuse NscPlayerInfo or NscFleetBaseInfo
 * to read that shared prefix before their own fields, so a change to either base reader shifts
 * every notice built on it.
 */
using UnityEngine;
using Net;

namespace zenvodor.app.chat
{
	/// <summary>
	/// Reads a fleet id, then a fleet name with GetStringData(19); NscGroupRecruit and NscGroupRank
	/// reuse it for each fleet they contain.
	/// </summary>
	public class NscFleetBaseInfo
	{
		public uint group_idx; //车队ID
		public string group_name;

	    public void FromBin(ByteArray bin)
	    {
			bin.Get_(out group_idx);
			group_name = bin.GetStringData (19);
	    }

	}

	/// <summary>
	/// Reads a player id, then a name with GetStringData(25); the derived notices below read this
	/// prefix through base.FromBin before their own fields.
	/// </summary>
	public class NscPlayerInfo
    {
        public uint char_idx;
        public string char_name;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            char_name = bin.GetStringData(25);
        }
    }

	public class NscBuyCar
    {
		public uint char_idx; //买车的玩家ID
        public string char_name;//买车的玩家昵称
		public uint car_item_idx; //购买的车辆ID

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            char_name = bin.GetStringData (25);
			bin.Get_ (out car_item_idx);
        }
    }

 	public class NscCollectCarCountMax
    {
		public uint char_idx; //首先收集的玩家ID
		public string char_name;//首先收集的玩家昵称

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
		}
    }
		
	public class NscMainThingLevel
    {
		public uint char_idx; //星级达标的玩家ID
		public string char_name;//星级达标的玩家昵称
		public zenvodor.app.item.ItemMainType mai_type; //星级达标的主类型
		public zenvodor.app.item.ItemSubType sub_type; //星级达标的副类型 
  
		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);

			// The main type and the sub type each arrive as one byte and are cast to the item
			// enums; a code with no named member keeps its numeric value.
			byte bHelper;
			bin.Get_ (out bHelper);
			mai_type = (zenvodor.app.item.ItemMainType)bHelper;
			bin.Get_ (out bHelper);
			sub_type = (zenvodor.app.item.ItemSubType)bHelper;
		}
    }

	public class NscAllMainThingLevel
    {
		public uint char_idx; //首次收集玩家ID
		public string char_name;//首次收集玩家昵称
		public uint car_item_idx;
  
		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
			bin.Get_ (out car_item_idx);
		}
    }

	public class NscPartsLevel
    {
		public uint char_idx;//玩家Id
		public string char_name;//玩家昵称
		public zenvodor.app.item.ItemSubType sub_type;//升星的部件子类
		public byte star; //升星的星阶

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
			byte tempByte;
			bin.Get_( out tempByte );
			sub_type =(zenvodor.app.item.ItemSubType) tempByte;
			bin.Get_ (out star );
		}
    }

	public class NscSkillLevel
    {
		public uint char_idx; //玩家Id
		public string char_name;//玩家昵称
		public byte skill_idx;  //技能的索引
		public byte level; //技能的等级

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
			bin.Get_ (out skill_idx );
			bin.Get_ (out level );
		}
    }

	public class NscCareerAllMaxStar
    {
		public uint char_idx; //生涯全通关的玩家Id
		public string char_name;//生涯全通关的玩家昵称

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
		}
    }

	public class NscVipLevel
    {
		public uint char_idx; //玩家ID
		public string char_name;//玩家昵称
		public byte vip_level;

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
			bin.Get_ (out vip_level );
		}
    }

	public class NscRewardWanted
    {
		public byte wanted_type;

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out wanted_type);
		}
    }

	public class NscServicingBulletin
    {
		public uint minute_close;
		public uint start_time_minute;

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out minute_close);
			bin.Get_(out start_time_minute);
		}
    }

	public class NscIndiana
    {
		public uint char_idx; //玩家ID
		public string char_name;//玩家昵称
		public ushort item_index;

		public void FromBin(ByteArray bin)
		{
			bin.Get_(out char_idx); 
			char_name = bin.GetStringData (25);
			bin.Get_ (out item_index);
		}
    }

	/// <summary>
	/// The single byte is cast to CompetitionType as received.
	/// </summary>
	public class NscRankAward
	{
        public zenvodor.app.scene.CompetitionType rank_type;

		public void FromBin(ByteArray bin)
		{
			byte tempByte;
			bin.Get_(out tempByte);
			rank_type = (zenvodor.app.scene.CompetitionType)tempByte;
		}
    }

    public class NscPvpJoin
    {
        public uint pvp_model;
        public byte car_level;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out pvp_model);
            bin.Get_(out car_level);
        }
    }

    public class NscGroupLevel
    {
        public uint char_idx; //玩家idx
        public string char_name;//玩家昵称
        public uint group_id; //车队Id
        public string group_name;//车队名称
        public byte group_level;//车队等级

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            char_name = bin.GetStringData(25);
            bin.Get_(out group_id);
            group_name = bin.GetStringData(19);
            bin.Get_(out group_level);
        }
    }

    public class NscGroupRecruit
    {
        public byte group_level;
		public byte morale_id;
		public NscFleetBaseInfo fleet_base_info = new NscFleetBaseInfo();

        /// <summary>
        /// The fleet base info comes first in the stream, before group_level and morale_id, even
        /// though the fields are declared in the other order.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
			fleet_base_info.FromBin(bin);
			bin.Get_(out group_level);
			bin.Get_(out morale_id );
			// If the stream holds 0, the decrement wraps morale_id to 255 in C#'s default
			// unchecked context.
			morale_id--; // i saw the binary data , i change the display in this class.
        }
    }

	public class NscGroupRank
    {
		public uint score; //积分
		public NscFleetBaseInfo[] nscFleetList = new NscFleetBaseInfo[3];

        public void FromBin(ByteArray bin)
        {
			// Reads three fleets, with the single score placed right after the first fleet, so the
			// stream runs fleet0, score, fleet1, fleet2; moving the score read would misalign both
			// later fleets.
			for (int n = 0; n < nscFleetList.Length; n++) 
			{
				nscFleetList [n] = new NscFleetBaseInfo ();
				nscFleetList [n].FromBin (bin);
				if (n == 0)
					bin.Get_ (out score); // 积分
			} 
        }
    }

    public class NscPveRank: NscPlayerInfo
    {
        public uint rank;
        public uint score;

        public zenvodor.app.scene.CompetitionType ins_type;
        public byte ins_id;

        /// <summary>
        /// Hides NscPlayerInfo.FromBin instead of overriding it, so a call through an NscPlayerInfo
        /// reference reads only the id and name and leaves rank, score, ins_type and ins_id unread
        /// in the stream.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            bin.Get_(out rank);
            bin.Get_(out score);

            byte tempByte;
            bin.Get_(out tempByte);
            ins_type = (zenvodor.app.scene.CompetitionType)tempByte;
            bin.Get_(out ins_id);
        }
    }

    public class NscPvpWinStreak : NscPlayerInfo
    {
        public uint win_streak_count;

        /// <summary>
        /// Works the same way as NscPveRank: the player prefix comes first, then a uint streak
        /// count.
        /// </summary>
        public void FromBin(ByteArray bin)
         {
             base.FromBin(bin);
             bin.Get_(out win_streak_count);
		}

	}

    public class NscPveAllengeall: NscPlayerInfo
    {
		public uint car_id;

        public void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
			bin.Get_(out car_id);
        }
    }

    public class NscGroupSetMaster: NscPlayerInfo
    {
		public uint group_idx;

        public void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
			bin.Get_(out group_idx);
        }
    }

    public class NscGroupChallNofityBeAttack: NscPlayerInfo
    {
		public uint group_idx_1;
		public string group_name_1;//车队昵称1

		public uint group_idx_2;
		public string group_name_2;//车队昵称2

		public uint char_idx_2;
		public string char_name_2;//发起挑战的昵称

        /// <summary>
        /// After the base player come two fleet id and name pairs read with width 19, then a second
        /// player id and a name read with width 25.
        /// </summary>
        public void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
			bin.Get_(out group_idx_1);
			group_name_1 = bin.GetStringData (19);

			bin.Get_(out group_idx_2);
			group_name_2 = bin.GetStringData (19);

			bin.Get_ (out char_idx_2 );
			char_name_2 = bin.GetStringData (25);
        }
    }
}

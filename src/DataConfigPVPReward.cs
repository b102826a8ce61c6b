/*
 * Turns each child element of a PVPReward XML node into a PVPRewardConfigInfo. Each info holds
 * plain reward numbers plus lists of RewardElemInfo for first wins, win-count milestones, ranks
 * one to four and the combined win rewards. DataConfigPVPReward is a component reached through
 * Singleton. Its OnReadNode builds one info per element and stores it by ID, and the lookups later
 * scan those infos by MainType and SubType. Purge empties the table so a later OnReadNode starts
 * fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
public class PVPRewardConfigInfo
{
	public uint ID;
	//主类型
	public uint MainType;
	//子类型
	public uint SubType;
	//奖励类型
	public uint Reward_Type;
	//奖励积分
	public uint Reward_Value;
	//胜利奖励类型
	public uint RW_Type;
	//胜利奖励ID
	public uint RW_ID;
	//胜利奖励值
	public uint RW_Value;
	//第一把胜利或者参与次数达到一定值时可领取的奖励
	public List<RewardElemInfo> m_firstWinRewards = new List<RewardElemInfo>();
	//领取奖励的次数要求
	public uint[] Win_Times;
	//连胜次数和对应的连胜奖励
	public Dictionary<uint, List<RewardElemInfo>> m_TimesWinRewards = new Dictionary<uint, List<RewardElemInfo>>();
	//排名场合排名第一的玩家奖励
	public List<RewardElemInfo> m_No1Rewards = new List<RewardElemInfo>();
	//排名场合排名第二的玩家奖励
	public List<RewardElemInfo> m_No2Rewards = new List<RewardElemInfo>();
	//排名场合排名第三的玩家奖励
	public List<RewardElemInfo> m_No3Rewards = new List<RewardElemInfo>();
	//排名场合排名第四的玩家奖励
	public List<RewardElemInfo> m_No4Rewards = new List<RewardElemInfo>();
	//胜利玩家奖励
	public List<RewardElemInfo> m_Win_Times_Rewards = new List<RewardElemInfo>();

	/// <summary>
	/// The FRW, RW_Type_1 to RW_Type_4 and CW attributes are parallel comma lists read by index.
	/// Each matching ID and Value list therefore needs at least as many entries as its Type list,
	/// and an entry whose type is 0 is skipped in every loop except the milestone loop.
	/// </summary>
	public PVPRewardConfigInfo(XmlElement xe=null)
	{
		// A null element leaves every number at 0 and every reward collection empty.
		if( xe==null )return;
		this.ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		this.MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
		this.SubType = XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
		this.Reward_Type = XmlConvert.ToUInt32(xe.GetAttribute("Reward_Type"));
		this.Reward_Value = XmlConvert.ToUInt32(xe.GetAttribute("Reward_Value"));
		this.RW_Type = XmlConvert.ToUInt32(xe.GetAttribute("RW_Type"));
		this.RW_ID = XmlConvert.ToUInt32(xe.GetAttribute("RW_ID"));
		this.RW_Value = XmlConvert.ToUInt32(xe.GetAttribute("RW_Value"));
		uint[] firstType = OtherTool.SplitToUInt(xe.GetAttribute("FRW_Type"),',');
		uint[] firstID = OtherTool.SplitToUInt(xe.GetAttribute("FRW_ID"),',');
		uint[] firstValue = OtherTool.SplitToUInt(xe.GetAttribute("FRW_Value"),',');
		RewardElemInfo reward;
		for(int i =0 ; i < firstType.Length ; i ++)
		{
			if(firstType[i] == 0)
				continue;

			reward = new RewardElemInfo();
			// Each configured type number goes through AwardHandle.GetRewardType before it is
			// stored, while the id and value are kept exactly as read.
			reward.type = AwardHandle.GetRewardType(firstType[i]);
			reward.id = firstID[i];
			reward.value = firstValue[i];
			// Only first-win and milestone rewards get an intro text; rank rewards and the
			// combined win list leave Ext_Intro_str unset.
			reward.Ext_Intro_str = Localization.Get("RACE_PVP_1");	//"首次胜利"
			m_firstWinRewards.Add(reward);
		}

		uint[] winTimes = OtherTool.SplitToUInt(xe.GetAttribute("Win_Times"),',');

		// The CW attributes are split by comma into one group per Win_Times entry, and each group
		// is split again by '|' below. For Win_Times "3,5" and CW_Type "1|2,4", three wins map to
		// the groups holding types 1 and 2, and five wins to the group holding type 4.
		string[] tempType = OtherTool.SplitToString(xe.GetAttribute("CW_Type"),',');
		string[] tempID = OtherTool.SplitToString(xe.GetAttribute("CW_ID"),',');
		string[] tempValue = OtherTool.SplitToString(xe.GetAttribute("CW_Value"),',');

		// Each Win_Times entry j needs a matching group j in all three CW attributes.
		// Dictionary.Add throws on a repeated win count, and unlike the other loops a type of 0 is
		// not skipped here.
		for(int j=0; j<winTimes.Length; j++)
		{
			List<RewardElemInfo> CW_list = new List<RewardElemInfo>();

			uint[] Types = OtherTool.SplitToUInt(tempType[j],'|');
			uint[] IDs = OtherTool.SplitToUInt(tempID[j],'|');
			uint[] Values = OtherTool.SplitToUInt(tempValue[j],'|');
			for(int k=0; k<Types.Length; k++)
			{
				reward = new RewardElemInfo();
				reward.type = AwardHandle.GetRewardType(Types[k]);
				reward.id = IDs[k];
				reward.value = Values[k];
				reward.Ext_Intro_str = Localization.Get("RACE_PVP_2");	//"限时积累胜利局数"
				CW_list.Add(reward);
			}


			m_TimesWinRewards.Add(winTimes[j],CW_list);

		}

		#region 玩家排名奖励
		//第1名
		uint[] type1 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Type_1"),',');
		uint[] id1 = OtherTool.SplitToUInt(xe.GetAttribute("RW_ID_1"),',');
		uint[] value1 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Value_1"),',');

		for(int i=0; i<type1.Length; i++)
		{
			if(type1[i] == 0)
				continue;

			reward = new RewardElemInfo();
			reward.type = AwardHandle.GetRewardType(type1[i]);
			reward.id = id1[i];
			reward.value = value1[i];
			m_No1Rewards.Add(reward);
		}

		//第2名
		uint[] type2 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Type_2"),',');
		uint[] id2 = OtherTool.SplitToUInt(xe.GetAttribute("RW_ID_2"),',');
		uint[] value2 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Value_2"),',');

		for(int i=0; i<type2.Length; i++)
		{
			if(type2[i] == 0)
				continue;
			
			reward = new RewardElemInfo();
			reward.type = AwardHandle.GetRewardType(type2[i]);
			reward.id = id2[i];
			reward.value = value2[i];
			m_No2Rewards.Add(reward);
		}

		//第3名
		uint[] type3 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Type_3"),',');
		uint[] id3 = OtherTool.SplitToUInt(xe.GetAttribute("RW_ID_3"),',');
		uint[] value3 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Value_3"),',');

		for(int i=0; i<type3.Length; i++)
		{
			if(type3[i] == 0)
				continue;
			
			reward = new RewardElemInfo();
			reward.type = AwardHandle.GetRewardType(type3[i]);
			reward.id = id3[i];
			reward.value = value3[i];
			m_No3Rewards.Add(reward);
		}

		//第4名
		uint[] type4 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Type_4"),',');
		uint[] id4 = OtherTool.SplitToUInt(xe.GetAttribute("RW_ID_4"),',');
		uint[] value4 = OtherTool.SplitToUInt(xe.GetAttribute("RW_Value_4"),',');

		for(int i=0; i<type4.Length; i++)
		{
			if(type4[i] == 0)
				continue;
			
			reward = new RewardElemInfo();
			reward.type = AwardHandle.GetRewardType(type4[i]);
			reward.id = id4[i];
			reward.value = value4[i];
			m_No4Rewards.Add(reward);
		}
		#endregion

		//胜利玩家奖励
		uint[] Type = OtherTool.SplitToUInt(xe.GetAttribute("CW_Type").Replace('|', ','),',');
		uint[] ID = OtherTool.SplitToUInt(xe.GetAttribute("CW_ID").Replace('|', ','),',');
		uint[] Value = OtherTool.SplitToUInt(xe.GetAttribute("CW_Value").Replace('|', ','),',');
		
		// The same CW attributes are flattened by turning every '|' into ',', so all milestone
		// groups merge into one list. With CW_Type "1|2,4" this list receives types 1, 2 and 4 in
		// that order, skipping any 0.
		for(int i=0; i<Type.Length; i++)
		{
			if(Type[i] == 0)
				continue;

			reward = new RewardElemInfo();
			reward.type = AwardHandle.GetRewardType(Type[i]);
			reward.id = ID[i];
			reward.value = Value[i];
			m_Win_Times_Rewards.Add(reward);
		}
	}


	/// <summary>
	/// Returns the stored list itself when the win count is configured, so changes made by the
	/// caller alter the config. An unknown count gives a new empty list rather than null.
	/// </summary>
	public List<RewardElemInfo> GetRewardListWithWinTimes(uint WinTimes)
	{
		if(m_TimesWinRewards.ContainsKey (WinTimes))
			return m_TimesWinRewards[WinTimes];
		return new List<RewardElemInfo>();
	}
}

public  class DataConfigPVPReward : DataConfigBase
{
	static DataConfigPVPReward m_Instance;
	Dictionary<uint,PVPRewardConfigInfo> infoDic = new Dictionary<uint, PVPRewardConfigInfo>();

	public DataConfigPVPReward(){}

	/// <summary>
	/// The first call looks up the scene object named UserDataConfigInfo and attaches this
	/// component to it, so that object must exist by then; later calls reuse the cached instance.
	/// </summary>
	public static DataConfigPVPReward Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			m_Instance = obj.AddComponent<DataConfigPVPReward>();
		}
		return m_Instance;
	}
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList node = xmlDoc.SelectSingleNode("PVPReward").ChildNodes;
		foreach (XmlElement element in node)
		{
			PVPRewardConfigInfo ci = new PVPRewardConfigInfo(element);
			// The indexer assignment means a later element with the same ID replaces the earlier
			// one instead of throwing.
			infoDic[ci.ID] = ci;
		}
	}

	/// <summary>
	/// Scans all rows and returns the Reward_Value of the first one matching both types, in the
	/// dictionary's enumeration order. It returns 0 when nothing matches, so a row whose value is 0
	/// and a missing row look alike to the caller.
	/// </summary>
	public uint GetPVPRewardValue(uint mainType, uint subType)
	{
		foreach (PVPRewardConfigInfo item in infoDic.Values)
		{
			if(item.MainType == mainType && item.SubType == subType)
				return item.Reward_Value;
		}
		return 0;
	}

	/// <summary>
	/// Does the same scan as GetPVPRewardValue but returns the whole row, or null when no row
	/// matches.
	/// </summary>
	public PVPRewardConfigInfo getPvpRewardInfo(uint mainType, uint subType)
	{
		foreach (PVPRewardConfigInfo item in infoDic.Values)
		{
			if(item.MainType == mainType && item.SubType == subType)
				return item;
		}
		return null;
	}

	public override void Purge()
	{
		infoDic.Clear();
	}
}

/*
 * Loads the active-value chest table into a dictionary keyed by ID. Each row's RewardElemInfo is
 * built once at load time from its type, item and amount columns. Callers fetch one row by ID, and
 * GetRewardCount returns how many distinct IDs were loaded.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 活跃度宝箱配置. IDs run 1..n in rising order of the needed active value.
/// </summary>
public class ActiveRewardConfigInfo
{
    public uint ID;
    public List<float> Act_Point;   //[0] 需要的活跃度, [1] 进度条上的位置 0..1
    public uint Reward_Type;
    public int Reward_ID;
    public int Reward_Value;
    public RewardElemInfo rewardInfo;

    public ActiveRewardConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        // Split into floats by ConfigValueReader.SplitList, so a row needs at least two entries
        // before index 1 can be read.
        Act_Point = ConfigValueReader.SplitList<float>(xe.GetAttribute("Act_Point"));
        Reward_Type = uint.Parse(xe.GetAttribute("Reward_Type"));
        Reward_ID = int.Parse(xe.GetAttribute("Reward_ID"));
        Reward_Value = int.Parse(xe.GetAttribute("Reward_Value"));
        // The ints are passed by value, so later changes to Reward_ID or Reward_Value leave
        // rewardInfo unchanged.
        rewardInfo = new RewardElemInfo(Reward_Type, (uint)Reward_ID, (uint)Reward_Value);
    }
}

public class DataConfigActiveReward : DataConfigBase
{
    static private DataConfigActiveReward m_Instance;
    Dictionary<uint, ActiveRewardConfigInfo> infoDic = new Dictionary<uint, ActiveRewardConfigInfo>();

    public static DataConfigActiveReward Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigActiveReward>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("ActiveReward").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            ActiveRewardConfigInfo info = new ActiveRewardConfigInfo(xe);
            // A repeated ID overwrites the earlier row.
            infoDic[info.ID] = info;
        }
    }

    public ActiveRewardConfigInfo GetConfigInfoWithID(uint ID)
    {
        ActiveRewardConfigInfo info = null;
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    public int GetRewardCount()
    {
        // Counts distinct IDs after overwrites, so with IDs 1..n it returns n, and duplicates make
        // it smaller than the row count.
        return infoDic.Count;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

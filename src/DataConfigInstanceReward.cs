/*
 * Loads reward tier rows and answers lookups by level, by challenge level, by reached score and by
 * neighbouring ID. Rows come from either an XmlDocument or the streaming reader through one Read.
 * AddInfo puts each row in a dictionary keyed by ID, used for the ID-step lookup, and in a list in
 * file order, used by every scan. The scans return the first match in file order, except
 * getRewardInfo, which keeps the highest reached target.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 关卡奖励档位 (table InstanceReward). A row belongs to a race kind (MainType, SubType), a level
/// (Index for the level list, ExType for challenge levels) and, for score tiers, a rule
/// (Function_Type) with its target in Function_Value[0]. Tiers of one rule follow each other by ID.
/// </summary>
public class InstanceRewardConfigInfo
{
    public uint ID;
    public uint MainType;
    public uint SubType;
    public uint ExType;
    public uint Index;
    public uint Function_Type;
    public int[] Function_Value;
    public uint CostID;
    public float[] CostValue;       //[0] 基础花费, [1] 每次倍数
    public uint[] RewardType;
    public uint[] RewardID;
    public uint[] RewardValue;
    public List<RewardElemInfo> rewards = new List<RewardElemInfo>();

    public InstanceRewardConfigInfo(XmlElement xe)
    {
        Read(xe.GetAttribute);
    }

    public InstanceRewardConfigInfo(XmlTextLoader reader)
    {
        Read(reader.GetAttribute);
    }

    void Read(System.Func<string, string> attr)
    {
        ID = uint.Parse(attr("ID"));
        MainType = uint.Parse(attr("MainType"));
        SubType = uint.Parse(attr("SubType"));
        ExType = uint.Parse(attr("ExType"));
        Index = uint.Parse(attr("Index"));
        Function_Type = uint.Parse(attr("Function_Type"));
        Function_Value = ConfigValueReader.SplitList<int>(attr("Function_Value")).ToArray();
        CostID = uint.Parse(attr("CostID"));
        CostValue = ConfigValueReader.SplitList<float>(attr("CostValue")).ToArray();
        RewardType = ConfigValueReader.SplitList<uint>(attr("RewardType")).ToArray();
        RewardID = ConfigValueReader.SplitList<uint>(attr("RewardID")).ToArray();
        RewardValue = ConfigValueReader.SplitList<uint>(attr("RewardValue")).ToArray();
        // Pairs the three parallel arrays up to the shortest: lengths 3, 3 and 2 give two rewards,
        // and the third type and ID are dropped.
        for (int i = 0; i < RewardType.Length && i < RewardID.Length && i < RewardValue.Length; i++)
        {
            rewards.Add(new RewardElemInfo(RewardType[i], RewardID[i], RewardValue[i]));
        }
    }
}

public class DataConfigInstanceReward : DataConfigBase
{
    static private DataConfigInstanceReward m_Instance;
    Dictionary<uint, InstanceRewardConfigInfo> infoDic = new Dictionary<uint, InstanceRewardConfigInfo>();
    List<InstanceRewardConfigInfo> m_InfoList = new List<InstanceRewardConfigInfo>();

    public static DataConfigInstanceReward Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigInstanceReward>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("InstanceReward").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            AddInfo(new InstanceRewardConfigInfo(xe));
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                AddInfo(new InstanceRewardConfigInfo(reader));
            }
        }
    }

    void AddInfo(InstanceRewardConfigInfo info)
    {
        // A repeated ID replaces the dictionary entry but both rows stay in the list, so scans can
        // still find the earlier one.
        infoDic[info.ID] = info;
        m_InfoList.Add(info);
    }

    /// <summary>
    /// The rows of one level of the level list (Index counts from 1).
    /// </summary>
    public List<InstanceRewardConfigInfo> GetRewardConfigInfo(uint mainType, uint index)
    {
        // SubType and ExType are not checked, so rows of every sub kind for that level come back
        // together.
        List<InstanceRewardConfigInfo> list = new List<InstanceRewardConfigInfo>();
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].MainType == mainType && m_InfoList[i].Index == index)
                list.Add(m_InfoList[i]);
        }
        return list;
    }

    public InstanceRewardConfigInfo GetRewardConfigInfoByExType(uint mainType, uint subType, uint exType)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            InstanceRewardConfigInfo info = m_InfoList[i];
            // If several rows share all three types, the first in file order wins.
            if (info.MainType == mainType && info.SubType == subType && info.ExType == exType)
                return info;
        }
        return null;
    }

    /// <summary>
    /// The highest tier of the rule whose target (Function_Value[0]) the value has reached, or
    /// null when it reached none.
    /// </summary>
    public InstanceRewardConfigInfo getRewardInfo(uint mainType, uint subType, uint functionType, uint value)
    {
        InstanceRewardConfigInfo result = null;
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            InstanceRewardConfigInfo info = m_InfoList[i];
            if (info.MainType != mainType || info.SubType != subType || info.Function_Type != functionType)
                continue;
            // Rows with no target are skipped. Function_Value[0] is int and value is uint, so both
            // widen to long, and a negative target always counts as reached.
            if (info.Function_Value.Length == 0 || info.Function_Value[0] > value)
                continue;
            // With targets 100, 200 and 300 and a value of 250, the 200 row wins; a value of 50
            // yields null; equal targets keep the first in file order.
            if (result == null || info.Function_Value[0] > result.Function_Value[0])
                result = info;
        }
        return result;
    }

    /// <summary>
    /// The tier step rows after the given one (by ID), or null.
    /// </summary>
    public InstanceRewardConfigInfo GetNextLevelReward(uint ID, uint step)
    {
        InstanceRewardConfigInfo info = null;
        // Plain uint addition: ID 1001 with step 2 looks up row 1003, whatever rule that row
        // belongs to.
        infoDic.TryGetValue(ID + step, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
}

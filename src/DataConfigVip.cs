/*
 * Loads the VIP table twice over: as a list in file order and as a dictionary keyed by level. It
 * also tracks the highest level seen. Lookups by level go through the dictionary, and an int
 * overload serves callers that hold signed levels. Purge clears both collections and resets maxLv
 * so a reload recomputes it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// VIP 等级特权 (table VIP). ID is the VIP level.
/// </summary>
public class VipConfigInfo
{
    public uint ID;
    public uint Diamomd;            //累计充值钻石
    public uint DriverUp;           //车手培养次数
    public uint GoldRace;           //金币赛次数
    public uint MaterialRace;       //材料赛次数
    public uint ChallengeRace;      //车队挑战次数
    public int Challenge_Count;     //距离挑战次数
    public uint WorldMatchTimes;
    public int lotteryCount;
    public int StartPos;            //起跑位置
    public List<RewardElemInfo> rewardList; //VIP礼包, type|id|value 以逗号分隔

    /// <summary>
    /// One line per reward of the VIP gift, its name and amount.
    /// </summary>
    public string[] RewardArr
    {
        // Builds a new array on every read, with one entry per reward taken from that reward's
        // gain_intro text.
        get { return rewardList.ConvertAll(r => AwardHandle.GetRewardShowInfo(r).gain_intro).ToArray(); }
    }

    public VipConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        // The column is Diamond, although the field keeps the name Diamomd.
        Diamomd = uint.Parse(xe.GetAttribute("Diamond"));
        DriverUp = uint.Parse(xe.GetAttribute("DriverUp"));
        GoldRace = uint.Parse(xe.GetAttribute("GoldRace"));
        MaterialRace = uint.Parse(xe.GetAttribute("MaterialRace"));
        ChallengeRace = uint.Parse(xe.GetAttribute("ChallengeRace"));
        Challenge_Count = int.Parse(xe.GetAttribute("Challenge_Count"));
        WorldMatchTimes = uint.Parse(xe.GetAttribute("WorldMatchTimes"));
        lotteryCount = int.Parse(xe.GetAttribute("LotteryCount"));
        StartPos = int.Parse(xe.GetAttribute("StartPos"));
        rewardList = ConfigValueReader.ToRewardList(xe.GetAttribute("Reward"));
    }
}

public class DataConfigVip : DataConfigBase
{
    static private DataConfigVip m_Instance;
    public List<VipConfigInfo> m_InfoList = new List<VipConfigInfo>();
    Dictionary<uint, VipConfigInfo> infoDic = new Dictionary<uint, VipConfigInfo>();
    /// <summary>
    /// The highest VIP level in the table.
    /// </summary>
    public uint maxLv = 0;

    public static DataConfigVip Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigVip>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("VIP").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            VipConfigInfo info = new VipConfigInfo(xe);
            m_InfoList.Add(info);
            // A repeated ID appears twice in the list, but the dictionary keeps only the later
            // row.
            infoDic[info.ID] = info;
            // maxLv starts at 0, so rows 0, 1, 2 leave it at 2, and an empty table leaves it at 0.
            if (info.ID > maxLv)
                maxLv = info.ID;
        }
    }

    public VipConfigInfo GetConfigInfo(uint lv)
    {
        VipConfigInfo info = null;
        infoDic.TryGetValue(lv, out info);
        return info;
    }

    public VipConfigInfo GetConfigInfo(int lv)
    {
        // Negative levels return null here; without this check the cast would turn -1 into
        // 4294967295 and look that up.
        if (lv < 0)
            return null;
        return GetConfigInfo((uint)lv);
    }

    public override void Purge()
    {
        m_InfoList.Clear();
        infoDic.Clear();
        // Reset together with the collections; otherwise a smaller reloaded table would keep the
        // old maximum.
        maxLv = 0;
    }
}

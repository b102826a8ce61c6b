/*
 * Loads gold race rows, one per play count, and answers two questions: which row applies to a
 * given count, and how many plays are free. OnReadNode keeps the rows in file order, and both
 * queries scan that list.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 金币赛配置: one row per play count (Times). Rows with CostID 0 are free.
/// </summary>
public class GoldRaceConfigInfo
{
    public uint Times;
    public int CD;              //再次挑战的冷却秒数
    public int CostID;
    public uint CostValue;
    public uint FinCostValue;   //清除冷却的花费
    public float CountParam;    //金币倍数

    public GoldRaceConfigInfo(XmlElement xe)
    {
        Times = uint.Parse(xe.GetAttribute("Times"));
        CD = int.Parse(xe.GetAttribute("CD"));
        CostID = int.Parse(xe.GetAttribute("CostID"));
        CostValue = uint.Parse(xe.GetAttribute("CostValue"));
        FinCostValue = uint.Parse(xe.GetAttribute("FinCostValue"));
        CountParam = float.Parse(xe.GetAttribute("CountParam"), System.Globalization.CultureInfo.InvariantCulture);
    }
}

public class DataConfigGoldRace : DataConfigBase
{
    static private DataConfigGoldRace m_Instance;
    List<GoldRaceConfigInfo> m_InfoList = new List<GoldRaceConfigInfo>();

    public static DataConfigGoldRace Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigGoldRace>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("GoldRace").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new GoldRaceConfigInfo(xe));
        }
    }

    /// <summary>
    /// The row of that play count; past the last row the last row applies.
    /// </summary>
    public GoldRaceConfigInfo GetGoldInfoWithTimes(uint times)
    {
        GoldRaceConfigInfo last = null;
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].Times == times)
                return m_InfoList[i];
            // Tracks the row with the largest Times seen so far, whatever its place in the file;
            // among equal Times the first is kept.
            if (last == null || m_InfoList[i].Times > last.Times)
                last = m_InfoList[i];
        }
        // With rows for Times 1, 2 and 3, a count of 5 gives row 3 and a count of 0 gives null.
        // With rows 1 and 3 only, a count of 2 also gives null, since it is neither matched nor
        // past the largest.
        if (last != null && times > last.Times)
            return last;
        return null;
    }

    public ushort GetFreeTimes()
    {
        ushort count = 0;
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            // Counts rows, not plays: each free row stands for one play count, so rows 1 and 2
            // being free gives 2.
            if (m_InfoList[i].CostID == 0)
                count++;
        }
        return count;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

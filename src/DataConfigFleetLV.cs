/*
 * Loads fleet level rows, keyed by Id, either from a parsed XmlDocument with a "Team" root or from
 * a streaming reader yielding "line" elements. Both paths add rows to a dictionary, then rebuild
 * m_InfoList from its values sorted by level. List position therefore follows level rather than
 * Id. Lookups go by Id, by level, or by index into that sorted list. m_InfoList is null until a
 * load has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class FleetLvConfigInfo
{
    public uint id;
    public uint lv;
    public uint person;
    public uint Up_Value;
    public uint Keep_Value;
    public uint Map_Num;
    public uint Board_Num;
    public uint CopyReward;

    /// <summary>
    /// 副团长数量
    /// </summary>
    public uint Vice_Chairman_Num;

    public uint ChallengeRace_Reward;

    public uint ChallengeRace_Count;

    /// <summary>
    /// Some attribute names differ from the fields: Lvl fills lv, Man_Num fills person and
    /// Race_Reward fills CopyReward. Each attribute is read only when present, leaving zero
    /// otherwise.
    /// </summary>
    public FleetLvConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        if (xe.HasAttribute("Id"))
        {
            id = XmlConvert.ToUInt32(xe.GetAttribute("Id"));
        }

        if (xe.HasAttribute("Lvl"))
        {
            lv = XmlConvert.ToUInt32(xe.GetAttribute("Lvl"));
        }

        if (xe.HasAttribute("Man_Num"))
        {
            person = XmlConvert.ToUInt32(xe.GetAttribute("Man_Num"));
        }

        if (xe.HasAttribute("Up_Value"))
        {
            Up_Value = XmlConvert.ToUInt32(xe.GetAttribute("Up_Value"));
        }

        if (xe.HasAttribute("Keep_Value"))
        {
            Keep_Value = XmlConvert.ToUInt32(xe.GetAttribute("Keep_Value"));
        }

        if (xe.HasAttribute("Map_Num"))
        {
            Map_Num = XmlConvert.ToUInt32(xe.GetAttribute("Map_Num"));
        }

        if (xe.HasAttribute("Board_Num"))
        {
            Board_Num = XmlConvert.ToUInt32(xe.GetAttribute("Board_Num"));
        }

        if (xe.HasAttribute("Race_Reward"))
        {
            CopyReward = XmlConvert.ToUInt32(xe.GetAttribute("Race_Reward"));
        }

        if (xe.HasAttribute("Vice_Chairman_Num"))
        {
            Vice_Chairman_Num = XmlConvert.ToUInt32(xe.GetAttribute("Vice_Chairman_Num"));
        }

        if (xe.HasAttribute("ChallengeRace_Reward"))
        {
            ChallengeRace_Reward = XmlConvert.ToUInt32(xe.GetAttribute("ChallengeRace_Reward"));
        }

        if (xe.HasAttribute("ChallengeRace_Count"))
        {
            ChallengeRace_Count = XmlConvert.ToUInt32(xe.GetAttribute("ChallengeRace_Count"));
        }
    }

    /// <summary>
    /// Unlike the element overload, this one parses every attribute unconditionally, so uint.Parse
    /// throws on any value that is not unsigned integer text.
    /// </summary>
    public FleetLvConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        id = uint.Parse(xe.GetAttribute("Id"));
        lv = uint.Parse(xe.GetAttribute("Lvl"));
        person = uint.Parse(xe.GetAttribute("Man_Num"));
        Up_Value = uint.Parse(xe.GetAttribute("Up_Value"));
        Keep_Value = uint.Parse(xe.GetAttribute("Keep_Value"));
        Map_Num = uint.Parse(xe.GetAttribute("Map_Num"));
        Board_Num = uint.Parse(xe.GetAttribute("Board_Num"));
        CopyReward = uint.Parse(xe.GetAttribute("Race_Reward"));
        Vice_Chairman_Num = uint.Parse(xe.GetAttribute("Vice_Chairman_Num"));
        ChallengeRace_Reward = uint.Parse(xe.GetAttribute("ChallengeRace_Reward"));
        ChallengeRace_Count = uint.Parse(xe.GetAttribute("ChallengeRace_Count"));
    }
}

public class DataConfigFleetLv : DataConfigBase
{
    private static DataConfigFleetLv m_Instance = null;
    public static DataConfigFleetLv Singleton()
    {
        if (null == m_Instance)
        {
            // The component is added to the scene object "UserDataConfigInfo", which must exist
            // when this first runs; later calls reuse the cached instance.
            m_Instance = UnityEngine.GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigFleetLv>();
        }        
        return m_Instance;
    }

    private Dictionary<uint, FleetLvConfigInfo> infoDic = new Dictionary<uint, FleetLvConfigInfo>();
    public List<FleetLvConfigInfo> m_InfoList;

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList infoNodeList = xmlDoc.SelectSingleNode("Team").ChildNodes;
        foreach (XmlElement xe in infoNodeList)
        {
            FleetLvConfigInfo info = new FleetLvConfigInfo(xe);
            // Dictionary.Add throws on a repeated Id and stops the load.
            infoDic.Add(info.id, info);
        }
        // The list is rebuilt from the dictionary on each load, so it holds exactly one row per
        // Id.
        m_InfoList = new List<FleetLvConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new FleetLvConfigInfoSort());
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                FleetLvConfigInfo info = new FleetLvConfigInfo(reader);
                infoDic.Add(info.id, info);
            }
        }

        // This is the same rebuild as the XmlDocument path, so either loader leaves the list
        // sorted by level.
        m_InfoList = new List<FleetLvConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new FleetLvConfigInfoSort());
    }

    public FleetLvConfigInfo GetConfigInfo(uint ID)
    {
        FleetLvConfigInfo info;
        if (infoDic.TryGetValue(ID,out info))
        {
            return info;
        }
        else
            return null;
    }

    public FleetLvConfigInfo GetInfoByLV(uint lv)
    {
        // Scans the dictionary values and returns the first row with that level, or null. When
        // levels repeat, which row comes back depends on enumeration order.
        foreach (FleetLvConfigInfo info in infoDic.Values)
        {
            if (info.lv == lv)
            {
                return info;
            }
        }
        return null;
    }

    public FleetLvConfigInfo GetInfoByIndex(int index)
    {
        // Since the list is sorted by lv, low indexes hold low levels; out-of-range indexes give
        // null.
        if (index >= m_InfoList.Count || index < 0)
        {
            return null;
        }
        return m_InfoList[index];
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
}

public class FleetLvConfigInfoSort : IComparer<FleetLvConfigInfo>
{
    public int Compare(FleetLvConfigInfo x, FleetLvConfigInfo y)
    {
        // Uses unchecked uint subtraction cast to int. For levels 1 and 4, 1 - 4 wraps to
        // 4294967293, read as -3, so level 1 sorts first.
        return (int)(x.lv - y.lv);
    }
}

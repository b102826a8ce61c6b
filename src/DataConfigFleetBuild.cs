/*
 * Loads fleet building rows from the "TeamBuilding" XML root and offers lookups by ID, by type and
 * level, or by position. Each row goes into an ID dictionary. If its type is new, it also goes
 * into a per-type dictionary that keeps the first row seen for each type. After loading,
 * m_InfoList holds all rows sorted by ID, and m_InfoTypeList holds one row per type sorted by
 * type. Both lists are null until OnReadNode has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class FleetBuildCfgInfo
{
    public uint Id;
    public uint Type;
    public string Name;
    public string Text;
    public uint Level;
    public uint LevelupValue;
    public uint TeamLevel;
    public string Icon;
 
    /// <summary>
    /// Each attribute is read only when present, so missing ones leave zero or null. A present but
    /// non-numeric value still throws from XmlConvert.
    /// </summary>
    public FleetBuildCfgInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        if (xe.HasAttribute("Id"))
        {
            Id = XmlConvert.ToUInt32(xe.GetAttribute("Id"));
        }

        if (xe.HasAttribute("Type"))
        {
            Type = XmlConvert.ToUInt32(xe.GetAttribute("Type"));
        }

        if (xe.HasAttribute("Name"))
        {
            Name = xe.GetAttribute("Name");
        }

        if (xe.HasAttribute("Text"))
        {
            Text = xe.GetAttribute("Text");
        }

        if (xe.HasAttribute("Level"))
        {
            Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
        }


        if (xe.HasAttribute("LevelupValue"))
        {
            LevelupValue = XmlConvert.ToUInt32(xe.GetAttribute("LevelupValue"));
        }

        if (xe.HasAttribute("TeamLevel"))
        {
            TeamLevel = XmlConvert.ToUInt32(xe.GetAttribute("TeamLevel"));
        }

        if (xe.HasAttribute("Icon"))
        {
            Icon = xe.GetAttribute("Icon");
        }
    }

}

public class DataConfigFleetBuild : DataConfigBase
{
    private static DataConfigFleetBuild m_Instance = null;
    public static DataConfigFleetBuild Singleton()
    {
        if (null == m_Instance)
        {
            m_Instance = UnityEngine.GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigFleetBuild>();
        }        
        return m_Instance;
    }

    private Dictionary<uint, FleetBuildCfgInfo> infoDic = new Dictionary<uint, FleetBuildCfgInfo>();
    private Dictionary<uint, FleetBuildCfgInfo> info2Dic = new Dictionary<uint, FleetBuildCfgInfo>();

    public List<FleetBuildCfgInfo> m_InfoList;
    public List<FleetBuildCfgInfo> m_InfoTypeList;

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList infoNodeList = xmlDoc.SelectSingleNode("TeamBuilding").ChildNodes;
        foreach (XmlElement xe in infoNodeList)
        {
            FleetBuildCfgInfo info = new FleetBuildCfgInfo(xe);
            // Add throws on a repeated Id, which aborts the rest of the load.
            infoDic.Add(info.Id, info);
            // Later rows of an already-seen type are skipped here, so m_InfoTypeList gets one
            // entry per type.
            if (!info2Dic.ContainsKey(info.Type))
            {
                info2Dic.Add(info.Type, info);
            }
        }
        m_InfoList = new List<FleetBuildCfgInfo>(infoDic.Values);
        m_InfoList.Sort(new FleetBuildCfgInfoSort());

        m_InfoTypeList = new List<FleetBuildCfgInfo>(info2Dic.Values);
        m_InfoTypeList.Sort(new FleetBuildCfgInfoSortType());
    }

    public FleetBuildCfgInfo GetCfgInfo(uint ID)
    {
        FleetBuildCfgInfo info;
        if (infoDic.TryGetValue(ID,out info))
        {
            return info;
        }
        else
            return null;
    }

    /// <summary>
    /// 根据建筑类型type 以及建筑等级 获取 建筑信息
    /// </summary>
    public FleetBuildCfgInfo GetCfgInfo(uint type, uint level)
    {
        // Returns the first match in the Id-sorted list, or null. It needs OnReadNode to have run,
        // since m_InfoList is null before that.
        int count = m_InfoList.Count;
        for (int i = 0; i < count; i++)
        {
            if (m_InfoList[i].Type == type && m_InfoList[i].Level == level)
            {
                return m_InfoList[i];
            }
        }
        return null;
    }

    public FleetBuildCfgInfo GetInfoByIndex(int index)
    {
        // Out-of-range indexes give null instead of throwing.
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

public class FleetBuildCfgInfoSort : IComparer<FleetBuildCfgInfo>
{
    public int Compare(FleetBuildCfgInfo x, FleetBuildCfgInfo y)
    {
        // Uses unchecked subtraction cast to int. For Id 2 and Id 7, 2 - 7 wraps to 4294967291,
        // which casts to -5, placing 2 first.
        return (int)(x.Id - y.Id);
    }
}

public class FleetBuildCfgInfoSortType : IComparer<FleetBuildCfgInfo>
{
    public int Compare(FleetBuildCfgInfo x, FleetBuildCfgInfo y)
    {
        // Applies the same unchecked subtraction as the Id comparer, to Type.
        return (int)(x.Type - y.Type);
    }
}

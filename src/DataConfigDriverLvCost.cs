/*
 * Loads driver level-up cost rows from XML and serves them by ID or by level and count. The reader
 * overload fills an ID dictionary and a list, then sorts the list by ID. Lookups return null until
 * that overload has run, and again after Purge. The single instance is a component added to the
 * scene object "UserDataConfigInfo" on the first Singleton call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DriverLvCostCfgInfo
{
    public uint ID;
    public uint Level;
    public uint Count;
    public uint LevelUp_Exp;
    public uint LevelUp_Resource_Type;
    public uint LevelUp_Resource_Value;

    /// <summary>
    /// Without a loader all fields stay zero. Otherwise uint.Parse throws on any value that is not
    /// unsigned integer text, and LevelUp_Exp is read from the "Once_LevelUp_Exp" attribute.
    /// </summary>
    public DriverLvCostCfgInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        ID = uint.Parse(xe.GetAttribute("ID"));
        Level = uint.Parse(xe.GetAttribute("Level"));
        Count = uint.Parse(xe.GetAttribute("Count"));
        LevelUp_Exp = uint.Parse(xe.GetAttribute("Once_LevelUp_Exp"));
        LevelUp_Resource_Type = uint.Parse(xe.GetAttribute("LevelUp_Resource_Type"));
        LevelUp_Resource_Value = uint.Parse(xe.GetAttribute("LevelUp_Resource_Value"));
    }
}

public class DataConfigDriverLvCost : DataConfigBase
{
    private static DataConfigDriverLvCost m_Instance = null;
    public static DataConfigDriverLvCost Singleton()
    {
        if (null == m_Instance)
        {
            // GameObject.Find returns null if no object has this name, so that object must exist
            // before the first call; later calls reuse the cached component.
            m_Instance = UnityEngine.GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigDriverLvCost>();
        }
        return m_Instance;
    }

    public List<DriverLvCostCfgInfo> m_infoList = new List<DriverLvCostCfgInfo>();
    Dictionary<uint, DriverLvCostCfgInfo> infoDic = new Dictionary<uint, DriverLvCostCfgInfo>();

    public override void OnReadNode(XmlDocument xmlDoc)
    {
    }
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                DriverLvCostCfgInfo info = new DriverLvCostCfgInfo(reader);
                // A repeated ID replaces the earlier dictionary entry, but both rows stay in the
                // list.
                infoDic[info.ID] = info;
                m_infoList.Add(info);
            }
        }

        m_infoList.Sort(new DriverLvCostSort());
    }

    public DriverLvCostCfgInfo GetConfigInfo(uint id)
    {
        DriverLvCostCfgInfo info = null;
        if (infoDic.TryGetValue(id, out info))
        {
            return info;
        }
        else
        {
            return null;
        }
    }

    public DriverLvCostCfgInfo GetCfgInfo(uint lv, uint count)
    {
        // Linear scan that returns the first row met whose level and count both match, or null.
        foreach (DriverLvCostCfgInfo info in infoDic.Values)
        {
            if (info.Level == lv && info.Count == count)
            {
                return info;
            }
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_infoList.Clear();
    }
}

public class DriverLvCostSort : IComparer<DriverLvCostCfgInfo>
{
    public int Compare(DriverLvCostCfgInfo x, DriverLvCostCfgInfo y)
    {
        // Uses unchecked uint subtraction cast to int. For IDs 3 and 5, 3 - 5 wraps to 4294967294,
        // which becomes -2, so 3 sorts first.
        return (int)(x.ID - y.ID);
    }
}

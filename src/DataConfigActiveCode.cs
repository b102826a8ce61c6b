/*
 * Loads the ActiveCode table into a dictionary keyed by ID, splitting each row's three reward
 * columns with ConfigValueReader.SplitList, and returns a row by ID, or null for an unknown ID.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 激活码礼包配置: the rewards of one code type, three parallel lists.
/// </summary>
public class ActiveCodeConfigInfo
{
    public uint ID;
    public List<uint> RewardType;
    public List<uint> RewardID;
    public List<uint> RewardValue;

    public ActiveCodeConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        // Entry i across the three lists forms one reward only if the table gives all three
        // columns the same count; nothing here checks it.
        RewardType = ConfigValueReader.SplitList<uint>(xe.GetAttribute("RewardType"));
        RewardID = ConfigValueReader.SplitList<uint>(xe.GetAttribute("RewardID"));
        RewardValue = ConfigValueReader.SplitList<uint>(xe.GetAttribute("RewardValue"));
    }
}

public class DataConfigActiveCode : DataConfigBase
{
    static private DataConfigActiveCode m_Instance;
    Dictionary<uint, ActiveCodeConfigInfo> infoDic = new Dictionary<uint, ActiveCodeConfigInfo>();

    public static DataConfigActiveCode Singleton()
    {
        if (m_Instance == null)
        {
            // Needs an active scene object named UserDataConfigInfo; without it Find returns null
            // and AddComponent throws.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigActiveCode>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("ActiveCode").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            ActiveCodeConfigInfo info = new ActiveCodeConfigInfo(xe);
            // Duplicate IDs keep only the last row read.
            infoDic[info.ID] = info;
        }
    }

    public ActiveCodeConfigInfo GetActiveCodeConfigInfo(uint ID)
    {
        ActiveCodeConfigInfo info = null;
        // An unknown ID leaves info null, which is returned as is.
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

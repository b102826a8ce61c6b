/*
 * Loads reward-car rows from InstanceGift and indexes them by the level that grants them.
 * GetInstanceGiftByLevelID returns the row for a level, or null when no row names that level.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 新手关卡奖励车 (table InstanceGift): ID is the new-hand award step, GiftID the car given after
/// the level Level_ID.
/// </summary>
public class InstanceGiftConfigInfo
{
    public int ID;
    public uint Level_ID;
    public uint GiftID;

    public InstanceGiftConfigInfo(XmlElement xe)
    {
        ID = int.Parse(xe.GetAttribute("ID"));
        Level_ID = uint.Parse(xe.GetAttribute("Level_ID"));
        GiftID = uint.Parse(xe.GetAttribute("GiftID"));
    }
}

public class DataConfigInstanceGift : DataConfigBase
{
    static private DataConfigInstanceGift m_Instance;
    Dictionary<uint, InstanceGiftConfigInfo> infoDic = new Dictionary<uint, InstanceGiftConfigInfo>();

    public static DataConfigInstanceGift Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigInstanceGift>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("InstanceGift").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            InstanceGiftConfigInfo info = new InstanceGiftConfigInfo(xe);
            // Keyed by Level_ID, not ID, so two rows for one level leave only the later one; ID is
            // kept in the row but never used as a key.
            infoDic[info.Level_ID] = info;
        }
    }

    public InstanceGiftConfigInfo GetInstanceGiftByLevelID(uint levelID)
    {
        InstanceGiftConfigInfo info = null;
        infoDic.TryGetValue(levelID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

/*
 * Loads per-level career tips from either an XmlDocument or the streaming reader and keys the rows
 * by level ID. Both constructors pass an attribute getter to one Read, so both sources yield the
 * same fields. getConfigInfo returns null for a level with no row.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 生涯缺星提示 (table CareerTips): one row per level, parallel lists with one entry per star goal.
/// </summary>
public class CareerTipConfigInfo
{
    public uint ID;                     //关卡ID
    /// <summary>
    /// byte.Parse rejects anything outside 0..255 and stops the load.
    /// </summary>
    public byte ShowStarLimit;          //少于此星数才提示
    public List<string> StarsWeight_arr;
    public List<string> StarsContent_Value;
    public List<string> Titles;
    public List<string> ActionTips;
    public List<string> ButtonNames;
    public List<string> UINames;        //按钮打开的界面
    public string RewardTips;

    public CareerTipConfigInfo(XmlElement xe)
    {
        // The method group becomes the attr function that Read calls, so the same parsing serves
        // both sources.
        Read(xe.GetAttribute);
    }

    public CareerTipConfigInfo(XmlTextLoader reader)
    {
        Read(reader.GetAttribute);
    }

    void Read(System.Func<string, string> attr)
    {
        ID = uint.Parse(attr("ID"));
        ShowStarLimit = byte.Parse(attr("ShowStarLimit"));
        // The lists are split independently and their lengths are never compared; a caller
        // indexing them together must check each Count.
        StarsWeight_arr = ConfigValueReader.SplitList<string>(attr("StarsWeight"));
        StarsContent_Value = ConfigValueReader.SplitList<string>(attr("StarsContent_Value"));
        Titles = ConfigValueReader.SplitList<string>(attr("Titles"));
        ActionTips = ConfigValueReader.SplitList<string>(attr("ActionTips"));
        ButtonNames = ConfigValueReader.SplitList<string>(attr("ButtonNames"));
        UINames = ConfigValueReader.SplitList<string>(attr("UINames"));
        RewardTips = attr("RewardTips");
    }
}

public class DataConfigCareerTip : DataConfigBase
{
    static private DataConfigCareerTip m_Instance;
    Dictionary<uint, CareerTipConfigInfo> infoDic = new Dictionary<uint, CareerTipConfigInfo>();

    public static DataConfigCareerTip Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCareerTip>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("CareerTips").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            CareerTipConfigInfo info = new CareerTipConfigInfo(xe);
            // A repeated ID replaces the earlier row; both readers behave alike here.
            infoDic[info.ID] = info;
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            // Only elements named "line" become rows; the root and any other node are stepped
            // over.
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                CareerTipConfigInfo info = new CareerTipConfigInfo(reader);
                infoDic[info.ID] = info;
            }
        }
    }

    public CareerTipConfigInfo getConfigInfo(uint levelID)
    {
        CareerTipConfigInfo info = null;
        infoDic.TryGetValue(levelID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

/*
 * Loads the Campaign table into a dictionary keyed by ID and returns a campaign by ID, or null.
 * Each row keeps its start time and duration as given, splits Goods into ids, and turns the Reward
 * column into RewardElemInfo entries through ConfigValueReader.ToRewardList.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 运营活动配置 (table Campaign)
/// </summary>
public class ActivityConfigInfo
{
    public uint id;
    public string name;
    public string title;
    public uint startTime;      //开始时间 (服务器时间, 秒)
    public int Duration;        //持续秒数: 0 永久, 负数 关闭
    public List<uint> Goods;    //商品ID
    public List<RewardElemInfo> reward_list;

    public ActivityConfigInfo(XmlElement xe)
    {
        id = uint.Parse(xe.GetAttribute("ID"));
        name = xe.GetAttribute("Name");
        title = xe.GetAttribute("Title");
        startTime = uint.Parse(xe.GetAttribute("StartTime"));
        // int.Parse accepts the negative durations the field's comment describes, while StartTime
        // goes through uint.Parse and throws on a negative value.
        Duration = int.Parse(xe.GetAttribute("Duration"));
        Goods = ConfigValueReader.SplitList<uint>(xe.GetAttribute("Goods"));
        reward_list = ConfigValueReader.ToRewardList(xe.GetAttribute("Reward"));
    }
}

public class DataConfigActivity : DataConfigBase
{
    /// <summary>
    /// Platform and server ids typed into the debug panel.
    /// </summary>
    public static uint platID = 0;
    /// <summary>
    /// Both ids are static and separate from the singleton, so they keep their values across Purge
    /// and reloads.
    /// </summary>
    public static uint serverID = 0;

    static private DataConfigActivity m_Instance;
    Dictionary<uint, ActivityConfigInfo> infoDic = new Dictionary<uint, ActivityConfigInfo>();

    public static DataConfigActivity Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigActivity>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        // SelectSingleNode must find a Campaign root, and every child of it must be an element,
        // because each node is cast to XmlElement.
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Campaign").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            ActivityConfigInfo info = new ActivityConfigInfo(xe);
            // A later row with the same ID replaces the earlier one.
            infoDic[info.id] = info;
        }
    }

    public ActivityConfigInfo GetActivityConfigInfo(uint id)
    {
        ActivityConfigInfo info = null;
        infoDic.TryGetValue(id, out info);
        return info;
    }

    public override void Purge()
    {
        // Only the campaign rows are cleared; platID and serverID are untouched.
        infoDic.Clear();
    }
}

/*
 * Loads the Announcement table into a dictionary keyed by ID, passing each URL through
 * DataConfigBase.UrlFromXMLString before storing it. GetAnnouncementCount returns the number of
 * distinct IDs, which pairs with IDs numbered 1..n to reach every row by ID.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 公告网页配置. IDs run 1..n.
/// </summary>
public class AnnouncementConfigInfo
{
    public uint ID;
    public string URL;
    public float BeginTime;         //UTC 秒
    public float EndTime;
    public int Times;               //1 = 每天只显示一次
    public List<uint> PlatformId;   //显示的平台

    public AnnouncementConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        URL = DataConfigBase.UrlFromXMLString(xe.GetAttribute("URL"));
        // Both times are parsed with the invariant culture, so '.' is the decimal point on any
        // device locale.
        BeginTime = float.Parse(xe.GetAttribute("BeginTime"), CultureInfo.InvariantCulture);
        EndTime = float.Parse(xe.GetAttribute("EndTime"), CultureInfo.InvariantCulture);
        Times = int.Parse(xe.GetAttribute("Times"));
        // PlatformId may list several platforms, split by ConfigValueReader.SplitList.
        PlatformId = ConfigValueReader.SplitList<uint>(xe.GetAttribute("PlatformId"));
    }
}

public class DataConfigAnnouncement : DataConfigBase
{
    static private DataConfigAnnouncement m_Instance;
    Dictionary<uint, AnnouncementConfigInfo> infoDic = new Dictionary<uint, AnnouncementConfigInfo>();

    public static DataConfigAnnouncement Singleton()
    {
        if (m_Instance == null)
        {
            // Needs a scene object named UserDataConfigInfo; the component is added once and
            // reused on later calls.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigAnnouncement>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Announcement").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            AnnouncementConfigInfo info = new AnnouncementConfigInfo(xe);
            // Duplicate IDs keep the last row, which also keeps the count below the row total.
            infoDic[info.ID] = info;
        }
    }

    public uint GetAnnouncementCount()
    {
        // The cast to uint is exact, because a Dictionary count is never negative.
        return (uint)infoDic.Count;
    }

    public AnnouncementConfigInfo GetAnnouncementConfigInfo(uint ID)
    {
        AnnouncementConfigInfo info = null;
        // For an unknown ID, info stays null and null is returned.
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

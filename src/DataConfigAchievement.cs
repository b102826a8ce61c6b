/*
 * Loads the achievement table from either a whole XmlDocument or a streaming XmlTextLoader,
 * building an AchievementConfigInfo for each row and passing it to AddInfo. AddInfo keeps three
 * views in step: the flat row list, a per-MainType list in file order, and the list of types by
 * first appearance. Lookups by type, or by type and stage, read the per-type lists. Purge empties
 * all three together.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 成就配置: one row per stage (Progress) of an achievement type (MainType).
/// </summary>
public class AchievementConfigInfo
{
    public uint ID;
    public byte MainType;
    public byte Progress;       //阶段
    public uint TargetValue;    //目标值
    public uint RewardValue;    //奖励数量
    public string Icon;
    public string Title;
    public string Intro;

    public AchievementConfigInfo(XmlElement xe)
    {
        // Both constructors pass GetAttribute as a delegate, so one Read body parses both sources
        // with the same column names.
        Read(xe.GetAttribute);
    }

    public AchievementConfigInfo(XmlTextLoader reader)
    {
        Read(reader.GetAttribute);
    }

    void Read(System.Func<string, string> attr)
    {
        ID = uint.Parse(attr("ID"));
        // byte.Parse limits MainType and Progress to 0..255, so a cell holding 256 throws an
        // OverflowException.
        MainType = byte.Parse(attr("MainType"));
        Progress = byte.Parse(attr("Progress"));
        TargetValue = uint.Parse(attr("TargetValue"));
        RewardValue = uint.Parse(attr("RewardValue"));
        Icon = attr("Icon");
        Title = attr("Title");
        Intro = attr("Intro");
    }
}

public class DataConfigAchievement : DataConfigBase
{
    static private DataConfigAchievement m_Instance;
    /// <summary>
    /// All rows in file order.
    /// </summary>
    public List<AchievementConfigInfo> m_InfoList = new List<AchievementConfigInfo>();
    /// <summary>
    /// Each MainType once, in the order it first appears.
    /// </summary>
    public List<uint> m_typeList = new List<uint>();
    Dictionary<uint, List<AchievementConfigInfo>> typeDic = new Dictionary<uint, List<AchievementConfigInfo>>();

    /// <summary>
    /// Needs an active scene object named UserDataConfigInfo; GameObject.Find returns null without
    /// one, and AddComponent on that null then throws.
    /// </summary>
    public static DataConfigAchievement Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigAchievement>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Achievement").ChildNodes;
        // Every child of the Achievement root must be an element, because the foreach casts each
        // node to XmlElement and a comment node would throw.
        foreach (XmlElement xe in nodelist)
        {
            AddInfo(new AchievementConfigInfo(xe));
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        // Reads to the end of the stream and builds a row at every element named line, whatever
        // element encloses it.
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                AddInfo(new AchievementConfigInfo(reader));
            }
        }
    }

    void AddInfo(AchievementConfigInfo info)
    {
        m_InfoList.Add(info);
        List<AchievementConfigInfo> list;
        // Only the first row of a MainType creates its list and records the type, so m_typeList
        // holds each type once; rows are never merged by ID.
        if (!typeDic.TryGetValue(info.MainType, out list))
        {
            list = new List<AchievementConfigInfo>();
            typeDic[info.MainType] = list;
            m_typeList.Add(info.MainType);
        }
        list.Add(info);
    }

    /// <summary>
    /// The stages of one type in file order; an unknown type gives an empty list.
    /// </summary>
    public List<AchievementConfigInfo> GetMainTypeList(uint type)
    {
        List<AchievementConfigInfo> list;
        // Returns the stored list itself, so a caller that edits it changes later lookups; an
        // unknown type gets a new empty list on each call.
        if (typeDic.TryGetValue(type, out list))
            return list;
        return new List<AchievementConfigInfo>();
    }

    public AchievementConfigInfo GetAchievementConfigInfo(uint type, uint progress)
    {
        List<AchievementConfigInfo> list = GetMainTypeList(type);
        // Linear scan within one type: if a stage appears twice, the first row in file order wins;
        // null means no such stage.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Progress == progress)
                return list[i];
        }
        return null;
    }

    public override void Purge()
    {
        // OnReadNode only appends, so all three collections must be cleared before a reload or
        // every row would appear twice.
        m_InfoList.Clear();
        m_typeList.Clear();
        typeDic.Clear();
    }
}

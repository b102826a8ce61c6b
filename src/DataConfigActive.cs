/*
 * Loads the daily active-task table into a dictionary keyed by ID and returns single rows by ID.
 * Each row's list columns are split by ConfigValueReader.SplitList, and the optional Guide column
 * leaves guideID at 0 when absent.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 日常活跃任务配置
/// </summary>
public class ActiveConfigInfo
{
    public uint ID;
    public uint Type;               //任务类型
    public string Intro;
    public List<string> Target;     //进度文字: [0] 未完成, [1] 完成
    public int[] Target_Num;        //每一步的目标值
    public uint[] Act_Point;        //每一步的活跃度
    public int guideID;

    public ActiveConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Type = uint.Parse(xe.GetAttribute("Type"));
        Intro = xe.GetAttribute("Intro");
        Target = ConfigValueReader.SplitList<string>(xe.GetAttribute("Target"));
        // Target_Num and Act_Point come from separate columns and line up only by index; no length
        // check ties them together.
        Target_Num = ConfigValueReader.SplitList<int>(xe.GetAttribute("Target_Num")).ToArray();
        Act_Point = ConfigValueReader.SplitList<uint>(xe.GetAttribute("Act_Point")).ToArray();
        if (xe.HasAttribute("Guide"))
            guideID = int.Parse(xe.GetAttribute("Guide"));
    }
}

public class DataConfigActive : DataConfigBase
{
    static private DataConfigActive m_Instance;
    Dictionary<uint, ActiveConfigInfo> infoDic = new Dictionary<uint, ActiveConfigInfo>();

    /// <summary>
    /// On first call the component is added to the scene object named UserDataConfigInfo, and every
    /// later call returns that same instance.
    /// </summary>
    public static DataConfigActive Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigActive>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Active").ChildNodes;
        // The foreach casts every child to XmlElement, so the Active root must contain only
        // elements.
        foreach (XmlElement xe in nodelist)
        {
            ActiveConfigInfo info = new ActiveConfigInfo(xe);
            // A later row with the same ID replaces the earlier one.
            infoDic[info.ID] = info;
        }
    }

    public ActiveConfigInfo GetConfigInfoWithID(uint ID)
    {
        ActiveConfigInfo info = null;
        // TryGetValue leaves info null for an unknown ID, so the caller gets null rather than an
        // exception.
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

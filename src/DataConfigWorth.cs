using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One grade of a worth item.
/// </summary>
public class WorthSubInfo
{
    public uint score;      //本档上限
    public string name;
    public string color;    //NGUI 颜色, 如 ffffff
    public bool isLast;
}

/// <summary>
/// 身价项 (table Morale). Grades are written "score|name|color,score|name|color" with rising
/// scores; Param is "|"-separated and is what the item button passes on.
/// </summary>
public class WorthCfgInfo
{
    public uint ID;
    public string name;
    public string open_panel_name;
    public List<string> param_list;
    public bool haveParam;
    List<WorthSubInfo> m_SubList = new List<WorthSubInfo>();

    public WorthCfgInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        name = xe.GetAttribute("Name");
        open_panel_name = xe.GetAttribute("OpenPanel");
        param_list = ConfigValueReader.SplitList<string>(xe.GetAttribute("Param"));
        haveParam = param_list.Count > 0;
        string[] grades = xe.GetAttribute("Grade").Split(',');
        for (int i = 0; i < grades.Length; i++)
        {
            string[] parts = grades[i].Split('|');
            if (parts.Length < 3)
                continue;
            WorthSubInfo sub = new WorthSubInfo();
            sub.score = uint.Parse(parts[0]);
            sub.name = parts[1];
            sub.color = parts[2];
            m_SubList.Add(sub);
        }
        if (m_SubList.Count > 0)
            m_SubList[m_SubList.Count - 1].isLast = true;
    }

    /// <summary>
    /// The first grade whose score the value has not reached; past them all, the last grade.
    /// </summary>
    public WorthSubInfo getSubInfo(uint value)
    {
        for (int i = 0; i < m_SubList.Count; i++)
        {
            if (value < m_SubList[i].score)
                return m_SubList[i];
        }
        return m_SubList.Count > 0 ? m_SubList[m_SubList.Count - 1] : null;
    }
}

public class DataConfigWorth : DataConfigBase
{
    static private DataConfigWorth m_Instance;
    public List<WorthCfgInfo> m_InfoList = new List<WorthCfgInfo>();

    public static DataConfigWorth Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigWorth>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Morale").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new WorthCfgInfo(xe));
        }
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

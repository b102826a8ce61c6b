using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 竞技积分头衔 (table Title): each row starts at Value and lasts until the next row's Value.
/// </summary>
public class TitleConfigInfo
{
    public uint ID;
    public uint Value;
    public string name;
    public string icon;

    public TitleConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Value = uint.Parse(xe.GetAttribute("Value"));
        name = xe.GetAttribute("Name");
        icon = xe.GetAttribute("Icon");
    }
}

public class DataConfigTitle : DataConfigBase
{
    static private DataConfigTitle m_Instance;
    List<TitleConfigInfo> m_InfoList = new List<TitleConfigInfo>();

    public static DataConfigTitle Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigTitle>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Title").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new TitleConfigInfo(xe));
        }
    }

    /// <summary>
    /// The row with the highest Value not above the score; null below the first row.
    /// </summary>
    public TitleConfigInfo GetInfoByValue(uint score)
    {
        TitleConfigInfo result = null;
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].Value <= score && (result == null || m_InfoList[i].Value > result.Value))
                result = m_InfoList[i];
        }
        return result;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

/*
 * Loads title rows from the Honor table into a public list in file order. Callers fetch a row by
 * position through GetInfoByIndex, which returns null instead of throwing when the position is out
 * of range. isQualify tests a score against a row's range.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 称号配置 (table Honor). Type is the RankHonorType; SubType the ranking it stands for; score
/// titles use the MinValue..MaxValue range instead.
/// </summary>
public class HonorCfgInfo
{
    public uint ID;
    public uint Type;
    public uint SubType;
    public string Name;
    public string Intro;
    public uint MinValue;
    public uint MaxValue;

    public HonorCfgInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Type = uint.Parse(xe.GetAttribute("Type"));
        SubType = uint.Parse(xe.GetAttribute("SubType"));
        Name = xe.GetAttribute("Name");
        Intro = xe.GetAttribute("Intro");
        MinValue = uint.Parse(xe.GetAttribute("MinValue"));
        MaxValue = uint.Parse(xe.GetAttribute("MaxValue"));
    }

    /// <summary>
    /// True when the score lies in MinValue..MaxValue, both ends included.
    /// </summary>
    public bool isQualify(uint score)
    {
        // With MinValue 100 and MaxValue 199, a score of 199 qualifies and 200 does not; a row
        // whose MinValue exceeds its MaxValue never qualifies.
        return score >= MinValue && score <= MaxValue;
    }
}

public class DataConfigHonor : DataConfigBase
{
    static private DataConfigHonor m_Instance;
    public List<HonorCfgInfo> m_InfoList = new List<HonorCfgInfo>();

    public static DataConfigHonor Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigHonor>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Honor").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new HonorCfgInfo(xe));
        }
    }

    public HonorCfgInfo GetInfoByIndex(int index)
    {
        // Guards both ends, so -1 or Count returns null rather than throwing.
        if (index < 0 || index >= m_InfoList.Count)
            return null;
        return m_InfoList[index];
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

/*
 * Loads the UpdateBuff rows into a list in file order and exposes them by position and by count,
 * for callers that walk every buff.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 改装等级加成 (table UpdateBuff): a buff all main parts unlock at GetLevel.
/// </summary>
public class UpdateBuffConfigInfo
{
    public int ID;
    public uint GetLevel;
    public int BuffType;
    public float BuffValue;
    public string Introduction;

    public UpdateBuffConfigInfo(XmlElement xe)
    {
        // Every numeric column is required: an absent one reads as an empty string and Parse
        // throws.
        ID = int.Parse(xe.GetAttribute("ID"));
        GetLevel = uint.Parse(xe.GetAttribute("GetLevel"));
        BuffType = int.Parse(xe.GetAttribute("BuffType"));
        // The invariant culture makes a value such as 0.5 parse the same whatever the device
        // locale.
        BuffValue = float.Parse(xe.GetAttribute("BuffValue"), System.Globalization.CultureInfo.InvariantCulture);
        Introduction = xe.GetAttribute("Introduction");
    }
}

public class DataConfigUpdateBuff : DataConfigBase
{
    static private DataConfigUpdateBuff m_Instance;
    /// <summary>
    /// File order is kept because getConfigInfo indexes straight into this list.
    /// </summary>
    List<UpdateBuffConfigInfo> m_InfoList = new List<UpdateBuffConfigInfo>();

    public static DataConfigUpdateBuff Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigUpdateBuff>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("UpdateBuff").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new UpdateBuffConfigInfo(xe));
        }
    }

    public int GetConfigCount()
    {
        return m_InfoList.Count;
    }

    /// <summary>
    /// By position in the file.
    /// </summary>
    public UpdateBuffConfigInfo getConfigInfo(int index)
    {
        // An out-of-range index gives null instead of throwing, for example index 3 on a three-row
        // table.
        if (index < 0 || index >= m_InfoList.Count)
            return null;
        return m_InfoList[index];
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

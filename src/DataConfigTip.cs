/*
 * Reads the Tips table and keeps only the chat tips (Type 1), in file order; rows of every other
 * type are parsed and then dropped. getChatTipList hands out that stored list.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 提示文字 (table Tips). Type 1 rows are the tips shown in chat.
/// </summary>
public class TipConfigInfo
{
    public uint ID;
    public uint Type;
    public string text;

    public TipConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Type = uint.Parse(xe.GetAttribute("Type"));
        text = xe.GetAttribute("Text");
    }
}

public class DataConfigTip : DataConfigBase
{
    const uint ChatTipType = 1;

    static private DataConfigTip m_Instance;
    List<TipConfigInfo> m_ChatTipList = new List<TipConfigInfo>();

    public static DataConfigTip Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigTip>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Tips").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            TipConfigInfo info = new TipConfigInfo(xe);
            // For example, rows of Type 1, 2, 1 leave two entries in the list.
            if (info.Type == ChatTipType)
                m_ChatTipList.Add(info);
        }
    }

    public List<TipConfigInfo> getChatTipList()
    {
        // Returns the live list, not a copy: a caller's changes alter the stored tips, and Purge
        // empties the list the caller holds.
        return m_ChatTipList;
    }

    public override void Purge()
    {
        m_ChatTipList.Clear();
    }
}

/*
 * Both readers append each row's ID to a public list in source order. Repeated IDs are kept, and a
 * malformed ID stops the load with a parse exception.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 新手引导步骤 (table Guide). The client only loads it; nothing reads the steps yet, so only
/// their IDs are kept.
/// </summary>
public class DataConfigGuide : DataConfigBase
{
    static private DataConfigGuide m_Instance;
    public List<uint> m_IDList = new List<uint>();

    public static DataConfigGuide Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigGuide>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Guide").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_IDList.Add(uint.Parse(xe.GetAttribute("ID")));
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            // Only "line" elements are rows here, unlike the document reader, which takes every
            // child of Guide.
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                m_IDList.Add(uint.Parse(reader.GetAttribute("ID")));
            }
        }
    }

    public override void Purge()
    {
        m_IDList.Clear();
    }
}

/*
 * Loads sub-unit entries from XML into a dictionary keyed by ID and returns them by ID. Both
 * OnReadNode overloads add to the same dictionary. A repeated ID in either source, or a reload
 * without Purge, makes Dictionary.Add throw ArgumentException. The XmlTextLoader overload takes
 * only elements named line and skips every other node.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class DataConfigSubUnit : DataConfigBase
{
    private static DataConfigSubUnit m_Instance;

    private Dictionary<uint, SubUnitConfigInfo> infoDic = new Dictionary<uint, SubUnitConfigInfo>();

    public static DataConfigSubUnit Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigSubUnit>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("SubUnit").ChildNodes;

        foreach (XmlElement xe in nodelist)
        {
            SubUnitConfigInfo info = new SubUnitConfigInfo(xe);
            infoDic.Add(info.ID, info);
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == "line")
                {
                    SubUnitConfigInfo info = new SubUnitConfigInfo(reader);
                    infoDic.Add(info.ID, info);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public SubUnitConfigInfo getSubUnitConfigInfo(uint id)
    {
        SubUnitConfigInfo info = null;

        if (infoDic.TryGetValue(id, out info))
        {
            return info;
        }

        return null;
    }

    //清理资源
    public override void Purge()
    {
        infoDic.Clear();
    }
}

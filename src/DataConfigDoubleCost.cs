/*
 * Loads double-cost rows and indexes them by competition type and times. The rows come from either
 * a DoubleCost XmlDocument or the line elements of an XmlTextLoader. Both readers and
 * getConfigInfo build the same string key. A lookup therefore succeeds only for a pair present in
 * the file and returns null otherwise.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DoubleCostConfigInfo
{
    public uint competition_type;
    public uint Times;
    public uint Cost_umt_type;
    public uint Cost_value;

    /// <summary>
    /// Absent attributes stay 0 on this path, so rows missing both competition_type and Times share
    /// the key 0_0.
    /// </summary>
    public DoubleCostConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
        {
            return;
        }

        if (xe.HasAttribute("competition_type"))
        {
            competition_type = uint.Parse(xe.GetAttribute("competition_type"));
        }
        if (xe.HasAttribute("Times"))
        {
            Times = uint.Parse(xe.GetAttribute("Times"));
        }
        if (xe.HasAttribute("Cost_umt_type"))
        {
            Cost_umt_type = uint.Parse(xe.GetAttribute("Cost_umt_type"));
        }
        if (xe.HasAttribute("Cost_value"))
        {
            Cost_value = uint.Parse(xe.GetAttribute("Cost_value"));
        }
    }

    public DoubleCostConfigInfo(XmlTextLoader xe = null)
    {
        if (null == xe)
        {
            return;
        }

        competition_type = uint.Parse(xe.GetAttribute("competition_type"));

        Times = uint.Parse(xe.GetAttribute("Times"));

        Cost_umt_type = uint.Parse(xe.GetAttribute("Cost_umt_type"));

        Cost_value = uint.Parse(xe.GetAttribute("Cost_value"));


    }
};

public class DataConfigDoubleCost : DataConfigBase
{
    static DataConfigDoubleCost m_Instance;
    /// <summary>
    /// Keys are competition_type and Times joined by an underscore; type 2 with times 3 gives
    /// "2_3".
    /// </summary>
    private Dictionary<string, DoubleCostConfigInfo> infoDic = new Dictionary<string, DoubleCostConfigInfo>();
    public DataConfigDoubleCost()
    {
    }
    public static DataConfigDoubleCost Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigDoubleCost>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("DoubleCost").ChildNodes;
        foreach (XmlElement xe in list)
        {
            DoubleCostConfigInfo info = new DoubleCostConfigInfo(xe);
            // Add throws ArgumentException on a repeated type and times pair, which ends the read
            // with that exception.
            infoDic.Add(info.competition_type + "_" + info.Times, info);
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element
                && reader.LocalName == "line")
            {
                DoubleCostConfigInfo info = new DoubleCostConfigInfo(reader);
                // This builds the same key as the XmlDocument reader, so entries from either
                // source are looked up the same way.
                infoDic.Add(info.competition_type + "_" + info.Times, info);
            }

        }
    }

    public DoubleCostConfigInfo getConfigInfo(uint type, uint times)
    {
        DoubleCostConfigInfo doubleCostInfo;

        // The key is rebuilt from the two numbers exactly as the readers build it.
        if (infoDic.TryGetValue(type + "_" + times, out doubleCostInfo))
        {
            return doubleCostInfo;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

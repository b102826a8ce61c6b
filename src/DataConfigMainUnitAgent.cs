/*
 * Loads config rows that tie a unit ID and a level-up ID to a price, a button string and three
 * agent ID strings. MainUnitAgentConfigInfo parses one row from a DOM element or an XmlTextLoader.
 * DataConfigMainUintAgent keeps the rows in a dictionary keyed by UnitID rather than ID, and can
 * look them up by either field.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class MainUnitAgentConfigInfo
{
    public uint ID;
    public uint UnitID;
    public uint LevelUpID;
    public uint Price;
    public string Button;
    /// <summary>
    /// Always returns the Unicom string; the Mobile and Telecom values can only be read through
    /// their own fields.
    /// </summary>
    public string AgentID { get { return AgentID_Unicom; } }

    /// <summary>
    /// Starts as string.Empty, so a DOM row without the attribute yields an empty string rather
    /// than null.
    /// </summary>
    public string AgentID_Unicom = string.Empty;
    public string AgentID_Mobile = string.Empty;
    public string AgentID_Telecom = string.Empty;
    public MainUnitAgentConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));

        // On the DOM path only the three agent IDs are optional, each guarded by HasAttribute.
        // Every other attribute is required, and XmlConvert throws FormatException when one is
        // missing.
        if (xe.HasAttribute("AgentID_Unicom"))
        {
            AgentID_Unicom = xe.GetAttribute("AgentID_Unicom");
        }
        if (xe.HasAttribute("AgentID_Mobile"))
        {
            AgentID_Mobile = xe.GetAttribute("AgentID_Mobile");
        }
        if (xe.HasAttribute("AgentID_Telecom"))
        {
            AgentID_Telecom = xe.GetAttribute("AgentID_Telecom");
        }
        UnitID = XmlConvert.ToUInt32(xe.GetAttribute("UnitID"));
        LevelUpID = XmlConvert.ToUInt32(xe.GetAttribute("LevelUpID"));
        Price = XmlConvert.ToUInt32(xe.GetAttribute("Price"));
        Button = xe.GetAttribute("Button");
    }

    /// <summary>
    /// Reads every attribute unconditionally, agent IDs included, and parses the numeric ones with
    /// uint.Parse.
    /// </summary>
    public MainUnitAgentConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        ID = uint.Parse(xe.GetAttribute("ID"));
        AgentID_Unicom = xe.GetAttribute("AgentID_Unicom");
        AgentID_Mobile = xe.GetAttribute("AgentID_Mobile");
        AgentID_Telecom = xe.GetAttribute("AgentID_Telecom");
        UnitID = uint.Parse(xe.GetAttribute("UnitID"));
        LevelUpID = uint.Parse(xe.GetAttribute("LevelUpID"));
        Price = uint.Parse(xe.GetAttribute("Price"));
        Button = xe.GetAttribute("Button");
    }
}

public class DataConfigMainUintAgent : DataConfigBase
{
    static private DataConfigMainUintAgent m_Instance;
    /// <summary>
    /// Keyed by UnitID, so when two rows name the same unit only the later one is kept.
    /// </summary>
    Dictionary<uint, MainUnitAgentConfigInfo> infoDic = new Dictionary<uint, MainUnitAgentConfigInfo>();
    public uint maxLv;

    public static DataConfigMainUintAgent Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMainUintAgent>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("MainUnitAgent").ChildNodes;
        foreach (XmlElement ele in nodelist)
        {
            MainUnitAgentConfigInfo info = new MainUnitAgentConfigInfo(ele);
            infoDic[info.UnitID] = info;
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {

                MainUnitAgentConfigInfo info = new MainUnitAgentConfigInfo(reader);
                infoDic[info.UnitID] = info;
            }
        }
    }

    /// <summary>
    /// UnitID is also the dictionary key, so this scan returns the same entry a direct lookup of id
    /// would, or null.
    /// </summary>
    public MainUnitAgentConfigInfo GetConfigInfo(uint id)
    {
        foreach (uint key in infoDic.Keys)
        {
            if (infoDic[key].UnitID == id)
            {
                return infoDic[key];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches on the row's own ID field, which is not the key, so this is a full scan that returns
    /// the first match or null.
    /// </summary>
    public MainUnitAgentConfigInfo GetConfigInfoWithID(uint id)
    {
        foreach (uint key in infoDic.Keys)
        {
            if (infoDic[key].ID == id)
            {
                return infoDic[key];
            }
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }

}

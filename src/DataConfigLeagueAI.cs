/*
 * Loads league AI rows from the LeagueAI element of a config XML document into a dictionary keyed
 * by ID. The table is a lazily created component on the shared UserDataConfigInfo object.
 * OnReadNode fills the dictionary, GetConfigInfo reads it and Purge empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LeagueAIConfigInfo
{
    public uint ID;
    public uint Icon;
    public string Name;
    public string Path;

    public LeagueAIConfigInfo(XmlElement xe=null)
    {
        if (xe == null)
            return;

        // XmlConvert.ToUInt32 throws if ID or Icon is missing or is not an unsigned integer, so
        // both are required. Name and Path become empty strings when they are absent.
        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        Icon = XmlConvert.ToUInt32(xe.GetAttribute("Icon"));
        Name = xe.GetAttribute("Name");
        Path = xe.GetAttribute("Path");
    }

}

public class DataConfigLeagueAI : DataConfigBase
{
    static DataConfigLeagueAI m_Instance = null;

    private Dictionary<uint, LeagueAIConfigInfo> infoDic = new Dictionary<uint, LeagueAIConfigInfo>();

    public DataConfigLeagueAI() : base()
    {

    }
    public static DataConfigLeagueAI Singleton()
    {
        if (m_Instance == null)
        {
            // A GameObject named UserDataConfigInfo must exist at the first call; later calls
            // return the cached component.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLeagueAI>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("LeagueAI").ChildNodes;
        foreach (XmlElement xe in list)
        {
            LeagueAIConfigInfo info = new LeagueAIConfigInfo(xe);
            // Dictionary.Add throws on a repeated ID, so IDs must be unique in the file.
            infoDic.Add(info.ID, info);
        }
    }

    public LeagueAIConfigInfo GetConfigInfo(uint ID)
    {
        LeagueAIConfigInfo configInfo;
        if (infoDic.TryGetValue(ID, out configInfo))
            return configInfo;
        return null;

    }

    public override void Purge()
    {
        infoDic.Clear();
    }




}

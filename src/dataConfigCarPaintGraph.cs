/*
 * Loads the CarPaintGraph XML table into a dictionary keyed by ID. The singleton component is
 * added to the UserDataConfigInfo scene object on first use; OnReadNode fills the dictionary,
 * getConfigInfo reads it and Purge empties it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 喷漆贴花配置 (table CarPaintGraph)
/// </summary>
public class CarGraphConfigInfo
{
    public uint ID;
    public uint Graph_Source_ID;    //贴花贴图
    public string Icon;

    public CarGraphConfigInfo(XmlElement xe)
    {
        // A missing or non-numeric ID or Graph_Source_ID attribute makes uint.Parse throw and
        // stops the load.
        ID = uint.Parse(xe.GetAttribute("ID"));
        Graph_Source_ID = uint.Parse(xe.GetAttribute("Graph_Source_ID"));
        Icon = xe.GetAttribute("Icon");
    }
}

public class dataConfigCarPaintGraph : DataConfigBase
{
    static private dataConfigCarPaintGraph m_Instance;
    Dictionary<uint, CarGraphConfigInfo> infoDic = new Dictionary<uint, CarGraphConfigInfo>();

    public static dataConfigCarPaintGraph Singleton()
    {
        if (m_Instance == null)
        {
            // GameObject.Find gives null when no object of that name exists, so the first call
            // needs UserDataConfigInfo to be in the scene.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<dataConfigCarPaintGraph>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("CarPaintGraph").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            CarGraphConfigInfo info = new CarGraphConfigInfo(xe);
            // A repeated ID replaces the earlier row.
            infoDic[info.ID] = info;
        }
    }

    public CarGraphConfigInfo getConfigInfo(uint ID)
    {
        CarGraphConfigInfo info = null;
        infoDic.TryGetValue(ID, out info);
        // An unknown ID gives null.
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

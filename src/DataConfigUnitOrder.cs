using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 改装部件排列 (table UnitOrder). Type 1 main parts, 2 sub parts; MainType is the slot on
/// screen (from 1), Order the part's index on the car (from 1).
/// </summary>
public class UnitOrderConfigInfo
{
    public uint Type;
    public uint MainType;
    public uint Order;

    public UnitOrderConfigInfo(XmlElement xe)
    {
        Type = uint.Parse(xe.GetAttribute("Type"));
        MainType = uint.Parse(xe.GetAttribute("MainType"));
        Order = uint.Parse(xe.GetAttribute("Order"));
    }
}

public class DataConfigUnitOrder : DataConfigBase
{
    static private DataConfigUnitOrder m_Instance;
    List<UnitOrderConfigInfo> m_InfoList = new List<UnitOrderConfigInfo>();

    public static DataConfigUnitOrder Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigUnitOrder>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("UnitOrder").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new UnitOrderConfigInfo(xe));
        }
    }

    /// <summary>
    /// The row of a screen slot.
    /// </summary>
    public UnitOrderConfigInfo GetConfigInfo(uint type, uint mainType)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].Type == type && m_InfoList[i].MainType == mainType)
                return m_InfoList[i];
        }
        return null;
    }

    /// <summary>
    /// The row of a part index on the car.
    /// </summary>
    public UnitOrderConfigInfo GetConfigInfoByOrder(uint type, uint order)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].Type == type && m_InfoList[i].Order == order)
                return m_InfoList[i];
        }
        return null;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

/*
 * Loads PVP cost rows from a PVPCost XML root. Each row pairs a main and sub type with a cost type
 * and amount. Rows are stored by ID, but lookups scan them by the type pair.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class PVPCostConfigInfo
{
    public uint ID;         
    public uint MainType;     
    public uint SubType;    
    public uint CostType;
    public uint CostValue;

    public PVPCostConfigInfo(XmlElement xe = null)
    {
        if (null == xe)
            return;


        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
        SubType = XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
        CostType = XmlConvert.ToUInt32(xe.GetAttribute("CostType"));
        CostValue = XmlConvert.ToUInt32(xe.GetAttribute("CostValue"));
    }
}

public class DataConfigPVPCost : DataConfigBase {
    private static DataConfigPVPCost m_Instance = null;
    private Dictionary<uint, PVPCostConfigInfo> infoDic = new Dictionary<uint, PVPCostConfigInfo>();
   
    public static DataConfigPVPCost Singleton()
    {
        if (null == m_Instance)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigPVPCost>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode("PVPCost").ChildNodes;
        foreach (XmlElement itemNode in rootChildNodes)
        {
            PVPCostConfigInfo info = new PVPCostConfigInfo(itemNode);
            // The indexer overwrites, so a repeated ID keeps the last row read instead of
            // throwing.
            infoDic[info.ID] = info;
        }
    }

    /// <summary>
    /// Returns the first row whose MainType and SubType both match, or null. If several rows share
    /// the pair, which one is found depends on the dictionary's enumeration order.
    /// </summary>
    public PVPCostConfigInfo GetPVPCostConfigInfo(uint mainType, uint subType)
    {
        foreach (PVPCostConfigInfo i in infoDic.Values)
        {
            if (i.MainType == mainType && i.SubType == subType)
            {
                return i;
            }
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

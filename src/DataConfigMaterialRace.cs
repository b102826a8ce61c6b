/*
 * Reads the "MaterialRace" table into cost rows keyed by their Count value and serves them through
 * one lazily created component. OnReadNode turns each child element of the root into a
 * MaterialRaceConfigInfo and stores it in infoDic, where a later row with the same Count replaces
 * the earlier one. GetMaterialInfoWithTimes and GetFreeTimes read that dictionary, and Purge
 * empties it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Cost and cooldown settings for one race count; ID comes from "Count".
/// </summary>
public class MaterialRaceConfigInfo
{
    public uint ID;
    public int CostID;
    public uint CostValue;
    public double CountParam;
    public float CD;
    public uint FinCostType;
    public uint FinCostValue;
    public uint DouCostType;
    public uint DouCostValue;
    /// <summary>
    /// A null element leaves every field at its default; otherwise each attribute is required,
    /// since XmlConvert throws on the empty string GetAttribute returns for a missing one.
    /// </summary>
    public MaterialRaceConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        ID = XmlConvert.ToUInt32(xe.GetAttribute("Count"));
        CostID = XmlConvert.ToInt32(xe.GetAttribute("CostID"));
        CostValue = XmlConvert.ToUInt32(xe.GetAttribute("CostValue"));
        CountParam = XmlConvert.ToDouble(xe.GetAttribute("CountParam"));
        // CD, like CountParam, uses XmlConvert.
        CD = XmlConvert.ToSingle(xe.GetAttribute("CD"));
        FinCostType = XmlConvert.ToUInt32(xe.GetAttribute("FinCostType"));
        FinCostValue = XmlConvert.ToUInt32(xe.GetAttribute("FinCostValue"));
        DouCostType = XmlConvert.ToUInt32(xe.GetAttribute("DouCostType"));
        DouCostValue = XmlConvert.ToUInt32(xe.GetAttribute("DouCostValue"));
    }
}
public class DataConfigMaterialRace : DataConfigBase
{
    static private DataConfigMaterialRace m_Instance;
    Dictionary<uint, MaterialRaceConfigInfo> infoDic = new Dictionary<uint, MaterialRaceConfigInfo>();


    public static DataConfigMaterialRace Singleton()
    {
        if (m_Instance == null)
        {
            // Find returns null when no "UserDataConfigInfo" object exists, and the AddComponent
            // call then throws.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMaterialRace>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("MaterialRace").ChildNodes;
        foreach (XmlElement ele in nodelist)
        {
            MaterialRaceConfigInfo info = new MaterialRaceConfigInfo(ele);
            infoDic[info.ID] = info;
        }
    }

    /// <summary>
    /// Scans the values for the row whose Count equals Times, so Times 3 returns the Count 3 row
    /// and an unknown count returns null.
    /// </summary>
    public MaterialRaceConfigInfo GetMaterialInfoWithTimes(uint Times)
    {
        foreach (MaterialRaceConfigInfo info in infoDic.Values)
        {
            if (info.ID == Times)
                return info;
        }
        return null;
    }

    /// <summary>
    /// Counts rows with CostID 0 up to the first paid row, in dictionary enumeration order.
    /// Example: costs 0,0,5 give 2; all-free rows give the full count; an empty table gives 0.
    /// </summary>
    public int GetFreeTimes()
    {
        int index = 0;
        foreach (MaterialRaceConfigInfo info in infoDic.Values)
        {
            if (info.CostID != 0)
                return index;

            index += 1;
        }
        return index;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

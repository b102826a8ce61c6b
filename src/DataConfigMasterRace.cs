/*
 * Loads a cost table whose key is read from the "Count" attribute into ID, and finds rows by that
 * count. Only the DOM-based OnReadNode is overridden here.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MasterRaceConfigInfo
{
    public uint ID;
    public int FinCostType;
    public uint FinCostValue;
    public MasterRaceConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        // The key comes from "Count", so for example Count="3" files the row under 3.
        ID = XmlConvert.ToUInt32(xe.GetAttribute("Count"));
        FinCostType = XmlConvert.ToInt32(xe.GetAttribute("FinCostType"));
        FinCostValue = XmlConvert.ToUInt32(xe.GetAttribute("FinCostValue"));
    }
}
public class DataConfigMasterRace : DataConfigBase
{
    static private DataConfigMasterRace m_Instance;
    Dictionary<uint, MasterRaceConfigInfo> infoDic = new Dictionary<uint, MasterRaceConfigInfo>();


    public static DataConfigMasterRace Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMasterRace>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("MasterRace").ChildNodes;
        foreach (XmlElement ele in nodelist)
        {
            MasterRaceConfigInfo info = new MasterRaceConfigInfo(ele);
            infoDic[info.ID] = info;
        }
    }
    /// <summary>
    /// Scans the values for an ID equal to Times instead of using the key, and returns null when no
    /// row has that count.
    /// </summary>
    public MasterRaceConfigInfo GetMasterInfoWithTimes(uint Times)
    {
        foreach (MasterRaceConfigInfo info in infoDic.Values)
        {
            if (info.ID == Times)
                return info;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

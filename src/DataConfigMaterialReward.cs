/*
 * Loads the "MaterialRaceReward" table into one reward row per car, keyed by CarID, and serves it
 * through one lazily created component. OnReadNode must run before getConfigInfo can find a car,
 * and Purge empties the table so that a second read does not throw on keys already present.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Race reward per car; Income is a comma-separated list of unsigned values.
/// </summary>
public class MaterialRewardConfigInfo
{
    public uint CarID;
    public float BoosHp;
    public uint Missile;
    public uint[] Income;

    /// <summary>
    /// A null element leaves all fields at defaults; CarID, BoosHp and Missile are required, as
    /// XmlConvert throws on the empty value of a missing attribute.
    /// </summary>
    public MaterialRewardConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        CarID = XmlConvert.ToUInt32(xe.GetAttribute("CarID"));
        BoosHp = XmlConvert.ToSingle(xe.GetAttribute("BoosHp"));
        Missile = XmlConvert.ToUInt32(xe.GetAttribute("Missile"));
        Income = OtherTool.SplitToUInt(xe.GetAttribute("Income"), ',');
    }
}
public class DataConfigMaterialReward : DataConfigBase
{
    static private DataConfigMaterialReward m_Instance;
    Dictionary<uint, MaterialRewardConfigInfo> infoDic = new Dictionary<uint, MaterialRewardConfigInfo>();

    public static DataConfigMaterialReward Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMaterialReward>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        // Expects a root "MaterialRaceReward" whose children are all elements; any other child
        // node fails the XmlElement cast.
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("MaterialRaceReward").ChildNodes;
        foreach (XmlElement ele in nodelist)
        {
            MaterialRewardConfigInfo info = new MaterialRewardConfigInfo(ele);
            // Add throws on a duplicate CarID, so each car may appear only once.
            infoDic.Add(info.CarID, info);
        }
    }

    /// <summary>
    /// Returns null for an unknown car.
    /// </summary>
    public MaterialRewardConfigInfo getConfigInfo(uint id)
    {
        MaterialRewardConfigInfo info = null;

        if (infoDic.TryGetValue(id, out info))
            return info;
        else
            return null;
    }
    public override void Purge()
    {
        infoDic.Clear();
    }

}

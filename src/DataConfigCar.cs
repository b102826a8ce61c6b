/*
 * Loads the Car table into two stores through AddInfo: infoDic for lookup by TypeId, and
 * m_InfoList for scans in load order. Either OnReadNode overload supplies the rows.
 * getCarConfigInfo reads infoDic, the other queries scan m_InfoList, and Purge empties both.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 车辆配置 (table Car, rows read by CarConfigInfo)
/// </summary>
public class DataConfigCar : DataConfigBase
{
    /// <summary>
    /// Values of CarConfigInfo.IsShare (column Share).
    /// </summary>
    public enum FuncCarState
    {
        CarCanNotBeShare = 0,
        CarCanBeShare = 1,
    }

    static private DataConfigCar m_Instance;
    public Dictionary<uint, CarConfigInfo> infoDic = new Dictionary<uint, CarConfigInfo>();
    /// <summary>
    /// Keeps every row added, including repeats of a TypeId, so scans can still count a row that
    /// infoDic has replaced.
    /// </summary>
    List<CarConfigInfo> m_InfoList = new List<CarConfigInfo>();

    public static DataConfigCar Singleton()
    {
        if (m_Instance == null)
        {
            // Needs a GameObject named "UserDataConfigInfo" in the scene. If Find returns null,
            // AddComponent throws.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCar>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Car").ChildNodes;
        // The foreach casts each child to XmlElement, so a comment or text node under Car throws
        // an InvalidCastException.
        foreach (XmlElement xe in nodelist)
        {
            AddInfo(new CarConfigInfo(xe));
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                AddInfo(new CarConfigInfo(reader));
            }
        }
    }

    void AddInfo(CarConfigInfo info)
    {
        // A repeated TypeId overwrites the earlier dictionary entry, while the list keeps both
        // rows.
        infoDic[info.TypeId] = info;
        m_InfoList.Add(info);
    }

    public CarConfigInfo getCarConfigInfo(uint ID)
    {
        CarConfigInfo info = null;
        // TryGetValue leaves info null when the ID is absent, so callers get null rather than an
        // exception.
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    /// <summary>
    /// Player cars (MainType 1) of one quality; quality 0 gives every player car.
    /// </summary>
    public List<CarConfigInfo> GetCarConfigsWithQuality(int quality)
    {
        List<CarConfigInfo> list = new List<CarConfigInfo>();
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].MainType != 1)
                continue;
            if (quality == 0 || m_InfoList[i].Quality == quality)
                list.Add(m_InfoList[i]);
        }
        return list;
    }

    public int GetCarCountWithMainType(uint mainType)
    {
        int count = 0;
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].MainType == mainType)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Player cars that have a shop entry (first ShopID not 0).
    /// </summary>
    public List<uint> GetCouldBuyCaList()
    {
        List<uint> list = new List<uint>();
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            CarConfigInfo info = m_InfoList[i];
            // The null and length checks come before index 0 is read, so a missing or empty
            // mShopID is skipped instead of throwing.
            if (info.MainType == 1 && info.mShopID != null && info.mShopID.Length > 0 && info.mShopID[0] != 0)
                list.Add(info.TypeId);
        }
        return list;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
}

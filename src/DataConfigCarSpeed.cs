/*
 * Loads the Speed table as an ordered list of rows, each pairing a shown speed with a real speed
 * and a factor. OnReadNode appends one row per child element of the Speed root, and GetConfigInfo
 * hands out that same list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 速度表配置 (table Speed): pairs of shown and real speed.
/// </summary>
public class CarSpeedConfigInfo
{
    public float ShowSpeed;
    public float RealSpeed;
    public float RealSpeedFactor;

    public CarSpeedConfigInfo(XmlElement xe)
    {
        // All three attributes are required and parsed with the invariant culture, so a decimal
        // point is expected whatever the device locale.
        ShowSpeed = float.Parse(xe.GetAttribute("ShowSpeed"), CultureInfo.InvariantCulture);
        RealSpeed = float.Parse(xe.GetAttribute("RealSpeed"), CultureInfo.InvariantCulture);
        RealSpeedFactor = float.Parse(xe.GetAttribute("RealSpeedFactor"), CultureInfo.InvariantCulture);
    }
}

public class DataConfigCarSpeed : DataConfigBase
{
    static private DataConfigCarSpeed m_Instance;
    List<CarSpeedConfigInfo> m_InfoList = new List<CarSpeedConfigInfo>();

    public static DataConfigCarSpeed Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCarSpeed>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Speed").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new CarSpeedConfigInfo(xe));
        }
    }

    /// <summary>
    /// All rows in file order.
    /// </summary>
    public List<CarSpeedConfigInfo> GetConfigInfo()
    {
        // This is the live list, not a copy: callers that change it change the table, and Purge
        // empties any list a caller still holds.
        return m_InfoList;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

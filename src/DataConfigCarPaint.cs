/*
 * Parses the CarPaint table into CarPaintConfigInfo rows and serves them through a lazily created
 * component. OnReadNode turns each child element of the CarPaint root into one row. Each row goes
 * into a dictionary keyed by ID for direct lookups and into a list kept in file order for scans by
 * car and part. Purge empties both collections. OnReadNode only appends, so reading again without
 * Purge doubles the list, while the dictionary just overwrites.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 车辆喷漆配置. Path_Type is the painted part: 1 body, 2 wheel, 3.. tattoos, 7 whole-car skin.
/// </summary>
public class CarPaintConfigInfo
{
    public uint ID;
    public uint Car_ID;
    public int Path_Type;
    public int Path_Type2;          //贴花挂点 Tattoo_N, 负数不显示
    public string Name;
    public string Icon;
    public int Cost_Type;
    public ulong Cost_Value;
    public uint duringTime;         //有效秒数, 0 永久
    public string[] Body_RGB_list;
    public string[] Graph_ID_list;
    public string[] Graph_RGB_list;
    public float AccelerationAdd;
    public float AccelerationDecayAdd;
    public float HPAdd;
    public float N2OAccelerationUpAdd;
    public float N2OAdd;
    public float N2OMaxSpeedUpAdd;
    public float N2OMaxSpeedUpAdd_Value;

    public CarPaintConfigInfo(XmlElement xe)
    {
        // A null element leaves every field at its default: zero ids and costs, null strings and
        // arrays.
        if (xe == null)
            return;
        // Every numeric attribute must be present and well formed; any Parse here throws and stops
        // the whole table load.
        ID = uint.Parse(xe.GetAttribute("ID"));
        Car_ID = uint.Parse(xe.GetAttribute("Car_ID"));
        Path_Type = int.Parse(xe.GetAttribute("Path_Type"));
        Path_Type2 = int.Parse(xe.GetAttribute("Path_Type2"));
        Name = xe.GetAttribute("Name");
        Icon = xe.GetAttribute("Icon");
        Cost_Type = int.Parse(xe.GetAttribute("Cost_Type"));
        Cost_Value = ulong.Parse(xe.GetAttribute("Cost_Value"));
        duringTime = uint.Parse(xe.GetAttribute("Time"));
        Body_RGB_list = ConfigValueReader.SplitList<string>(xe.GetAttribute("Body_RGB")).ToArray();
        Graph_ID_list = ConfigValueReader.SplitList<string>(xe.GetAttribute("Graph_ID")).ToArray();
        Graph_RGB_list = ConfigValueReader.SplitList<string>(xe.GetAttribute("Graph_RGB")).ToArray();
        // InvariantCulture makes "0.5" parse the same on devices whose locale uses a comma as
        // decimal mark.
        AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
        AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
        HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
        N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
        N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd_Value = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd_Value"), CultureInfo.InvariantCulture);
    }
}

public class DataConfigCarPaint : DataConfigBase
{
    static private DataConfigCarPaint m_Instance;
    /// <summary>
    /// Keyed by ID cast to int; getConfigInfo casts the same way so keys match. If two rows share
    /// an ID the later one wins here, while m_InfoList keeps both.
    /// </summary>
    Dictionary<int, CarPaintConfigInfo> infoDic = new Dictionary<int, CarPaintConfigInfo>();
    List<CarPaintConfigInfo> m_InfoList = new List<CarPaintConfigInfo>();

    public static DataConfigCarPaint Singleton()
    {
        if (m_Instance == null)
        {
            // Requires a scene object named UserDataConfigInfo; the instance is added to it on the
            // first call and reused afterwards.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCarPaint>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("CarPaint").ChildNodes;
        // The cast in foreach assumes every child is an element; a comment or text node under the
        // root throws InvalidCastException.
        foreach (XmlElement xe in nodelist)
        {
            CarPaintConfigInfo info = new CarPaintConfigInfo(xe);
            infoDic[(int)info.ID] = info;
            m_InfoList.Add(info);
        }
    }

    public CarPaintConfigInfo getConfigInfo(uint ID)
    {
        CarPaintConfigInfo info = null;
        infoDic.TryGetValue((int)ID, out info);
        return info;
    }

    /// <summary>
    /// The first paint of the car for that part, or null.
    /// </summary>
    public CarPaintConfigInfo getInfoByCarIdAndPathType(uint carID, uint pathType)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            // Path_Type is int and pathType uint, so both are widened to long for the comparison;
            // a row with a negative Path_Type never matches.
            if (m_InfoList[i].Car_ID == carID && m_InfoList[i].Path_Type == pathType)
                return m_InfoList[i];
        }
        return null;
    }

    /// <summary>
    /// Returns a fresh list of every matching row in file order, empty when none match.
    /// </summary>
    public List<CarPaintConfigInfo> getInfoListByCarId(uint carID, int pathType)
    {
        List<CarPaintConfigInfo> list = new List<CarPaintConfigInfo>();
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].Car_ID == carID && m_InfoList[i].Path_Type == pathType)
                list.Add(m_InfoList[i]);
        }
        return list;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
}

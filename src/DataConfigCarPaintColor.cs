/*
 * Loads the CarPaintColour table into colour rows keyed by ID and converts their 0 to 255 channels
 * to Unity colours. OnReadNode parses each child element, getConfigInfo looks one up and returns
 * null when absent, and Purge clears the table.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// A colour of the paint table, channels 0 to 255.
/// </summary>
public class ColorRGB
{
    public float R;
    public float G;
    public float B;

    public ColorRGB(float r, float g, float b)
    {
        R = r;
        G = g;
        B = b;
    }

    public Color ToColor()
    {
        // Scales each channel into 0..1 and fixes alpha at 1; for example 255, 128, 0 gives about
        // (1, 0.502, 0, 1).
        return new Color(R / 255f, G / 255f, B / 255f, 1f);
    }
}

/// <summary>
/// 喷漆颜色配置 (table CarPaintColour)
/// </summary>
public class CarColorConfigInfo
{
    public uint ID;
    public ColorRGB color;

    public CarColorConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        // At least three values are needed; fewer makes the index below throw, and any beyond the
        // third are ignored.
        List<float> rgb = ConfigValueReader.SplitList<float>(xe.GetAttribute("RGB"));
        color = new ColorRGB(rgb[0], rgb[1], rgb[2]);
    }
}

public class DataConfigCarPaintColor : DataConfigBase
{
    static private DataConfigCarPaintColor m_Instance;
    Dictionary<uint, CarColorConfigInfo> infoDic = new Dictionary<uint, CarColorConfigInfo>();

    public static DataConfigCarPaintColor Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCarPaintColor>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("CarPaintColour").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            CarColorConfigInfo info = new CarColorConfigInfo(xe);
            // A repeated ID replaces the earlier row.
            infoDic[info.ID] = info;
        }
    }

    public CarColorConfigInfo getConfigInfo(uint ID)
    {
        CarColorConfigInfo info = null;
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

/*
 * Builds the default colour ids of five body regions for each car ID from the CarPaintDefault
 * table. Both reader overloads feed the same AddInfo through an attribute getter, so a row parses
 * the same from an XmlDocument element or from a "line" element of the streaming reader.
 * GetDefaultColorInfoWithID returns the stored object itself, or null for an unknown car.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using static zenvodor.protocol.ss2c;

/// <summary>
/// 车辆默认颜色 (table CarPaintDefault): two colour ids for each of the five regions, written
/// "color_1|color_2".
/// </summary>
public class DataConfigCarPaintDefault : DataConfigBase
{
    static private DataConfigCarPaintDefault m_Instance;
    Dictionary<uint, SRaceCarColorInfo> infoDic = new Dictionary<uint, SRaceCarColorInfo>();

    public static DataConfigCarPaintDefault Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCarPaintDefault>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("CarPaintDefault").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            // The method group becomes a Func<string, string>, so AddInfo never sees which source
            // it reads from.
            AddInfo(xe.GetAttribute);
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                AddInfo(reader.GetAttribute);
            }
        }
    }

    void AddInfo(System.Func<string, string> attr)
    {
        // ReadGroup writes into the group objects this new info already holds; a field with no
        // value in the cell keeps what the new object started with.
        SRaceCarColorInfo info = new SRaceCarColorInfo();
        ReadGroup(info.body_rim, attr("Body_Rim"));
        ReadGroup(info.both_sides, attr("Both_Sides"));
        ReadGroup(info.top, attr("Top"));
        ReadGroup(info.front_cover, attr("Front_Cover"));
        ReadGroup(info.back_cover, attr("Back_Cover"));
        // Car_ID is parsed only after all five groups are read; a repeated car ID replaces the
        // earlier row.
        infoDic[uint.Parse(attr("Car_ID"))] = info;
    }

    void ReadGroup(SRaceCarColorGroup group, string value)
    {
        List<uint> colors = ConfigValueReader.SplitList<uint>(value);
        // Ids past the second are ignored, and a single id sets only color_1.
        if (colors.Count > 0)
            group.color_1 = (byte)colors[0];
        if (colors.Count > 1)
            group.color_2 = (byte)colors[1];
    }

    public SRaceCarColorInfo GetDefaultColorInfoWithID(uint carID)
    {
        SRaceCarColorInfo info = null;
        infoDic.TryGetValue(carID, out info);
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

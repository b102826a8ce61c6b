using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// VIP 挑战次数 (table VIPRace): from VIP level Level on, a challenge level (MainType, ExType) can
/// be played Count times.
/// </summary>
public class VIPRaceConfigInfo
{
    public uint MainType;
    public uint ExType;
    public uint Level;
    public int Count;

    public VIPRaceConfigInfo(XmlElement xe)
    {
        MainType = uint.Parse(xe.GetAttribute("MainType"));
        ExType = uint.Parse(xe.GetAttribute("ExType"));
        Level = uint.Parse(xe.GetAttribute("Level"));
        Count = int.Parse(xe.GetAttribute("Count"));
    }
}

public class DataConfigVIPRace : DataConfigBase
{
    static private DataConfigVIPRace m_Instance;
    List<VIPRaceConfigInfo> m_InfoList = new List<VIPRaceConfigInfo>();

    public static DataConfigVIPRace Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigVIPRace>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("VIPRace").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new VIPRaceConfigInfo(xe));
        }
    }

    /// <summary>
    /// With a VIP level: the row with the highest Level not above it. Without: the row with the
    /// lowest Level, the first VIP level that extends the level. Null when none fits.
    /// </summary>
    public VIPRaceConfigInfo GetVIPRaceConfigInfo(uint mainType, uint exType, uint vipLevel = uint.MaxValue)
    {
        VIPRaceConfigInfo result = null;
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            VIPRaceConfigInfo info = m_InfoList[i];
            if (info.MainType != mainType || info.ExType != exType)
                continue;
            if (vipLevel == uint.MaxValue)
            {
                if (result == null || info.Level < result.Level)
                    result = info;
            }
            else if (info.Level <= vipLevel && (result == null || info.Level > result.Level))
            {
                result = info;
            }
        }
        return result;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

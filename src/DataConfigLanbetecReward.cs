/*
 * Loads reward rows, each a rank type, rank and intro text, from the children of a LanbetecReward
 * XML root into a list. It answers lookups by rank type and rank together. The component is
 * created on demand on the scene object named UserDataConfigInfo, and Purge empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LanbetecRewardConfig
{
    public uint RankType;
    public uint Rank;
    public string Intro;

    public LanbetecRewardConfig(XmlElement xe = null)
    {
        if (null == xe)
            return;

        // A missing RankType or Rank attribute reads as an empty string, which XmlConvert.ToUInt32
        // rejects with an exception, so both are required. Intro may be absent and becomes empty.
        RankType = XmlConvert.ToUInt32(xe.GetAttribute("RankType"));
        Rank = XmlConvert.ToUInt32(xe.GetAttribute("Rank"));
        Intro = xe.GetAttribute("Intro");
    }
}

public class DataConfigLanbetecReward : DataConfigBase {
    private static DataConfigLanbetecReward m_Instance = null;
    private List<LanbetecRewardConfig> infoDic = new List<LanbetecRewardConfig>();

    public static DataConfigLanbetecReward Singleton()
    {
        if (null == m_Instance)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLanbetecReward>();
        }
        return m_Instance;
    }


    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode("LanbetecReward").ChildNodes;
        foreach (XmlElement itemNode in rootChildNodes)
        {
             LanbetecRewardConfig info = new LanbetecRewardConfig(itemNode);
            infoDic.Add(info);
        }
    }

    /// <summary>
    /// Scans in file order; the first row matching both values wins, and null means none matched.
    /// </summary>
    public LanbetecRewardConfig GetLanbetecRewardInfo(uint rankType,uint rank)
    {
        foreach (LanbetecRewardConfig tmp in infoDic)
        {
             if(tmp.Rank == rank && tmp.RankType == rankType)
                 return tmp;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}

/*
 * Reads ClassicsReward rows into a list in file order and maps a value to the row whose range
 * contains it. Each row gives a Rang upper bound, a Reward and an added time. OnReadNode purges
 * first, so a reload replaces the rows rather than appending to them. GetInfoByValue does the
 * range match and also returns the row that follows.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataConfigClassicsRewardInfo
{
    public uint Rang;
    public uint Reward;
    public float AddTime;

    public DataConfigClassicsRewardInfo(XmlElement xe = null)
    {
        if (null == xe)
        {
            return;
        }

        Rang = XmlConvert.ToUInt32(xe.GetAttribute("Rang"));
        Reward = XmlConvert.ToUInt32(xe.GetAttribute("Reward"));
        // XmlConvert does not follow the current culture, so a decimal written with a dot reads
        // the same on every device locale.
        AddTime = XmlConvert.ToSingle(xe.GetAttribute("Time"));
    }
}

public class DataConfigClassicsReward : DataConfigBase
{
    static DataConfigClassicsReward m_Instance;
    public List<DataConfigClassicsRewardInfo> infoList = new List<DataConfigClassicsRewardInfo>();
    public DataConfigClassicsReward()
    {

    }
    public static DataConfigClassicsReward Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigClassicsReward>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        Purge();
        XmlNodeList list = xmlDoc.SelectSingleNode("ClassicsReward").ChildNodes;
        foreach (XmlElement xe in list)
        {
            DataConfigClassicsRewardInfo info = new DataConfigClassicsRewardInfo(xe);
            infoList.Add(info);
        }
    }

    /// <summary>
    /// Row i covers the range (previous Rang, Rang], with 0 below the first row, so rows must be in
    /// ascending Rang order. With Rang 10, 20 and 30, value 15 matches row 1 and returns row 2 as
    /// the next. Value 30 returns row 2 as both results. Values 0 or above 30 match nothing, so
    /// both results are null. The loop does not stop early, so a later matching row wins.
    /// </summary>
    public DataConfigClassicsRewardInfo GetInfoByValue(uint vValue, out DataConfigClassicsRewardInfo vNextInfo)
    {
        DataConfigClassicsRewardInfo rewardInfo = null;
        vNextInfo = null;

        for (int i = 0; i < infoList.Count; ++i)
        {
            int index = i - 1;
            if ((index < 0 ? 0 : infoList[index].Rang ) < vValue && vValue <= infoList[i].Rang)
            {
                rewardInfo = infoList[i];
                vNextInfo = infoList[(i == (infoList.Count - 1) ? i : i + 1)];
            }
        }

        if (rewardInfo != null && vNextInfo == null)
        {
            rewardInfo = infoList[infoList.Count - 1];
            vNextInfo = rewardInfo;
        }

        return rewardInfo;
    }

    /// <summary>
    /// Callers must pass a value inside some range, because both results are dereferenced.
    /// </summary>
    private uint GetReward(uint vValue, out uint vNextReward)
    {
        DataConfigClassicsRewardInfo info;
        DataConfigClassicsRewardInfo nextInfo = null;

        info = GetInfoByValue(vValue, out nextInfo);
        vNextReward = nextInfo.Reward;
        return info.Reward;
    }

    public override void Purge()
    {
        infoList.Clear();
    }
}

/*
 * Loads the TeamRace reward rows into a list and finds the row for a fleet level, index and type.
 * Both loaders go through one Read method that takes an attribute getter, so DOM rows and
 * streaming rows parse the same way. Lookups scan the list, and Purge empties it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 车队赛奖励 (table TeamRace): by fleet level, level index and competition type. Rewards are
/// written "type|id|value,type|id|value".
/// </summary>
public class TeamRaceRewardConfigInfo
{
    public uint TeamLv;
    public uint Index;
    public uint Type;
    public List<RewardElemInfo> m_rewardList;
    public List<RewardElemInfo> m_normalRewardList;

    public TeamRaceRewardConfigInfo(XmlElement xe)
    {
        Read(xe.GetAttribute);
    }

    public TeamRaceRewardConfigInfo(XmlTextLoader reader)
    {
        Read(reader.GetAttribute);
    }

    /// <summary>
    /// An absent or non-numeric TeamLv, Index or Type makes uint.Parse throw, and the exception
    /// leaves the loader.
    /// </summary>
    void Read(System.Func<string, string> attr)
    {
        TeamLv = uint.Parse(attr("TeamLv"));
        Index = uint.Parse(attr("Index"));
        Type = uint.Parse(attr("Type"));
        m_rewardList = ConfigValueReader.ToRewardList(attr("Reward"));
        m_normalRewardList = ConfigValueReader.ToRewardList(attr("NormalReward"));
    }
}

public class DataConfigTeamRace : DataConfigBase
{
    static private DataConfigTeamRace m_Instance;
    List<TeamRaceRewardConfigInfo> m_InfoList = new List<TeamRaceRewardConfigInfo>();

    public static DataConfigTeamRace Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigTeamRace>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("TeamRace").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new TeamRaceRewardConfigInfo(xe));
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                // The reader is passed while it sits on the line element, so Read pulls that
                // element's attributes.
                m_InfoList.Add(new TeamRaceRewardConfigInfo(reader));
            }
        }
    }

    /// <summary>
    /// Linear scan: with duplicate keys the first row in file order is returned, and null comes
    /// back when nothing matches.
    /// </summary>
    public TeamRaceRewardConfigInfo getRewardConfigInfo(uint teamLv, uint index, uint type)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            TeamRaceRewardConfigInfo info = m_InfoList[i];
            if (info.TeamLv == teamLv && info.Index == index && info.Type == type)
                return info;
        }
        return null;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

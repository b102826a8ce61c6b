/*
 * Loads the LeagueMatch table into a list sorted by SubType and finds rows by ID or by SubType.
 * Each row's constructor also looks up its paint ids in the CarPaint table singleton and splits
 * the per-place rewards, so the CarPaint table must be loaded before this one. Lookups are linear
 * scans of the sorted list, and Purge empties it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 联赛段位 (table LeagueMatch). ID is the league level, SubType the grade; the rest sets up the
/// rival car of that grade.
/// </summary>
public class WorldMatchCfg
{
    public uint ID;
    public uint SubType;
    public string Name;
    public string Icon;
    public uint CarID;
    public List<uint> MainUnitList;
    public List<uint> SubUnitList;
    public uint[] SkillLevel;           //操控, 驾驶, 漂移, 氮气2, 氮气3
    public int SkinType;                //1 喷漆, 2 皮肤
    public List<uint> SkinList;
    /// <summary>
    /// Paint sets, each six CarPaint rows (body, wheel, four tattoos); column Paint is
    /// "id|id|id|id|id|id,..." and needs the CarPaint table loaded first.
    /// </summary>
    public List<List<CarPaintConfigInfo>> PaintList = new List<List<CarPaintConfigInfo>>();
    public float EndScore;              //升段积分
    public List<uint> MatchScoreList;   //各名次积分
    /// <summary>
    /// Rewards by place; column MatchReward separates places with ';'.
    /// </summary>
    public List<List<RewardElemInfo>> machRewardList = new List<List<RewardElemInfo>>();

    public WorldMatchCfg(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        SubType = uint.Parse(xe.GetAttribute("SubType"));
        Name = xe.GetAttribute("Name");
        Icon = xe.GetAttribute("Icon");
        CarID = uint.Parse(xe.GetAttribute("CarID"));
        MainUnitList = ConfigValueReader.SplitList<uint>(xe.GetAttribute("MainUnit"));
        SubUnitList = ConfigValueReader.SplitList<uint>(xe.GetAttribute("SubUnit"));
        SkillLevel = ConfigValueReader.SplitList<uint>(xe.GetAttribute("SkillLevel")).ToArray();
        SkinType = int.Parse(xe.GetAttribute("SkinType"));
        SkinList = ConfigValueReader.SplitList<uint>(xe.GetAttribute("Skin"));
        string paint = xe.GetAttribute("Paint");
        // An empty Paint column leaves PaintList empty rather than null, since the field is
        // initialized where it is declared.
        if (!string.IsNullOrEmpty(paint))
        {
            // For example, "1|2|3|4|5|6,7|8|9|10|11|12" gives two sets of six rows each, in the
            // column's order.
            string[] sets = paint.Split(',');
            for (int i = 0; i < sets.Length; i++)
            {
                List<CarPaintConfigInfo> set = new List<CarPaintConfigInfo>();
                List<uint> ids = ConfigValueReader.SplitList<uint>(sets[i]);
                for (int j = 0; j < ids.Count; j++)
                {
                    // Ids keep their position, so index 0 of a set is the first id in that part of
                    // the column.
                    set.Add(DataConfigCarPaint.Singleton().getConfigInfo(ids[j]));
                }
                PaintList.Add(set);
            }
        }
        // The invariant culture makes the decimal point read the same on every locale.
        EndScore = float.Parse(xe.GetAttribute("EndScore"), System.Globalization.CultureInfo.InvariantCulture);
        MatchScoreList = ConfigValueReader.SplitList<uint>(xe.GetAttribute("MatchScore"));
        string reward = xe.GetAttribute("MatchReward");
        if (!string.IsNullOrEmpty(reward))
        {
            // For example, "1|2|3;4|5|6" gives two places, index 0 being the first, and each part
            // becomes its own reward list.
            string[] places = reward.Split(';');
            for (int i = 0; i < places.Length; i++)
            {
                machRewardList.Add(ConfigValueReader.ToRewardList(places[i]));
            }
        }
    }
}

public class DataConfigWorldMatch : DataConfigBase
{
    static private DataConfigWorldMatch m_Instance;
    /// <summary>
    /// Rows sorted by rising SubType.
    /// </summary>
    public List<WorldMatchCfg> m_InfoList = new List<WorldMatchCfg>();

    public static DataConfigWorldMatch Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigWorldMatch>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("LeagueMatch").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new WorldMatchCfg(xe));
        }
        // List.Sort is not stable, so rows that share a SubType may end up in any order among
        // themselves.
        m_InfoList.Sort((a, b) => a.SubType.CompareTo(b.SubType));
    }

    public WorldMatchCfg GetCfgInfo(uint ID)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            // Returns the first match in sorted order, or null.
            if (m_InfoList[i].ID == ID)
                return m_InfoList[i];
        }
        return null;
    }

    public WorldMatchCfg GetCfgInfoBySubType(uint subType)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            // Since the list is sorted by SubType, this is the first row of that grade; null when
            // no row has it.
            if (m_InfoList[i].SubType == subType)
                return m_InfoList[i];
        }
        return null;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}

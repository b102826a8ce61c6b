/*
 * Holds one leaderboard's rows in display order and keeps the ranking numbers consistent after
 * local score updates. Lookups scan m_RankDataList by player ID or by position. The
 * UpdateRankWithValue overloads change or add one player's row, re-sort through SortRank, and
 * renumber every row starting from the first row's earlier ranking. SortRank picks an ascending or
 * a descending comparer from the competition type, and for classical and madman boards also from
 * the rule type. Both comparers break ties by player ID through CompareResultWhenScoreTheSame,
 * whose direction also depends on the competition type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using zenvodor.app.scene;


//  每一个RankInfo代表一个排行榜页面（比如显示单人竞速排名那一页，那么它就包含了单人竞速的MainType）
public class LevelRankInfo
{
    public uint ID;
    public float receiveTime;
    public List<RankItemInfo> m_RankDataList = new List<RankItemInfo>();
    public CompetitionType competitionType;
    public InstanceRuleType ruleType;
    public int selfIndex;

    public LevelRankInfo() { }


    /// <summary>
    /// Returns the stored ranking number, which after an update may start above 1. If the player is
    /// absent, it returns -1 and logs a warning.
    /// </summary>
    public int GetRankWithID(uint PlayerID)
    {
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            if (m_RankDataList[vCount].char_idx == PlayerID)
                return (int)m_RankDataList[vCount].ranking;
        }

        LogManager.LogWarning("排行榜没有找到玩家排名 :" + PlayerID);
        return -1;
    }
    /// <summary>
    /// Returns the score truncated to int, so 12.75 gives 12. A missing player gives 999999 and a
    /// warning.
    /// </summary>
    public int GetValueWithID(uint PlayerID)
    {
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            if (m_RankDataList[vCount].char_idx == PlayerID)
                return (int)m_RankDataList[vCount].GetScore();
        }

        LogManager.LogWarning("排行榜没有找到玩家数据 :" + PlayerID);
        return 999999;
    }
    /// <summary>
    /// Returns the list position, not the ranking. When the player is absent it returns the last
    /// position, or 0 for an empty list, and sets vCanNotFind so callers can tell that fallback
    /// from a real match.
    /// </summary>
    public int GetPosWithID(uint PlayerID, out bool vCanNotFind)
    {
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            if (m_RankDataList[vCount].char_idx == PlayerID)
            {
                vCanNotFind = false;
                return vCount;
            }
        }

        int vCanNotFindPos = m_RankDataList.Count - 1;
        if (vCanNotFindPos < 0)
            vCanNotFindPos = 0;

        vCanNotFind = true;
        LogManager.LogWarning("Can not find player：" + PlayerID);
        return vCanNotFindPos;
    }

    /// <summary>
    /// Walks from the end and returns the last position whose score is strictly greater than Value.
    /// Example: scores 90, 80, 70 with Value 75 skip position 2 and return 1. If no row is greater,
    /// it returns -1.
    /// </summary>
    public int GetRankWithValue(float Value)
    {
        for (int vCount = m_RankDataList.Count - 1; vCount >= 0; vCount--)
        {
            if (m_RankDataList[vCount].score > Value)
                return vCount;
        }

        return -1;
    }
    /// <summary>
    /// Returns the row at list position Rank, or null when Rank is outside the list. The argument
    /// is a position, not a ranking number.
    /// </summary>
    public RankItemInfo GetValueWithRank(int Rank)
    {
        for (int vCount = m_RankDataList.Count - 1; vCount >= 0; vCount--)
        {
            if (vCount == Rank)
                return m_RankDataList[vCount];
        }
        return null;
    }

    /// <summary>
    /// The window starts six rows above the player's position, clamped at 0, and keeps adding rows
    /// while the result holds seven or fewer, so up to eight rows come back. Example: a player at
    /// position 10 of 20 yields positions 4 to 11. A missing player falls back to the last
    /// position, so the window ends at the bottom of the list.
    /// </summary>
    public List<RankItemInfo> GetRankShowInfo(uint Player, int Count = 7)
    {
        List<RankItemInfo> vResultList = new List<RankItemInfo>();
        bool vE;
        int vSelfIndex = GetPosWithID(Player, out vE);
        int vStartIndex = Mathf.Clamp(vSelfIndex - 6, 0, m_RankDataList.Count);
        for (int vCount = vStartIndex; vCount < m_RankDataList.Count && vResultList.Count <= 7; vCount++)
        {
            vResultList.Add(m_RankDataList[vCount]);
        }
        return vResultList;
    }
    public RankItemInfo RankItemInfoByPlayerID(uint PlayerID)
    {
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            if (m_RankDataList[vCount].char_idx == PlayerID)
                return m_RankDataList[vCount];
        }

        return null;
    }
    /// <summary>
    /// Re-sorts with the stored competitionType and ruleType, then numbers rows from 1 by position.
    /// The update methods instead keep the first row's old ranking as the base.
    /// </summary>
    public void RefreshRank()
    {
        if (m_RankDataList.Count == 0)
            return;

        SortRank(competitionType, ruleType);

        //重新生成排名
        for (int vCount = 1; vCount <= m_RankDataList.Count; vCount++)
        {
            m_RankDataList[vCount - 1].ranking = (uint)vCount;
        }
    }
    /// <summary>
    /// Handles only madman boards; any other MainType returns at once. An existing row keeps its
    /// best value: higher wins for drift, race and shoot, lower wins for pursue, and the stored
    /// score is rounded to two decimals. For an existing row, an unknown SubType returns before any
    /// re-sort. A new player is appended with the given values. Sorting uses MainType together with
    /// the stored ruleType.
    /// </summary>
    public void UpdateRankWithValue(uint PlayerID, uint CarID, uint PVPScore, string Name, uint PicID, float Value, CompetitionType MainType, JalvoLiaRuleType SubType, int subStationID = 0)
    {
        if (MainType != CompetitionType.eMADMAN_COMPETITION)
            return;

        RankItemInfo targetRankItemInfo = null;
        for (int i = 0; i < m_RankDataList.Count; i++)
        {
            if (m_RankDataList[i].char_idx == PlayerID)
            {
                targetRankItemInfo = m_RankDataList[i];
                switch (SubType)
                {
                    case JalvoLiaRuleType.Mad_Drift://兴奋漂移（获取漂移最大的距离）
                        if (Value > targetRankItemInfo.score)
                        {
                            targetRankItemInfo.score = (float)System.Math.Round((double)Value, 2);//保留小数点后两位数
                            // Here param holds a two-element array of PVP score and then car ID.
                            // The other overload stores a bare car ID.
                            targetRankItemInfo.param = new uint[] { PVPScore, CarID}; //PVP的原始积分和玩家的CarID
                        }
                        break;
                    case JalvoLiaRuleType.Mad_Race://兴奋竞速（获取漂移最大的距离）
                        if (Value > targetRankItemInfo.score)
                        {
                            targetRankItemInfo.score = (float)System.Math.Round((double)Value, 2);
                            targetRankItemInfo.param = new uint[] { PVPScore, CarID}; 
                        }
                        break;
                    case JalvoLiaRuleType.Mad_Shoot://兴奋射击（获取漂移最大的距离）
                        if (Value > targetRankItemInfo.score)
                        {
                            targetRankItemInfo.score = (float)System.Math.Round((double)Value, 2); 
                            targetRankItemInfo.param = new uint[] { PVPScore, CarID}; 
                        }
                        break;
                    case JalvoLiaRuleType.Mad_Pursue://兴奋追逐（获取最快的速度）
                        if (Value < targetRankItemInfo.score)
                        {
                            targetRankItemInfo.score = (float)System.Math.Round((double)Value, 2);
                            targetRankItemInfo.param = new uint[] { PVPScore, CarID}; 
                        }
                        break;
                    default:
                        return;
                }
                break;
            }
        }

        if (targetRankItemInfo == null)
        {
            // char_idx is assigned before poriraitID because its setter also writes poriraitID;
            // PicID then replaces that value.
            targetRankItemInfo = new RankItemInfo();
            targetRankItemInfo.char_idx = PlayerID;
            targetRankItemInfo.ranking = (uint)(m_RankDataList.Count + 1);//排名为当前最大人数
            targetRankItemInfo.name = Name;
            targetRankItemInfo.score = (float)System.Math.Round((double)Value, 2);
            targetRankItemInfo.param = new uint[] { PVPScore, CarID}; 
            targetRankItemInfo.poriraitID = PicID;
            
            m_RankDataList.Add(targetRankItemInfo);
        }

        #region 重新生成排名
        uint beginRankPos;//起始排名位置

        try
        {
            // Example: if the first row carried ranking 51 before this update and the list now has
            // three rows, they are renumbered 51, 52, 53 after sorting. On an empty board the new
            // row gets ranking 1 above, so that board starts at 1.
            beginRankPos = m_RankDataList[0].ranking;
        }
        catch
        {
            beginRankPos = 0;
        }

        LogManager.Log("rankCount:" + m_RankDataList.Count);

        SortRank(MainType, ruleType);

        //重新生成排名
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            m_RankDataList[vCount].ranking = (uint)vCount + beginRankPos;
        }
        #endregion
    }

    /// <summary>
    /// The branch tests the stored competitionType field, while sorting uses the completitionType
    /// argument. On car-master boards an existing row only takes a lower value and then records
    /// carID in param. On any other board the value replaces the score, even if it is worse.
    /// </summary>
    public void UpdateRankWithValue(uint PlayerID, string Name, float Value, CompetitionType completitionType, int subStationID = 0,uint carID = 0)
    {
        RankItemInfo vTargetItem = null;
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            if (m_RankDataList[vCount].char_idx == PlayerID)
            {
                vTargetItem = m_RankDataList[vCount];
                if (competitionType == CompetitionType.eCAR_MASTER_COMPETITION)
                {
                    if (Value < vTargetItem.score)
                    {
                        vTargetItem.score = (float)System.Math.Round((double)Value, 2);
                        vTargetItem.param = carID;
                    }
                }
                else
                {
                    vTargetItem.score = (float)System.Math.Round((double)Value, 2);
                }
                break;
            }
        }

        if (vTargetItem == null)
        {
            vTargetItem = new RankItemInfo();
            vTargetItem.char_idx = PlayerID;
            vTargetItem.ranking = (uint)(m_RankDataList.Count + 1);//排名为当前最大人数
            vTargetItem.name = Name;
            vTargetItem.score = (float)System.Math.Round((double)Value, 2);
            if (competitionType == CompetitionType.eCAR_MASTER_COMPETITION)
            {
                vTargetItem.param = carID;
            }
            m_RankDataList.Add(vTargetItem);
        }


        #region 重新生成排名
        uint vBeginRankPos;//起始排名位置

        try
        {
            vBeginRankPos = m_RankDataList[0].ranking;
        }
        catch
        {
            vBeginRankPos = 0;
        }

        LogManager.Log("rankCount:" + m_RankDataList.Count);

        SortRank(completitionType, ruleType);

        //重新生成排名
        for (int vCount = 0; vCount < m_RankDataList.Count; vCount++)
        {
            m_RankDataList[vCount].ranking = (uint)vCount + vBeginRankPos;
        }
        #endregion
    }
    /// <summary>
    /// Orders rows of equal score by player ID. The larger ID sorts later on most boards but
    /// earlier on car-team and car-master boards; the board type is read from this instance's
    /// competitionType.
    /// </summary>
    public int CompareResultWhenScoreTheSame(uint vX, uint vY)
    {
        //对比选手ID
        if (vX > vY)
        {
            if (competitionType == CompetitionType.eCARTEAM_COMPETITION || competitionType == CompetitionType.eCAR_MASTER_COMPETITION)
                return -1;
            else
                return 1;

        }
        if (vX < vY)
        {
            if (competitionType == CompetitionType.eCARTEAM_COMPETITION || competitionType == CompetitionType.eCAR_MASTER_COMPETITION)
                return 1;
            else
                return -1;
        }

        return 0;
    }

    /// <summary>
    /// Uses its arguments, which shadow the fields of the same name. The ascending comparer serves
    /// drift, relay, car-master, classical chase and madman chase. The descending comparer serves
    /// car-team, distance, other classical rules and other madman rules. Any other competition type
    /// leaves the order unchanged.
    /// </summary>
    private void SortRank(CompetitionType competitionType, InstanceRuleType ruleType = InstanceRuleType.IRT_INVALID)
    {
        if (competitionType == CompetitionType.eDRIFT_COMPETITION || competitionType == CompetitionType.eRELAY_COMPETITION || competitionType == CompetitionType.eCAR_MASTER_COMPETITION)
        {
            m_RankDataList.Sort(new RankInfoSortor(competitionType));
        }
        else if (competitionType == CompetitionType.eCARTEAM_COMPETITION || competitionType == CompetitionType.eDISTANCE_COMPETITION)
        {
            m_RankDataList.Sort(new RankInfoSortor1(competitionType));
        }
        else if (competitionType == CompetitionType.eCLASSICAL_COMPETITION)
        {
            LogManager.Log("InstanceRuleType:" + ruleType.ToString());
            switch (ruleType)
            {
                case InstanceRuleType.IRT_CLASSICAL_CHASE:
                    m_RankDataList.Sort(new RankInfoSortor(competitionType));
                    break;
                default:
                    m_RankDataList.Sort(new RankInfoSortor1(competitionType));
                    break;
            }
        }
        else if (competitionType == CompetitionType.eMADMAN_COMPETITION)
        {
            // CarLevelRule 
            if (ruleType == InstanceRuleType.IRT_MAD_CHASE)
                m_RankDataList.Sort(new RankInfoSortor(competitionType));
            else
                m_RankDataList.Sort(new RankInfoSortor1(competitionType));
        }
    }

    /// <summary>
    /// Sorts ascending by score. Scores that Mathf.Approximately treats as equal fall to the ID
    /// tie-break.
    /// </summary>
    public class RankInfoSortor : IComparer<RankItemInfo>
    {
        private CompetitionType m_CompetitionType;

        public RankInfoSortor(CompetitionType competitionType) { m_CompetitionType = competitionType; }

        public int Compare(RankItemInfo x, RankItemInfo y)
        {
            if (x.score - y.score > 0)
            {
                return 1;
            }
            else if (Mathf.Approximately(x.score, y.score))
            {
                // The tie-break reads the board type the list is sorted for.
                LevelRankInfo vLevelRankInfo = new LevelRankInfo();
                vLevelRankInfo.competitionType = m_CompetitionType;
                int vResult = vLevelRankInfo.CompareResultWhenScoreTheSame(x.char_idx, y.char_idx);
                return vResult;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Sorts descending by score, since a higher y score places x after y. Ties use the same ID
    /// rule as RankInfoSortor.
    /// </summary>
    public class RankInfoSortor1 : IComparer<RankItemInfo>
    {
        private CompetitionType m_CompetitionType;

        public RankInfoSortor1(CompetitionType competitionType) { m_CompetitionType = competitionType; }

        public int Compare(RankItemInfo x, RankItemInfo y)
        {
            if (y.score - x.score > 0)
            {
                return 1;
            }
            else if (Mathf.Approximately(x.score, y.score))
            {
                LevelRankInfo vLevelRankInfo = new LevelRankInfo();
                vLevelRankInfo.competitionType = m_CompetitionType;

                int vResult = vLevelRankInfo.CompareResultWhenScoreTheSame(x.char_idx, y.char_idx);
                return vResult;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Sorts descending by fleet score. The temporary LevelRankInfo keeps the enum's default
    /// competitionType, so ties follow whatever CompareResultWhenScoreTheSame returns for that
    /// default.
    /// </summary>
    public class CarTeamRankInfoSortor1 : IComparer<FleetRankInfo>
    {
        public CarTeamRankInfoSortor1()
        {
        }

        public int Compare(FleetRankInfo x, FleetRankInfo y)
        {
            if (y.score - x.score > 0)
            {
                return 1;
            }
            else if (Mathf.Approximately(x.score, y.score))
            {
                LevelRankInfo vLevelRankInfo = new LevelRankInfo();

                int vResult = vLevelRankInfo.CompareResultWhenScoreTheSame(x.char_idx, y.char_idx);
                return vResult;
            }
            else
            {
                return -1;
            }
        }
    }
}


//排行榜每一个item
public class RankItemInfo : IUserIdInterface
{
    private uint mChar_idx;     // 账号id
    public string name;         // 玩家昵称
    public uint poriraitID;     // 头像
    public uint ranking;        // 排名 不限制
    public float score;        // 竞速积分排行榜
    public object param;        // 注意: 类型需要和 vMainType 一致, 传货车CarTeam

    /// <summary>
    /// Setting the ID also overwrites poriraitID with the same value, so any portrait ID must be
    /// set after char_idx.
    /// </summary>
    public uint char_idx
    {
        get { return mChar_idx; }
        set
        {
            mChar_idx = value;
            poriraitID = value;
        }
    }

    public uint GetUserId()
    {
        return char_idx;
    }

    /// <summary>
    /// Leaves poriraitID equal to _id and param null.
    /// </summary>
    public RankItemInfo(uint _id = 0, string _name = "", uint _ranking = 0, float _score = 0)
    {
        char_idx = _id;
        name = _name;
        ranking = _ranking;
        score = _score;
    }

    /// <summary>
    /// poriraitID comes from the ID setter rather than from Target's field. param is the same
    /// object as Target's, not a clone.
    /// </summary>
    public RankItemInfo(RankItemInfo Target)
    {
        char_idx = Target.char_idx;
        name = Target.name;
        ranking = Target.ranking;
        score = Target.score;
        param = Target.param;
    }

    /// <summary>
    /// Uses the stored name when it is non-empty. Otherwise it asks DataConfigPlayer, passing the
    /// empty name and the ID.
    /// </summary>
    public string GetPlayerName()
    {
        //有name使用 没有再查カード点
        return string.IsNullOrEmpty(name) ? DataConfigPlayer.Singleton().GetPlayerName(name, char_idx) : name;
    }

    public float GetScore()
    {
        return score;
    }
}

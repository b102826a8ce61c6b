/*
 * Keeps three client-side leaderboards (career instance stars, morale and PVP score) filled from
 * paged server replies. Request methods on TopRankDataManager apply a per-board gap check and then
 * call TopRankNetManager, which builds a request with start index 0 and the current user's id and
 * sends it as an event. Reply handlers registered in OnEnable record the player's own rank and
 * apply any pending clear. They then append converted entries with running rank numbers and raise
 * a per-board update event with a null payload. The small info classes copy reply items, and the
 * career one maps a race index to a career id.
 */
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using UnityEngine;
using zenvodor.app.car;
using zenvodor.app.scene;


public class TopRankDataManager : DataUserBase
{

    /// <summary>
    /// Set by the constructor, so Instance returns the most recently constructed manager and is
    /// null until one exists.
    /// </summary>
    private static TopRankDataManager m_instance;
    public TopRankDataManager()
    {
        m_instance = this;
    }
    public static TopRankDataManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /*************************************常规内容************************************/
    #region 常规内容
    void OnEnable()
    {
        // Each board's reply event has its own handler, and OnDisable unregisters the same three
        // pairs.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CARRER_TOP_RANK, OnHandleCarrerTopRank);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MORALE_TOP_RANK, OnHandleMoraleTopRank);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK, OnHandlePVPTopRank);
        // Marks the manager ready as soon as it is enabled, before any board data arrives; the
        // override passes true through without touching any list.
        SetIsInit(true);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CARRER_TOP_RANK, OnHandleCarrerTopRank);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MORALE_TOP_RANK, OnHandleMoraleTopRank);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK, OnHandlePVPTopRank);
    }


    /// <summary>
    /// Setting true only records the flag; false also resets throttle timers, pending clears, self
    /// ranks and all three lists.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit)
        {
            return;
        }

        // The timers are static, so this resets them for every instance.
        insTopOldReqTime = 0;
        moraleTopOldReqTime = 0;
        pvpTopOldReqTime = 0;
        needClearInsTop = false;
        needClearMoraleTop = false;
        needClearPvpTop = false;

        // Self ranks go back to 0, the value the fields start with.
        selfTopInsRank = 0;
        selfTopMoraleRank = 0;
        selfTopPvpRank = 0;

        topInsList.Clear();
        topMoraleList.Clear();
        topPvpList.Clear();
    }

    #endregion
    /*********************************** 编辑逻辑 ***************************************/
    #region 编辑逻辑

    public uint selfTopInsRank = 0;
    public uint selfTopMoraleRank = 0;
    public uint selfTopPvpRank = 0;

    /// <summary>
    /// Rank is stored on each entry rather than taken from the list index. Example: an empty list
    /// and a reply of five items with item 2 null leaves four entries ranked 1, 2, 4, 5.
    /// </summary>
    public List<TopRankInsInfo> topInsList = new List<TopRankInsInfo>();
    public List<TopRankMoraleInfo> topMoraleList = new List<TopRankMoraleInfo>();
    public List<TopRankPVPInfo> topPvpList = new List<TopRankPVPInfo>();

    /// <summary>
    /// Minimum gap between throttled requests, in the units of TimeUtils.RealtimeSinceStartup; all
    /// three boards use 5.
    /// </summary>
    private static uint insTopReqSpaceTime = 5;
    private static uint moraleTopReqSpaceTime = 5;
    private static uint pvpTopReqSpaceTime = 5;

    /// <summary>
    /// Written on every sent request and read only by the gap check; SetIsInit(false) puts them
    /// back to 0.
    /// </summary>
    private static uint insTopOldReqTime = 0;
    private static uint moraleTopOldReqTime = 0;
    private static uint pvpTopOldReqTime = 0;

    /// <summary>
    /// Pending-clear flags, set when a reply marks its final page; these are per instance, unlike
    /// the timers.
    /// </summary>
    private bool needClearInsTop = false;
    private bool needClearMoraleTop = false;
    private bool needClearPvpTop = false;

    private object OnHandleCarrerTopRank(object pSender)
    {
        // The as-cast turns a reply of another type into null, so a wrong payload is ignored
        // without throwing.
        RepCarrerTopRank rep_msg = pSender as RepCarrerTopRank;
        if (rep_msg == null)
        {
            return null;
        }

        // Self rank is overwritten by every reply, later pages included.
        selfTopInsRank = rep_msg.self_ranking;
        // Must run before listCount is read: a pending clear from the previous final page empties
        // the list so this reply starts at rank 1.
        CheckClearInsTop(rep_msg.is_finish);
        int listCount = topInsList.Count;
        // Reads elems[0] through elems[num - 1]; a num of 0 adds nothing but still raises the
        // update event.
        for (int i = 0; i < rep_msg.num; i++)
        {
            if (rep_msg.elems[i] == null)
            {
                continue;
            }
            if (rep_msg.elems[i].char_idx == 0)
            {
                LogManager.LogError("OnHandleCarrerTopRank -> char_idx = 0,i = " + i);
                continue;
            }

            TopRankInsInfo temp = new TopRankInsInfo();
            temp.Init(rep_msg.elems[i]);
            // Ranks continue from entries already held; skipped null or zero-id items still use up
            // a rank number. Example: 20 held, i = 3 gives rank 24.
            temp.rank = (uint)(listCount + i + 1);
            topInsList.Add(temp);
        }

        // The payload is null, so listeners read topInsList and selfTopInsRank from the manager.
        SendEvent(GameEvent.EventTop.EVENT_TOP_RANK_INSTANCE, null);
        return null;
    }



    private object OnHandleMoraleTopRank(object pSender)
    {
        // Same flow as the career handler: self rank, pending clear, then entries ranked from the
        // current count.
        RepMoraleTopRank rep_msg = pSender as RepMoraleTopRank;
        if (rep_msg == null)
        {
            return null;
        }

        selfTopMoraleRank = rep_msg.self_ranking;
        CheckClearMoraleTop(rep_msg.is_finish);
        int listCount = topMoraleList.Count;
        for (int i = 0; i < rep_msg.num; i++)
        {
            if (rep_msg.elems[i] == null)
            {
                continue;
            }
            if (rep_msg.elems[i].char_idx == 0)
            {
                LogManager.LogError("OnHandleMoraleTopRank -> char_idx = 0,i = " + i);
                continue;
            }

            TopRankMoraleInfo temp = new TopRankMoraleInfo();
            temp.Init(rep_msg.elems[i]);
            temp.rank = (uint)(listCount + i + 1);
            topMoraleList.Add(temp);
        }

        // Raised even when every item was skipped.
        SendEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE, null);
        return null;
    }

    private object OnHandlePVPTopRank(object pSender)
    {
        // Same flow again for the PVP board, using its own list and flag.
        RepPvpTopRank rep_msg = pSender as RepPvpTopRank;
        if (rep_msg == null)
        {
            return null;
        }

        selfTopPvpRank = rep_msg.self_ranking;
        CheckClearPvpTop(rep_msg.is_finish);
        int listCount = topPvpList.Count;
        for (int i = 0; i < rep_msg.num; i++)
        {
            if (rep_msg.elems[i] == null)
            {
                continue;
            }
            if (rep_msg.elems[i].char_idx == 0)
            {
                LogManager.LogError("OnHandlePVPTopRank -> char_idx = 0,i = " + i);
                continue;
            }

            TopRankPVPInfo temp = new TopRankPVPInfo();
            temp.Init(rep_msg.elems[i]);
            temp.rank = (uint)(listCount + i + 1);
            topPvpList.Add(temp);
        }

        SendEvent(GameEvent.EventTop.EVENT_TOP_RANK_PVP, null);
        return null;
    }


    /// <summary>
    /// A final-page flag does not clear now; it marks the list so the next reply starts a fresh
    /// list, keeping the full list readable until then.
    /// </summary>
    private void CheckClearInsTop(byte is_over)
    {
        // The clear runs before the flag is set, so a reply that is itself the final page still
        // appends to the old list. Example: page one with is_finish 0 adds 20, page two with
        // is_finish 1 adds 10, so 30 are held; the next reply clears and starts again at rank 1.
        if (needClearInsTop)
        {
            needClearInsTop = false;
            topInsList.Clear();
        }

        if (is_over != 0)
        {
            needClearInsTop = true;
        }
    }

    /// <summary>
    /// Same pending-clear pattern as the career board, for the morale list.
    /// </summary>
    private void CheckClearMoraleTop(byte is_over)
    {
        if (needClearMoraleTop)
        {
            needClearMoraleTop = false;
            topMoraleList.Clear();
        }

        if (is_over != 0)
        {
            needClearMoraleTop = true;
        }
    }

    /// <summary>
    /// Same pending-clear pattern, for the PVP list.
    /// </summary>
    private void CheckClearPvpTop(byte is_over)
    {
        if (needClearPvpTop)
        {
            needClearPvpTop = false;
            topPvpList.Clear();
        }

        if (is_over != 0)
        {
            needClearPvpTop = true;
        }
    }



    /// <summary>
    /// 请求  副本排行榜
    /// </summary>
    public void ReqTopRankInstance(bool checkTime = true)
    {
        if (checkTime)
        {
            // Time 0 means never requested. Requests within 5 seconds of the last sent one are
            // dropped; compared as floats from a uint clock.
            bool isOverTime = insTopOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - (float)insTopOldReqTime >= (float)insTopReqSpaceTime;
            // Example: last send at 100 and now 103 gives 3, which is below 5, so the call is
            // logged and dropped; at 105 it passes.
            if (!isOverTime)
            {
                LogManager.Log("ReqTopRankInstance -> isOverTime = false");
                return;
            }   
        }
        // Unthrottled calls also reset the timer, delaying the next throttled request.
        insTopOldReqTime = TimeUtils.RealtimeSinceStartup;

        // Instance is read at call time, so a TopRankNetManager must be constructed before the
        // first request.
        TopRankNetManager.Instance.ReqTopRankInstance();
    }

    /// <summary>
    /// 请求  道德排行榜
    /// </summary>
    public void ReqTopRankMorale(bool checkTime = true)
    {
        if (checkTime)
        {
            // Same gap check as the instance board, with its own timer and gap.
            bool isOverTime = moraleTopOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - (float)moraleTopOldReqTime >= (float)moraleTopReqSpaceTime;
            if (!isOverTime)
            {
                LogManager.Log("ReqTopRankMorale -> isOverTime = false");
                return;
            }
        }
        moraleTopOldReqTime = TimeUtils.RealtimeSinceStartup;
        TopRankNetManager.Instance.ReqTopRankMorale();
    }

    /// <summary>
    ///  请求    PVP排行榜
    /// </summary>
    public void ReqTopRankPVP(bool checkTime = true)
    {
        if (checkTime)
        {
            // Same gap check, with the PVP timer and gap.
            bool isOverTime = pvpTopOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - (float)pvpTopOldReqTime >= (float)pvpTopReqSpaceTime;
            if (!isOverTime)
            {
                LogManager.Log("ReqTopRankPVP -> isOverTime = false");
                return;
            }
        }
        pvpTopOldReqTime = TimeUtils.RealtimeSinceStartup;
        TopRankNetManager.Instance.ReqTopRankPVP();
    }
    #endregion

}


/// <summary>
/// Holds no fields; only a constructor is defined.
/// </summary>
public class TopRankInfo
{
    public TopRankInfo()
    { }
    
}

/// <summary>
/// 副本排行数据
/// </summary>
public class TopRankInsInfo
{
    /// <summary>
    /// rank is not set by Init; the reply handler assigns it afterwards.
    /// </summary>
    public uint rank;
    public uint char_idx;
    public uint star;
    public ushort m_carrer_index;
    public uint carrer_id;
    public TopRankInsInfo()
    {
    }

    /// <summary>
    /// Assigning through the carrer_index property rather than the field runs the clamp and sets
    /// carrer_id.
    /// </summary>
    public void Init(RepCarrerTopRankItem elem)
    {
        char_idx = elem.char_idx;
        star = elem.star;
        carrer_index = elem.carrer_index;
    }

    public ushort carrer_index
    {
        get
        {
            return m_carrer_index;
        }
        set
        {
            m_carrer_index = value;
            var infoArray = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eCAREER_COMPETITION);
            // The race list for the career competition type is read on every assignment, and its
            // count bounds the index. Example: with 12 races, index 15 becomes 11.
            int maxCount = infoArray.Count;
            // Out-of-range indices clamp to the last normal career race; an empty race list makes
            // maxCount - 1 wrap to 65535 as a ushort.
            if (m_carrer_index >= maxCount)
            {
                m_carrer_index = (ushort)(maxCount - 1);
            }
            // carrer_id is derived from the clamped index, so it always lies inside the configured
            // range when the list is not empty.
            carrer_id = DataConfigGame.CarrerStartID + carrer_index;
        }
    }
}

/// <summary>
/// 道德排行数据
/// </summary>
public class TopRankMoraleInfo
{
    public uint rank;
    public uint char_idx;
    public uint morale;
    public uint car_tid;
    public TopRankMoraleInfo()
    {
    }
    /// <summary>
    /// Copies the three reply fields; rank stays 0 until the handler sets it.
    /// </summary>
    public void Init(RepMoraleTopRankItem elem)
    {
        char_idx = elem.char_idx;
        morale = elem.morale;
        car_tid = elem.car_tid;
    }
}

/// <summary>
/// pvp排行数据
/// </summary>
public class TopRankPVPInfo
{
    public uint rank;
    public uint char_idx;
    public uint pvp_score;
    public uint win_times;
    public uint total_times;

    public TopRankPVPInfo()
    {
    }

    /// <summary>
    /// Copies score and match counts as given; no win rate is computed here.
    /// </summary>
    public void Init(RepPvpTopRankItem elem)
    {
        char_idx = elem.char_idx;
        pvp_score = elem.pvp_score;
        win_times = elem.win_times;
        total_times = elem.total_times;
    }
}

/// <summary>
/// 尊贵排行数据
/// </summary>
public class TopBigLeagueInfo
{
     public uint char_idx;
     public string char_name;
     public uint distance;
     public byte avatar_idx;
     public uint rank;

     public TopBigLeagueInfo()
     { }

     /// <summary>
     /// Copies four item fields and leaves rank at 0 for the caller to set.
     /// </summary>
     public void Init(BigLeagueRankItem item)
     {
         this.char_idx = item.char_idx;
         this.char_name = item.char_name;
         this.distance = item.distance;
         this.avatar_idx = item.avatar_idx;
     }
}


/// <summary>
/// 世界比赛排行数据
/// </summary>
public class TopWorldMatchInfo
{
    public uint rank;
    public uint char_idx;
    public string char_name;
    public uint score;
    public uint grade;
    public byte avatar_idx;

    public TopWorldMatchInfo()
    { }

    /// <summary>
    /// Takes an item from the rl2c protocol namespace rather than ss2c; rank is left to the caller.
    /// </summary>
    public void Init(zenvodor.protocol.rl2c.RepWorldLeagueRankItem item)
    {
        char_idx = item.char_idx;
        char_name = item.char_name;
        score = item.score;
        grade = item.grade;
        avatar_idx = item.avatar_idx;
    }
}

/// <summary>
/// 通讯数据
/// </summary>
public class TopRankNetManager : DataUserBase
{
    /// <summary>
    /// Stores the latest instance, which TopRankDataManager's request methods reach through
    /// Instance.
    /// </summary>
    public TopRankNetManager()
    {
        m_instance = this;
    }

    private static TopRankNetManager m_instance = null;
    public static TopRankNetManager Instance { get { return m_instance; } }

    /// <summary>
    /// 请求  副本排行榜
    /// </summary>
    public void ReqTopRankInstance()
    {
        ReqCarrerTopRank p = new ReqCarrerTopRank();
        // idx is always 0 here, so each call asks from the start of the board.
        p.idx = 0;
        // char_idx is the current user's id, read from DataUserManager on each request.
        p.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        // ToBin runs on the message before SendEvent hands it on as the payload.
        p.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CARRER_TOP_RANK, p);
    }

    /// <summary>
    /// 请求  道德排行榜
    /// </summary>
    public void ReqTopRankMorale()
    {
        // Same fields as the career request: start index 0 and the current user's id.
        ReqMoraleTopRank p = new ReqMoraleTopRank();
        p.idx = 0;
        p.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        p.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MORALE_TOP_RANK, p);
    }

    /// <summary>
    ///  请求    PVP排行榜
    /// </summary>
    public void ReqTopRankPVP()
    {
        // Same request shape again, sent under the PVP request event id.
        ReqPvpTopRank p = new ReqPvpTopRank();
        p.idx = 0;
        p.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        p.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PVP_TOP_RANK, p);
    }

}

/*
 * Shows the league reward table, one pooled row per configured rank entry, with the first three
 * rows showing the live top-three prizes. Start reads rank_info, builds the rows and then calls
 * AddTop3InList. A final current-rank reply rereads rank_info and calls AddTop3InList again. A
 * join-times reply rewrites only the three top prize labels.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;

public partial class UIBigLeagueTopReward : UIBase
{
    public UIBigLeagueTopRewardItem prefab_item;
    public UIGrid gird_item;

    public UILabel txt_title;

    /// <summary>
    /// Read from the user instance with the final argument true in Start and false in the rank
    /// handler, each time just before AddTop3InList runs.
    /// </summary>
    private LevelRankInfo rank_info;

    /// <summary>
    /// Rows are pooled by config index, so a rebuild reuses them, and key i always holds the row
    /// for entry i; the join-times handler relies on keys 0 to 2 being the top three.
    /// </summary>
    private Dictionary<int, UIBigLeagueTopRewardItem> m_itemDic = new Dictionary<int, UIBigLeagueTopRewardItem>();
    void Start()
    {
        rank_info = DataUserManager.Singleton().GetUserInstance().GetRankInfo(0, zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, true);
        ShowList();
        AddTop3InList();
    }

    void Update()
    {

    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, OnHandleRepRankList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES, OnHandleLeagueJoinTimes);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, OnHandleRepRankList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES, OnHandleLeagueJoinTimes);
    }
    private void ShowList()
    {
        // Hiding every grid child first keeps rows beyond the current config length hidden if the
        // table gets shorter.
        HideList();
        UIBigLeagueTopRewardItem item;
        // The reward table is read from the league rank config at the fixed extra type 23; if it
        // is missing, the list is left empty.
        RankDataInfo info = DataConfigRank.Singleton().GetTargetRank(zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, 23);
        if (info == null)
        {
            LogManager.LogError("rankInfo is null,mainType = " + (uint)zenvodor.app.scene.CompetitionType.eBIG_LEAGUE + ",exType = " + 23);
            return;
        }
        // The bound is RankUInt's length, and RankIntro, RewardType and RewardValue are indexed
        // with the same i, so each must be at least that long.
        for (int i = 0; i < info.RankUInt.Length; ++i)
        {
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }
            item.gameObject.SetActive(true);
            item.name = "top" + i;
            item.txt_1.gameObject.SetActive(true);
            item.txt_rank.text = info.RankIntro[i];
            item.tex_prizeType.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(info.RewardType[i].ToString(), true);
            // The first three rows show the current top-three prizes; the other rows show the
            // configured reward value.
            item.txt_prize.text = i < 3 ? DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward((uint)(i + 1)).ToString() : AwardTool.ChangeValue(info.RewardValue[i]);
            // Backgrounds alternate by index: row 0 gets BG_B, row 1 gets BG_A, row 2 gets BG_B
            // again.
            item.bg.spriteName = i % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
            m_itemDic[i] = item;
        }
        gird_item.Reposition();
    }

    void HideList()
    {
        for (int i = 0, imax = gird_item.transform.childCount; i < imax; ++i)
        {
            Transform trans = gird_item.GetChild(i);
            if (trans == null)
            {
                continue;
            }
            // Only children carrying the row component are hidden; any other grid child is left as
            // it is.
            UIBigLeagueTopRewardItem item = trans.GetComponent<UIBigLeagueTopRewardItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private UIBigLeagueTopRewardItem CreateItem()
    {
        UIBigLeagueTopRewardItem item = Instantiate(prefab_item) as UIBigLeagueTopRewardItem;
        // New rows take the grid's layer and are parented to it, so Reposition lays them out with
        // the reused rows.
        NGUITools.SetLayer(item.gameObject, gird_item.gameObject.layer);
        item.gameObject.AttachToFatherWithRestore(gird_item.gameObject);
        return item;
    }
    public void OnClickClose()
    {
        LogManager.Log("OnClickClose");
        // The screen hides itself by its own object name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }

    private object OnHandleRepRankList(object pSender)
    {
        RepBigLeagueRankList req = pSender as RepBigLeagueRankList;
        // Reacts only to the last part of a current-rank reply; the payload is not null-checked.
        if (req.is_finish == 1)
        {
            // rank_info is reread with the final argument false before the top-three entries are
            // added again.
            rank_info = DataUserManager.Singleton().GetUserInstance().GetRankInfo(0, zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, false);
            AddTop3InList();
        }
        return null;
    }

    /// <summary>
    /// 返回游戏入口次数
    /// </summary>
    private object OnHandleLeagueJoinTimes(object pSender)
    {
        RepLeagueJoinTimes rep = (RepLeagueJoinTimes)pSender;
        if (rep != null)
        {
            // Only the three top prize labels are refreshed, and only for rows that have already
            // been built.
            if (m_itemDic.ContainsKey(0))
            {
                m_itemDic[0].txt_prize.text = DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward(1).ToString();
            }
            if (m_itemDic.ContainsKey(1))
            {
                m_itemDic[1].txt_prize.text = DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward(2).ToString();
            }
            if (m_itemDic.ContainsKey(2))
            {
                m_itemDic[2].txt_prize.text = DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward(3).ToString();
            }
        }
        return null;
    }
}

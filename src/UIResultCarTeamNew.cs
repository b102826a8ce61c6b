/*
 * Shows the team-race result. Start sets the localized texts, fills the score and record labels
 * from the server result and the player's fleet member data, loads the reward tiers and unlocks
 * clicks after 0.2 s. The reward button collects tier, team, gold and shard rewards and rebuilds
 * the stored ranking around the fleet's new score with portraits. It always opens the career
 * reward screen in car-team mode.
 */
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;
using UnityEngine;

/// <summary>
/// 战队赛结算界面
/// </summary>
public class UIResultCarTeamNew : UIBase
{
    //标题
    public UILabel m_title_label;
    //提示
    public UILabel m_tip_label;
    //分数
    public UILabel m_score_label;
    //历史纪录分数
    public UILabel m_record_score_label;
    //领取奖励按钮
    public GameObject m_btn;
    //领取奖励label
    public UILabel m_btn_label;

    /// <summary>
    /// 游戏信息
    /// </summary>
    private GoldenResult_info m_Info;

    //当前关卡
    private LevelDataInfo m_CurrentLevelInfo;

    /// <summary>
    /// Reward tiers parsed from the team-race config string; tiers 0 and 1 are chosen by the finish
    /// score index.
    /// </summary>
    private List<List<RewardElemInfo>> m_rewardList;

    private bool canClickNext;

    /// <summary>
    /// Calls OnCallbackShowMainAniOver directly, so ShowUI must already have stored m_Info,
    /// including m_repResult, before Start runs.
    /// </summary>
    void Start()
    {
        canClickNext = false;

        m_score_label.text = string.Empty;

        m_btn.SetActive(false);

        m_btn_label.text = Localization.Get("RACE_RESULT_1");

        m_title_label.text = Localization.Get("RACE_RESULT_20");

        m_tip_label.text = Localization.Get("RACE_RESULT_51");

        OnCallbackShowMainAniOver();
    }


    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        m_Info = pSender as GoldenResult_info;

        if (m_Info == null)
        {
            Debug.LogError("m_Info == null, pSender:" + pSender);
            return;
        }

        if (m_Info.resultInfo == null)
        {
            Debug.LogError("m_Info.resultInfo == null, pSender:" + pSender);
            return;
        }

        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);

        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
    }

    /// <summary>
    /// 界面表现，播放完毕
    /// </summary>
    public void OnCallbackShowMainAniOver()
    {
        uint teamScore = m_Info.m_repResult.score;

        teamScore = m_Info.m_repResult.score;

        // The score is wrapped in NGUI colour markup, which [-] closes.
        m_title_label.text = Localization.Get("RACE_RESULT_20") + " [69cdff]" + teamScore + "[-]";

        uint maxScore;

        // Without member data the best score is 0, and because teamScore is unsigned every result
        // then counts as a record.
        if (FleetMyData.Instance().GetMyMemberData == null)
        {
            m_score_label.text = "0";
            maxScore = 0;
        }
        else
        {
            // The stored best score for this race is read from branch_integer at the level index.
            maxScore = FleetMyData.Instance().GetMyMemberData.branch_integer[m_Info.resultInfo.m_LevelIndex];
            m_score_label.text = maxScore + string.Empty;
        }

        //最高纪录
        if (teamScore >= maxScore)
        {
            m_record_score_label.text = Localization.Get("RACE_RECORD_BREAK");
        }
        else
        {
            m_record_score_label.text = Localization.Get("RACE_RECORD_KEEP");
        }

        m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_TeamRaceBuyRewardStr);
       

        // Invoke calls by method name; clicks stay blocked for 0.2 s.
        Invoke("setCanClickNext", 0.2f);

        m_btn.SetActive(true);
    }

    private void setCanClickNext()
    {
        canClickNext = true;
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void OnClickGetRewardBtn()
    {
        if (!canClickNext)
        {
            return;
        }

        if (m_Info == null || m_Info.m_repResult == null)
        {
            return;
        }

        List<RewardElemInfo> rewardList = new List<RewardElemInfo>();
        

        if (m_rewardList != null)
        {
            // A finish score index above 1 takes tier 1, exactly 1 takes tier 0, and 0 or less
            // adds nothing; for example, index 2 adds m_rewardList[1].
            if (((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).GetFinishScoreIndex() > 1)
            {
                rewardList.AddRange(m_rewardList[1]);
            }
            else if (((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).GetFinishScoreIndex() > 0)
            {
                rewardList.AddRange(m_rewardList[0]);
            }
        }

        // Stores the server's team level, which the team reward lookup then uses.
        FleetMyData.Instance().lv = m_Info.m_repResult.carTeamLv;
        // 战队奖励
        TeamRaceRewardConfigInfo teamConfig = DataConfigTeamRace.Singleton().getRewardConfigInfo(m_Info.m_repResult.carTeamLv, (uint)m_Info.resultInfo.m_LevelIndex, (uint)(6));
        if (teamConfig != null)
        {
            // Both branches depend on the first-win list being non-empty: a first win adds that
            // list, otherwise the normal list is added.
            if (teamConfig.m_rewardList.Count > 0)
            {
                if (m_Info.m_repResult.isFirstWin > 0)
                {
                    rewardList.AddRange(teamConfig.m_rewardList);
                }
                else
                {
                    rewardList.AddRange(teamConfig.m_normalRewardList);
                }
            }
        }

        //金币
        if (m_Info.carPlayerInfo.mCurrentGold > 0)
         {
            RewardElemInfo tmp = new RewardElemInfo();
            tmp.type = RewardType.ATTR;
            tmp.value = (uint)m_Info.carPlayerInfo.mCurrentGold;
            tmp.id = (uint)DataConfigItemPackage.ItemConfig.COIN;
            rewardList.Add(tmp);
        }

        //副本挑战胜利时 获得的碎片奖励
        var config = DataConfigInstanceReward.Singleton().getRewardInfo(m_Info.resultInfo.m_MainType, 10, 1,
            (uint) m_Info.carPlayerInfo.mCurrentMoveDistance);
        // The shard reward was looked up by main type and by the distance truncated to a whole
        // number.
        if (config != null)
        {
            rewardList.AddRange(config.rewards);
        }

        // Unlike the grand-prix screen, this one opens the reward screen even when the list is
        // empty.
        rewardList = ResultClassicHelper.dealList(rewardList);

        // show reward ui
        var showInfo = new ShowUIInfo();
        showInfo.UIName = "UIResultCareerReward";
        UIResultRewardInfo elemReard = new UIResultRewardInfo();
        elemReard.m_rewardInfoList = rewardList;
        elemReard.m_RaceType = (uint) m_Info.resultInfo.m_MainType;

        UIResultRankAnimationInfo rankInfo = new UIResultRankAnimationInfo();
        var charid = DataUserManager.Singleton().GetUserInfo().ID;

        // A missing ranking becomes an empty one. Otherwise the list is rebuilt from new
        // RankItemInfo objects, so the update below changes these new entries and this list rather
        // than the objects first stored.
        if (m_Info.resultInfo.rankInfo == null)
        {
            m_Info.resultInfo.rankInfo = new LevelRankInfo();
        }
        else
        {
            LevelRankInfo oldRankInfo = new LevelRankInfo();
            for (int i = 0; i < m_Info.resultInfo.rankInfo.m_RankDataList.Count; ++i)
            {
                oldRankInfo.m_RankDataList.Add(new RankItemInfo(m_Info.resultInfo.rankInfo.m_RankDataList[i]));
            }
            m_Info.resultInfo.rankInfo.m_RankDataList = oldRankInfo.m_RankDataList;
        }

        // The old position must be read before UpdateRankWithValue changes the ranking.
        rankInfo.m_OldIndex = m_Info.resultInfo.rankInfo.GetPosWithID(charid, out rankInfo.m_CanNotFind);
        // Updates the ranking with the fleet's ID, name and score for the current main type.
        m_Info.resultInfo.rankInfo.UpdateRankWithValue(
            FleetMyData.Instance().fleet_id,
            FleetMyData.Instance().name,
            FleetMyData.Instance().integer,
            GameSceneManager.Singleton().mCurrentLevel.MainType, 0,0);

        // Each entry's portrait is filled from fleet data by its character index.
        for (int i = 0; i < m_Info.resultInfo.rankInfo.m_RankDataList.Count; i++) {
                m_Info.resultInfo.rankInfo.m_RankDataList[i].poriraitID =  
                    FleetDataManager.Instance.GetCarMasterInfoForce(m_Info.resultInfo.rankInfo.m_RankDataList[i].char_idx);
        }
        rankInfo.m_NewList = m_Info.resultInfo.rankInfo.m_RankDataList;

        // The m_MoveTime field carries the distance.
        rankInfo.m_MoveTime = m_Info.carPlayerInfo.mCurrentMoveDistance;
        
        rankInfo.m_GameMainType = (JalvoLiaMainType)m_Info.resultInfo.m_MainType;
        rankInfo.race_index = m_Info.resultInfo.m_LevelIndex;
        
        elemReard.m_IsCarTeam = true;
        elemReard.m_RankInfo = rankInfo;
        
        showInfo.pSender = elemReard;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    /// <summary>
    /// 触发点击
    /// </summary>
    public void OnClickMaskBg()
    {
        if (!canClickNext)
        {
            return;
        }
    }


}

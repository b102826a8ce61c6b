/*
 * Runs the grand prix result screen. ShowUI stores the GoldenResult_info, asks the server for the
 * player's own rank and plays the finish sound, and OnHandleRankInfo fills the rank label when the
 * reply arrives. Start shows the race time and whether it beat the stored record, then shows the
 * reward button and arms the click gate after 0.2 seconds. The button turns picked items and gold
 * into a merged reward list and opens the reward screen with rank and race details. An enter-scene
 * reply reloads level 1000 and opens the grand prix start screen.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;

using System.Collections.Generic;
//大奖赛的结算界面

public class UIResultGrandPrix : UIBase
{
    public UILabel m_score_label;// 显示用时
    public UILabel m_record_score_label;// 是否更新纪录
    public UILabel m_time_label;
    public GameObject m_icon;
    public UILabel m_rank_label;// 当前排名
    public GameObject m_btn;
    public UILabel m_btn_label;// 领取奖励按钮上文案

    /// <summary>
    /// Set by ShowUI; OnCallbackShowMainAniOver, the reward button handler and the enter-scene
    /// handler all read it.
    /// </summary>
    private GoldenResult_info m_Info = null;
    private LevelDataInfo m_CurrentLevelInfo = null;


    private bool canClickNext = false;

    /// <summary>
    /// The reward button stays hidden until OnCallbackShowMainAniOver shows it.
    /// </summary>
    void Awake()        
    {
        canClickNext = false;

        m_score_label.text = string.Empty;

        m_btn.SetActive(false);
        m_btn_label.text = Localization.Get("RACE_RESULT_1");
        m_rank_label.text = Localization.Get("RACE_RESULT_2");
    }

    // Use this for initialization
    void Start()
    {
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

        reqRankInfo();

        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
    }

    void reqRankInfo()// 请求排行榜数据
    {
        ReqBigAwardRanking rbar = new ReqBigAwardRanking();
        rbar.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        // The level index is cast to byte, which keeps only its low 8 bits, so 260 would be sent
        // as 4.
        rbar.race_id = (byte)m_Info.resultInfo.m_LevelIndex;
        rbar.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BIG_AWARD_SELF_RANK, rbar);
    }

    public void OnCallbackShowMainAniOver()
    {
        m_score_label.text = "0";
        uint v = (uint)m_Info.carPlayerInfo.mCurrentMoveTime;
        m_score_label.text = string.Empty;

        // Without rank data, an empty LevelRankInfo is queried instead.
        LevelRankInfo historyRank = m_Info.resultInfo.rankInfo ?? new LevelRankInfo();
        int historyValue = historyRank.GetValueWithID(DataUserManager.Singleton().GetUserInfo().ID);
        // A lower time is better, so equalling the stored value also counts as a new record.
        if (m_Info.carPlayerInfo.mCurrentMoveTime <= historyValue)
        {
            m_record_score_label.text = Localization.Get("RACE_RECORD_BREAK");
        }
        else {
            m_record_score_label.text = Localization.Get("RACE_RECORD_KEEP");
        }
        // Time is rounded to three places, so 65.43219 shows as 65.432.
        m_time_label.text = Localization.Get("RACE_RESULT_36") + " " + ((float)(decimal.Round((decimal)m_Info.carPlayerInfo.mCurrentMoveTime,3))).ToString() + Localization.Get("RACE_RESULT_27");

        Invoke("setCanClickNext", 0.2f);
        // The button appears at once, but clicks are ignored until setCanClickNext runs 0.2
        // seconds later.
        m_btn.SetActive(true);
    }

    private void setCanClickNext()
    {
        canClickNext = true;
    }

    //点击展现奖励
    public void  OnClickGetRewardBtn()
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
        RewardElemInfo rri;
        // Keys 3 and 4 become ATTR rewards with those ids, and any other key becomes an ITEM with
        // that id.
        Dictionary<int, int> dic = m_Info.carPlayerInfo.GetPickItemList();
        if (dic != null)
        {
            foreach (int key2 in dic.Keys)
            {
                rri = new RewardElemInfo();
                int itemCount2 = dic[key2];

                if (key2 == 3)
                {
                    rri.type = RewardType.ATTR;
                    rri.value = (uint)itemCount2;
                    rri.id = 3;
                    rewardList.Add(rri);
                    continue;
                }
                if (key2 == 4)
                {
                    rri.type = RewardType.ATTR;
                    rri.value = (uint)itemCount2;
                    rri.id = 4;
                    rewardList.Add(rri);
                    continue;
                }
                rri.type = RewardType.ITEM;
                rri.value = (uint)itemCount2;
                rri.id = (uint)key2;
                rewardList.Add(rri);
            }
        }
        // Gold is added as ATTR id 4, so dealList merges it with picked key 4: 30 picked plus 20
        // gold gives one entry of 50.
        if (m_Info.carPlayerInfo.mCurrentGold > 0)
        {
            rri = new RewardElemInfo();
            rri.type = RewardType.ATTR;
            rri.value = (uint)m_Info.carPlayerInfo.mCurrentGold;
            rri.id = 4;
            rewardList.Add(rri);
        }

        //合计
        rewardList = ResultClassicHelper.dealList(rewardList);

        UIResultRankAnimationInfo rankAnimationInfo = new UIResultRankAnimationInfo();
        LevelRankInfo levelrank = m_Info.resultInfo.rankInfo;
        if (levelrank == null)
        {
            LogManager.Log("大奖赛 排行榜为空");
            levelrank = new LevelRankInfo();
        }
        uint myID = DataUserManager.Singleton().GetUserInfo().ID;
        // GetPosWithID gives the old position and sets m_CanNotFind through the out parameter.
        rankAnimationInfo.m_OldIndex = levelrank.GetPosWithID(myID, out rankAnimationInfo.m_CanNotFind);
        float currentValue = m_Info.carPlayerInfo.mCurrentMoveTime;
        bool isReplace = false;
        rankAnimationInfo.m_NewList = levelrank.m_RankDataList;

        // The rank info carries race details: the level index as param, the level as car quality,
        // the grand prix competition type and the player's car type id.
        if (rankAnimationInfo.m_RaceInfo == null)
        {
            rankAnimationInfo.m_RaceInfo = new RaceInfo();
        }
        rankAnimationInfo.m_RaceInfo.param = m_Info.resultInfo.m_LevelIndex;
        rankAnimationInfo.m_RaceInfo.carQuality = m_Info.resultInfo.m_Level;
        rankAnimationInfo.m_RaceInfo.competitionType = CompetitionType.eBIG_AWARD_COMPETITION;
        rankAnimationInfo.m_RaceInfo.selectedCarIDs.Add(m_Info.carPlayerInfo.mParameter.m_Info.TypeId);

        ShowUIInfo sui = new ShowUIInfo();

        // With no rewards, a transfer request is sent and the rank details built above are
        // dropped.
        if (rewardList == null || rewardList.Count < 1)
        {
            ReqTransfer rt = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, rt);
            return;
        }
        sui.UIName = "UIResultCareerReward";
        UIResultRewardInfo rri2 = new UIResultRewardInfo();
        rri2.m_rewardInfoList = rewardList;
        rri2.m_RaceType = m_Info.resultInfo.m_MainType;
        // Flags the reward screen as a grand prix result and passes the level index and the car id
        // from the player's data.
        rri2.m_isGrandPrix = true;
        rri2.m_lvIndex = m_Info.resultInfo.m_LevelIndex;
        rri2.m_CarId = m_Info.carPlayerInfo.mParameter.m_Data.m_CarID;
        rri2.m_RankInfo = rankAnimationInfo;
        sui.pSender = rri2;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
    }
    /// <summary>
    /// Past the gate this handler has no effect; rewards are reached through OnClickGetRewardBtn.
    /// </summary>
    public void OnClickMaskBg()
    {
        if (!canClickNext)
        {
            return;
        }
    }

    /// <summary>
    /// Both handlers are registered only while the screen is enabled and are removed in OnDisable.
    /// </summary>
    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SELF_RANKING, OnHandleRankInfo);

    }

    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SELF_RANKING, OnHandleRankInfo);

    }

    object OnHandleRankInfo(object pSender)
    {
        RepSelfRank rsr = pSender as RepSelfRank;

        // The localized text's XX placeholder takes the rank, so rank 12 replaces XX with 12.
        m_rank_label.text = Localization.Get("RACE_RESULT_5").Replace("XX", rsr.rank.ToString());
        return null;
    }


    object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // Does nothing while a relogin is in progress.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }

        LogManager.Log("OnHandleEnterScene2:" + pSender);

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);

        // Requests level 1000, main type 13, sub type 0 with map prefab Scene_0_1, then asks for
        // UIBigRewardRacingStartInterface with a RaceInfo holding the same car type id and the
        // level index as car quality.
        DataLevelSendInfo dlsi = new DataLevelSendInfo();
        dlsi.ID = 1000;
        dlsi.MainType = 13;
        dlsi.SubType = 0;
        dlsi.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dlsi);

        ShowUIInfo sui = new ShowUIInfo();
        RaceInfo raceInfo = new RaceInfo();
        raceInfo.selectedCarIDs.Add(m_Info.carPlayerInfo.mParameter.m_Info.TypeId);
        raceInfo.carQuality = m_Info.resultInfo.m_LevelIndex;

        sui.UIName = "UIBigRewardRacingStartInterface";
        sui.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);

        return null;
    }


}

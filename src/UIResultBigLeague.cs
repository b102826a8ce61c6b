/*
 * Shows the grand-prix race result. ShowUI stores the result, looks up the level, asks the server
 * for the player's own rank and plays the finish sound; Start fills the record and distance labels
 * and unlocks clicks 0.2 s later. The rank reply, handled only while the object is enabled, fills
 * the rank label. The reward button turns picked items and gold into a reward list and either
 * opens the career reward screen with rank data or, when the list is empty, sends a transfer
 * request. An enter-scene reply returns to the main interface and the grand-prix screen.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using UnityEngine;

/// <summary>
/// 游戏单局动画界面
/// </summary>
public class UIResultBigLeague : UIBase
{
    //分数
    public UILabel m_score_label;
    //历史纪录分数
    public UILabel m_record_score_label;
    //游戏时间
    public UILabel m_time_label;
    //星级图标
    public GameObject m_icon;
    //排行
    public UILabel m_rank_label;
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
    /// Gate for both click handlers; false until 0.2 s after the result labels are filled.
    /// </summary>
    private bool canClickNext;

    void Awake()
    {
        canClickNext = false;

        m_score_label.text = string.Empty;

        m_btn.SetActive(false);

        //语言包
        m_btn_label.text = Localization.Get("RACE_RESULT_1");

        //语言包
        m_rank_label.text = Localization.Get("RACE_RESULT_2");
    }

    void Start()
    {
        // Reads m_Info directly, so ShowUI must have stored a valid result before Start runs.
        OnCallbackShowMainAniOver();
    }


    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        // On a missing result or missing resultInfo the method logs and stops, so no level lookup,
        // rank request or sound happens.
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

    private void reqRankInfo()
    {
        ReqBigLeagueRanking data = new ReqBigLeagueRanking();
        data.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        data.ToBin();
        // The reply arrives as KMSGIDX_REP_BIG_LEAGUE_SELF_RANK and reaches OnHandleRankInfo only
        // while this object is enabled.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BIG_LEAGUE_SELF_RANK, data);
    }

    /// <summary>
    /// 界面表现，播放完毕
    /// </summary>
    public void OnCallbackShowMainAniOver()
    {
        m_score_label.text = "0";

        uint myScore = (uint)m_Info.carPlayerInfo.mCurrentMoveTime;
        m_score_label.text = string.Empty;


        //记录
   
        var currentinfo = DataUserManager.Singleton().GetUserInstance().GetBigLeagueCompetition(m_Info.resultInfo.m_ID);
        // The stored record is in hundredths: a param_2 of 12345 reads as 123.45.
        float Record = (float)(currentinfo.param_2 / 100.0);
        // Ties count as a new record; the distance is written back in hundredths, truncated, so
        // 123.456 is saved as 12345.
        if (m_Info.carPlayerInfo.mCurrentMoveDistance >= Record)
        {
            m_record_score_label.text = Localization.Get("RACE_RECORD_BREAK");
            currentinfo.param_2 = (uint)(m_Info.carPlayerInfo.mCurrentMoveDistance*100.0);
        }
        else
        {
            m_record_score_label.text = Localization.Get("RACE_RECORD_KEEP");
             
        }

        // decimal.Round to 3 places uses banker's rounding at exact midpoints; the rounded
        // distance sits between the two localized texts.
        m_time_label.text = Localization.Get("RACE_RESULT_3") + " " + ((float)decimal.Round((decimal)m_Info.carPlayerInfo.mCurrentMoveDistance, 3)).ToString()
                                                                  + Localization.Get("RACE_RESULT_4");

        // Invoke calls by method name; the delay keeps the reward button and mask from reacting
        // for 0.2 s.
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

        // Picked items map an item ID to its count. Gift bag and coin IDs become attribute rewards
        // under their own IDs; any other ID becomes an item reward.
        Dictionary<int, int> Items = m_Info.carPlayerInfo.GetPickItemList();

        if (Items != null)
        {
            foreach (int DataID in Items.Keys)
            {
                RewardElemInfo temp = new RewardElemInfo();
                int itemValue = Items[DataID];
                if (DataID == (int)DataConfigItemPackage.ItemConfig.GIFTBAG)
                {
                    temp.type = RewardType.ATTR;
                    temp.value = (uint) itemValue;
                    temp.id = (uint) DataConfigItemPackage.ItemConfig.GIFTBAG;
                    rewardList.Add(temp);
                }
                else if (DataID == (int) DataConfigItemPackage.ItemConfig.COIN)
                {
                    temp.type = RewardType.ATTR;
                    temp.value = (uint)itemValue;
                    temp.id = (uint)DataConfigItemPackage.ItemConfig.COIN;
                    rewardList.Add(temp);
                }
                else
                {
                    temp.type = RewardType.ITEM;
                    temp.value = (uint)itemValue;
                    temp.id = (uint)DataID;
                    rewardList.Add(temp);
                }
            }
        }

        // Gold is added as a separate coin attribute entry, so the list can hold two coin entries
        // before dealList processes it.
        if (m_Info.carPlayerInfo.mCurrentGold > 0)
        {
           
            RewardElemInfo tmp = new RewardElemInfo();
            tmp.type = RewardType.ATTR;
            tmp.value = (uint)m_Info.carPlayerInfo.mCurrentGold;
            tmp.id = (uint)DataConfigItemPackage.ItemConfig.COIN;
            rewardList.Add(tmp);

        }


        // The processed list replaces the built one, and the empty check below runs on this
        // result.
        rewardList = ResultClassicHelper.dealList(rewardList);

        // show reward ui
        UIResultRankAnimationInfo elemInfo = new UIResultRankAnimationInfo();
        //旧排行榜
        LevelRankInfo oldRankInfo = m_Info.resultInfo.rankInfo;
        // Without an old ranking an empty one is used, so the lookup below runs on no entries.
        if (oldRankInfo == null)
        {
            LogManager.Log("大奖赛 排行榜为空");
            oldRankInfo = new LevelRankInfo();
        }
        
        uint charId = DataUserManager.Singleton().GetUserInfo().ID;
        // Gives the player's old position and whether the ID was absent.
        elemInfo.m_OldIndex = oldRankInfo.GetPosWithID(charId, out elemInfo.m_CanNotFind);
        float value = m_Info.carPlayerInfo.mCurrentMoveTime;
        bool bHasRecord = false;

        // The new list is the same list object as the old ranking's; no update is applied here.
        elemInfo.m_NewList = oldRankInfo.m_RankDataList;

        if (elemInfo.m_RaceInfo == null)
        {
            elemInfo.m_RaceInfo = new RaceInfo();
        }

        elemInfo.m_RaceInfo.param = m_Info.resultInfo.m_LevelIndex;
        elemInfo.m_RaceInfo.carQuality = m_Info.resultInfo.m_Level;
        elemInfo.m_RaceInfo.competitionType = (zenvodor.app.scene.CompetitionType)BaseInstance.VERSUS_GOLDRANKING;
        elemInfo.m_RaceInfo.selectedCarIDs.Add(m_Info.carPlayerInfo.mParameter.m_Info.TypeId);

        var showInfo = new ShowUIInfo();
        //判断是否有宝箱
        if (rewardList == null || rewardList.Count < 1)
        {
            // With nothing to award, no reward screen opens; a transfer request is sent and the
            // method ends.
            ReqTransfer ReqResult = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, ReqResult);
            return;
        }

        else
        {
            // The career reward screen is reused; m_isGrandPrix marks this as a grand-prix result.
            showInfo.UIName = "UIResultCareerReward";
            UIResultRewardInfo elemReard = new UIResultRewardInfo();
            elemReard.m_rewardInfoList = rewardList;
            elemReard.m_RaceType = (uint)m_Info.resultInfo.m_MainType;

            //大奖赛
            elemReard.m_isGrandPrix = true;

            elemReard.m_lvIndex = (int)m_Info.resultInfo.m_LevelIndex;

            elemReard.m_CarId = m_Info.carPlayerInfo.mParameter.m_Data.m_CarID;
            elemReard.m_RankInfo = elemInfo;
           

            showInfo.pSender = elemReard;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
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





    //被激活时
    protected virtual void OnEnable()
    {
        // Handlers are registered on enable and removed on disable, so each pair stays balanced.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_SELF_RANK, OnHandleRankInfo);
    }

    //反激活时
    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_SELF_RANK, OnHandleRankInfo);
    }

    private object OnHandleRankInfo(object pSender)
    {
        RepBigLeagueSelfRank infos = pSender as RepBigLeagueSelfRank;

        // The XX placeholder in the localized text is replaced with the rank number.
        m_rank_label.text = Localization.Get("RACE_RESULT_5").Replace("XX", infos.rank.ToString());

        return null;
    }

    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // During a relogin the enter-scene reply is ignored and this screen stays as it is.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        // Hides this UI by its GameObject name, then sends a fixed level ID, main type and map
        // prefab to initialise the level.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        DataLevelSendInfo LevelData = new DataLevelSendInfo();
        LevelData.ID = (uint)1000;
        LevelData.MainType = (uint)JalvoLiaMainType.EGMT_CAREERRANK;
        LevelData.SubType = 0;
        LevelData.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, LevelData);


        ShowUIInfo SelSceneInfo = new ShowUIInfo();
        RaceInfo LevelInfo = new RaceInfo();

        SelSceneInfo.UIName = "UIMainInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, SelSceneInfo);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeague");
        return null;
    }
}

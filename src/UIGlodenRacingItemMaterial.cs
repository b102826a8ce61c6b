/*
 * Drives a material-race entry card. Start reads how many material races the user has run and the
 * config row for the next attempt, then InitControl fills the labels and picks a button state from
 * the first competition entry's cooldown end (param_1), the VIP attempt limit and the cost config.
 * While the cooldown runs, a repeating invoke updates the countdown each second until OnTimeOver
 * clears it and rebuilds through Start. Clicks open the start screen, request an instant result
 * checked against the diamond balance, or show tips. refresh and OnHandleRepEnterSceneBase both
 * write a new cooldown end into the entry and raise its attempt count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameEvent;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;
using zenvodor.app.activity;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol;

public class UIGlodenRacingItemMaterial : UIGlodenRacingItemBase
{
    /// <summary>
    /// Competition entries from the user instance; only the first element is ever used.
    /// </summary>
    private List<ClientCompetitionEle> carMaterialData;
    public UILabel mLoseTimesLabel;
    public UISprite mCostIcon;
    public UILabel mCostValue;
    public UILabel mButtonText;
    public UILabel mCDText;
    public UILabel mAddGoldFactor;
    public GameObject mOverNowBtn;
    public UILabel mOverNowBtnLabel;

    /// <summary>
    /// Instant-finish price for the next attempt; OnClickBtnOverNow adds CurrentCostValue to it
    /// before comparing with the diamond count.
    /// </summary>
    private uint overNowCost;
    /// <summary>
    /// Count of material races run, read from m_raceType2TimeDic in Start.
    /// </summary>
    private uint time;
    /// <summary>
    /// Shared config row. Start loads the row for time + 1, while refresh and InitControl load the
    /// row for kr.times, so OnClickItemImmeliaty uses whichever row was loaded last.
    /// </summary>
    private MaterialRaceConfigInfo tmpInfo;
    /// <summary>
    /// Set after an instant-finish request is sent; the next refresh applies its cooldown and then
    /// clears it.
    /// </summary>
    public bool isOverNow = false;

    /// <summary>
    /// After an instant finish, writes the new cooldown end into the first entry and raises the
    /// attempt count, then clears the flag and rebuilds. Clearing before Start keeps a later
    /// refresh from applying the cooldown twice.
    /// </summary>
    public void refresh()
    {
        if (isOverNow)
        {
            // Takes the first material competition entry, the same one InitControl uses.
            this.kr = this.m_UserInstance.GetTargetCompitionList(CompetitionType.eMATERIAL_COMPETITION, 0)[0];
            tmpInfo = DataConfigMaterialRace.Singleton().GetMaterialInfoWithTimes(kr.times);
            uint overCD;

            if (tmpInfo != null && tmpInfo.CD > 0)
                overCD = (uint)(tmpInfo.CD + 5 + (float)TimeUtils.CurrentServerTime);
            else
                overCD = 0;

            // param_1 is the cooldown end; InitControl copies it into mLeftTime to decide the
            // button state.
            kr.param_1 = overCD;
            this.m_UserInstance.UpdateCompitionTimes(CompetitionType.eMATERIAL_COMPETITION, m_RacingID);
        }
        isOverNow = false;
        Start();
       
    }
    private void Start()
    {
        // The dictionary indexer throws KeyNotFoundException if the material key is absent.
        time = m_UserInstance.m_raceType2TimeDic[(uint)CompetitionType.eMATERIAL_COMPETITION];

        // Looks up the next attempt, e.g. 2 races run reads the row for attempt 3.
        tmpInfo = DataConfigMaterialRace.Singleton().GetMaterialInfoWithTimes(time + 1);
        // With no config row for the next attempt the instant-finish price keeps its last value.
        if (tmpInfo != null)
            overNowCost = tmpInfo.FinCostValue;
        InitControl();
    }

    private void InitControl()
    {

        // Hidden by default; only the paid and free start branches show the instant-finish button
        // again.
        this.mOverNowBtn.SetActive(false);
        this.carMaterialData = this.m_UserInstance.GetTargetCompitionList(CompetitionType.eMATERIAL_COMPETITION, 0);
        if (carMaterialData != null && carMaterialData.Count != 0)
        {
            // The entry's scene_id becomes the racing id and its param_1 the cooldown end.
            this.kr = this.carMaterialData[0];
            this.m_RacingID = this.kr.scene_id;
            this.mLeftTime = kr.param_1;
            this.m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION, 0);
            if (this.m_LevelData == null || this.m_LevelData.Count <= 0)
            {
                this.mLoseTimesLabel.text = Localization.Get("UIGlodenRace_5");
                return;
            }
            // A level is picked at random on every rebuild, so the level behind the buttons can
            // change after each refresh or timer end.
            this.currentLevelData = this.m_LevelData[UnityEngine.Random.Range(0, this.m_LevelData.Count)];
            // The VIP level's MaterialRace value is the attempt limit compared with kr.times
            // below.
            uint configVipTimes = DataConfigVip.Singleton().GetConfigInfo(DataUserManager.Singleton().GetUserInfo().VipLevel).MaterialRace;
            tmpInfo = DataConfigMaterialRace.Singleton().GetMaterialInfoWithTimes(kr.times);
            if (tmpInfo != null)
            {
                // A multiplier above 1 is shown as a bonus percentage, e.g. CountParam 2 gives
                // 100; otherwise the label is hidden.
                if (tmpInfo.CountParam > 1)
                {
                    this.mAddGoldFactor.text = string.Format(Localization.Get("GoldRace_UI_TIP_6"), (tmpInfo.CountParam - 1) * 100);
                }
                else
                {
                    this.mAddGoldFactor.enabled = false;
                }
            }
            // Cooldown still running: start the 1-second countdown, use state 5 and hide the cost.
            if (mLeftTime > TimeUtils.CurrentServerTime)
            {
                this.InvokeRepeating("RefreshMaterialEnterTimer", 0f, 1f);
                this.CurrentButtonState = 5;
                this.mCDText.enabled = true;
                this.mButtonText.enabled = false;
                this.mCostValue.enabled = false;
                this.mCostIcon.enabled = false;

                // Remaining-count text: a paid row shows the VIP remainder, free attempts left
                // show the free remainder, otherwise the VIP remainder. With limit 10, 3 free and
                // 1 used on a free row, the label shows 3 - 1 = 2.
                if (configVipTimes> kr.times)
                {
                    if (tmpInfo != null && tmpInfo.CostID != 0)
                    {
                        mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_7"), configVipTimes - kr.times);
                    }
                    else if (kr.times < DataConfigMaterialRace.Singleton().GetFreeTimes())
                    {
                        mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1"), DataConfigMaterialRace.Singleton().GetFreeTimes() - kr.times);
                    }
                    else
                    {
                        mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1"), configVipTimes - kr.times);
                    }
                }
                else
                {
                    // No attempts left under the VIP limit.
                    mLoseTimesLabel.text = Localization.Get("GoldRace_UI_TIP_2");
                    this.mOverNowBtn.SetActive(false);
                }
                // Returning here skips the instant-finish label at the end of the method while the
                // cooldown runs.
                return;
            }
            // No cooldown and attempts remain.
            if (configVipTimes > kr.times)
            {
                if (tmpInfo != null && tmpInfo.CostID != 0)
                {
                    mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_7"), configVipTimes - kr.times);
                }
                else if(kr.times < DataConfigMaterialRace.Singleton().GetFreeTimes())
                {
                    mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1"), DataConfigMaterialRace.Singleton().GetFreeTimes() - kr.times);
                }
                else
                {
                    mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1"), configVipTimes - kr.times);
                }
                this.mCDText.enabled = false;
                // A missing config row replaces the remaining-count text with a message and leaves
                // the button state unchanged.
                if (tmpInfo == null)
                {
                    this.mLoseTimesLabel.text = string.Format(Localization.Get("UIGlodenRace_6"), kr.times);
                    return;
                }
                int costId = tmpInfo.CostID;
                uint costValue = tmpInfo.CostValue;
                if (costId != 0)
                {
                    this.mCostValue.enabled = true;
                    this.mCostIcon.enabled = true;
                    this.mButtonText.enabled = false;
                    this.mOverNowBtn.SetActive(true);

                    // Cost id 3 shows the diamond icon with state 2, and 4 shows gold with state
                    // 3. Any other nonzero id still shows the icon and button, but keeps the
                    // previous state and cost value.
                    if (costId == 3)
                    {
                        //钻石
                        mCostIcon.spriteName = "UI_Common_Icon_Diamond";
                        mCostIcon.MakePixelPerfect();
                        mCostValue.text = costValue.ToString();
                        CurrentButtonState = 2;
                        CurrentCostValue = costValue;
                    }
                    else if (costId == 4)
                    {
                        //金币
                        mCostIcon.spriteName = "UI_Common_Icon_Gold_1";
                        mCostIcon.MakePixelPerfect();
                        mCostValue.text = costValue.ToString();
                        CurrentButtonState = 3;
                        CurrentCostValue = costValue;
                    }
                }
                else
                {
                    //按钮显示开始比赛
                    this.mButtonText.enabled = true;
                    // Free attempt: a plain start button in state 1.
                    this.mCostValue.enabled = false;
                    this.mCostIcon.enabled = false;
                    mButtonText.text = Localization.Get("GoldRace_UI_TIP_3");
                    CurrentButtonState = 1;
                    this.mOverNowBtn.SetActive(true);
                }
            }
            else
            {
                // Attempt limit reached: state 4 with the out-of-attempts text.
                this.mCDText.enabled = false;
                this.mButtonText.enabled = true;
                this.mButtonText.text = Localization.Get("GoldRace_UI_TIP_4");
                this.mLoseTimesLabel.enabled = true;
                this.mLoseTimesLabel.text = Localization.Get("GoldRace_UI_TIP_2");
                this.mCostValue.enabled = false;
                this.mCostIcon.enabled = false;
                CurrentButtonState = 4;
            }
        }
        else
        {
            // No material competition entry exists.
            mLoseTimesLabel.text = Localization.Get("UIGlodenRace_7");
        }
        // The instant-finish price shown is FinCostValue plus the entry cost, e.g. 20 + 30 = 50.
        if (tmpInfo != null)
            this.mOverNowBtnLabel.text = string.Format(Localization.Get("UIGlodenRace_8"), tmpInfo.FinCostValue + CurrentCostValue);
    }

    /// <summary>
    /// Validates the data and entry rules, checks the diamond balance and the required VIP level,
    /// then sends the instant-result request for the chosen level and current car.
    /// </summary>
    public void OnClickBtnOverNow()
    {
        LogManager.Log("立即完成");
        SoundManager.Singleton().m_SoundEffect.Play(SoundInfo.Button_StartGame, -1);
        if (kr == null || currentLevelData == null)
        {
            Debug.LogError("黄金赛数据错误");
            return;
        }

        // 进入场景之前的校验
        if (!CheckEnter())
        {
            return;
        }

        // E.g. price 20 plus cost 30 against 40 diamonds: 50 > 40, so a buy prompt opens and its
        // buttons go to OnUITipButtonClicked2.
        if (overNowCost + CurrentCostValue > (uint)DataUserManager.Singleton().GetUserInfo().DiamondCount)
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_0"),
                new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") }, null, OnUITipButtonClicked2));
            return;
        }
        // Unlock_Stars is compared against the VIP level, not a star count.
        if (currentLevelData.Unlock_Stars>DataUserManager.Singleton().GetUserInfo().VipLevel)
        {
            string firstStr = Localization.Get("UIGlodenRace_9");
            firstStr = String.Format(firstStr, currentLevelData.Unlock_Stars);
            SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), firstStr, new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
            return;
        }
        ReqCalcResultAtOnce req = new ReqCalcResultAtOnce();
        req.competition_type = CompetitionType.eMATERIAL_COMPETITION;
        req.calc_type = CalcType.eCALC_NORMAL;
        req.car_tid =UICarPort.Singleton().GetCurrentCar().m_CarConfig.TypeId;
        req.scene_id = currentLevelData.ID;
        SendEvent(WebEvent.kMSGIDX_REQ_CALC_RESULT_AT_ONCE, req);
        // The flag is set only after the request is sent, so the next refresh applies the
        // cooldown.
        isOverNow = true;
    }

    /// <summary>
    /// Button 0 opens the diamond shop. Button 1 opens the diamond-double online race, unless that
    /// race is closed.
    /// </summary>
    private void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ShowUIInfo pShop = new ShowUIInfo();
            pShop.UIName = "UIShop";
            pShop.pSender = (uint)ShopUI.UIShopType.DiamondShop;
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, pShop);
        }
        else if (index == 1)
        {
            if(!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)(CompetitionType.eONLINE_COMPETITION))){
                SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
                return;
            }
            // When coming from the shop or player scene, a fight level is initialized before the
            // grade-selection UI opens.
            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo dataLevel = new DataLevelSendInfo();
                dataLevel.ID = 1001;
                dataLevel.MainType = 13;
                dataLevel.SubType = 0;
                dataLevel.MapPrefab = "Scene_0_1";
                SendEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevel);
            }
            ShowUIInfo racingUI = new ShowUIInfo();
            racingUI.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo raceInfo = new RaceInfo();
            raceInfo.competitionType = CompetitionType.eONLINE_COMPETITION;
            raceInfo.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            racingUI.pSender = raceInfo;
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, racingUI);
        }
    }

    /// <summary>
    /// Normal entry path: after the checks, opens the start interface with the randomly chosen
    /// level id.
    /// </summary>
    public override void OnClickItem()
    {
        LogManager.Log("开始游戏");
        SoundManager.Singleton().m_SoundEffect.Play(SoundInfo.Button_StartGame, -1);
        if (kr == null || currentLevelData == null)
        {
            Debug.LogError("材料赛数据错误");
            return;
        }

        // 进入场景之前的校验
        if (!CheckEnter()) {
            return; 
        }
        ShowUIInfo pInfo = new ShowUIInfo();
        pInfo.UIName = "UIGlodenRacingStartInterface";
        pInfo.pSender = currentLevelData.ID;
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, pInfo);
    }
    /// <summary>
    /// Shows the double-reward tip built from the last loaded config row. The placeholders are
    /// replaced by hand, and the tip's buttons lead to OnClickFinishRaceImmeliately.
    /// </summary>
    public override void OnClickItemImmeliaty()
    {
        LogManager.Log("快速完成！");

        if (tmpInfo == null)
        {
            LogManager.LogError("Material Race Cinfig is null!");
            return;
        }
        uint typeID = tmpInfo.FinCostType;
        // The shown price adds the finish cost to the entry cost, e.g. 20 + 30 = 50.
        uint value = tmpInfo.FinCostValue + tmpInfo.CostValue;
        // resType is fixed at 4, so {2} always takes the name for type 4.
        uint resType = 4;
        uint carType = 220;
        String str = Localization.Get("RACE_DOUBLEREWARD");
        str = str.Replace("{0}", value.ToString());
        str = str.Replace("{1}", carType.ToString());
        str = str.Replace("{2}", resType == 4 ? AwardTool.GetTypeName(resType) : AwardTool.GetTypeName(3));
        str = str.Replace("{3}", tmpInfo.DouCostValue.ToString());
        SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, new string[] { Localization.Get("COMMON_KNOW"), Localization.Get("Double") }, null, this.OnClickFinishRaceImmeliately));


    }

    /// <summary>
    /// Button 0 requests a normal result and button 1 a multiple result. Any other index sends the
    /// request with calc_type as newly constructed. Only the competition and calc types are set
    /// here, unlike OnClickBtnOverNow.
    /// </summary>
    void OnClickFinishRaceImmeliately(int index, System.Object vObj)
    {
        ReqCalcResultAtOnce reqCalcResultAtOnce = new ReqCalcResultAtOnce();
        reqCalcResultAtOnce.competition_type = CompetitionType.eMATERIAL_COMPETITION;

        if (index == 0)
        {
            reqCalcResultAtOnce.calc_type = CalcType.eCALC_NORMAL;
        }
        else if (index == 1)
        {
            reqCalcResultAtOnce.calc_type = CalcType.eCALC_MULTIPLE;
        }

        SendEvent(WebEvent.kMSGIDX_REQ_CALC_RESULT_AT_ONCE, reqCalcResultAtOnce);
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        // During relogin with no last scene, or with the main UI cached as the last scene, only
        // the start button is re-enabled.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                startButton.SetEnable(true);
                return null;
            }
        }
        EnterScene enterScene = arg as EnterScene;
        InstanceRuleType instanceRuleType = enterScene.instance_create_rules.sub_rule_type;

        if (instanceRuleType == InstanceRuleType.IRT_MATERIAL)
        {
            // The girl use count is lowered on every material entry, even when the level's main
            // type is not material.
            CarGirlDataManager.Singleton().CutDownGirlUseCount();
            if (currentLevelData.MainType == CompetitionType.eMATERIAL_COMPETITION)
            {
                DataLevelSendInfo dataLevelSendInfo = GetLevelSendInfo();
                if (dataLevelSendInfo == null)
                {
                    return null;
                }

                MaterialRaceConfigInfo tmpConfigInfo = DataConfigMaterialRace.Singleton().GetMaterialInfoWithTimes(kr.times);
                for (int i = 0; i < dataLevelSendInfo.mMainCharacterInfo.Count; i++)
                {
                    // Each character's reward factor is CountParam (1 with no row), multiplied by
                    // the activity factor while the double-award activity is open.
                    dataLevelSendInfo.mMainCharacterInfo[i].GoldRaceFactor = (tmpConfigInfo == null ? 1 : tmpConfigInfo.CountParam) * (DataUserManager.Singleton().GetUserActivity().IsRaceOpen((uint)ActivityType.ACTIVITY_TYPE_TEN_ONE_MATERIAL_INSTANCE_DOUBLE_AWARD) ? DataConfigGame.GoldActivityFactor : 1.0d);
                }
                //设置敌人血量
                for (int i = 0; i < dataLevelSendInfo.mEnemyInfo.Count; i++)
                {
                    // Enemy HP comes from the reward config for the current car type, or 1000 when
                    // there is none.
                    MaterialRewardConfigInfo configInfo = DataConfigMaterialReward.Singleton().getConfigInfo(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
                    dataLevelSendInfo.mEnemyInfo[i].Hp = configInfo == null ? 1000 : configInfo.BoosHp;
                }
                // Writes the cooldown end by the same formula as refresh, e.g. CD 600 at server
                // time 1000 gives 1605.
                kr.param_1 = tmpConfigInfo == null ? 0 : (uint)(tmpConfigInfo.CD + 5 + (float)TimeUtils.CurrentServerTime);

                SendEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevelSendInfo);
                SendEvent(UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
            }
            if (m_UserInstance == null)
            {
                LogManager.LogError("关卡数据为空");
                return null;
            }
            // The attempt count rises once per material scene entry.
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eMATERIAL_COMPETITION, m_RacingID);
        }

        return null;
    }

    /// <summary>
    /// Called every second by InvokeRepeating and stops itself once server time reaches the
    /// cooldown end.
    /// </summary>
    void RefreshMaterialEnterTimer()
    {
        if (mLeftTime <= TimeUtils.CurrentServerTime)
        {
            OnTimeOver();
            return;
        }

        this.mCDText.text = string.Format(Localization.Get("GoldRace_UI_TIP_5"), ConvertTimeToString(mLeftTime - TimeUtils.CurrentServerTime));
    }

    /// <summary>
    /// Clears the cooldown and stops the timer before rebuilding. Without CancelInvoke, mLeftTime
    /// would become 0 and each later tick would call OnTimeOver again.
    /// </summary>
    protected void OnTimeOver()
    {
        kr.param_1 = 0;
        this.CancelInvoke("RefreshMaterialEnterTimer");
        Start();
    }

    /// <summary>
    ///显示介绍面板
    /// </summary>
    public void OnClickIntro()
    {
        // Only the first material race info is shown in the tips panel; without any, nothing
        // opens.
        List<RaceDataInfo> tmpRaceDataInfos = DataConfigRace.Singleton().GetAllRaceInfo(MainType.Material);

        if (tmpRaceDataInfos == null || tmpRaceDataInfos.Count <= 0)
            return;

        ShowUIInfo pShow = new ShowUIInfo();
        pShow.UIName = "UIShowRaceTips";
        pShow.pSender = (object)tmpRaceDataInfos[0];
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, pShow);


    }
}

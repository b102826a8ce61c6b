/*
 * Drives the gold race entry on the activity list. Start reads the user's gold competition record
 * and the gold race config, picks a random level, and sets the button state: cooldown, diamond or
 * gold fee, free, or VIP limit reached. It also sets the labels that match that state. Clicking
 * the item passes CheckEnter and then opens the start interface. The finish-now button sends
 * ReqCalcResultAtOnce and sets isOverNow, which makes a later refresh call write a new cooldown
 * and update the times before Start runs again. OnHandleRepEnterSceneBase reacts to the server's
 * enter-scene reply, and a once-per-second timer counts the cooldown down until Start rebuilds the
 * item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenvodor.protocol;
using zenvodor.app.scene;


/// <summary>
/// 活动列表界面上的Gold item
/// </summary>
public class UIGlodenRacingItemGold : UIGlodenRacingItemBase
{
    /// <summary>
    /// Filled from GetTargetCompitionList; only its first element is read.
    /// </summary>
    List<ClientCompetitionEle> carGoldData;

    public UILabel mLoseTimesLabel;//当日剩余次数

    public UISprite mCostIcon;//入场费图标
    public UILabel mCostValue;//入场费金额

    public UILabel mButtonText;//第一行按钮文本
    public UILabel mCDText;//第二行cd文本
    public UILabel mAddGoldFactor;//金币加成文本

    public GameObject mOverNowBtn;//立即完成按钮
    public UILabel mOverNowBtnLabel;//立即完成按钮文本

    /// <summary>
    /// Config for the next attempt, set in Start; its FinCostValue is part of the finish-now price.
    /// </summary>
    GoldRaceConfigInfo config;
    /// <summary>
    /// Attempt count for the gold competition, read from m_raceType2TimeDic in Start.
    /// </summary>
    uint time;
    /// <summary>
    /// Set after a finish-now request is sent; refresh reads it and then clears it.
    /// </summary>
    public bool isOverNow = false;

    /// <summary>
    /// Runs only when kr and currentLevelData are set and CheckEnter passes; the chosen level's ID
    /// is handed to the start interface.
    /// </summary>
    public override void OnClickItem()
    {
        LogManager.Log("开始游戏");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame", -1f);
        if (kr == null || currentLevelData == null)
        {
            Debug.LogError("黄金赛数据错误");
            return;
        }

        if (CheckEnter() == false)
        {
            return;
        }

        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIGlodenRacingStartInterface";
        uiInfo.pSender = currentLevelData.ID;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
    }

    /// <summary>
    /// After finish-now, the new cooldown end is CD + 5 + now, e.g. CD 600 at server time 1000
    /// gives 1605. A missing config or a CD of 0 stores 0, which means no cooldown. The flag is
    /// always cleared and the item rebuilt.
    /// </summary>
    public void refresh()
    {
        if (isOverNow)
        {
            kr = m_UserInstance.GetTargetCompitionList(CompetitionType.eGOLD_COMPETITION)[0];
            GoldRaceConfigInfo config = DataConfigGoldRace.Singleton().GetGoldInfoWithTimes(kr.times);
            uint temptime = 0;
            if (config != null && config.CD > 0)
            {
                temptime = (uint)(config.CD + 5 + TimeUtils.CurrentServerTime);
            }
            kr.param_1 = temptime;
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eGOLD_COMPETITION, m_RacingID);
        }
        isOverNow = false;
        Start();
    }

    /// <summary>
    /// Also called from refresh and OnTimeOver to rebuild the item from current data.
    /// </summary>
    void Start()
    {
        //立即完成按钮
        mOverNowBtn.SetActive(false);

        time = m_UserInstance.m_raceType2TimeDic[(uint)CompetitionType.eGOLD_COMPETITION];

        //黄金赛按次数递增
        config = DataConfigGoldRace.Singleton().GetGoldInfoWithTimes((uint)(time + 1));

        carGoldData = m_UserInstance.GetTargetCompitionList(CompetitionType.eGOLD_COMPETITION);
        if (carGoldData != null && carGoldData.Count > 0)
        {
            kr = carGoldData[0];
            m_RacingID = kr.scene_id;
            mLeftTime = kr.param_1;
            List<LevelDataInfo> LevelDataList = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eGOLD_COMPETITION, 10, false);
            if (LevelDataList != null && LevelDataList.Count > 0)
            {
                // The level is drawn again on each rebuild, so it can change between rebuilds.
                currentLevelData = LevelDataList[UnityEngine.Random.Range(0, LevelDataList.Count)];
            }
            else
            {
                // Returns early, so the button state and the finish-now label keep their previous
                // values.
                mLoseTimesLabel.text = Localization.Get("UIGlodenRace_5",true);
                return;
            }
            //VIP黄金赛次数
            uint GoldRaceTimes = DataConfigVip.Singleton().GetConfigInfo(DataUserManager.Singleton().GetUserInfo().VipLevel).GoldRace;

            GoldRaceConfigInfo goldConfig = DataConfigGoldRace.Singleton().GetGoldInfoWithTimes(kr.times);
            if (goldConfig != null)
            {
                // The bonus label shows (CountParam - 1) * 100, e.g. CountParam 2 shows 100; at 1
                // or below the label is hidden.
                if (goldConfig.CountParam > 1)
                {
                    mAddGoldFactor.text = string.Format(Localization.Get("GoldRace_UI_TIP_6",true), ((goldConfig.CountParam - 1) * 100));
                }
                else
                {
                    mAddGoldFactor.enabled = false;
                }
            }
            // Cooldown branch: state 5 and a timer with no delay and a one-second repeat. The cost
            // and button text are hidden, but the remaining-attempts label is still filled in.
            if (mLeftTime > TimeUtils.CurrentServerTime)
            {
                InvokeRepeating("RefreshGoldEnterTimer", 0F, 1F);
                CurrentButtonState = 5;
                mCDText.enabled = true;
                mButtonText.enabled = false;
                mCostValue.enabled = false;
                mCostIcon.enabled = false;
                // A paid config shows VIP limit minus times. Otherwise, while below the free
                // count, the free attempts left are shown, e.g. free count 3 and times 1 shows 2.
                // After that, the VIP attempts left are shown.
                if (GoldRaceTimes > kr.times)
                {
                    if(goldConfig != null && goldConfig.CostID != 0)
                    {
                        mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_7", true), GoldRaceTimes - kr.times);
                    }
                    else if(kr.times < DataConfigGoldRace.Singleton().GetFreeTimes())
                    {
                        mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1", true), DataConfigGoldRace.Singleton().GetFreeTimes() - kr.times);
                    }
                    else
                    {
                        mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1", true), GoldRaceTimes - kr.times);
                    }
                }
                else
                {
                    mLoseTimesLabel.text = Localization.Get("GoldRace_UI_TIP_2", true);
                }
            }
            else if (GoldRaceTimes > kr.times)
            {
                if (goldConfig != null && goldConfig.CostID != 0)
                {
                    mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_7", true), GoldRaceTimes - kr.times);
                }
                else if (kr.times < DataConfigGoldRace.Singleton().GetFreeTimes())
                {
                    mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1", true), DataConfigGoldRace.Singleton().GetFreeTimes() - kr.times);
                }
                else
                {
                    mLoseTimesLabel.text = string.Format(Localization.Get("GoldRace_UI_TIP_1", true), GoldRaceTimes - kr.times);
                }
                mCDText.enabled = false;
                // Without a config only the times are shown, and the method returns before the
                // button state and the finish-now label change.
                if (goldConfig == null)
                {
                   
                    mLoseTimesLabel.text = string.Format(Localization.Get("UIGlodenRace_6", true), kr.times);
                    return;
                }
                int costid = goldConfig.CostID;
                uint costvalue = goldConfig.CostValue;

                // Cost ID diamond gives state 2 and gold gives state 3; any other nonzero ID
                // leaves the state and fee as they were.
                if (costid != 0)
                {
                    mCostValue.enabled = true;
                    mCostIcon.enabled = true;
                    mButtonText.enabled = false;
                    mOverNowBtn.SetActive(true);
                    if (costid == (int)ItemIDReference.DIAMOND)
                    {
                        mCostIcon.spriteName = "UI_Common_Icon_Diamond";
                        mCostIcon.MakePixelPerfect();
                        mCostValue.text = costvalue.ToString();
                        CurrentButtonState = 2;
                        CurrentCostValue = costvalue;
                    }
                    else if (costid == (int)ItemIDReference.GOLD)
                    {
                        mCostIcon.spriteName = "UI_Common_Icon_Gold_1";
                        mCostIcon.MakePixelPerfect();
                        mCostValue.text = costvalue.ToString();
                        CurrentButtonState = 3;
                        CurrentCostValue = costvalue;
                    }
                }
                else
                {
                    mButtonText.enabled = true;
                    mCostValue.enabled = false;
                    mCostIcon.enabled = false;
                    mButtonText.text = Localization.Get("GoldRace_UI_TIP_3", true);
                    CurrentButtonState = 1;
                    mOverNowBtn.SetActive(true);
                }
            }
            else
            {
                mCDText.enabled = false;
                mButtonText.enabled = true;
                mButtonText.text = Localization.Get("GoldRace_UI_TIP_4", true);
                mLoseTimesLabel.enabled =true;
                mLoseTimesLabel.text = Localization.Get("GoldRace_UI_TIP_2", true);
                mCostValue.enabled = false;
                mCostIcon.enabled = false;
                CurrentButtonState = 4;
            }
        }
        else
        {
            mLoseTimesLabel.text = Localization.Get("UIGlodenRace_7", true);
        }

        //立即完成文本
        mOverNowBtnLabel.text = string.Format(Localization.Get("UIGlodenRace_8", true), (config != null ? config.FinCostValue : 0) + CurrentCostValue);
    }
    
    /// <summary>
    /// Checks run in this order: data, CheckEnter, diamond total, VIP level against the level's
    /// Unlock_Stars. Only then is the request sent.
    /// </summary>
    public void OnClickBtnOverNow()
    {
        LogManager.Log("立即完成");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame", -1f);
        if (kr == null || currentLevelData == null)
        {
            Debug.LogError("黄金赛数据错误");
            return;
        }

        if (CheckEnter() == false)
        {
            return;
        }

        //钻石不足
        if (config.FinCostValue + CurrentCostValue > DataUserManager.Singleton().GetUserInfo().DiamondCount)
        {
            // The tip's buttons go to OnUITipButtonClicked2: index 0 opens the diamond shop and
            // index 1 the online diamond race.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY", true),
            Localization.Get("SHOP_0", true),
            new string[] { Localization.Get("COMMON_BUY",true),Localization.Get("RACE_DIAMOND_ONLINE",true)},
            null, OnUITipButtonClicked2, null, true, true));

            return;
        }

        // Unlock_Stars is compared with the VIP level and is shown in the hint as the required
        // value.
        if (currentLevelData.Unlock_Stars > DataUserManager.Singleton().GetUserInfo().VipLevel)
        {
            string str = Localization.Get("UIGlodenRace_9", true);
            str = string.Format(str, currentLevelData.Unlock_Stars);

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true),
                   str,
                   new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
            return;
        }

        zenvodor.protocol.c2ss.ReqCalcResultAtOnce req = new zenvodor.protocol.c2ss.ReqCalcResultAtOnce();

        // 比赛类型，金币赛
        req.competition_type = CompetitionType.eGOLD_COMPETITION;
        // 计算类型，普通计算
        req.calc_type = CalcType.eCALC_NORMAL;
        // 计算所用的TID
        req.car_tid = UICarPort.Singleton().GetCurrentCar().m_CarConfig.TypeId;
        // 计算所用关卡
        req.scene_id = currentLevelData.ID;

        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_RESULT_AT_ONCE, req);
        // Set after sending, so that the next refresh applies the cooldown and the times update.
        isOverNow = true;
    }

    /// <summary>
    /// Same handling as the base class's diamond-shortage callback: index 0 opens the diamond shop,
    /// index 1 the online diamond race if it is open.
    /// </summary>
    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIShop";
            info.pSender = (uint)DataConfigShop.ShopIndex.DIAMONDSHOP;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
        else if (index == 1)
        {
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)CompetitionType.eONLINE_COMPETITION))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true),
                    Localization.Get("RACE_DIAMOND_PVP_CLOSE",true),
                    new string[] { Localization.Get("UITIP_SUBMIT", true) }));
                return;
            }

            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo info2 = new DataLevelSendInfo();
                info2.ID = 1001;
                info2.MainType = 13;
                info2.SubType = 0;
                info2.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info2);
            }

            ShowUIInfo rsInfo = new ShowUIInfo();
            rsInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo info = new RaceInfo();
            info.competitionType = CompetitionType.eONLINE_COMPETITION;
            info.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            rsInfo.pSender = info;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, rsInfo);
        }
    }

    /// <summary>
    /// Runs on the server's enter-scene reply and always returns null.
    /// </summary>
    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // On relogin with no last scene, or when the cached scene is the main UI, it only
            // re-enables the start button.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            { //主界面
                startButton.SetEnable(true);
                return null;
            }
        }

        zenvodor.protocol.ss2c.EnterScene info = arg as zenvodor.protocol.ss2c.EnterScene;

        // Only replies for the gold instance rule go on.
        if (info.instance_create_rules.sub_rule_type != InstanceRuleType.IRT_GOLD)
        {
            return null;
        }
        CarGirlDataManager.Singleton().CutDownGirlUseCount();
        if (currentLevelData.MainType == CompetitionType.eGOLD_COMPETITION)
        {
            DataLevelSendInfo LevelInfo = GetLevelSendInfo();
            if(LevelInfo == null)
            {
                return null;
            }
            
            GoldRaceConfigInfo config = DataConfigGoldRace.Singleton().GetGoldInfoWithTimes(this.kr.times);

            for (int i = 0; i < LevelInfo.mMainCharacterInfo.Count; i++)
            {
                // Factor is CountParam times the activity factor while the double-award activity
                // is open, e.g. 2 × 2 = 4; a missing config counts as 1.
                LevelInfo.mMainCharacterInfo[i].GoldRaceFactor = (config != null ? config.CountParam : 1) * (DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_TEN_ONE_COPPER_INSTANCE_DOUBLE_AWARD) ? DataConfigGame.GoldActivityFactor : 1);
            }
            // Sets the cooldown end as in refresh, but it stores 0 only when the config is
            // missing.
            kr.param_1 = (uint)(config == null ? 0 : config.CD + 5 + TimeUtils.CurrentServerTime);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, LevelInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
        }

        // Times are updated only when m_UserInstance exists.
        if (m_UserInstance == null)
        {
            LogManager.LogError("关卡数据为空");
            return null;
        }
        m_UserInstance.UpdateCompitionTimes(CompetitionType.eGOLD_COMPETITION, m_RacingID);

        LogManager.Log(string.Empty);
        return null;
    }

    /// <summary>
    /// Each tick shows the time left, or calls OnTimeOver once the end is reached.
    /// </summary>
    void RefreshGoldEnterTimer()
    {
        if (mLeftTime <= TimeUtils.CurrentServerTime)
        {
            OnTimeOver();
            return;
        }
        mCDText.text = string.Format(Localization.Get("GoldRace_UI_TIP_5",true), ConvertTimeToString(mLeftTime - TimeUtils.CurrentServerTime));
    }

    /// <summary>
    /// Clearing the stored end before Start makes Start take a non-cooldown branch instead of
    /// restarting the timer.
    /// </summary>
    protected void OnTimeOver()
    {
        kr.param_1 = 0;
        CancelInvoke("RefreshGoldEnterTimer");
        Start();
    }

    /// <summary>
    /// Shows the first gold race info in the tips UI, and does nothing when there is none.
    /// </summary>
    public void OnClickIntro()
    {
        List<RaceDataInfo> raceGroup = DataConfigRace.Singleton().GetAllRaceInfo(MainType.Gold);
        if (raceGroup == null || raceGroup.Count <= 0)
        { return; }
        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIShowRaceTips";
        uiInfo.pSender = raceGroup[0];
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
    }
}

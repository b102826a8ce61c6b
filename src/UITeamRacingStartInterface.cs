/*
 * Drives the team-race start screen: it finds the selected competition entry and level, shows the
 * entry fee, the reward and its claim flag, lists up to five fleet ranks, and displays the current
 * car and lets the player switch it. ShowUI picks the entry whose id matches levelIndex and sets
 * kr, m_RacingID and currentLevelData. InitControl and InitEnterFee read those values, and
 * OnHandleUpdateInstance repeats the same lookup and both methods when a finished team-competition
 * update arrives. Pressing start runs a chain of checks before ReqTransferScene and then disables
 * the start button. Handlers are registered in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UITeamRacingStartInterface : UIRaceStartBase
{
    public UILabel m_RaceNameLabel;
    public UILabel m_RaceLabel;
    public UILabel m_CurrentScoreLabel;
    public UILabel m_RewardPerDayTime;
    public UILabel m_FleetSkillHint;
    public GameObject m_CoinSprite;
    public GameObject m_DiamondSprite;
    public UILabel m_CostLabel;
    public GameObject m_IntroLabel;

    public UILabel targetLbael;
    public UILabel tipLabel;
    public GameObject rewardButton_1;
    public UITexture rewardTexture_1;
    public UILabel introLabel_1;
    public GameObject flagObj_1;

    public UILabel m_ButtonLabel;
    public GameObject rewardButton_2;
    public UITexture rewardTexture_2;
    public UILabel introLabel_2;
    public GameObject flagObj_2;

    //Car Info Widget
    public UIProgressBar m_AccelerationBar;
    public UILabel m_AccelerationLabel;
    public UIProgressBar m_SpeedBar;
    public UILabel m_SpeedLabel;
    public UIProgressBar m_No2Bar;
    public UILabel m_No2Label;
    public UIProgressBar m_HpBar;
    public UILabel m_HpLabel;
    public UIProgressBar m_MaxSpeedBar;
    public UILabel m_MaxSpeedLabel;

    public GameObject m_CarPanel;
    // 赛车摄像机
    public GameObject m_CarCamera;
    public TweenPosition_Extern m_TweenPos;
    public GameObject m_NextButton;
    public GameObject m_PreButton;
    public GameObject m_ModifyButton;


    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public Object m_RangingItemPrefab;

    public UIButton startButton;

    /// <summary>
    /// Copy of the matched entry's param_1, set in ShowUI and OnHandleUpdateInstance.
    /// </summary>
    private uint times;
    /// <summary>
    /// Filled on first use from FleetMyData.Instance() in InitControl; its lv selects the reward
    /// config.
    /// </summary>
    private FleetMyData teamData;
    private List<RankItemInfo> fleetRank;
    /// <summary>
    /// Team-competition entries, fetched again on each ShowUI and each finished update, then
    /// searched for the entry whose id equals levelIndex.
    /// </summary>
    private List<ClientCompetitionEle> TeamData;

    /// <summary>
    /// Currency id of the entry fee, written by InitEnterFee and read by IsEnoughMoney; when
    /// InitEnterFee skips the fee block it keeps its previous value, and 0 lets IsEnoughMoney pass.
    /// </summary>
    private uint m_CurrentCostType;
    /// <summary>
    /// Fee computed in InitEnterFee as CostValue[0] × CostValue[1]^(times − 1).
    /// </summary>
    private uint m_CurrentLevelEntryfee;

    /// <summary>
    /// Car shown in the panel; it stays null until ShowUI or OnHandleInitLevelFinish reads it from
    /// m_CarPort.
    /// </summary>
    private UICarPortCar m_CurrentCar;

    private TeamRaceRewardConfigInfo rewardConfig;

    /// <summary>
    /// Every listener and button registered here has a matching removal in OnDisable; a
    /// registration added here without its removal there stays attached after the screen is
    /// disabled.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        InitButtonMessage(transform);

        RegistFunctionWithButtonID(ButtonID.UIOwnerRacingPreparation.StartButton, StartGameButtonOnClick);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);

        RegistListen(GameEvent.EventFleet.EVENT_FLEET_POINT_LIST_UPDATE, OnHandleCarTeamRankList);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, this.OnHandleInitLevelFinish);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistFunctionWithButtonID(ButtonID.UIOwnerRacingPreparation.StartButton, StartGameButtonOnClick);

        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);


        UnRegistListen(GameEvent.EventFleet.EVENT_FLEET_POINT_LIST_UPDATE, OnHandleCarTeamRankList);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, this.OnHandleInitLevelFinish);
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// InitControl runs before InitEnterFee, and both read state that ShowUI sets; InitEnterFee
    /// also wires the car switch buttons, so those buttons respond only after it has run.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        InitControl();

        // 初始化入场次数
        InitEnterFee();

        showGuide();
    }

    void Update()
    {
    }

    private void InitEnterFee()
    {
        // Fee settings come from the instance reward table, keyed by the team-race type and the
        // entry's id; with no entry selected levelConfig stays null and the fee widgets are hidden
        // below.
        InstanceRewardConfigInfo levelConfig = kr != null ? DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType((int)InstanceRewardType.CarteamRace, 0, kr.id) : null;

        // The play count for this level counts only within the current fleet period; outside it
        // the value is 0.
        uint branchTimes = FleetDataManager.Instance.isSamePeriod ? FleetMyData.Instance().GetMyMemberData.branch_integer[levelIndex] : 0;


        // A nonzero count switches the button to the localized enter-again text; a count of 0 does
        // not reset the label.
        if (branchTimes > 0)
        {
            m_ButtonLabel.text = Localization.Get("ENTER_GAME_AGAIN",true);
        }
        // levelConfig is looked up through kr.id only when kr is set.
        if (levelConfig != null && kr != null)
        {
            // A times value of 0 means no fee: the cost widgets are hidden and IsEnoughMoney lets
            // the player through.
            if (kr.times != 0)
            {
                m_IntroLabel.SetActive(true);
                m_CostLabel.gameObject.SetActive(true);
                m_CurrentCostType = levelConfig.CostID;
                // The fee grows geometrically with times: for CostValue {10, 2} and times 3, the
                // result is 10 × 2^(3−1) = 40. The uint cast truncates the float result.
                m_CurrentLevelEntryfee = (uint)((float)levelConfig.CostValue[0] * Mathf.Pow((float)levelConfig.CostValue[1], (float)(kr.times - 1)));
                m_CostLabel.text = m_CurrentLevelEntryfee.ToString();

                if (m_CurrentCostType == (uint)PublicStruct.EnumCurrencyTypeID.DIAMOND)
                {
                    m_DiamondSprite.SetActive(true);
                    m_CoinSprite.SetActive(false);
                }
                else if (m_CurrentCostType == (uint)PublicStruct.EnumCurrencyTypeID.COIN)
                {
                    m_DiamondSprite.SetActive(false);
                    m_CoinSprite.SetActive(true);
                }
                else
                {
                    // A cost type other than diamond or coin hides all cost widgets, although the
                    // fee value has already been computed.
                    m_DiamondSprite.SetActive(false);
                    m_CoinSprite.SetActive(false);
                    m_IntroLabel.SetActive(false);
                    m_CostLabel.gameObject.SetActive(false);
                }
                LogManager.Log("m_CurrentLevelEntryfee:" + m_CurrentLevelEntryfee + " Times:" + kr.times);
            }
            else
            {
                m_DiamondSprite.SetActive(false);
                m_CoinSprite.SetActive(false);
                m_IntroLabel.SetActive(false);
                m_CostLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            m_DiamondSprite.SetActive(false);
            m_CoinSprite.SetActive(false);
            m_IntroLabel.SetActive(false);
            m_CostLabel.gameObject.SetActive(false);
        }

        // Both buttons share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(m_NextButton).onClick = OnClickSwitchCarButton;
        UIEventListener.Get(m_PreButton).onClick = OnClickSwitchCarButton;
    }

    void OnClickSwitchCarButton(GameObject arg)
    {
        // The buttons are matched by name, so they need distinct names. After the move, SwitchCar
        // stores the car that m_CarPort now reports as current.
        if (arg.name == m_NextButton.name)
        {
            m_CarPort.SetMoveRight();
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
        else if (arg.name == m_PreButton.name)
        {
            m_CarPort.SetMoveLeft();
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }

        // Rebuilds the model and stat bars for the newly current car.
        m_CurrentCar = m_CarPort.GetCurrentCar();
        InitCarMesh();
        InitCarAttribute(m_CurrentCar.m_CarParmmeter);
    }

    /// <summary>
    /// Only a finished team-competition update refreshes the screen. The entry is then found by
    /// matching id, as in ShowUI.
    /// </summary>
    object OnHandleUpdateInstance(object pSender)
    {
        // pSender is cast directly, so the event payload must be a RepGlobalInstanceList.
        RepGlobalInstanceList repList = (RepGlobalInstanceList)pSender;
        if(repList.competition_type == CompetitionType.eCARTEAM_COMPETITION && repList.is_finish == 1)
        {
            LogManager.Log("更新车队赛数据！");
            TeamData = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eCARTEAM_COMPETITION, 0);
            if (TeamData.Count != 0)
            {
                for (int i = 0; i < TeamData.Count; i++)
                {
                    if ((long)TeamData[i].id == levelIndex)
                    {
                        kr = TeamData[i];
                        break;
                    }
                }
                if (kr != null)
                {
                    times = kr.param_1;
                }
            }

            m_RacingID = kr.scene_id;
            
            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);

            InitControl();
            InitEnterFee();
        }
        return null;
    }

    object OnHandleCarTeamRankList(object pSender)
    {
        fleetRank = FleetDataManager.Instance.GetFleetRankList();

        // A new LevelRankInfo is built on each update; a null rank list leaves it empty, and the
        // grid is cleared.
        ks = new LevelRankInfo();
        for (int i = 0; fleetRank != null && i < fleetRank.Count;i++ )
        {
            ks.m_RankDataList.Add(fleetRank[i]);
        }
        ShowRankItem(ks.m_RankDataList);
        return null;
    }

    object OnHandleCarTeamFriendRankInfo(object pSender)
    {

        return null;
    }


    void RefreshRewardTime()
    {
    }

    /// <summary>
    /// Returns early while no level data has been found, leaving the labels as they were.
    /// </summary>
    void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
            return;
        }

        tipLabel.text = Localization.Get("RACE_CAR_TEAM_TIPS2", true);

        targetLbael.text = Localization.Get("RACE_CAR_TEAM_TIPS1", true);

        m_FleetSkillHint.text = string.Empty;
        RaceDataInfo race = DataConfigRace.Singleton().GetTargetRace((uint)CompetitionType.eCARTEAM_COMPETITION, MainType.None);

        if (teamData == null)
        {
            teamData = FleetMyData.Instance();   
        }

        m_RaceNameLabel.text = DataConfigScene.Singleton().GetTargetSceneName(currentLevelData.MapPrefab);
        m_RaceLabel.text = race.Name;

        // The reward config is chosen by fleet level, level index and competition type.
        rewardConfig = DataConfigTeamRace.Singleton().getRewardConfigInfo(teamData.lv, (uint)levelIndex, (uint)CompetitionType.eCARTEAM_COMPETITION);
        // A zero first entry in CarTeamReward hides the first reward button; otherwise its label
        // and icon come from the config's first reward.
        if (DataConfigGame.CarTeamReward[0] == 0)
        {
            rewardButton_1.SetActive(false);
        }
        else
        {
            // Values over 100000 are divided by 10000 and rounded to two places, so 123456 shows
            // as 12.35.
            if (rewardConfig.m_rewardList[0].value > 100000)
            {
                introLabel_1.text = "本场奖金" + System.Math.Round(rewardConfig.m_rewardList[0].value / 10000.0f, 2);
            }
            else
            {
                introLabel_1.text = "本场奖金" + rewardConfig.m_rewardList[0].value;
            }

            ItemConfigInfo itemConfigInfo = DataConfigItem.Singleton().getItemConfigInfo(DataConfigGame.CarTeamReward[0]);
            if (itemConfigInfo != null)
            {
                Texture texture = itemConfigInfo.mainTexture;
                rewardTexture_1.mainTexture = texture;
                rewardTexture_1.MakePixelPerfect();
                // The click handler is attached only when the item config is found.
                UIEventListener.Get(rewardButton_1).onClick = ShowRewardItemInfo;
            }
        }

        // The entry's id selects one bit of carTeamRewardFlag: id 3 gives mask 8, and flagObj_1 is
        // shown when that bit is set.
        int wait_flag_widx1 = 1 << (int)kr.id;
        int had_flag = (int)m_UserInfo.carTeamRewardFlag;
        if ((wait_flag_widx1 & had_flag) == 0)//奖励为获取
        {
            flagObj_1.SetActive(false);
        }
        else
        {
            flagObj_1.SetActive(true);
        }


        UIEventListener.Get(m_ModifyButton).onClick = OnClickShowModify;
    }

    void ShowRewardItemInfo(GameObject arg)
    {
        // The pressed button picks the index into CarTeamReward: button 1 uses 0, button 2 uses
        // the level's ExRW_ID, and any other button uses the level's first Reward_Intro.
        uint id = 0;
        if (arg.name == rewardButton_1.name)
        {
            id = 0;
        }
        else if (arg.name == rewardButton_2.name)
        {
            id = currentLevelData.ExRW_ID;
        }
        else
        {
            id = currentLevelData.Reward_Intro[0];
        }
        ItemConfigInfo itemConfigInfo = DataConfigItem.Singleton().getItemConfigInfo(DataConfigGame.CarTeamReward[id]);
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIItemInfoBox";
        showInfo.pSender = itemConfigInfo;
        // The item box is opened by its UI name, with the item config as payload.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    void ShowRankItem(List<RankItemInfo> ranks)
    {
        // DestroyImmediate removes the old rows at once, so the grid holds only the new rows when
        // it repositions.
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
        }
        // At most five rows are built, and null entries get no row; the index passed to
        // CreateNewItem is still the list position, so a skipped slot leaves a gap in the
        // numbering.
        for (int i = 0; i < 5 && i < ranks.Count; i++)
        {
            if (ranks[i] == null)
                continue;
            GameObject obj = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid.transform, Vector3.zero, Vector3.zero);
            obj.GetComponent<UIPlayerInfo>().ShowRankInfo(ranks[i], currentLevelData);
        }
        // Repositioning runs 0.1 s later through Invoke, which finds DelayToReposition by its name
        // string, so renaming that method stops the reposition.
        Invoke("DelayToReposition", 0.1f);
    }

    void DelayToReposition()
    {
        uiGrid.Reposition();
    }

    /// <summary>
    /// The car view is refreshed before the null check, so a call without a level index still shows
    /// the car; with an index, the matching entry, scene id and level data are resolved for
    /// InitControl and InitEnterFee.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // 初始化摄像机
        OtherTool.SetLayer(m_CarCamera, LayerMask.NameToLayer("Car"));

        if (m_CarPort != null)
        {
            m_CurrentCar = m_CarPort.GetCurrentCar();
        }
        if (m_CurrentCar != null)
        {
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }
        if (pSender == null)
        {
            return;
        }

        // pSender must be a boxed int level index.
        levelIndex = (int)pSender;
        TeamData = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eCARTEAM_COMPETITION, 0);
        if (TeamData.Count != 0)
        {
            for (int i = 0; i < TeamData.Count; i++)
            {
                if ((long)TeamData[i].id == levelIndex)
                {
                    kr = TeamData[i];
                    break;
                }
            }
            if (kr != null)
            {
                times = kr.param_1;
                m_RacingID = kr.scene_id;
            }

            // Level data is looked up only for a non-empty list; with an empty list
            // currentLevelData keeps its old value.
            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        }
        // With one car or none, both switch buttons are hidden.
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 1)
        {
            m_PreButton.SetActive(false);
            m_NextButton.SetActive(false);
        }
        LogManager.Log("当前关卡ID：" + m_RacingID);
    }

    /// <summary>
    /// Hides this screen by its UI name.
    /// </summary>
    void OnClickReturn()
    {
        LogManager.Log("返回");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UITeamRacingStartInterface");
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: missing level data, CanGoPlayGame
    /// returning false, stamina below 1 (which leads to GoToBuyPhysical), or not enough currency.
    /// </summary>
    object StartGameButtonOnClick(object arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame", -1f);
        if (currentLevelData == null)
        {
            return null;
        }

        if (!FleetDataManager.Instance.CanGoPlayGame(true, null))
        {
            return null;
        }
        if (userManager.GetUserInfo().PhysicalCount < 1.0f)
        {
            GoToBuyPhysical(0, null);
            return null;
        }

        if (!IsEnoughMoney())
        {
            return null;
        }

        // The girl list in use is stored in girls just before the scene request.
        girls = CarGirlDataManager.Singleton().GetUseGirlList();

        ReqTransferScene();
        // The button is disabled after the request so it cannot be pressed again;
        // OnHandleRepEnterSceneBase re-enables it only on the relogin path.
        startButton.SetEnable(false);

        return null;
    }

    /// <summary>
    /// originalParameter is the same object as m_CarParmmeter, so every change value is 0;
    /// bSimulate is also false, so no delta suffix is ever appended.
    /// </summary>
    void InitCarAttribute(GameCarParameter m_CarParmmeter)
    {
        if (m_CarParmmeter == null)
        {
            return;
        }

        bool bSimulate = false;
        GameCarParameter originalParameter = m_CarParmmeter;
        float changeValue1 = (float)decimal.Round((decimal)(m_CarParmmeter.GetTimeWithSpeed(100.0f) - originalParameter.GetTimeWithSpeed(100.0f)), 2);
        // Each bar is the stat divided by its limit, so a car at its limit fills the bar (1.0).
        // Each label wraps its value in a color tag; acceleration shows the time to speed 100 to
        // two decimals, and the other stats are truncated to int.
        m_AccelerationBar.value = originalParameter.GetUIAcceleration() / originalParameter.GetLimitAcceleration();
        m_AccelerationLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80.0f / 255.0f, 216.0f / 255.0f, 248.0f / 255.0f, 1.0f)) + (float)decimal.Round((decimal)m_CarParmmeter.GetTimeWithSpeed(100.0f), 2) + OtherTool.ConvertColorToNGUIColor(Color.yellow) + (bSimulate && changeValue1 != 0 ? " -" + changeValue1 : string.Empty);

        float changeValue2 = (float)decimal.Round((decimal)(originalParameter.GetMaxSpeed() - m_CarParmmeter.GetMaxSpeed()), 2);
        m_SpeedBar.value = originalParameter.GetMaxSpeed() / originalParameter.GetLimitSpeed();
        m_SpeedLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80.0f / 255.0f, 216.0f / 255.0f, 248.0f / 255.0f, 1.0f)) + (int)m_CarParmmeter.GetMaxSpeed() + OtherTool.ConvertColorToNGUIColor(Color.yellow) + (bSimulate && changeValue2 != 0 ? " +" + changeValue2 : string.Empty);

        float changeValue3 = (float)decimal.Round((decimal)(originalParameter.GetNo2SpeedUp(0) - m_CarParmmeter.GetNo2SpeedUp(0)), 2);
        m_No2Bar.value = originalParameter.GetNo2SpeedUp(0) / originalParameter.GetLimitN2OAcceleration();
        m_No2Label.text = OtherTool.ConvertColorToNGUIColor(new Color(80.0f / 255.0f, 216.0f / 255.0f, 248.0f / 255.0f, 1.0f)) + (int)m_CarParmmeter.GetNo2SpeedUp(0) + OtherTool.ConvertColorToNGUIColor(Color.yellow) + (bSimulate && changeValue3 != 0 ? " +" + changeValue3 : string.Empty);

        float changeValue4 = (float)decimal.Round((decimal)(originalParameter.GetMaxHP() - m_CarParmmeter.GetMaxHP()), 2);
        m_HpBar.value = originalParameter.GetMaxHP() / originalParameter.GetLimitHP();
        m_HpLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80.0f / 255.0f, 216.0f / 255.0f, 248.0f / 255.0f, 1.0f)) + (int)m_CarParmmeter.GetMaxHP() + OtherTool.ConvertColorToNGUIColor(Color.yellow) + (bSimulate && changeValue4 != 0 ? " +" + changeValue4 : string.Empty);

        float changeValue5 = (float)decimal.Round((decimal)(originalParameter.GetNo2MaxSpeed(1) - m_CarParmmeter.GetNo2MaxSpeed(1)), 2);
        m_MaxSpeedBar.value = originalParameter.GetNo2MaxSpeed(1) / originalParameter.GetLimitN2OMaxSpeedUp();
        m_MaxSpeedLabel.text = OtherTool.ConvertColorToNGUIColor(new Color(80.0f / 255.0f, 216.0f / 255.0f, 248.0f / 255.0f, 1.0f)) + (int)m_CarParmmeter.GetNo2MaxSpeed(1) + OtherTool.ConvertColorToNGUIColor(Color.yellow) + (bSimulate && changeValue5 != 0 ? " +" + changeValue5 : string.Empty);
    }

    void InitCarMesh()
    {
        // Destroy is deferred to the end of the frame, so the old and new models sit under the
        // panel together for that frame.
        if (m_CarPanel.transform.childCount != 0)
        {
            for (int i = m_CarPanel.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(m_CarPanel.transform.GetChild(i).gameObject);
            }

        }

        // The car config's first high-detail prefab key selects the model.
        string modelKey = m_CurrentCar.m_CarConfig.PrefabHigh[0];

        GameObject myCar = (GameObject)Instantiate(ResourcesManager.Singleton().LoadGameCarObj(modelKey, true));
        myCar.transform.parent = m_CarPanel.transform;
        myCar.transform.localPosition = Vector3.zero;
        myCar.transform.localEulerAngles = Vector3.zero;
        myCar.transform.localScale = Vector3.one;

        OtherTool.SetLayer(myCar, m_CarPanel.layer);

        // Effects are set up from the car type and its parameter data.
        myCar.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_CurrentCar.m_CarConfig.TypeId, m_CurrentCar.m_CarParmmeter.m_Data, false);

        // The tween is reset before it plays, so each new car replays the position tween from its
        // start.
        m_TweenPos.ResetToBeginning();
        m_TweenPos.PlayForward();
    }

    object OnHandleInitLevelFinish(object pSender)
    {

        // The car view is built only if none was set yet, so a car already shown by ShowUI is not
        // rebuilt.
        if (m_CurrentCar == null)
        {
            m_CurrentCar = m_CarPort.GetCurrentCar();
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }

        return null;
    }

    /// <summary>
    /// Tip callback: only button index 0 starts the same transfer as the start button.
    /// </summary>
    void PayForGame(int index, object vobj)
    {
        if (index == 0)
        {
            ReqTransferScene();
            startButton.SetEnable(false);
        }
    }

    bool IsEnoughMoney()
    {
        if (kr.times == 0)
        {
            return true;
        }
        LogManager.Log("Times:"+kr.times + " Cost:" + m_CurrentLevelEntryfee);
        // A cost type of 0 passes without a balance check; otherwise the balance must be at least
        // the fee. On a shortfall, a diamond fee shows the no-diamond tip and any other type shows
        // the no-gold tip, each with GoToShop and the currency id.
        if (m_CurrentCostType == 0 || (m_CurrentCostType == (uint)PublicStruct.EnumCurrencyTypeID.DIAMOND && userManager.GetUserInfo().DiamondCount >= m_CurrentLevelEntryfee) || (m_CurrentCostType == (uint)PublicStruct.EnumCurrencyTypeID.COIN && userManager.GetUserInfo().CoinCount >= m_CurrentLevelEntryfee))
        {
            return true;
        }
        else if (m_CurrentCostType == (uint)PublicStruct.EnumCurrencyTypeID.DIAMOND)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("RACE_NODIAMOND", true),
            new string[] { Localization.Get("UITIP_SUBMIT", true)},
            null, new UITipShowInfo.TipButtonClickCallBack(GoToShop), (int)PublicStruct.EnumCurrencyTypeID.DIAMOND, 
            true, true));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            Localization.Get("RACE_NOGOLD", true),
            new string[] { Localization.Get("UITIP_SUBMIT", true) },
            null, new UITipShowInfo.TipButtonClickCallBack(GoToShop),
            (int)PublicStruct.EnumCurrencyTypeID.COIN, true, true));
        }
        return false;
    }

    /// <summary>
    /// Index 0 requests a stamina purchase; StartGameButtonOnClick calls this with 0 directly.
    /// </summary>
    void GoToBuyPhysical(int index, object vObj)
    {
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        base.OnHandleRepEnterSceneBase(arg);

        // On a relogin whose last scene is 0, or whose last cached scene is the main UI scene, the
        // start button is re-enabled and the play count is left unchanged.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if ((NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId))
            {
                startButton.SetEnable(true);
                return null;
            }
        }

        // The count is updated only when this period's play count for the level is positive and
        // both the user instance and the entry are set.
        uint branchTimes = FleetDataManager.Instance.isSamePeriod ? FleetMyData.Instance().GetMyMemberData.branch_integer[levelIndex] : 0;

        if (m_UserInstance != null && kr != null && branchTimes > 0)
        {
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eCARTEAM_COMPETITION, m_RacingID);
        }
        return null;
    }

    void SwitchToMainInterface(int index, object obj)
    {
        // Only button index 0 returns to the main interface.
        if (index == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        }
    }

    void OnClickShowModify(GameObject arg)
    {

        // The modify screen stays locked when Update[0] is nonzero and HadPlayedEle is false for
        // Update[0] and Update[1]; the tip fills {0} with Update[1] and {1} with that level's
        // ExType.
        if (DataConfigGame.Update[0] != 0 && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], DataConfigGame.Update[1]))
        {
            LogManager.Log("生涯赛第" + DataConfigGame.Update[0] + "关没有" + DataConfigGame.Update[1] + "星通关！");
            string tip = Localization.Get("UITIP_SYSTEMLOCK_CONDITION", true);
            tip = tip.Replace("{0}", DataConfigGame.Update[1].ToString());
            tip = tip.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
            Localization.Get("UITIP_HINT", true),
            tip,
            new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
        }
        else
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIUpdateCarInterface";
            // The update screen receives the current car's parameters.
            showInfo.pSender = m_CurrentCar.m_CarParmmeter;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }

    /// <summary>
    /// Each call shows only the first guide whose flag bit is clear, and that flag is set before
    /// showing, so each later Start moves on to the next guide.
    /// </summary>
    private void showGuide()
    {
        //新手引导
        if ((UIGuideManager.GUIDE_Team_1 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Team_1);
            UIGuideManager.Singleton().setCurGuideId(711);
            UIGuideManager.Singleton().showGuide();
        }
        else if ((UIGuideManager.GUIDE_Team_2 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Team_2);
            UIGuideManager.Singleton().setCurGuideId(721);
            UIGuideManager.Singleton().showGuide();
        }
        else if ((UIGuideManager.GUIDE_Team_3 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Team_3);
            UIGuideManager.Singleton().setCurGuideId(731);
            UIGuideManager.Singleton().showGuide();
        }

    }
}

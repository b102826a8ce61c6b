/*
 * Runs the start screen for one car's owner race. ShowUI receives a car ID and takes the first
 * competition entry for it. Start fills the name, reward, cost and rank panels. The start button
 * checks level data, stamina, whether the activity is open and whether the entry is valid, then
 * requests a scene transfer. When the server confirms scene entry, the override asks for AI cars,
 * and their reply becomes a DataLevelSendInfo that launches the race and swaps this screen for
 * UIMainGame. carIDs[0], clientData and currentLevelData are shared state that most methods read.
 */
using System;
using System.Collections.Generic;
using static GameEvent;
using UnityEngine;
using zenvodor.app.scene;
using zenvodor.app.team;
using zenvodor.app.activity;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;



/// <summary>
/// 车主赛开始界面。
/// </summary>
public class UIOwnersRacingStartInterface : UIRaceStartBase
{
    public GameObject m_RewardButton;
    public UIButton m_StartButton;
    public UILabel m_NameLabel;
    public UILabel m_RewardLabel;
    public UILabel m_MyRankLabel;
    public UILabel m_MyBestScoreLabel;
    public UILabel m_ButtonLabel;//参赛标签
    public UILabel m_CostLabel;
    /// <summary>
    /// Hidden, together with both currency icons and the cost label, when the entry fee type is
    /// neither 3 nor 4.
    /// </summary>
    public GameObject m_IntroLabel;
    public GameObject coinSprite;//金币
    public GameObject diamondSprite;//钻石

    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public LoopUIScrollView loopScrollView;
    public UnityEngine.Object m_RangingItemPrefab;//排名item预制体

    /// <summary>
    /// Copied from clientData.times whenever an entry is loaded; InitCostPanel reads
    /// clientData.times directly rather than this field.
    /// </summary>
    private uint times;//进入次数
    /// <summary>
    /// Set by InitCostPanel from the level's fee table at the index chosen by the play count, along
    /// with the fee type below.
    /// </summary>
    private uint currentLevelEntryfee;//单次参赛费用
    private uint currentLevelEntryType;//参赛费用类型
    /// <summary>
    /// Holds the entries for carIDs[0] after ShowUI or an instance update, but CanEntryGame
    /// replaces it with the unfiltered owner-race list.
    /// </summary>
    private List<ClientCompetitionEle> carMasterData;//车主赛数据

    protected override void Awake()
    {
        // The row pool is built before the loop view gets its delegates; both the change and
        // update delegates redraw a row through ShowRankInfo.
        base.Awake();
        InitButtonMessage(transform);
        CreateList();
        loopScrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
    }

    List<RankDataInfo> rankConfigData;//排名配置

    /// <summary>
    /// Number of row objects CreateList instantiates; ShowRankInfo hides any row whose index is
    /// past the end of the rank list.
    /// </summary>
    uint MAX_LIST_COUNT = 20;
    // Use this for initialization
    protected override void Start()
    {
        // Start reads carIDs[0] and currentLevelData, so ShowUI must already have supplied a car
        // ID with a matching entry.
        base.Start();
       
        InitControl();

        levelRankInfo = m_UserInstance.GetRankInfo(carIDs[0], CompetitionType.eCAR_MASTER_COMPETITION, true);//跑模板数据
        // The label reads as a repeat entry only when cached rank info exists and gives the
        // current user a rank above 0; otherwise it reads as a first entry.
        m_ButtonLabel.text = levelRankInfo != null && levelRankInfo.GetRankWithID(DataUserManager.Singleton().GetUserInfo().ID) > 0 ?
            Localization.Get("ENTER_GAME_AGAIN") : Localization.Get("ENTER_GAME_FIRST");

        InitList();
        InitMyselfScoreInfo();

        // Assigning onClick replaces any handler already set on these objects rather than adding
        // another.
        UIEventListener.Get(m_StartButton.gameObject).onClick = StartGameButtonOnClick;
        UIEventListener.Get(m_RewardButton).onClick = RaceRewardButtonOnClick;
    }

    /// <summary>
    /// Starts at most one owner-race guide per call: the first guide whose bit is still clear in
    /// GuideFlag has its flag set and its guide ID started, then the method returns. When both bits
    /// are set, nothing happens.
    /// </summary>
    void showGuide()
    {

        if ((UIGuideManager.GUIDE_Owner_1 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Owner_1);
            UIGuideManager.Singleton().setCurGuideId(811);
            UIGuideManager.Singleton().showGuide();

            return;
        }

        if ((UIGuideManager.GUIDE_Owner_2 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Owner_2);
            UIGuideManager.Singleton().setCurGuideId(821);
            UIGuideManager.Singleton().showGuide();

            return;
        }
    }


    void Update()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The three handlers registered here are removed in OnDisable: an instance update reloads
        // the entry data, a rank reply redraws the list, and the AI car list starts the race.
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_MASTER_RANK, OnHandleRepRankList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_AI_CAR_LIST, OnHandleRepAICarInfo);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_MASTER_RANK, OnHandleRepRankList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_AI_CAR_LIST, OnHandleRepAICarInfo);
    }

    object OnHandleUpdateInstance(object pSender)
    {
        RepGlobalInstanceList msg = (RepGlobalInstanceList)pSender;
        // Replies for other competition types, and batches whose is_finish is not 1, are ignored.
        if (msg.competition_type != CompetitionType.eCAR_MASTER_COMPETITION || msg.is_finish != 1)
        {
            return null;
        }
        LogManager.Log("更新车主赛数据！");
        carMasterData = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eCAR_MASTER_COMPETITION, carIDs[0]);
        // When the reloaded list is empty, clientData, times, m_RacingID and currentLevelData keep
        // the values ShowUI set.
        if (carMasterData.Count != 0)//没数据车主赛默认可打第一关
        {
            clientData = this.carMasterData[0];
            times = clientData.times;
            m_RacingID = clientData.scene_id;//这里默认只反数组的第一个数值
            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        }

        InitControl();

        // Rank info is reloaded here, but the list and the personal panel are not redrawn until a
        // rank reply arrives.
        levelRankInfo = m_UserInstance.GetRankInfo(carIDs[0], CompetitionType.eCAR_MASTER_COMPETITION, true);//跑模板数据

        return null;
    }

    object OnHandleRepAICarInfo(object pSender)
    {
        NotifyAICarInfoList aicarInfos = pSender as NotifyAICarInfoList;

        // A null or empty AI list stops race setup, so the screen stays open.
        if (aicarInfos == null || aicarInfos.elems.Length == 0)
        {
            LogManager.Log("服务端返回的AI数据为空！");
            return null;
        }
        // A mismatched competition type is only logged; setup continues with the received cars.
        if (aicarInfos.competition_type != CompetitionType.eCAR_MASTER_COMPETITION)
        {
            LogManager.Log("赛事类型错误！");
        }
        DataLevelSendInfo currentRaceLevel = new DataLevelSendInfo();
        currentRaceLevel.ID = currentLevelData.ID;
        currentRaceLevel.MainType = (uint)currentLevelData.MainType;
        currentRaceLevel.SubType = currentLevelData.SubType;
        currentRaceLevel.MapPrefab = currentLevelData.MapPrefab.ToString();
        // MatchParam_Value[0] is read as the time limit and [1] as the lap count. A missing value
        // falls back to 600 or 2, so a table of [300] gives 300 and 2 laps.
        currentRaceLevel.LimitLap = (currentLevelData.MatchParam_Value.Length >= 2) ? currentLevelData.MatchParam_Value[1] : 2;
        currentRaceLevel.LimitTime = (currentLevelData.MatchParam_Value.Length >= 1) ? currentLevelData.MatchParam_Value[0] : 600; //10分钟
        currentRaceLevel.IsCouldOverTake = false;
        currentRaceLevel.IsSupple = currentLevelData.PathDirector;//AI辅助行驶
        currentRaceLevel.FixRotateCarFactor = currentLevelData.PathDirectorFix;//AI辅助行驶校正系数
        currentRaceLevel.mMainCharacterInfo.Add(new DataLevelCarSendInfo());
        currentRaceLevel.mMainCharacterInfo[0].CarID = carIDs[0];
        // girls is filled by StartGameButtonOnClick before the transfer request, which happens
        // before this reply can arrive.
        currentRaceLevel.mMainCharacterInfo[0].ModelID = girls.ToArray();

        currentRaceLevel.mMainCharacterInfo[0].UnitInfo = this.m_CarPort.GetPortWithCarID(carIDs[0]).m_CarParmmeter.m_Data;
        // Selected drive levels are read from slots 0 to 4 in the order the fields are listed.
        currentRaceLevel.mMainCharacterInfo[0].ControlLevel = ProfileDataManager.Instance.GetSelectDriveLevel(0);
        currentRaceLevel.mMainCharacterInfo[0].DriveLevel = ProfileDataManager.Instance.GetSelectDriveLevel(1);
        currentRaceLevel.mMainCharacterInfo[0].DriftLevel = ProfileDataManager.Instance.GetSelectDriveLevel(2);
        currentRaceLevel.mMainCharacterInfo[0].No2Level_2 = ProfileDataManager.Instance.GetSelectDriveLevel(3);
        currentRaceLevel.mMainCharacterInfo[0].No2Level_3 = ProfileDataManager.Instance.GetSelectDriveLevel(4);

        currentRaceLevel.mMainCharacterInfo[0].FleetSkill = FleetMyData.Instance().GetSkillList(GroupSkillType.GROUP_SKILL_NULL);
        currentRaceLevel.mMainCharacterInfo[0].CharacterLevel = DataUserManager.Singleton().GetUserInfo().driversLv;
        currentRaceLevel.mMainCharacterInfo[0].Pos = DataConfigGame.CarrerPlayerPos;
        currentRaceLevel.mEnemyInfo = new List<DataLevelEnemySendInfo>();
        // NPC_Count opponents are built. Indices below the server's amount use server car data;
        // the rest are generated from the level config.
        for (int i = 0; i < currentLevelData.NPC_Count; i++)
        {
            DataLevelEnemySendInfo entry = new DataLevelEnemySendInfo();
            List<uint> UnitMods = new List<uint>();
            List<uint> UnitParts = new List<uint>();
            if (i <= aicarInfos.amount - 1)
            {
                entry.CarID = aicarInfos.elems[i].template_idx;
                entry.color = 0;//根据模板id颜色强行设定为0，和配置里的一致.AICarParamEle(5002).templeId
                for (int j = 0; j < aicarInfos.elems[i].modules.Length; j++)
                {
                    UnitMods.Add(aicarInfos.elems[i].modules[j]);
                }
                for (int j = 0; j < aicarInfos.elems[i].parts.Length; j++)
                {
                    UnitParts.Add(aicarInfos.elems[i].parts[j]);
                }
                // Server cars get explicit unit info only when they have both modules and parts;
                // otherwise only CarID and color are set from the server entry.
                if (UnitMods.Count > 0 && UnitParts.Count > 0)
                {
                    entry.UnitInfo = new DataCarInfo(0, aicarInfos.elems[i].template_idx, 0, UnitMods.ToArray(), UnitParts.ToArray());
                }
            }
            else
            {
                entry.CarID = currentLevelData.NPC_Model[UnityEngine.Random.Range(0, currentLevelData.NPC_Model.Length)];
                // The exponent NPC_Count-1-i is 0 for the last opponent, so that one gets the full
                // config value and earlier ones are scaled more. With a count of 3, a decay of 0.1
                // and an acceleration of 10, i=0 gives 8.1, i=1 gives 9 and i=2 gives 10.
                // AccelerationDecay uses 1+decay, so earlier opponents get a larger value: 1.21
                // times the config value at i=0.
                entry.Acceleration = currentLevelData.NPC_Acceleration * UnityEngine.Mathf.Pow(1 - currentLevelData.NPC_Decay, currentLevelData.NPC_Count - 1 - i);
                entry.AccelerationDecay = currentLevelData.NPC_AccelerationDecay * UnityEngine.Mathf.Pow(1 + currentLevelData.NPC_Decay, currentLevelData.NPC_Count - 1 - i);
                // A third MatchParam value sets the same Hp for every generated opponent;
                // otherwise Hp is scaled like acceleration.
                entry.Hp = currentLevelData.MatchParam_Value.Length >= 3 ? currentLevelData.MatchParam_Value[2] : currentLevelData.NPC_Hp * UnityEngine.Mathf.Pow(1 - currentLevelData.NPC_Decay, currentLevelData.NPC_Count - 1 - i);
                entry.N2OMaxSpeedUp = currentLevelData.NPC_N2OMaxSpeedUp * UnityEngine.Mathf.Pow(1 - currentLevelData.NPC_Decay, currentLevelData.NPC_Count - 1 - i);
                entry.N2O = currentLevelData.NPC_N2O;
            }

            entry.ControlLevel = currentLevelData.NPC_React;
            entry.DriveLevel = currentLevelData.NPC_DriveTec;
            entry.DriftLevel = currentLevelData.NPC_DriftTec;
            // Opponents take the grid slots directly after the player's: CarrerPlayerPos+1, +2,
            // and so on.
            entry.Pos = DataConfigGame.CarrerPlayerPos + i + 1;
            currentRaceLevel.mEnemyInfo.Add(entry);
        }

        currentRaceLevel.rankInfo = levelRankInfo;
        // The level is initialised first, then this screen is hidden by its GameObject name and
        // the main game UI is shown.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, currentRaceLevel);

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");

        return null;
    }

    void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
        }
        // Rank config is loaded for carIDs[0]; GetCurrentRankLevel reads only its first element.
        rankConfigData = DataConfigRank.Singleton().GetTargetRanks(CompetitionType.eCAR_MASTER_COMPETITION, carIDs[0]);
        CarConfigInfo info = DataConfigCar.Singleton().getCarConfigInfo(carIDs[0]);

        m_NameLabel.text = "[69b2f3]车主赛[-] [ffffff]" + info.Name;
        // Values above 100000 are shown in units of 10000 with 万, so 250000 shows as 25. Exactly
        // 100000 is shown as the raw number.
        if (currentLevelData.RewardResource_Value[0] > 100000)
        {
            m_RewardLabel.text = "[dfe192]最高奖金：[ffffff]" + (float)currentLevelData.RewardResource_Value[0] / 10000f + "万";
        }
        else
        {
            m_RewardLabel.text = "[dfe192]最高奖金：[ffffff]" + currentLevelData.RewardResource_Value[0].ToString();
        }
        InitCostPanel();
    }

    /// <summary>
    /// 初始化费用面板
    /// </summary>
    void InitCostPanel()
    {
        // Clamps the play count to the last index of the fee table. With three fees, times 1 picks
        // index 1 and times 5 picks index 2. The type table is read at the same index, so it must
        // be at least as long.
        int index = clientData.times > currentLevelData.EntryFee_Value2.Length - 1 ? currentLevelData.EntryFee_Value2.Length - 1 : (int)clientData.times;
        currentLevelEntryfee = currentLevelData.EntryFee_Value2[index];
        currentLevelEntryType = currentLevelData.EntryFee_Type2[index];

        // Fee type 3 shows the diamond icon and type 4 the coin icon.
        if (currentLevelEntryType == 3)
        {
            diamondSprite.SetActive(true);
            coinSprite.SetActive(false);
        }
        else if (currentLevelEntryType == 4)
        {
            diamondSprite.SetActive(false);
            coinSprite.SetActive(true);
        }
        else
        {
            m_IntroLabel.SetActive(false);
            diamondSprite.SetActive(false);
            coinSprite.SetActive(false);
            m_CostLabel.gameObject.SetActive(false);
        }
        // The fee text is set even when the cost label has been hidden.
        m_CostLabel.text = currentLevelEntryfee.ToString();
    }

    /// <summary>
    /// 初始化个人评分面板
    /// </summary>
    void InitMyselfScoreInfo()
    {
        uint ranking = 0;
        float score = 0;
        // A linear search that stops at the first entry with the user's ID. With no rank info, or
        // no match, the ranking and score stay 0.
        for (int i = 0; levelRankInfo != null && i < levelRankInfo.m_RankDataList.Count; i++)
        {
            if (levelRankInfo.m_RankDataList[i].char_idx == m_UserInfo.ID)
            {
                ranking = levelRankInfo.m_RankDataList[i].ranking;
                score = levelRankInfo.m_RankDataList[i].score;
                break;
            }
        }

        m_MyRankLabel.text = ranking == 0 ? "未上榜" : ranking.ToString();
        // Score 0 means no result. Other scores are rounded to two decimals before 米 is appended,
        // so 123.456 shows as 123.46米.
        m_MyBestScoreLabel.text = score == 0 ? "无成绩" : (float)Math.Round(score,2) + "米";
    }

    object OnHandleRepRankList(object pSender)
    {
        RepCarMasterRankList msg = pSender as RepCarMasterRankList;

        // Only the final batch (is_finish 1) reloads rank info and redraws both the list and the
        // personal panel.
        if (msg.is_finish == 1)
        {
            levelRankInfo = m_UserInstance.GetRankInfo(carIDs[0], CompetitionType.eCAR_MASTER_COMPETITION, false);
            InitList();
            InitMyselfScoreInfo();
        }
        return null;
    }

    /// <summary>
    /// 显示排行榜
    /// </summary>
    /// <param name="ranks"></param>
    void ShowRankItem(List<RankItemInfo> ranks)
    {
        // Creates a fresh row for each non-null entry instead of using the pooled rows. The name
        // of each row is its list index, so skipped null entries leave gaps in the names.
        if (ranks == null)
        {
            return;
        }

        int selfIndex = 0;
        for (int i = 0; i < ranks.Count; i++)
        {
            if (ranks[i] == null)
            {
                continue;
            }

            GameObject gameObject = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid.transform);
            gameObject.GetComponent<UIOwnerRankItem>().ShowRankInfo(ranks[i], i, GetCurrentRankLevel(ranks[i].ranking));
            if (ranks[i].char_idx == DataUserManager.Singleton().GetUserInfo().ID)
            {
                selfIndex = i;
            }
        }
        uiGrid.Reposition();

        // With more than six entries and the user at index 6 or later, the scroll target is five
        // rows above the user, so index 9 scrolls to 4. In every other case it scrolls to 0,
        // including when the user is not found.
        if (ranks.Count > 6 && selfIndex > 5)
        {
            selfIndex -= 5;
        }
        else 
        {
            selfIndex = 0;
        }


        scrollView.ScrollTo(selfIndex, false);
    }

    uint GetCurrentRankLevel(uint ranking)
    {
        // Returns the Cup_Reward of the first band whose RankUInt bound is at or above the
        // ranking. With bounds [10, 50, 100], ranking 30 gives band 1. Rankings beyond every bound
        // give 0. The loop length comes from Rank, so RankUInt and Cup_Reward must be at least
        // that long.
        for (int i = 0; i < rankConfigData[0].Rank.Length; i++)
        {
            if (ranking <= rankConfigData[0].RankUInt[i])
            {
                return rankConfigData[0].Cup_Reward[i];
            }
        }

        return 0;
    }

    public override void ShowUI(object pSender)
    {
        // A null sender is ignored. Otherwise the sender must be a boxed uint car ID.
        if (pSender == null)
        {
            return;
        }

        // IDs are appended, not replaced, so a later call leaves carIDs[0], and everything read
        // from it, unchanged.
        carIDs.Add((uint)pSender);
        carMasterData = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eCAR_MASTER_COMPETITION, carIDs[0]);
        if (carMasterData.Count != 0)
        {
            clientData = carMasterData[0];
            times = clientData.times;
            m_RacingID = clientData.scene_id;//这里默认只反数组的第一个数值
            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        }
        LogManager.Log("当前关卡ID：" + m_RacingID);
    }

    void OnClickReturn()
    {
        LogManager.Log("返回");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIOwnersRacingStartInterface");
    }

    /// <summary>
    /// Checks run in a fixed order: level data, then stamina (below 1 opens the purchase path),
    /// then activity open, then entry validity. The first check that fails ends the click.
    /// </summary>
    void StartGameButtonOnClick(GameObject arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        if (currentLevelData == null)
        {
            LogManager.LogError("本地关卡配置数据为空！");
            return;
        }

        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return;
        }

        if (!IsRewardRaceOpen())
        {
            string hint = Localization.Get("RACE_BIGREWARD_RACECLOSE");
            // The closed-race hint has its {0} placeholder filled with 0.
            hint = hint.Replace("{0}", "0");

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                                       new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                           hint,
                                                           new String[] { Localization.Get("UITIP_SUBMIT")},
                                                           null,
                                                           null,
                                                           null,
                                                           true,
                                                           true));
            return;
        }

        if (!CanEntryGame())
        {
            LogManager.Log("车主赛关卡数据过时！");
            return;
        }

        LogManager.Log("参赛费用：" + currentLevelEntryfee);

        //处理服装状态
        girls = CarGirlDataManager.Singleton().GetUseGirlList();
        // The button is disabled before the transfer request is sent.
        m_StartButton.SetEnable(false);
        StartGame(0, null);
    }

    void StartGame(int index, object vObj)
    {
        // Only index 0 sends the transfer request; other indices do nothing.
        if (index == 0)
        {
            LogManager.Log("参赛！");
            ReqTransferScene();
            m_StartButton.SetEnable(false);
        }
    }

    void GoToBuyPhysical(int index, object vObj)
    {
        // Only index 0 requests the power purchase.
        if (index == 0)
        {
            //开购买体力的界面
            ReqBuyPower();
        }
    }

    /// <summary>
    /// 检阅能否进入游戏
    /// </summary>
    /// <returns></returns>
    bool CanEntryGame()
    {
        // Passes only when an owner-race entry in the unfiltered list has an id equal to the
        // level's Unlock_CarsID and a scene_id equal to the level's ID. Null or empty lists fail.
        uint carID = currentLevelData.Unlock_CarsID;
        //首次可以进入第一个前置车型
        carMasterData = m_UserInstance.GetTargetCompitionList(CompetitionType.eCAR_MASTER_COMPETITION);
        if (carMasterData != null && carMasterData.Count != 0 &&
            carMasterData.Exists((ClientCompetitionEle p) =>
            {
                return p.id == carID && p.scene_id == currentLevelData.ID;
            }
            ))
        {
            return true;
        }

        return false;
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        // Base handling runs before the relogin check, so it happens even when the AI request
        // below is skipped.
        base.OnHandleRepEnterSceneBase(arg);

        // 走重登流程
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // During relogin, the race is not set up if there is no last scene or the cached scene
            // is the main UI.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
                return null;
        }


        ReqInsAICarInfo reqcarinfo = new ReqInsAICarInfo();
        reqcarinfo.car_tmp_id = carIDs[0];
        reqcarinfo.competition_type = CompetitionType.eCAR_MASTER_COMPETITION;
        // One AI car is requested per configured NPC model, sent as a byte. OnHandleRepAICarInfo
        // later builds opponents from the reply.
        reqcarinfo.amount = (byte)currentLevelData.NPC_Model.Length;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_INS_CAR_AI_INFO,reqcarinfo);
        if (m_UserInstance!=null && clientData!=null && clientData.times > 0)//排除单机
        {
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eCAR_MASTER_COMPETITION, m_RacingID);
        }

        return null;
    }

    void RaceRewardButtonOnClick(GameObject arg)
    {
        ShowUIInfo info = new ShowUIInfo();
        // The reward rules screen receives the full rank config list loaded in InitControl.
        info.pSender = rankConfigData;
        info.UIName = "UIRewardRuleInterface";
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, info);
    }

    /// <summary>
    /// 奖金赛是否开启
    /// </summary>
    /// <returns></returns>
    bool IsRewardRaceOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_CAR_MASTER);
    }

    void InitList()
    {
        // With no rank info the count is 0, and the else branch resets the target to 0 without
        // reading levelRankInfo.
        int count = levelRankInfo != null ? levelRankInfo.m_RankDataList.Count : 0;
        loopScrollView.Init(true);
        loopScrollView.UpdateListItem(count);
        int reCenterIdx = levelRankInfo == null?0:levelRankInfo.selfIndex;
        // When the user is at index 6 or later in a list of more than six, the view goes to the
        // user's index, or to count-6 if fewer than six rows follow. With count 20, self 16 gives
        // 14 and self 8 gives 8.
        if (count>6 && levelRankInfo.selfIndex >= 6)//是否可以滚动
        {
            if (count - 1 - levelRankInfo.selfIndex < 6)
            {
                reCenterIdx = count - 6;
            }
            else
            {
                reCenterIdx = levelRankInfo.selfIndex;
            }
        }
        else if (count <= 6 || levelRankInfo.selfIndex < 6)
        {
            reCenterIdx = 0;
        }
        loopScrollView.GoToIndex(levelRankInfo == null ? 0 : reCenterIdx);
        
    }

    void CreateList()
    {
        // Pooled rows are named 0 to 19; ShowRankInfo parses these names as indices into the rank
        // list.
        for (int i = 0; i < MAX_LIST_COUNT; i++)
        {
            GameObject gameObject = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid.transform);

        }
        uiGrid.Reposition();
    }

    void OnItemChange(GameObject go)
    {
        UIOwnerRankItem item = go.GetComponent<UIOwnerRankItem>();
        ShowRankInfo(item);
    }

    void OnItemUpdate(GameObject go)
    {
        UIOwnerRankItem item = go.GetComponent<UIOwnerRankItem>();
        ShowRankInfo(item);
    }

    void ShowRankInfo(UIOwnerRankItem item)
    {
        if (item == null)
        {
            return;
        }

        // The row's name must be a numeric index, as CreateList sets it, or int.Parse throws.
        int dataIndex = int.Parse(item.name);

        // Rows with no data behind them are deactivated rather than left showing stale content.
        if (levelRankInfo == null || dataIndex >= levelRankInfo.m_RankDataList.Count)
        {
            item.gameObject.SetActive(false);
            return;
        }
        item.gameObject.SetActive(true);
        item.ShowRankInfo(levelRankInfo.m_RankDataList[dataIndex], dataIndex, GetCurrentRankLevel(levelRankInfo.m_RankDataList[dataIndex].ranking));
    }

    void TestRankList()
    {
        if (levelRankInfo == null)
        {
            levelRankInfo = new LevelRankInfo();
        }
        // Fills the rank list with 10000 generated rows: IDs from 1000, ranks 1 to 10000, random
        // names, portraits and scores.
        int count = 10000;
        for (int i = 0; i < count; i++)
        {
            RankItemInfo info = new RankItemInfo(0, string.Empty, 0, 0);
            info.char_idx = (uint)(1000 + i);
            info.name = DataConfigPlayer.Singleton().GetRandomName;
            info.poriraitID = (uint)UnityEngine.Random.Range(0, 14);
            info.score = UnityEngine.Random.Range(1000, 1000000);
            info.ranking = (uint)(1 + i);
            levelRankInfo.m_RankDataList.Add(info);
        }
    }
}

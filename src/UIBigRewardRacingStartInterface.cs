/*
 * Runs the pre-race screen for the big-award competition. It shows the level name and reward, the
 * entry fee for the current attempt, the player's own rank and best score, and a scrolling
 * leaderboard. Start and InitCostPanel read kr and currentLevelData, which ShowUI fills from the
 * RaceInfo it receives, so ShowUI has to run first. Awake builds a fixed pool of row objects, and
 * ShowRankInfo fills each row from the shared ranking ks, using the row's name parsed as its list
 * index. Server replies refresh ks and the labels while the screen is enabled, and the start
 * button runs its checks before it requests the scene transfer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBigRewardRacingStartInterface : UIRaceStartBase
{
    //UI关联的GameObject
    public GameObject m_RewardButton;//“赛事奖励”按钮
    public UIButton m_StartButton;
    public UILabel m_NameLabel;//本关名称Label
    public UILabel m_RewardLabel;//奖励数量Label
    public UILabel m_MyRankLabel;//当前玩家排名Label
    public UILabel m_MyBestScoreLabel;//当前玩家最好成绩Label
    public UILabel m_ButtonLabel;//进入按钮上的label
    public GameObject m_DiamondSprite;
    public GameObject m_CoinSprite;
    public UILabel m_CostLabel;
    public GameObject m_IntroLabel;
    public UILabel m_CarName;
    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public UnityEngine.Object m_RangingItemPrefab;
    public LoopUIScrollView loopScrollView;

    /// <summary>
    /// Number of row objects CreateList instantiates under uiGrid. ShowRankInfo maps each of them
    /// to an entry of ks through its parsed name.
    /// </summary>
    private uint MAX_LIST_COUNT = 20; // 单个场景最多装载20个人数据

    private uint times;
    /// <summary>
    /// Fee type and amount that InitCostPanel picks for the current attempt. IsEnoughMoney compares
    /// them with the player's diamonds or coins.
    /// </summary>
    private uint m_CurrentCostType;
    private uint m_CurrentLevelEntryfee;
    private uint m_CurrentSelectCarID;
    private List<zenvodor.app.scene.ClientCompetitionEle> bigRewardData;
    private List<RankDataInfo> rankConfigData;   // 本关的奖励列表

    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(this.transform);
        // The row pool is built in Awake, before Start, so it already exists when InitList asks
        // loopScrollView to lay out and position items.
        CreateList();
        // Both the change and the update callback go to ShowRankInfo. The second slot is passed
        // null.
        this.loopScrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Reads kr.times and currentLevelData, so it depends on ShowUI having set them.
        InitCostPanel();
        InitControl();
        ks = m_UserInstance.GetRankInfo((uint)levelIndex, zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, true);
        // A player with no ranking, or a rank of 0 or less, sees the first-entry text. Any
        // positive rank shows the re-entry text.
        m_ButtonLabel.text = (ks == null || ks.GetRankWithID(DataUserManager.Singleton().GetUserInfo().ID) <= 0) ? Localization.Get("ENTER_GAME_FIRST", true) : Localization.Get("ENTER_GAME_AGAIN", true);
        InitList();
        InitMyselfScoreInfo();
        UIEventListener.Get(m_StartButton.gameObject).onClick = StartGameButtonOnClick;
        UIEventListener.Get(m_RewardButton).onClick = RaceRewardButtonOnClick;
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers are paired with the removals in OnDisable, so a hidden screen does not react to
        // these server replies.
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK, OnHandleRepRankList);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK, OnHandleRepRankList);
    }

    private object OnHandleUpdateInstance(object pSender)
    {
        zenvodor.protocol.ss2c.RepGlobalInstanceList data = pSender as zenvodor.protocol.ss2c.RepGlobalInstanceList;
        // Only a reply for the big-award type with is_finish equal to 1 causes a refresh. Every
        // other reply is ignored.
        if (data.competition_type != zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION || data.is_finish != 1)
        {
            return null;
        }
        LogManager.Log("更新大奖赛关卡数据！");
        // Re-reads the competition record, scene ID, level data and play count, then redraws the
        // name and reward labels from them.
        kr = m_UserInstance.GetDailyRewardCompetition(levelIndex);
        if (kr == null)
        {
            LogManager.LogError("找不到本站的副本信息！");
            return null;
        }
        m_RacingID = kr.scene_id;
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        times = kr.times;
        InitControl();
        ks = m_UserInstance.GetRankInfo((uint)levelIndex, zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, true);

        return null;
    }

    protected override int GetStartPos(int Current, int PlayerPos)
    {
        // When the config flag is set, AI start positions come from GetAIStartPos instead of the
        // base rule.
        if (DataConfigGame.BigRewardAIPosWithVIP)
            return GetAIStartPos(Current, PlayerPos);
        else
            return base.GetStartPos(Current, PlayerPos);
    }

    private void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
        }
        // Loads the reward tiers for levelIndex + 1. GetCurrentRankLevel reads only the first
        // entry of this list.
        rankConfigData = DataConfigRank.Singleton().GetTargetRanks(zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, (uint)levelIndex + 1);
        m_NameLabel.text = "[69b2f3]" + Localization.Get("RACE_CONTROL_6", true) + "[-] [ffffff]" + currentLevelData.Name;
        // A reward above 100000 is inserted into the RACE_CONTROL_7 format string. A smaller one,
        // such as 50000, shows as a coloured caption, a colon and the raw number.
        if (currentLevelData.RewardResource_Value[0] > 100000)
        {
            m_RewardLabel.text = string.Format(Localization.Get("RACE_CONTROL_7", true), currentLevelData.RewardResource_Value[0]);
        }
        else
        {
            m_RewardLabel.text = "[dfe192]" + Localization.Get("RACE_CONTROL_8", true) + "：[ffffff]" + currentLevelData.RewardResource_Value[0];
        }
    }

    private void InitCostPanel()
    {
        // Clamps the play count to the last fee entry. With three entries, kr.times 5 gives i = 2,
        // so every later attempt uses the last fee, while kr.times 1 uses entry 1.
        int i = kr.times > currentLevelData.EntryFee_Value2.Length - 1 ? currentLevelData.EntryFee_Value2.Length - 1 : (int)kr.times;
        m_CurrentLevelEntryfee = currentLevelData.EntryFee_Value2[i];
        m_CurrentCostType = currentLevelData.EntryFee_Type2[i];
        // Type 0 hides the intro, both icons and the cost label. Diamond shows the diamond icon
        // and any other type shows the coin icon. The label text is set in every case.
        if (m_CurrentCostType == 0)
        {
            m_IntroLabel.SetActive(false);
            m_DiamondSprite.SetActive(false);
            m_CoinSprite.SetActive(false);
            m_CostLabel.gameObject.SetActive(false);
        }
        else if (m_CurrentCostType == (int)DataConfigSupply.CurrencyTypes.DIAMOND)
        {
            m_DiamondSprite.SetActive(true);
            m_CoinSprite.SetActive(false);
        }
        else
        {
            m_DiamondSprite.SetActive(false);
            m_CoinSprite.SetActive(true);
        }
        m_CostLabel.text = m_CurrentLevelEntryfee.ToString();
    }

    private void InitMyselfScoreInfo()
    {
        uint myrank = 0;
        float bestScore = 0f;
        // Linear search for the player's char_idx that stops at the first match. When ks is null
        // the loop never runs and both values stay 0.
        for (int i = 0; ks != null && i < ks.m_RankDataList.Count; i++)
        {
            if (ks.m_RankDataList[i].char_idx == m_UserInfo.ID)
            {
                myrank = ks.m_RankDataList[i].ranking;
                bestScore = (float)System.Math.Round(ks.m_RankDataList[i].score, 3);
                break;
            }
        }
        // A value of 0 means no entry was found and shows the placeholder text. A best score that
        // rounds to exactly 0 also shows the placeholder.
        m_MyRankLabel.text = (myrank == 0) ? Localization.Get("UIDailyRewardRacing_1", true) : myrank.ToString();
        m_MyBestScoreLabel.text = (bestScore == 0) ? Localization.Get("UIDailyRewardRacing_1", true) : (bestScore.ToString() + Localization.Get("TXT_20", true));
    }

    private object OnHandleRepRankList(object pSender)
    {
        zenvodor.protocol.ss2c.RepBigAwardRankList data = pSender as zenvodor.protocol.ss2c.RepBigAwardRankList;
        // Only a reply with is_finish equal to 1 rebuilds the list and the player's own rank and
        // score.
        if (data.is_finish == 1)
        {
            ks = m_UserInstance.GetRankInfo((uint)levelIndex, zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, false);
            InitList();
            InitMyselfScoreInfo();
        }

        return null;
    }

    private void ShowRankItem(List<RankItemInfo> ranks)
    {
        // Destroys every child of uiGrid, including the pooled rows from CreateList, before it
        // creates one row per non-null entry.
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
        }
        if (ranks == null)
        {
            return;
        }
        int myCarPos = 0;
        for (int i = 0; i < ranks.Count; i++)
        {
            if (ranks[i] == null)
            {
                continue;
            }
            GameObject go = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid.transform, Vector3.zero, Vector3.zero);
            go.GetComponent<UIBigRewardRankItem>().ShowRankInfo(ranks[i], i, GetCurrentRankLevel(ranks[i].ranking));
            if (ranks[i].char_idx == DataUserManager.Singleton().GetUserInfo().ID)
            {
                myCarPos = i;
            }
        }
        uiGrid.Reposition();
        // With more than 6 rows and the player at index 8, the view scrolls to 3, which leaves the
        // player five rows below the top. Otherwise it scrolls to 0.
        if (ranks.Count > 6 && myCarPos > 5)
        {
            myCarPos -= 5;
        }
        else
        {
            myCarPos = 0;
        }
        scrollView.ScrollTo(myCarPos, false);
    }

    // 获取排名对应的奖杯id
    private uint GetCurrentRankLevel(uint ranking)
    {
        // Walks the thresholds in order and returns the cup of the first one the ranking does not
        // exceed. With thresholds 1, 3 and 10, ranking 2 gets the second cup and ranking 11 gets
        // 0. RankUInt and Cup_Reward are indexed up to Rank.Length.
        for (int i = 0; i < rankConfigData[0].Rank.Length; i++)
        {
            if (ranking <= rankConfigData[0].RankUInt[i])
            {
                return rankConfigData[0].Cup_Reward[i];
            }
        }
        return 0;
    }

    public override void ShowUI(System.Object pSender)
    {
        if (pSender == null)
        {
            return;
        }
        // The carQuality field of RaceInfo serves as the level index.
        levelIndex = (pSender as RaceInfo).carQuality;
        // Appends the first selected car. The name label always shows carIDs[0].
        carIDs.Add((pSender as RaceInfo).selectedCarIDs[0]);
        if (carIDs.Count > 0)
        {
            m_CarName.text = DataConfigCar.Singleton().getCarConfigInfo(carIDs[0]).Name;
        }
        else
        {
            m_CarName.text = Localization.Get("UIDailyRewardRacing_3", true);
        }
        // If the lookup fails, it logs and returns, leaving m_RacingID, currentLevelData and times
        // unchanged.
        kr = m_UserInstance.GetDailyRewardCompetition(levelIndex);
        if (kr == null)
        {
            LogManager.LogError("找不到本站的副本信息！");
            return;
        }
        m_RacingID = kr.scene_id;
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        times = kr.times;
        LogManager.Log("当前关卡ID：" + m_RacingID + "|当前选中车辆:" + m_CurrentSelectCarID);
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回");
        // Hides this screen, then opens the car selection screen with the same level index and car
        // list.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        ShowUIInfo pShow = new ShowUIInfo();
        pShow.UIName = "UIBigRewardSelectCar";
        RaceInfo pInfo = new RaceInfo();
        pInfo.carQuality = levelIndex;
        pInfo.selectedCarIDs = carIDs;
        pShow.pSender = pInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pShow);
    }


    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="arg"></param>
    private void StartGameButtonOnClick(GameObject arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");
        // Checks run in order: level data, race window, stamina, then currency. The first one that
        // fails stops the start.
        if (currentLevelData == null)
        {
            LogManager.LogError("本地关卡配置数据为空！");
            return;
        }
        if (!IsRewardRaceOpen())
        {
            string info = Localization.Get("RACE_BIGREWARD_RACECLOSE", true);
            // The closed-race text gets "0" in place of {0}.
            info = info.Replace("{0}", "0");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                info,
                new string[] { Localization.Get("UITIP_SUBMIT", true) },
                null, null, null, true, true));
            return;
        }
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            // Calls with button index 0, so the power purchase request is sent at once, without a
            // prompt.
            GoToBuyPhysical(0, null);
            return;
        }
        if (!IsEnoughMoney())
        {
            return;
        }
        // Disabled before the request so repeated taps cannot send more transfer requests while
        // one is pending.
        m_StartButton.SetEnable(false);
        ReqTransferScene();
    }

    private void StartGame(int index, object vObj)
    {
        // Acts only on button index 0 of the dialog that invokes it.
        if (index == 0)
        {
            LogManager.Log("参赛！");
            ReqTransferScene();
            m_StartButton.SetEnable(false);
        }
    }

    private void GoToBuyPhysical(int index, object vObj)
    {
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        // The base handler runs first. The competition count is then updated only when kr exists
        // and kr.times is above 0.
        base.OnHandleRepEnterSceneBase(arg);

        if (m_UserInstance != null && kr != null && kr.times > 0)
        {
            m_UserInstance.UpdateCompitionTimes(zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, m_RacingID);
        }
        return null;
    }

    private bool IsEnoughMoney()
    {       
        // The first attempt (times 0) always passes, whatever the fee table says.
        if (kr.times == 0)
        {
            return true;
        }
        LogManager.Log("Times:" + kr.times + " Cost:" + m_CurrentLevelEntryfee);
        // Passes when the type is NONE, or when the player holds at least the fee in the matching
        // currency. Any other type falls through to the tips below.
        if (m_CurrentCostType == (int)DataConfigSupply.CurrencyTypes.NONE ||
            (m_CurrentCostType == (int)DataConfigSupply.CurrencyTypes.DIAMOND && userManager.GetUserInfo().DiamondCount >= m_CurrentLevelEntryfee) ||
            m_CurrentCostType == (int)DataConfigSupply.CurrencyTypes.GOLD && userManager.GetUserInfo().CoinCount >= m_CurrentLevelEntryfee)
        {
            return true;
        }

        // Shows a tip whose GoToShop callback receives the currency type. Any type other than
        // diamond gets the gold message.
        if (m_CurrentCostType == (int)DataConfigSupply.CurrencyTypes.DIAMOND)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                Localization.Get("RACE_NODIAMOND", true),
                new string[] {
                    Localization.Get("UITIP_SUBMIT", true)
                },
                null,
                GoToShop,
                (int)DataConfigSupply.CurrencyTypes.DIAMOND
                ,
                true, true));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                Localization.Get("RACE_NOGOLD", true),
                new string[] {
                    Localization.Get("UITIP_SUBMIT", true)
                },
                null,
                GoToShop,
                (int)DataConfigSupply.CurrencyTypes.GOLD,
                true, true));
        }
        return false;
    }

    /// <summary>
    /// 赛事奖励
    /// </summary>
    /// <param name="arg"></param>
    private void RaceRewardButtonOnClick(GameObject arg)
    {
        ShowUIInfo info = new ShowUIInfo();
        // Hands the tier list loaded by InitControl to the reward rule screen.
        info.pSender = rankConfigData;
        info.UIName = "UIRewardRuleInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    /// <summary>
    /// 赛事时间内才显示
    /// </summary>
    private bool IsRewardRaceOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_AWARD);
    }

    private void InitList()
    {
        // With more than 6 rows and selfIndex at 6 or above, the start stays at selfIndex unless
        // fewer than 6 rows follow it, and then it becomes listCount - 6. For example, 20 rows
        // with selfIndex 16 start at 14, and selfIndex 8 starts at 8. All other cases start at 0.
        int myPosition = ks == null ? 0 : ks.selfIndex;
        int listCount = ks != null ? ks.m_RankDataList.Count : 0;
        loopScrollView.Init();
        loopScrollView.UpdateListItem(listCount);
        int position = ks == null ? 0 : myPosition;
        if (listCount > 6 && ks.selfIndex >= 6)
        {
            if (listCount - 1 - ks.selfIndex < 6)
            {
                position = listCount - 6;
            }
        }
        else
        {
            position = 0;
        }
        loopScrollView.GoToIndex(ks == null ? 0 : position);
    }

    private void CreateList()
    {
        for (int i = 0; i < MAX_LIST_COUNT; i++)
        {
            GameObject go = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid.transform, Vector3.zero, Vector3.zero);
        }
        uiGrid.Reposition();
    }

    private void OnItemChange(GameObject go)
    {
        UIBigRewardRankItem item = go.GetComponent<UIBigRewardRankItem>();
        ShowRankInfo(item);
    }

    private void OnItemUpdate(GameObject go)
    {
        UIBigRewardRankItem item = go.GetComponent<UIBigRewardRankItem>();
        ShowRankInfo(item);
    }

    private void ShowRankInfo(UIBigRewardRankItem item)
    {
        if (item == null)
        {
            return;
        }
        // Rows past the end of ks, or all rows when ks is null, are hidden instead of filled.
        int i = int.Parse(item.name);
        if (ks == null || i >= ks.m_RankDataList.Count)
        {
            item.gameObject.SetActive(false);
            return;
        }
        item.gameObject.SetActive(true);
        item.ShowRankInfo(ks.m_RankDataList[i], i, GetCurrentRankLevel(ks.m_RankDataList[i].ranking));
    }
}

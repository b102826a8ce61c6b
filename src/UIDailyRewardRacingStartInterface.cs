/*
 * Runs the pre-race screen for one stage of the big-award competition. ShowUI receives the
 * RaceInfo, reads the stage index, car grade and first selected car, and looks up level data for
 * instanceInfo.scene_id. It must run before Start, because Start reads raceInfo and
 * currentLevelData. Start builds a per-stage leaderboard from the grade's overall ranks, sets up
 * the entry-fee display, labels and reward icon, and plays the slide tween. Pressing start checks
 * the activity, the level data, the PhysicalCount and the fee, then requests the scene transfer
 * and disables the button. The scene-enter handler either re-enables the button or updates the
 * play count.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;

public class UIDailyRewardRacingStartInterface : UIRaceStartBase 
{
    public UILabel m_RaceNameLabel;
    public UILabel m_CurrentScoreLabel;
    public UILabel m_TotalScoreLabel;

    public GameObject m_DiamondSprite;
    public GameObject m_CoinSprite;
    public UILabel m_CostLabel;
    
    public GameObject m_IntroLabel;

    public GameObject rewardButton;
    public UITexture rewardTexture;

    public TweenColor tweenColor;
    public TweenPosition tweenPos;

    public UIGrid uiGrid;
    public UIScrollView scrollView;

    public Object m_RangingItemPrefab;
    
    /// <summary>
    /// 开始比赛按钮
    /// </summary>
    public UIButton startButton;
    
    /// <summary>
    /// Set by InitCostPanel from the level's fee tables and read by IsEnoughMoney.
    /// </summary>
    private uint m_CurrentCostType = 0;
    private uint m_CurrentLevelEntryfee = 0;

    RaceInfo raceInfo;
    private InstanceRewardConfigInfo rewardInfo;
    /// <summary>
    /// InitControl runs from Start and again on every instance update, so the clip width must be
    /// scaled only once.
    /// </summary>
    private bool m_ClipRegionScaled = false;

	protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
    }

	// Use this for initialization
	protected override void Start () 
    {
        base.Start();
        SetTitle(Localization.Get("UIDailyRewardRacing_8"));

        // Rank data for the grade set in ShowUI, fetched with false where the entry screen passes
        // true.
        tempRankInfo = m_UserInstance.GetRankInfo((uint)raceInfo.carQuality, CompetitionType.eBIG_AWARD_COMPETITION, false);
        if (tempRankInfo != null)
        {
            ShowRankItem(GetDailyRewardSubStationRankInfo(tempRankInfo));
        }

        // The cost panel runs before InitControl, but later instance updates rerun only
        // InitControl, so the fee keeps its Start value.
        InitCostPanel();
        InitControl();
        MoveControl();
        UIEventListener.Get(startButton.gameObject).onClick = StartGameButtonOnClick;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(transform);
    }
    
    void InitCostPanel()
    {
        // Uses the play count as an index into the fee tables, clamped to the last entry. With
        // three fee entries, times 1 gives index 1 and times 5 gives index 2.
        int tempIndex = (int)instanceInfo.times > currentLevelData.EntryFee_Value2.Length - 1 ? currentLevelData.EntryFee_Value2.Length - 1
                                                                                      : (int)instanceInfo.times;
        m_CurrentLevelEntryfee = currentLevelData.EntryFee_Value2[tempIndex];
        m_CurrentCostType = currentLevelData.EntryFee_Type2[tempIndex];
        // A zero fee hides every cost widget. Type 3 shows the diamond sprite, and any other type
        // shows the coin sprite.
        if (m_CurrentLevelEntryfee == 0)
        {
            m_IntroLabel.SetActive(false);
            m_DiamondSprite.SetActive(false);
            m_CoinSprite.SetActive(false);
            m_CostLabel.gameObject.SetActive(false);
        }
        else if (m_CurrentCostType == 3)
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

    object OnHandleUpdateInstance(object pSender)
    {
        RepGlobalInstanceList info = (RepGlobalInstanceList)pSender;

        // Only finished batches for the big-award competition reload the level data and refresh
        // the labels.
        if (info.competition_type != CompetitionType.eBIG_AWARD_COMPETITION || info.is_finish != 1)
        {
            return null;
        }
        LogManager.Log("更新大奖赛数据！");
        m_RacingID = instanceInfo.scene_id;
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        InitControl();
        return null;
    } 

	void MoveControl()
	{
        // Widens the tween's horizontal target and its duration by scale_x. With to.x 200,
        // duration 0.4 and scale_x 1.5, it becomes 300 and 0.6.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration = tweenPos.duration * scale_x;
        tweenPos.PlayForward();
    }
    
	public void BgTextureColorChange()
	{
	    // Replays both the position and the color tweens from their start values.
	    tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
	}

    void RefreshRewardTime()
    {
        uint time = m_UserInstance.carMasterResetTime;
        
        uint hour = TimeUtils.GetHours(time);
        uint minute = TimeUtils.GetMinutes(time);
        uint second = TimeUtils.GetSeconds(time);

        string content = Localization.Get("UIClassicRaceControl_7");
        // Pads each of hours, minutes and seconds to two digits, so 3h 7m 45s becomes 03:07:45
        // between the two localized strings.
        if (hour < 10)
        {
            content += "0" + hour + ":";
        }
        else
        {
            content += hour + ":";
        }

        if (minute < 10)
        {
            content += "0" + minute + ":";
        }
        else
        {
            content += minute + ":";
        }

        if (second < 10)
        {
            content += "0" + second + Localization.Get("UIClassicRaceControl_8");
        }
        else
        {
            content += second + Localization.Get("UIClassicRaceControl_8");
        }
    }

    void InitControl()
    {
        // Without level data, every label and the reward button keep their previous state.
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
            return;
        }
        
        // Widens the list clip region by scale_x, only on the first InitControl call.
        if (!m_ClipRegionScaled)
        {
            m_ClipRegionScaled = true;
            // z holds the clip width, so a width of 600 with scale_x 1.5 becomes 900.
            Vector4 tempV4 = scrollView.gameObject.GetComponent<UIPanel>().baseClipRegion;
            scrollView.gameObject.GetComponent<UIPanel>().baseClipRegion 
                        = new Vector4(tempV4.x, tempV4.y, tempV4.z * scale_x, tempV4.w);
        }

        m_RaceNameLabel.text = DataConfigScene.Singleton().GetTargetSceneName(currentLevelData.MapPrefab);
        // A zero param_2 shows the plain text. Any other value is formatted into the score text.
        if (instanceInfo.param_2 == 0)
        {
            m_CurrentScoreLabel.text = Localization.Get("UIDailyRewardRacing_9");
        }
        else
        {
            m_CurrentScoreLabel.text = string.Format(Localization.Get("UIDailyRewardRacing_10"), instanceInfo.param_2);
        }

        uint tempNum = 0;
        if (tempRankInfo == null || tempRankInfo.m_RankDataList.Count==0)
        {
            tempNum = 0;
        }
        else
        {

            // Finds the local user's entry. tempNum stays 0 when the user is absent or the list is
            // empty.
            RankItemInfo tempItemInfo = tempRankInfo.m_RankDataList.Find(p => p.char_idx == DataUserManager.Singleton().GetUserInfo().ID);
            if (tempItemInfo != null)
            {
                tempNum = tempItemInfo.ranking;
            }
            else
            {
                tempNum = 0;
            }
        }
        
        // The reward is keyed by competition type, car grade and stage index. When none matches,
        // the reward button is hidden.
        rewardInfo = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType((uint)raceInfo.competitionType, (uint)carQuality,(uint)levelIndex);
        if (rewardInfo != null)
        {
            // Only the first reward entry is shown.
            RewardShowInfo tempRewardInfo = AwardHandle.GetRewardShowInfo(rewardInfo.rewards[0]);
            rewardTexture.mainTexture = tempRewardInfo.texture;
            rewardTexture.MakePixelPerfect();
            UIEventListener.Get(rewardButton).onClick = OnClickRewardButton;
        }
        else
        {
            rewardButton.SetActive(false);
        }
    }

    void OnClickRewardButton(GameObject arg)
    {
        ShowUIInfo tempUIInfo = new ShowUIInfo();
        tempUIInfo.UIName = "UIItemInfoBox";
        // Uses the first RewardID of the reward found in InitControl. The button is wired only
        // when that reward exists.
        tempUIInfo.pSender = DataConfigItem.Singleton().getItemConfigInfo(rewardInfo.RewardID[0]);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempUIInfo);
    }

    private List<RankItemInfo> GetDailyRewardSubStationRankInfo(LevelRankInfo rankInfo)
    {
        // Returns null for missing or empty input. It returns an empty list when nobody has a
        // positive score on this stage.
        if (rankInfo == null || rankInfo.m_RankDataList.Count == 0)
        {
            return null;
        }

        LevelRankInfo tempInfo = new LevelRankInfo();
        tempInfo.ID = rankInfo.ID;
        tempInfo.competitionType = rankInfo.competitionType;
        for (int i = 0; i < rankInfo.m_RankDataList.Count; i++)
        {
            // Each entry's param is read as a float array of per-stage scores indexed by
            // levelIndex. With param {0, 120, 0}, levelIndex 1 keeps the player with score 120,
            // while levelIndex 0 drops them.
            float[] tempParam = rankInfo.m_RankDataList[i].param as float[];
            if (tempParam[levelIndex] > 0)
            {
                RankItemInfo tempItem = new RankItemInfo(0, string.Empty, 0, 0);
                tempItem.char_idx = rankInfo.m_RankDataList[i].char_idx;
                tempItem.name = rankInfo.m_RankDataList[i].name;
                tempItem.ranking = rankInfo.m_RankDataList[i].ranking;
                tempItem.score = tempParam[levelIndex];
                tempInfo.m_RankDataList.Add(tempItem);
            }
        }
        // Recomputes the rankings within the filtered list, since the copied ranking values come
        // from the overall board.
        tempInfo.RefreshRank();
        return tempInfo.m_RankDataList;
    }
    
    private void ShowRankItem(List<RankItemInfo> ranks)
    {
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            // Rows are destroyed outright, in reverse order, and new ones are created below on
            // every redraw.
            DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
        }
        
        if(ranks == null || ranks.Count == 0)
        {
            LogManager.Log("大奖赛排行榜为空！");
            return;
        }
        int tempIndex = 0;
        for (int i = 0; i < ranks.Count; i++)
        {
            if (ranks[i]==null)
            {
                continue;
            }
            GameObject tempRankItem =  CreateNewItem(m_RangingItemPrefab,(uint)i, uiGrid.transform, Vector3.zero, Vector3.zero);
            tempRankItem.GetComponent<UIPlayerInfo>().ShowRankInfo(ranks[i],currentLevelData);
            if (ranks[i].char_idx == userManager.GetUserInfo().ID)
            {
                tempIndex = i;
            }
        }

        uiGrid.Reposition();
        // Uses the same rule as the entry screen: with more than six rows and the user past index
        // 5, it scrolls to the user's index minus 5.
        if (ranks.Count > 6 && tempIndex > 5)
        {
            tempIndex -= 5;
        }
        else
        {
            tempIndex = 0;
        }
        scrollView.ScrollTo(tempIndex,false);
        // Lays the grid out again after 0.1 seconds. The string must match the DelayToReposition
        // method name.
        Invoke("DelayToReposition", 0.1f);
    }

    void DelayToReposition()
    {
        uiGrid.Reposition();
    }

    public override void ShowUI(object pSender)
    {
        if (pSender==null)
        {
            LogManager.LogError("pSender参数为空！");
            return;
        }
        // Null or any other type is logged, and the screen state is left unset.
        if (!(pSender is RaceInfo))
        {
            LogManager.LogError("pSender参数不为RaceInfo类型！");
            return;
        }
        raceInfo = pSender as RaceInfo;
        // param is the stage index that the per-stage leaderboard and the reward lookup use.
        levelIndex = raceInfo.param;
        carQuality = raceInfo.carQuality;
        // The level ID comes from instanceInfo, not from raceInfo.
        m_RacingID = instanceInfo.scene_id;

        if (DataConfigLevel.Singleton()==null)
        {
            LogManager.LogError("DataConfigLevel.Singleton为空！");
        }
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        // Requires at least one selected car. Each ShowUI call appends another ID to carIDs.
        carIDs.Add(raceInfo.selectedCarIDs[0]);
        LogManager.Log("分站ID" + instanceInfo.scene_id);
        LogManager.Log("当前关卡ID：" + m_RacingID);
    }

	void OnClickReturn()
	{
		LogManager.Log("返回");
        // Hides this screen and reopens the level screen with the same raceInfo.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIDailyRwardRacingStartInterface");

        ShowUIInfo sendInfo2 = new ShowUIInfo();
        sendInfo2.pSender = raceInfo;
        sendInfo2.UIName = "UIDailyRewardLevelInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sendInfo2);
	}

    // 开始游戏
    void StartGameButtonOnClick(GameObject arg)
	{
		// Checks run in a fixed order: activity open, level data present, PhysicalCount at least
		// 1, then fee. The first check that fails stops the start.
		LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        if (!IsRewardRaceOpen())
        {
            string tempStr = Localization.Get("RACE_BIGREWARD_RACECLOSE");
            // Fills the placeholder in the closed message with 0.
            tempStr = tempStr.Replace("{0}", "0");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                        new UITipShowInfo(Localization.Get("UITIP_HINT"), tempStr, new string[] { Localization.Get("UITIP_SUBMIT") }));
            return;
        }
        
        if (currentLevelData == null)
	    {
	        return;
	    }
	    
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            // Calls the buy handler with index 0, so ReqBuyPower runs without a confirmation.
            GoToBuyPhysical(0,null);
            return;
        }
        
        if (!IsEnoughMoney())
        {
            return;
        }
        ReqTransferScene();
        // Disabled after the request so it cannot be sent twice. OnHandleRepEnterSceneBase
        // re-enables it on the relogin path.
        startButton.SetEnable(false);
	}

    void PayForGame(int index,object vobj)
    {
        // Only the first tip button starts the race.
        if (index==0)
        {
            ReqTransferScene();
            startButton.SetEnable(false);
        }
    }

    void GoToBuyPhysical(int index,object vObj)
    {
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    bool IsEnoughMoney()
    {
        // A zero play count makes the race free, whatever the fee table says.
        if (instanceInfo.times == 0)
        {
            return true;
        }
        LogManager.Log("Times:" + instanceInfo.times + " Cost:" + m_CurrentLevelEntryfee);
        // Type 3 is checked against DiamondCount and type 4 against CoinCount. For example, type 3
        // with fee 50 and 40 diamonds shows the no-diamond tip and returns false. Any other type
        // falls through to the no-gold tip.
        if ((m_CurrentCostType == 3 && userManager.GetUserInfo().DiamondCount >= m_CurrentLevelEntryfee) || 
            (m_CurrentCostType == 4 && userManager.GetUserInfo().CoinCount >= m_CurrentLevelEntryfee))
        {
            return true;
        }
        else if (m_CurrentCostType == 3)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_NODIAMOND"),
                                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, 3));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                            new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_NOGOLD"), 
                                                new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, 4));
        }
        return false;
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        base.OnHandleRepEnterSceneBase(arg);

        // After a relogin whose last scene was 0 or the cached main UI scene, only the start
        // button is re-enabled and the play count is left alone.
        if (NetReLoginFlow.Singleton().GetIsRelogin() && (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId))
        {
            startButton.SetEnable(true);
            return null;
        }

        if (m_UserInstance != null && instanceInfo != null)
        {
            // The competition count is updated only when param_2 is positive.
            if (instanceInfo.param_2 > 0)
            {
                m_UserInstance.UpdateCompitionTimes(CompetitionType.eBIG_AWARD_COMPETITION, instanceInfo.scene_id);
            }
        }
        return null;
    }
        
    bool IsRewardRaceOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_AWARD);
    }
}

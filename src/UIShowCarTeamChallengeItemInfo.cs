/*
 * Shows one car-team challenge slot: who holds it, its reward, and a challenge or claim button.
 * ShowRacingInfo stores the level, server entry and holder record. It then picks one of four
 * RaceState button states, based on whether there is a holder, whether the holder is the current
 * user, and which countdowns are running. Countdowns tick through InvokeRepeating every 0.2
 * seconds, recomputing remaining time from a duration and a receive time. At zero, each countdown
 * cancels itself and resets the button or clears the holder. Server events for claimed rewards,
 * beaten cars and player data update the same widgets while the component is enabled.
 */
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;

public class UIShowCarTeamChallengeItemInfo : Controller
{
    /// <summary>
    /// CanChallenge and CanGetReward show an active button, RewardCd shows it grayed, and FailCD
    /// hides it and shows the cooldown panel.
    /// </summary>
    enum RaceState
    {
        CanChallenge,
        RewardCd,
        CanGetReward,
        FailCD
    }
    public UILabel m_TeamNameLabel;
    public UILabel m_PlayerName;
    public UILabel m_RewardLabel;
    public UILabel m_RewardIntroLabel;
    public UnityEngine.GameObject m_CoinSprite;
    public UnityEngine.GameObject m_DiaSprite;
    public UnityEngine.GameObject m_OnTheListPanel;
    public UILabel m_OnTheListTimeLabel;
    public UnityEngine.GameObject m_TimesPanel;
    public UILabel m_CDTimeLabel;
    public UITexture m_CarTexture;
    public UnityEngine.GameObject m_RaceButton;
    public UISprite m_RaceButtonSprite;
    public UILabel m_RaceButtonLabel;
    /// <summary>
    /// Set to the same level as m_Level; ShowRewardPanel reads m_Level.
    /// </summary>
    private LevelDataInfo m_level;
    private ClientCompetitionEle m_ServerInfo;
    private string m_LevelName;
    /// <summary>
    /// Texture the car widget had when ShowRacingInfo ran, before any car icon replaced it;
    /// ResetChallenge restores it.
    /// </summary>
    private UnityEngine.Texture m_DefaultTexture;

    public UISprite mRefreshTimeIcon;
    public UILabel mRefreshTimeTitle;
    
    private DataUserInfo m_UserInfo;

    private int m_Index;
    /// <summary>
    /// Reference time passed with each slot duration to TimeUtils.RemainTime; the listing and
    /// reward countdowns are measured against it.
    /// </summary>
    private uint m_ReceiveTime;
    private LevelDataInfo m_Level;
    [UnityEngine.HideInInspector]
    public uint m_CharIdx;
    [UnityEngine.HideInInspector]
    public uint m_SlotID;
    [UnityEngine.HideInInspector]
    public uint m_CarID;
    [UnityEngine.HideInInspector]
    public CarTeamChallInfoEle mEle;
    /// <summary>
    /// Reward config found by the level's ExType; ShowRewardPanel(true) returns without changes
    /// while it is null.
    /// </summary>
    private InstanceRewardConfigInfo rewardInfo;

    //时间
    uint hours;
    uint mintues;
    uint seconds;
    uint tempTime;

    uint vhours;
    uint vmintues;
    uint vseconds;
    uint vtempTime;

    uint khours;
    uint kmintues;
    uint kseconds;
    uint ktempTime;
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        // Each handler registered here is removed in OnDisable.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT, OnHandleChallengeEvent);
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT, OnHandleChallengeEvent);
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
    }

    /**
     * 显示比赛信息
     */
    public void ShowRacingInfo(ClientCompetitionEle ele, LevelDataInfo level, CarTeamChallInfoEle teamEle, uint slotID, uint receiveTime)
    {
        // A null level returns before any field is set, leaving the item unchanged.
        if (level == null)
        {
            LogManager.Log("本地的关卡数据为空！");
            return;
        }

        m_DefaultTexture = m_CarTexture.mainTexture;
        m_level = level;
        m_ServerInfo = ele;
        m_LevelName = level.Name;
        m_ReceiveTime = receiveTime;

        mEle = teamEle;
        m_Level = level;
        m_SlotID = slotID;

        m_UserInfo = DataUserManager.Singleton().GetUserInfo();
        
        rewardInfo = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType(13u, 0, level.ExType);
        // With no holder, the panel shows the level's own reward, and the button depends only on
        // the user's challenge cooldown.
        if (mEle == null)
        {
            ShowRewardPanel(false);
            //摆放player名称、车队名称、上榜倒计时
            m_PlayerName.text = string.Empty;
            m_TeamNameLabel.text = "上榜车队：暂无";
            m_OnTheListPanel.SetActive(false);
            //玩家cd？
            if (TimeUtils.RemainTime(m_UserInfo.carTeamChallengeCD, m_UserInfo.receiveTeamChallCDTime) > 0)
            {
                ShowRaceButton(RaceState.FailCD);
                InvokeRepeating("RefreshFailCDTime", 0.0f, 0.2f);
            }
            else
            { 
                //可以挑战
                ShowRaceButton(RaceState.CanChallenge);
            }
        }
        else
        {
            m_CarID = mEle.car_tid;
            m_CharIdx = mEle.char_id;

            // If no player data is returned, the name and team labels keep their text until
            // OnHandlePlayerInfo delivers data for m_CharIdx.
            playerGlobalData gd = FriendsDataManager.Instance.GetPlayerGlobalData(m_CharIdx);
            //摆放player名称、车队名称、上榜倒计时
            if (gd != null)
            {
                if (!string.IsNullOrEmpty(gd.name))
                {
                    m_PlayerName.text = string.Format(Localization.Get("CAR_CHALLENGE_1", true), gd.name);
                }
                else
                {
                    m_PlayerName.text = Localization.Get("CAR_CHALLENGE_0", true);
                }

                m_TeamNameLabel.text = "[ffffff]上榜车队[-] [6dbbe8]" + gd.group_name + "";
            }

            CarConfigInfo carInfo = DataConfigCar.Singleton().getCarConfigInfo(m_CarID);

            if (carInfo != null)
            {
                // The icon changes only when both the car config and its texture load; otherwise
                // the previous texture stays.
                UnityEngine.Texture carTexture = ResourcesManager.Singleton().LoadCarTextureIconInResources(carInfo.Icon);
                if (carTexture != null)
                {
                    m_CarTexture.mainTexture = carTexture;
                    m_CarTexture.MakePixelPerfect();
                }
            }


            // If the current user holds the slot, the claimable reward is shown and the button
            // waits on reward_left_time. For any other holder, the user may challenge once their
            // own cooldown has passed.
            if (m_CharIdx == m_UserInfo.ID)
            {
                ShowRewardPanel(true);
                if (TimeUtils.RemainTime(mEle.reward_left_time, m_ReceiveTime) > 0)
                {
                    ShowRaceButton(RaceState.RewardCd);
                    InvokeRepeating("RefreshRewardTime", 0.0f, 0.2f);
                }
                else
                {
                    ShowRaceButton(RaceState.CanGetReward);
                }
            }
            else
            {
                if (TimeUtils.RemainTime(m_UserInfo.carTeamChallengeCD, m_UserInfo.receiveTeamChallCDTime) > 0)
                {
                    ShowRaceButton(RaceState.FailCD);
                    ShowRewardPanel(false);
                    InvokeRepeating("RefreshFailCDTime", 0.0f, 0.2f);
                }
                else
                {
                    ShowRaceButton(RaceState.CanChallenge);
                    ShowRewardPanel(false);
                }
            }
 
            //摆放奖励、上榜倒计时
            m_OnTheListPanel.SetActive(true);
            // The listing countdown runs for every holder. If it has already ended, the label
            // reads 0 and no timer starts, so the holder is not cleared here.
            if (TimeUtils.RemainTime(mEle.capture_left_time, m_ReceiveTime) > 0)
            {
                InvokeRepeating("RefreshOnTheListTime", 0.0f, 0.2f);
            }
            else
            { 
                m_OnTheListTimeLabel.text = "0";
            }

           
         }


    }

    private object OnHandlePlayerInfo( object pSender)
    {
        playerGlobalData gd = pSender as playerGlobalData;
        // Applies only to the player holding this slot, with the same label format as
        // ShowRacingInfo.
        if (gd == null || gd.char_id != m_CharIdx)
        {
            return null;
        }

        if (gd != null)
        {
            if (!string.IsNullOrEmpty(gd.name))
            {
                m_PlayerName.text = string.Format(Localization.Get("CAR_CHALLENGE_1", true), gd.name);
            }
            else
            {
                m_PlayerName.text = Localization.Get("CAR_CHALLENGE_0", true);
            }

            m_TeamNameLabel.text = "[ffffff]上榜车队[-] [6dbbe8]" + gd.group_name + "";
        }

        return null;
    }

    /// <summary>
    /// 显示比赛按钮
    /// </summary>
    /// <param name="currentState"></param>
    void ShowRaceButton(RaceState currentState)
    {
        switch (currentState)
        {
            case RaceState.CanChallenge:
                {
                    m_TimesPanel.SetActive(false);
                    m_RaceButton.SetActive(true);
                    m_RaceButtonSprite.spriteName = "UI_Common_4";
                    m_RaceButtonLabel.text = "挑战赛事";
                }
                break;
            case RaceState.RewardCd:
                {
                    m_TimesPanel.SetActive(false);
                    m_RaceButton.SetActive(true);
                    m_RaceButtonSprite.spriteName = "UI_Common_Button_12";
                    // Only the two reward states set the gray flag; CanChallenge leaves it as it
                    // is, so ResetChallenge clears it separately.
                    m_RaceButtonSprite.SetIsGray(true);
                    m_RaceButtonLabel.text = "领取奖励";
                }
                break;
            case RaceState.CanGetReward:
                {
                    m_TimesPanel.SetActive(false);
                    m_RaceButton.SetActive(true);
                    m_RaceButtonSprite.spriteName = "UI_Common_Button_12";
                    m_RaceButtonSprite.SetIsGray(false);
                    m_RaceButtonLabel.text = "领取奖励";
                }
                break;
            case RaceState.FailCD:
                {
                    m_TimesPanel.SetActive(true);
                    m_RaceButton.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示奖励面板
    /// </summary>
    /// <param name="IsOnList"></param>
    void ShowRewardPanel(bool IsOnList)
    {
        // True shows what the holder can claim from rewardInfo; false shows what a challenge win
        // gives from the level config. The first reward type picks the diamond or coin icon.
        if (IsOnList)
        {
            if (rewardInfo == null)
            {
                return;
            }
            m_RewardLabel.gameObject.SetActive(true);
            m_RewardIntroLabel.text = "当前可以领取";
            m_RewardLabel.text = rewardInfo.RewardValue[0].ToString();

            if (rewardInfo.RewardID[0] == (uint)ProgressDefinition.GetKeyType.kOwnDia)  //Sprite_Dia
            {
                m_DiaSprite.SetActive(true);
                m_CoinSprite.SetActive(false);
            }
            else if (rewardInfo.RewardID[0] == (uint)ProgressDefinition.GetKeyType.kOwnMoney)  //Sprite_Coin
            {
                m_DiaSprite.SetActive(false);
                m_CoinSprite.SetActive(true);
            }
            else
            {
                // Any other reward type hides both icons and both labels.
                m_DiaSprite.SetActive(false);
                m_CoinSprite.SetActive(false);
                m_RewardLabel.gameObject.SetActive(false);
                m_RewardIntroLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            m_RewardLabel.gameObject.SetActive(true);
            m_RewardIntroLabel.text = "挑战成功可获";
            m_RewardLabel.text = m_Level.RewardResource_Value[0].ToString();

            if (m_Level.RewardResource_Type[0] == (uint)ProgressDefinition.GetKeyType.kOwnDia)  //Sprite_Dia
            {
                m_DiaSprite.SetActive(true);
                m_CoinSprite.SetActive(false);
            }
            else if (m_Level.RewardResource_Type[0] == (uint)ProgressDefinition.GetKeyType.kOwnMoney)  //Sprite_Coin
            {
                m_DiaSprite.SetActive(false);
                m_CoinSprite.SetActive(true);
            }
            else if (m_Level.RewardResource_Type[0] == 0)
            {
                m_DiaSprite.SetActive(false);
                m_CoinSprite.SetActive(false);
                m_RewardLabel.gameObject.SetActive(false);
                m_RewardIntroLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 刷新挑战倒计时
    /// </summary>
    void RefreshFailCDTime()
    {
        // Recomputed from the stored cooldown on every tick rather than counted down locally.
        tempTime = TimeUtils.RemainTime(m_UserInfo.carTeamChallengeCD, m_UserInfo.receiveTeamChallCDTime);
        hours = TimeUtils.GetHours(tempTime);
        mintues = TimeUtils.GetMinutes(tempTime);
        seconds = TimeUtils.GetSeconds(tempTime);

        string timeStr = string.Empty;
        // Each part is zero-padded below 10: hours 1, minutes 2 and seconds 5 give "01:02:05",
        // while hours of 10 or more print as they are.
        if (hours < 10)
        {
            timeStr += "0" + hours + ":";
        }
        else
        {
            timeStr += hours + ":";
        }
        if (mintues < 10)
        {
            timeStr += "0" + mintues + ":";
        }
        else
        {
            timeStr += mintues + ":";
        }

        if (seconds < 10)
        {
            timeStr += "0" + seconds;
        }
        else
        {
            timeStr += seconds;
        }

        // tempTime is unsigned, so this fires only at exactly zero. The button returns to
        // CanChallenge, but the holder is kept.
        if (tempTime <= 0)
        {
            CancelInvoke("RefreshFailCDTime");
            ResetChallenge(false);
        }

        m_CDTimeLabel.text = timeStr;
    }


    /// <summary>
    /// 刷新上榜倒计时
    /// </summary>
    void RefreshOnTheListTime()
    {
        // When mEle is null, the previous vtempTime is reused.
        if (mEle != null)
        {
            vtempTime = TimeUtils.RemainTime(mEle.capture_left_time, m_ReceiveTime);

        }
        vhours = TimeUtils.GetHours(vtempTime);
        vmintues = TimeUtils.GetMinutes(vtempTime);
        vseconds = TimeUtils.GetSeconds(vtempTime);

        string timeStr = string.Empty;
        if (vhours < 10)
        {
            timeStr += "0" + vhours + ":";
        }
        else
        {
            timeStr += vhours + ":";
        }
        if (vmintues < 10)
        {
            timeStr += "0" + vmintues + ":";
        }
        else
        {
            timeStr += vmintues + ":";
        }

        if (vseconds < 10)
        {
            timeStr += "0" + vseconds;
        }
        else
        {
            timeStr += vseconds;
        }

        // When the listing ends, the reward timer is cancelled too, and ResetChallenge(true)
        // clears the holder, car icon and name labels.
        if (vtempTime <= 0)
        {
            CancelInvoke("RefreshOnTheListTime");
            CancelInvoke("RefreshRewardTime");
            ResetChallenge(true);
        }

        m_OnTheListTimeLabel.text = timeStr;
    }

    /// <summary>
    /// 刷新领取冷却时间
    /// </summary>
    void RefreshRewardTime()
    {
        if (mEle != null)
        {
            ktempTime = TimeUtils.RemainTime(mEle.reward_left_time, m_ReceiveTime);
        }
        khours = TimeUtils.GetHours(ktempTime);
        kmintues = TimeUtils.GetMinutes(ktempTime);
        kseconds = TimeUtils.GetSeconds(ktempTime);

        string timeStr = string.Empty;
        if (khours < 10)
        {
            timeStr += "0" + khours + ":";
        }
        else
        {
            timeStr += khours + ":";
        }
        if (kmintues < 10)
        {
            timeStr += "0" + kmintues + ":";
        }
        else
        {
            timeStr += kmintues + ":";
        }

        if (kseconds < 10)
        {
            timeStr += "0" + kseconds;
        }
        else
        {
            timeStr += kseconds;
        }

        // At zero the reward becomes claimable: the label text changes, the button loses its gray,
        // and the timer stops itself.
        if (ktempTime <= 0)
        {
            CancelInvoke("RefreshRewardTime");
            m_RewardIntroLabel.text = "当前可以领取";
            m_RaceButtonSprite.SetIsGray(false);
            return;
        }

        // For example, 0 hours, 4 minutes and 10 seconds left shows "00:04:10后可领".
        m_RewardIntroLabel.text = timeStr + "后可领";
    }
    /// <summary>
    /// 重置奖励信息
    /// </summary>
    void ResetAward()
    {
        // Stops the cooldown timer, hides its panel and overwrites param_1 and scene_id of the
        // server entry.
        CancelInvoke("RefreshFailCDTime");
        m_TimesPanel.SetActive(false);

        m_ServerInfo.param_1 = 0;
        m_ServerInfo.scene_id = 1;
    }

    void ResetChallenge(bool clearPlayedInfo)
    {
        ShowRaceButton(RaceState.CanChallenge);
        ShowRewardPanel(false);

        m_RaceButtonSprite.m_IsGray = false;
        // True also drops the holder and restores the empty-slot look, as when the listing time
        // runs out. False, used when the user's cooldown ends, only resets the button and reward
        // panel.
        if (clearPlayedInfo)
        {
            mEle = null;
            m_CharIdx = 0;
            m_CarID = 0;

            m_CarTexture.mainTexture = m_DefaultTexture;
            m_CarTexture.MakePixelPerfect();

            m_PlayerName.text = string.Empty;
            m_TeamNameLabel.text = "上榜车队：暂无";
            m_OnTheListPanel.SetActive(false);
            m_RaceButton.SetActive(true);
        }
    }


    /// <summary>
    /// 处理领取
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleGetAwardResult(object pSender)
    {
        RepCarTeamChallAwardResult res = pSender as RepCarTeamChallAwardResult;
        // Only a successful result (result_type 1) for this item's slot is applied.
        if (res.result_type == 1 && res.slot_id == m_SlotID)
        {
            //摆放领取成功逻辑
            ShowRaceButton(RaceState.RewardCd);
            // The new cooldown is Function_Value[1] plus the time elapsed since m_ReceiveTime.
            // RefreshRewardTime passes m_ReceiveTime to RemainTime as the reference, so the offset
            // makes the countdown start from the claim.
            mEle.reward_left_time = (uint)rewardInfo.Function_Value[1] + (TimeUtils.RealtimeSinceStartup - m_ReceiveTime);
            InvokeRepeating("RefreshRewardTime", 0.0f, 0.2f);
        }

        return null;
    }
    private object OnHandleChallengeEvent(object pSender)
    {
        NotifyCarChallengeEvent evt = pSender as NotifyCarChallengeEvent;

        // Reacts only when the beaten car is this slot's car: it shows the cooldown panel, zeroes
        // param_1, and posts a tip naming the level and the challenger.
        if (evt.car_idx == m_CarID)
        {

            CancelInvoke("RefreshTime");
            m_TimesPanel.SetActive(true);
            m_ServerInfo.param_1 = 0;


            string ntfBeatedString = string.Format(Localization.Get("RACE_CARCHANLLENGE_BEATED1", true),
                m_LevelName, evt.challenger_name
            );
            //提示车辆比赛失败
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true), ntfBeatedString,
                new string[] { Localization.Get("COMMON_KNOW", true) },
                null, null, null, true, true)
            );
        }

        return null;
    }
}

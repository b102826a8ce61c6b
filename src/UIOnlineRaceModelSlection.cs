/*
 * Runs the online race mode selection screen. ShowUI caches the user record and sets up the
 * first-win reward panel. Start fills in the PVP stats, wires the buttons and may show one
 * tutorial step. A mode button click builds a RaceInfo and sends it to a grade selection screen
 * through UI events. Player detail requests go out at start and again 1.5 seconds after a
 * level-init event, and their replies refresh score, win rate and title icon. ShowUI must run
 * before Start, because Start reads m_UserInfo without a null check.
 */
using UnityEngine;
using static GameEvent;
using zenvodor.protocol;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;

public class UIOnlineRaceModelSlection : UIBase
{
    public UIToggle onlyFriendTog;
    public GameObject doubleModelButton;
    public GameObject sixModelButton;
    public GameObject diaModelButton;
	public GameObject diaModelButton_B;
    public GameObject showHonorButton;
    public UITexture titleIcon;
    public UILabel pvpScore;
    public UILabel pvpWinRate;
    public UILabel honorLabel;
    public UILabel pvpStreakWin;
    public UILabel introLabel;
    public UILabel introLabel_Four;
    public UILabel introLabel_FourDiamond;

	//首胜引导信息
	public GameObject m_FirstWinPanel;
	public UILabel m_FirstWinIntroLabel;
	public UITexture m_FirstWinIcon;
	public GameObject m_RewardTipButton;

    //信息
    private uint myID = 0;
    private DataUserInfo m_UserInfo = null;
	private ItemConfigInfo m_FirstWinRewardItem=null;
	private string timeString;

    void Start()
    {
        RaceDataInfo info = DataConfigRace.Singleton().GetTargetRace((uint)CompetitionType.eONLINE_COMPETITION, MainType.None);
        if (info != null)
        {
            SetTitle(info.Name);
        }
        else
        {
            SetTitle("在线赛");
        }
        myID = m_UserInfo.ID;
        honorLabel.text = m_UserInfo.honor.ToString();
        pvpScore.text = m_UserInfo.pvp_score.ToString(); 
        introLabel.text= Localization.Get("RACE_ONLINE_ACTIVITY");
        introLabel_FourDiamond.text = Localization.Get("RACE_FOUR_DIAMOND_ONLINE_HINT");
        introLabel_Four.text= Localization.Get("RACE_FOUR_ONLINE_HINT");

        // With no races played the rate is shown as 0, which avoids a division by zero; otherwise
        // it is truncated, e.g. 2 wins of 3 races gives 66.67, shown as 66.
        if (m_UserInfo.pvp_total_times == 0)
        {
            pvpWinRate.text = "0";
        }
        else
        {
            pvpWinRate.text = ((int)(m_UserInfo.pvp_win_times / (float)m_UserInfo.pvp_total_times * 100)).ToString();
        }
        pvpStreakWin.text = m_UserInfo.pvpWinStreakTimes + "场";
        // The reply arrives through OnPlayerDetailInfo, registered in OnEnable, and overwrites the
        // score and win rate set above.
        FriendsDataManager.Instance.ReqGetPlayerDetail(myID);
        //按钮的逻辑相应
        UIEventListener.Get(doubleModelButton).onClick = SelectionRaceReady;
        UIEventListener.Get(sixModelButton).onClick = SelectionRaceReady;
        UIEventListener.Get(diaModelButton).onClick = SelectionRaceReady;
		UIEventListener.Get(diaModelButton_B).onClick = SelectionRaceReady;
        UIEventListener.Get(showHonorButton).onClick = OnClickShowHonorButton;
		UIEventListener.Get (m_RewardTipButton).onClick = OnClickShowReward;
        // Runs last, so the guide opens over a screen whose labels and buttons are already set up.
        showGuide();
    }

    void OnEnable()
    {
        // On the first enable ShowUI may not have cached the user yet, so the honor label is
        // refreshed only when the record exists.
        if (m_UserInfo != null)
        {
            honorLabel.text = m_UserInfo.honor.ToString();
        }
        // Registered here and removed in OnDisable, so a hidden screen stops reacting to detail
        // replies and level-init events.
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_DETAIL_INFO, OnPlayerDetailInfo);

        RegistListen(FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_DETAIL_INFO, OnPlayerDetailInfo);
        UnRegistListen(FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
    }
    public override void ShowUI(object pSender)
    {
        // Cached for Start, OnEnable and the first-win panel, all of which read it.
        this.m_UserInfo = DataUserManager.Singleton().GetUserInfo();
		InitFirstWinInfo ();
    }

    private object OnHandleListenInitLevelFinish(object pSender)
    {
        // Invoke resolves the method by its name string, so renaming DelayReqDetailInfo silently
        // breaks this delayed request.
        this.Invoke("DelayReqDetailInfo", 1.5f);
        return null;
    }
    private void DelayReqDetailInfo()
    {
        // Covers a level-init event that arrives before Start has set myID.
        if (myID == 0)
        {
            myID = DataUserManager.Singleton().GetUserInfo().ID;
        }
        FriendsDataManager.Instance.ReqGetPlayerDetail(myID);
    }

    private void showGuide()
    {
        // Checks the three guide bits in order and starts only the first one not yet set, marking
        // it done, so each run of Start advances the online tutorial by at most one step.
        if ((UIGuideManager.GUIDE_Online_1 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Online_1);
            UIGuideManager.Singleton().setCurGuideId(1111);
            UIGuideManager.Singleton().showGuide();
           
        }
        else if ((UIGuideManager.GUIDE_Online_2 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Online_2);
            UIGuideManager.Singleton().setCurGuideId(1121);
            UIGuideManager.Singleton().showGuide();
          
        }
        else if ((UIGuideManager.GUIDE_Online_3 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Online_3);
            UIGuideManager.Singleton().setCurGuideId(1131);
            UIGuideManager.Singleton().showGuide();
          
        }
       
    }
    void Update()
    {
    }

	private void InitFirstWinInfo()
	{
        // Without a configured first-win item, the whole panel is hidden and no countdown or click
        // handler is set up.
        m_FirstWinRewardItem = DataConfigItem.Singleton().getItemConfigInfo(DataConfigGame.FirstWin);
		if (m_FirstWinRewardItem == null) {
            m_FirstWinPanel.SetActive(false);
			return;
		}
		Texture icon = m_FirstWinRewardItem.mainTexture;
		m_FirstWinIcon.mainTexture = icon;
		m_FirstWinIcon.MakePixelPerfect ();

		// A zero time means the first-win reward can be claimed now; any other value starts a
		// grayed-out countdown.
		if(m_UserInfo.GetPVPFirstWinTime==0)
		{
			m_FirstWinIntroLabel.text=Localization.Get("RACE_FIRSTWIN_REWARD");
		}
		else
		{
			m_FirstWinIcon.m_IsGray=true;
			m_FirstWinIntroLabel.text=Localization.Get("RACE_FIRSTWIN_TIME");
			// Cancelled first so that calling ShowUI again does not stack a second repeating
			// timer.
			CancelInvoke("ShowFirstWinTime");
			// The zero delay replaces the raw template set above at once, and the label then
			// updates every 0.2 seconds.
			InvokeRepeating("ShowFirstWinTime", 0f,0.2f);
		}
		UIEventListener.Get (m_FirstWinPanel).onClick = OnclickFirstWinItem;
	}
  
	private void ShowFirstWinTime()
	{
		// When the time reaches zero, the reward text and normal icon come back and the timer
		// stops itself.
		if(m_UserInfo.GetPVPFirstWinTime==0)
		{
            m_FirstWinIntroLabel.text = Localization.Get("RACE_FIRSTWIN_REWARD");
			m_FirstWinIcon.m_IsGray=false;
			CancelInvoke("ShowFirstWinTime");
			return;
		}
		// Each part is zero-padded to two digits, e.g. 5 hours, 7 minutes and 42 seconds give
		// "05:07:42".
		uint hours = TimeUtils.GetHours(m_UserInfo.GetPVPFirstWinTime);
		uint mins = TimeUtils.GetMinutes(m_UserInfo.GetPVPFirstWinTime);
		uint Secs = TimeUtils.GetSeconds(m_UserInfo.GetPVPFirstWinTime);
        timeString = string.Empty;
		if (hours < 10) {
            timeString += "0" + hours + ":";
		}
		else
		{
            timeString = timeString + hours + ":";
		}
		if (mins < 10) {
            timeString += "0" + mins + ":";
		}
		else
		{
            timeString = timeString + mins + ":";
		}
		if (Secs < 10) {
            timeString = timeString + "0" + Secs;
		}
		else
		{
			timeString+=Secs;
		}

        // The formatted time is put into the localized template in place of {0}.
        timeString = Localization.Get("RACE_FIRSTWIN_TIME").Replace("{0}", timeString);
        m_FirstWinIntroLabel.text = timeString;
        LogManager.Log(timeString);
	}

    void OnClickShowReward(GameObject arg)
	{
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIPVPRewardRuleInterface";
        // The online competition rank config is passed as the sender, for the reward rule screen
        // to display.
        showInfo.pSender = DataConfigRank.Singleton().GetTargetRanks(CompetitionType.eONLINE_COMPETITION, 0u);
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, showInfo);
	}
	private void OnclickFirstWinItem(GameObject arg)
	{
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIItemInfoBox";
        showInfo.pSender = m_FirstWinRewardItem;
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, showInfo);
	}
    //按钮的逻辑相应
    void SelectionRaceReady(GameObject button)
    {
        RaceInfo raceInfo = new RaceInfo();
        raceInfo.competitionType = CompetitionType.eONLINE_COMPETITION;

        // Buttons are told apart by GameObject name, so the four mode buttons need distinct names;
        // the first matching branch wins.
        if (button.name == (doubleModelButton.name))
        {
            // With the friends-only toggle on, the double mode is matched against friends only.
            if(onlyFriendTog.value)
                raceInfo.m_RaceModel = PvpModel.ePVP_DOUBLE_FRIEND_MODEL;
            else
                raceInfo.m_RaceModel = PvpModel.ePVP_DOUBLE_MODEL;
        }
        else if (button.name == (sixModelButton.name))
        {
            raceInfo.m_RaceModel = PvpModel.ePVP_FOUR_MODEL;
            // Times are divided by 3600 and truncated to whole hours, e.g. 43200 gives 12, for the
            // closed-hours hint.
            uint openHour = (uint)(DataConfigGame.PVPOpenTime / 3600);
            uint closeHour = (uint)(DataConfigGame.PVPCloseTime / 3600);
            // When the four-player race is closed, a tip with the open hours is shown and no race
            // screen opens.
            if (!IsPVPOpen())
            {
                ActivityInfo pvpActivity = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_PVP);
                string hintString = Localization.Get("RACE_ONLINE_OPENTIME");
                hintString = hintString.Replace("{0}", openHour.ToString());
                hintString = hintString.Replace("{1}", closeHour.ToString());
                SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), hintString + "\n", new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                return;
            }
        }
        else if (button.name == (diaModelButton_B.name))//四钻赛开始时间
        {
            raceInfo.m_RaceModel = PvpModel.ePVP_DIAMOND_FOUR_MODEL;
            // The diamond four mode has its own open check and its own grade selection screen, so
            // it returns without reaching the shared path below.
            if (!IsFourDiamondPVPOpen())
            {
                string hintString = Localization.Get("RACE_FOUR_DIAMOND_ONLINE_OPENTIME");
                SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), hintString + "\n", new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                return ;
            }
            else
            {
                // Stops the first-win countdown before the screen is left.
                CancelInvoke("ShowFirstWinTime");
                raceInfo.selectedCarIDs.Clear();
                ShowUIInfo showInfo3 = new ShowUIInfo();
                showInfo3.pSender = raceInfo;
                showInfo3.UIName = "UIOnlineRaceGradeSelectionDiamondFour";
                SendEvent(UIEvent.EVENT_UI_SHOW_UI, showInfo3);
                return;
            }

        }
        else if (button.name == (diaModelButton.name))
        {
            // The diamond double mode needs no open-time check and goes straight on to the shared
            // path.
            raceInfo.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
        }

        // Shared path for double, four and diamond double modes: stop the countdown, clear any
        // previous car choice and open the grade selection screen with the race info.
        CancelInvoke("ShowFirstWinTime");
        raceInfo.selectedCarIDs.Clear();
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.pSender = raceInfo;
        showInfo.UIName = "UIOnlineRaceGradeSelection";
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    private bool IsPVPOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_PVP);
    }

    private bool IsFourDiamondPVPOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BLACK_FAST_SPEED_PVP);
    }

    object OnPlayerDetailInfo(object pSender)
    {
        PlayerDetailInfo info = pSender as PlayerDetailInfo;
        if (info != null)
        {
            // Detail replies may be for other players, so only the current player's reply updates
            // these labels.
            if (info.char_id == myID)
            {
                pvpScore.text = info.pvp_score.ToString();
                // A zero rate gets a text label instead of "0%"; any other value is shown with a
                // percent sign.
                if (info.win_rate == 0)
                {
                    pvpWinRate.text = "未有胜场";
                }
                else
                {
                    pvpWinRate.text = info.win_rate + "%";
                }
                // The title icon is picked from the title config by PVP score, then resized to its
                // texture.
                TitleConfigInfo titleInfo = DataConfigTitle.Singleton().GetInfoByValue(info.pvp_score);
                titleIcon.mainTexture = ResourcesManager.Singleton().LoadIconTitleTexture(titleInfo.icon);
                titleIcon.MakePixelPerfect();
            }
        }
        return null;
    }
    void OnClickReturn()
    {
        LogManager.Log("返回！");
        // Hides this screen by sending its UI name with the hide event.
        SendEvent(UIEvent.EVENT_UI_HIDE_UI, "UIOnlineRaceModelSelection");
    }
    void OnClickShowHonorButton(GameObject arg)
    {
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIShop";
        // The shop screen receives this number as its sender.
        showInfo.pSender = (uint)8;
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }
}

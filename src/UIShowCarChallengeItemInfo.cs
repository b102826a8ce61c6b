/*
 * Shows one car-challenge entry: the car's name and icon, a race button whose text and background
 * follow the server element, the tries left from the VIP race config, and coin and diamond
 * rewards. ShowRacingInfo picks the state from the ClientCompetitionEle, and two of those states
 * start a RefreshTime countdown through InvokeRepeating. When the countdown runs out, ResetAward
 * or ResetChallenge, chosen by m_RefreshCheckType, switches the view and edits the stored element
 * to match. Award results and challenge notices, heard only while enabled, redraw the entry when
 * they concern m_CarID.
 */
using System;
using UnityEngine;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;
using static GameEvent;

public class UIShowCarChallengeItemInfo : Controller
{
    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        // Award results come through RegistEvent and challenge notices through RegistListen. Each
        // must be removed in OnDisable with the matching removal call.
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, new RegistFunction(this.OnHandleGetAwardResult));
        base.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT, new RegistFunction(this.OnHandleChallengeEvent));
    }

    private void OnDisable()
    {
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, new RegistFunction(this.OnHandleGetAwardResult));
        base.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT, new RegistFunction(this.OnHandleChallengeEvent));
    }

    public void ShowRacingInfo(ClientCompetitionEle ele, LevelDataInfo level, bool hadCar)
    {
        // With no level data nothing is drawn, not even the car icon, and the stored level and
        // element keep their earlier values.
        if (level == null)
        {
            LogManager.Log("本地的关卡数据为空！");
            return;
        }
        this.m_level = level;
        this.m_ServerInfo = ele;
        this.m_LevelName = level.Name;
        // The event handlers and the modify-car button all use m_CarID, taken from the level's
        // Unlock_CarsID.
        this.m_CarID = (uint)level.Unlock_CarsID;
        CarConfigInfo carConfigInfo = DataConfigCar.Singleton().getCarConfigInfo(level.Unlock_CarsID);
        this.m_CarNameLabel.text = carConfigInfo.Name;
        
        Texture tex = ResourcesManager.Singleton().LoadCarTextureIconInResources(carConfigInfo.Icon);
        if (tex != null)
        {
            this.m_CarTexture.mainTexture = tex;
            m_CarTexture.MakePixelPerfect();
        }
        // hadCar chooses between the owned layout (the tries panel plus one of the states below)
        // and the not-owned layout further down.
        if (hadCar)
        {
            this.m_TimesPanel.SetActive(true);
            this.m_NoHaveLabel.SetActive(false);
            this.m_CountDownPanel.SetActive(false);
            // The states are tested in order, so a nonzero param_1 wins: param_1 5 with param_2 7
            // counts down param_1. With param_1 at 0, a nonzero scene_id shows the UICarChallenge3
            // button even if param_2 is set. A null element matches no branch and leaves the
            // button as it was.
            if (ele != null && ele.param_1 != 0u)
            {
                this.m_RaceButtonLabel.gameObject.SetActive(false);
                this.m_BgSprite_1.SetActive(false);
                this.m_BgSprite_2.SetActive(false);
                this.m_BgSprite_3.SetActive(false);
                this.m_CountDownPanel.SetActive(true);
                mCurrentColor = mWinColor;
                mRefreshTimeTitle.text = OtherTool.ConvertColorToNGUIColor(mCurrentColor) + Localization.Get("UICarChallenge2");
                mRefreshTimeIcon.spriteName = "UIOwnerRace_9";
                // The server value plus 2 becomes the end value: a param_1 of 100 gives 102, which
                // RefreshTime passes to TimeUtils.RemainTime with receiveCarChallengeTime. The
                // first tick runs at once, then every 0.2 seconds.
                this.m_LeftTime = ele.param_1 + 2u;
                InvokeRepeating("RefreshTime", 0, 0.2f);
                // 1 tells RefreshTime to call ResetAward when the remaining time reaches 0.
                m_RefreshCheckType = 1;
            }
            else if (ele != null && ele.param_1 == 0u && ele.scene_id > 0u)
            {
                this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge3");
                this.m_BgSprite_1.SetActive(false);
                this.m_BgSprite_2.SetActive(false);
                this.m_BgSprite_3.SetActive(true);
            }
            else if (ele != null && ele.param_2 != 0u)
            {
                this.m_RaceButtonLabel.gameObject.SetActive(false);
                this.m_BgSprite_1.SetActive(false);
                this.m_BgSprite_2.SetActive(false);
                this.m_BgSprite_3.SetActive(false);
                this.m_CountDownPanel.SetActive(true);
                mCurrentColor = mFailedColor;
                mRefreshTimeTitle.text = OtherTool.ConvertColorToNGUIColor(mCurrentColor) + Localization.Get("UICarChallenge4");
                mRefreshTimeIcon.spriteName = "UIOwnerRace_11";
                this.m_LeftTime = ele.param_2 + 2u;
                InvokeRepeating("RefreshTime", 0, 0.2f);
                // 2 tells RefreshTime to call ResetChallenge when the remaining time reaches 0.
                m_RefreshCheckType = 2;
            }
            else if (ele != null && ele.param_1 == 0u && ele.scene_id == 0u)
            {
                this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge5");
                this.m_BgSprite_1.SetActive(false);
                this.m_BgSprite_2.SetActive(true);
                this.m_BgSprite_3.SetActive(false);
            }
           
            // The lookup uses the player's current VIP level; the same lookup without a level is
            // used below only for the hint text.
            VIPRaceConfigInfo VIPRaceInfo = DataConfigVIPRace.Singleton().GetVIPRaceConfigInfo((uint)level.MainType, level.ExType, (uint)DataUserManager.Singleton().GetUserInfo().VipLevel);
            if (ele != null)
            {
                if (VIPRaceInfo != null)
                {
                    // Tries left are floored at 0: a Count of 5 with 2 times used shows 3, and
                    // with 6 used shows 0. Without an element, the full Count is shown.
                    if (VIPRaceInfo.Count <= ele.times)
                    {
                        this.m_TimesLabel.text = "" + 0;
                    }
                    else
                    {
                        this.m_TimesLabel.text = (VIPRaceInfo.Count - ele.times) + "";
                    }
                }
            }
            else if (VIPRaceInfo != null)
            {
                this.m_TimesLabel.text = VIPRaceInfo.Count + "";
            }
            // A missing VIPRaceInfo is skipped here, as above. A Count of 0
            // means this VIP level gets no tries, so the title switches to a hint and the number
            // is hidden.
            if (VIPRaceInfo != null && VIPRaceInfo.Count <= 0u)
            {
                // The lookup without a VIP level supplies the Level that UICarChallenge7 is
                // formatted with, and the plain UICarChallenge6 text is used when it finds
                // nothing.
                VIPRaceConfigInfo extend = DataConfigVIPRace.Singleton().GetVIPRaceConfigInfo((uint)level.MainType, level.ExType);
                if (extend == null)
                {
                    this.m_TimesTitle.text = Localization.Get("UICarChallenge6");
                }
                else
                {
                    this.m_TimesTitle.text = string.Format(Localization.Get("UICarChallenge7"), extend.Level);
                }
                this.m_TimesLabel.enabled = false;
            }
            // The modify-car click is wired only in the owned layout; the not-owned layout never
            // sets it.
            UIEventListener.Get(this.m_ModifyButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickModifyCarButton);
        }
        else
        {
            this.m_TimesPanel.SetActive(false);
            this.m_NoHaveLabel.SetActive(true);
            this.m_RaceButtonLabel.gameObject.SetActive(true);
            this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge8");
            this.m_BgSprite_1.SetActive(true);
            this.m_BgSprite_2.SetActive(false);
            this.m_BgSprite_3.SetActive(false);

            // The not-owned look greys the car and lowers both alphas: 100/255 is about 0.39 for
            // the background and 220/255 about 0.86 for the car.
            this.m_CarTexture.m_IsGray = true;
            this.m_BGSprite.alpha = 100f / 255;
            this.m_CarTexture.alpha = 220f / 255;

        }
        
        // Rewards are looked up by main and extra type with 0 as the middle argument, whether or
        // not the car is owned. RewardValue must hold at least two entries.
        InstanceRewardConfigInfo instanceRewardConfigInfo = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType((uint)level.MainType, 0u, level.ExType);
        if (instanceRewardConfigInfo != null)
        {
            // Values of 100000 or more are divided by 10000 and suffixed with the TXT_24 text:
            // 250000 shows 25, while 99999 is shown as it is. Index 1 feeds the coin label and
            // index 0 the diamond label.
            if (instanceRewardConfigInfo.RewardValue[1] >= 100000u)
            {
                this.m_CoinRewardLabel.text = (instanceRewardConfigInfo.RewardValue[1] / 10000f).ToString() + Localization.Get("TXT_24");
            }
            else
            {
                this.m_CoinRewardLabel.text = instanceRewardConfigInfo.RewardValue[1] + "";
            }
            if (instanceRewardConfigInfo.RewardValue[0] >= 100000u)
            {
                this.m_DiaRewardLabel.text = (instanceRewardConfigInfo.RewardValue[0] / 10000f).ToString() + Localization.Get("TXT_24");
            }
            else
            {
                this.m_DiaRewardLabel.text = instanceRewardConfigInfo.RewardValue[0] + "";
            }
        }
    }

    private void OnClickModifyCarButton(GameObject arg)
    {
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIUpdateCarInterface";
        // The car's m_CarParmmeter comes from UICarPort, so the port must hold an entry for
        // m_CarID.
        showUIInfo.pSender = UICarPort.Singleton().GetPortWithCarID(this.m_CarID).m_CarParmmeter;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    private void ShowPlayerInfo(GameObject arg)
    {
        // Does nothing while m_CharIDx is 0.
        if (this.m_CharIDx == 0u)
        {
            return;
        }
        LogManager.Log("显示玩家信息！");
        UIPlayerShowInfo sender = new UIPlayerShowInfo
        {
            car_id = this.m_CarID,
            char_id = this.m_CharIDx
        };
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIPlayerDetailInfo";
        showUIInfo.pSender = sender;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    private void RefreshTime()
    {
        // The remaining time is recomputed on every tick from m_LeftTime and
        // receiveCarChallengeTime instead of being counted down here.
        this.tempTime = TimeUtils.RemainTime(this.m_LeftTime, DataUserManager.Singleton().GetUserInstance().receiveCarChallengeTime);
        this.hours = TimeUtils.GetHours(this.tempTime);
        this.mintues = TimeUtils.GetMinutes(this.tempTime);
        this.seconds = TimeUtils.GetSeconds(this.tempTime);
        string text = string.Empty;
        // Each part is padded to two digits, so 5 hours, 3 minutes and 9 seconds give 05:03:09;
        // parts of 10 or more are written as they are.
        if (this.hours < 10u)
        {
            text = text + "0" + this.hours + ":";
        }
        else
        {
            text = text + this.hours + ":";
        }
        if (this.mintues < 10u)
        {
            text = text + "0" + this.mintues + ":";
        }
        else
        {
            text = text +this.mintues+ ":";
        }
        if (this.seconds < 10u)
        {
            text += "0" + this.seconds;
        }
        else
        {
            text += this.seconds;
        }
        // tempTime is unsigned, so this fires when it reaches 0. The reset cancels later ticks,
        // but the label below is still written once on this tick.
        if (tempTime <= 0)
        {
            switch (m_RefreshCheckType)
            {
                case 1:
                    ResetAward();
                    break;
                case 2:
                    ResetChallenge();
                    break;
                default:
                    break;
            }
        }
        // The colour chosen when the countdown started is prefixed as an NGUI colour code.
        this.m_CountDownLabel.text = OtherTool.ConvertColorToNGUIColor(mCurrentColor) + text;
    }

    private void ResetAward()
    {
        this.CancelInvoke("RefreshTime");
        this.m_TimesPanel.SetActive(true);
        this.m_NoHaveLabel.SetActive(false);
        this.m_CountDownPanel.SetActive(false);
        this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge3");
        this.m_RaceButtonLabel.gameObject.SetActive(true);
        this.m_BgSprite_1.SetActive(false);
        this.m_BgSprite_2.SetActive(false);
        this.m_BgSprite_3.SetActive(true);
        // Clearing param_1 and setting scene_id to 1 makes the stored element match the
        // UICarChallenge3 state. A later ShowRacingInfo with the same element then shows that
        // state instead of restarting the countdown.
        this.m_ServerInfo.param_1 = 0u;
        m_ServerInfo.scene_id = 1u;
    }

    private void ResetChallenge()
    {
        this.CancelInvoke("RefreshTime");
        this.m_TimesPanel.SetActive(true);
        this.m_NoHaveLabel.SetActive(false);
        this.m_CountDownPanel.SetActive(false);
        this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge5");
        this.m_RaceButtonLabel.gameObject.SetActive(true);
        this.m_BgSprite_1.SetActive(false);
        this.m_BgSprite_2.SetActive(true);
        this.m_BgSprite_3.SetActive(false);
        // Clearing param_2 keeps a later ShowRacingInfo with the same element from restarting the
        // challenge countdown.
        this.m_ServerInfo.param_2 = 0u;
    }

    private object OnHandleGetAwardResult(object pSender)
    {
        RepCarChallengeAwardResult repCarChallengeAwardResult = pSender as RepCarChallengeAwardResult;
        // Only a result_type of 1 for this entry's car changes anything; every other result is
        // ignored.
        if (repCarChallengeAwardResult.result_type == 1 && repCarChallengeAwardResult.car_tid == this.m_CarID)
        {
            this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge5");
            this.m_BgSprite_1.SetActive(false);
            this.m_BgSprite_2.SetActive(true);
            this.m_BgSprite_3.SetActive(false);
            if (this.m_level != null)
            {
                // Recomputes the tries left with the same VIP lookup as ShowRacingInfo, so it
                // needs m_level from an earlier ShowRacingInfo.
                VIPRaceConfigInfo VIPraceInfo = DataConfigVIPRace.Singleton().GetVIPRaceConfigInfo((uint)this.m_level.MainType, this.m_level.ExType, (uint)DataUserManager.Singleton().GetUserInfo().VipLevel);
                if (this.m_ServerInfo != null)
                {
                    if (VIPraceInfo != null)
                    {
                        this.m_TimesLabel.text = (VIPraceInfo.Count - this.m_ServerInfo.times) + "";
                    }
                }
                else if (VIPraceInfo != null)
                {
                    this.m_TimesLabel.text = VIPraceInfo.Count + "";
                }
            }
        }
        return null;
    }

    private object OnHandleChallengeEvent(object pSender)
    {
        NotifyCarChallengeEvent notifyCarChallengeEvent = pSender as NotifyCarChallengeEvent;
        // Only a notice for this entry's car applies. It stops any running countdown, returns to
        // the UICarChallenge5 state, clears param_1, and shows a tip built from the level name and
        // the challenger's name.
        if (notifyCarChallengeEvent.car_idx == this.m_CarID)
        {
            this.CancelInvoke("RefreshTime");
            this.m_TimesPanel.SetActive(true);
            this.m_NoHaveLabel.SetActive(false);
            this.m_CountDownPanel.SetActive(false);
            this.m_RaceButtonLabel.text = Localization.Get("UICarChallenge5");
            this.m_RaceButtonLabel.gameObject.SetActive(true);
            this.m_BgSprite_1.SetActive(false);
            this.m_BgSprite_2.SetActive(true);
            this.m_BgSprite_3.SetActive(false);
            if (this.m_ServerInfo != null)
            {
                this.m_ServerInfo.param_1 = 0u;
            }
            string newString = string.Format(Localization.Get("RACE_CARCHANLLENGE_BEATED1"), this.m_LevelName, notifyCarChallengeEvent.challenger_name);
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), newString, new string[]
            {
                Localization.Get("COMMON_KNOW")
            }, null, null, null, true, true));
        }
        return null;
    }

    public UILabel m_CarNameLabel;

    public UILabel m_CoinRewardLabel;

    public UILabel m_DiaRewardLabel;

    public UILabel m_RaceButtonLabel;

    public UILabel m_TimesLabel;

    public UILabel m_CountDownLabel;

    public UILabel m_TimesTitle;

    public GameObject m_BgSprite_1;

    public GameObject m_BgSprite_2;

    public GameObject m_BgSprite_3;

    public UIButton m_ModifyButton;

    public GameObject m_TimesPanel;

    public GameObject m_CountDownPanel;

    public GameObject m_NoHaveLabel;

    public UITexture m_CarTexture;

    public UISprite m_BGSprite;

    private uint m_CarID;

    private LevelDataInfo m_level;

    private ClientCompetitionEle m_ServerInfo;

    private string m_LevelName;

    private uint m_CharIDx;

    /// <summary>
    /// End value handed to TimeUtils.RemainTime, with the added 2 already included.
    /// </summary>
    private uint m_LeftTime;

    /// <summary>
    /// Set to 1 or 2 by the ShowRacingInfo branch that starts a countdown, and 0 until one has
    /// started.
    /// </summary>
    private int m_RefreshCheckType;

    public Color mFailedColor;

    public Color mWinColor;

    public UISprite mRefreshTimeIcon;

    public UILabel mRefreshTimeTitle;

    /// <summary>
    /// The win or fail colour, copied when a countdown starts and used for both its title and its
    /// digits.
    /// </summary>
    private Color mCurrentColor;

    private uint hours;

    private uint mintues;

    private uint seconds;

    private uint tempTime;
}

/*
 * Drives the start screen for one classic race level. ShowUI takes a level id as sender and sets
 * m_RacingID, currentLevelData and m_CompitionEle, which Start and the helpers it calls then read.
 * Start draws the title, the cached rank list, the entry fee, the level controls, one pending
 * guide and the slide-in tween. While the panel is enabled, the classical result event and rank
 * list replies rebuild the rank grid. The start button checks stamina and money, requests the
 * scene transfer and disables itself; OnHandleRepEnterSceneBase re-enables it after a relogin back
 * to the lobby and updates the play count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;

public class UIClassicRacingStartControl : UIRaceStartBase
{
    public UILabel m_RaceNameLabel;
    public UILabel m_IntroductionLabel;
    public UILabel m_TargetLabel;
    public UILabel m_RankName;

    public Transform raceIconPanel;
    public UILabel m_RewardTimeLabel;
    public Transform m_BgTexture;
    public GameObject m_CoinSprite;
    public GameObject m_DiamondSprite;
    public UILabel m_CostLabel;
    public GameObject m_IntroLabel;

    public TweenColor tweenColor;
    public TweenPosition tweenPos;

    public UIGrid uiGrid;//排行版
    public UIScrollView scrollView;
    public UnityEngine.Object m_RangingItemPrefab;
    public UIButton startButton;
    /// <summary>
    /// Set by InitEnterFee and read by IsEnoughMoney; both stay 0 when no fee is shown.
    /// </summary>
    private uint m_CurrentCostType;
    private uint m_CurrentLevelEntryfee;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Registered here and removed in OnDisable, so ShowRankInfo runs only while this panel is
        // active.
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT, ShowRankInfo);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT, ShowRankInfo);
    }

    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(transform);
    }

    protected override void Start()
    {
        base.Start();

        //设置标题
        SetTitle(currentLevelData.Intro);

        m_RankInfo = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCLASSICAL_COMPETITION, true);

        if (m_RankInfo != null)
            ShowRankItem(m_RankInfo.m_RankDataList);

        InitEnterFee();

        InitControl();

        LogManager.Log("经典赛ID:" + m_RacingID);

        //引导
        showGuide();

        MoveControl();
    }

    void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
            return;
        }
     
        // Children are matched by name against the enum name of ExType; only the matching icon
        // child is left active.
        for (int i = 0; i < raceIconPanel.childCount; i++)
        {
            if (raceIconPanel.GetChild(i).name == ((InstanceRuleType)currentLevelData.ExType).ToString())
            {
                 raceIconPanel.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                 raceIconPanel.GetChild(i).gameObject.SetActive(false);
            }
        }

        // The background prefab is looked up by the same enum name and placed under m_BgTexture.
        GameObject obj = Instantiate(ResourcesManager.Singleton().LoadRaceStartBGTextureIconInResources(((InstanceRuleType)currentLevelData.ExType).ToString())) as GameObject;
        OtherTool.FixTransformParent(m_BgTexture, obj.transform);
        
        m_RaceNameLabel.text = currentLevelData.Intro;//关卡名称
        m_IntroductionLabel.text = DataConfigScene.Singleton().GetTargetSceneName(currentLevelData.MapPrefab);
        m_TargetLabel.text = currentLevelData.RuleIntro;
    
        string rank = ((m_CompitionEle == null) ? 0 : m_CompitionEle.param_1).ToString();

        // Appends a unit suffix to the rank text: ExType 13 uses TXT_20, 10 and 11 use TXT_19, 12
        // uses TXT_25, and any other type adds nothing.
        switch (currentLevelData.ExType)
        {
            case 13: //单圈计时赛
                rank += Localization.Get("TXT_20", true);
                break;
            case 10:
                rank += Localization.Get("TXT_19", true);
                break;
            case 11:
                rank += Localization.Get("TXT_19", true);
                break;
            case 12:
                rank += Localization.Get("TXT_25", true);
                break;
            default:
                break;
        }

        // Drops the last character of Intro before formatting it into the UIClassicRaceControl_6
        // text, so "ABC" becomes "AB"; an empty Intro makes Substring throw.
        m_RankName.text = string.Format(Localization.Get("UIClassicRaceControl_6", true), currentLevelData.Intro.Substring(0, currentLevelData.Intro.Length - 1));

        // Assigned rather than added, so calling InitControl again still leaves a single click
        // handler.
        UIEventListener.Get(startButton.gameObject).onClick = StartGameButtonOnClick;
    }

    /// <summary>
    /// 初始化报名费
    /// </summary>
    void InitEnterFee()
    {
        // The reward config is looked up by classical competition type, 0 and the level's SubType.
        InstanceRewardConfigInfo rewardinfo = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType((uint)CompetitionType.eCLASSICAL_COMPETITION, (uint)0, currentLevelData.SubType);
        // The fee appears only when the config and element both exist and times is nonzero;
        // otherwise both currency icons, the intro label and the cost label are hidden.
        if (rewardinfo != null && m_CompitionEle != null && m_CompitionEle.times != 0)
        {
            m_CurrentCostType = rewardinfo.CostID;
            // Fee grows geometrically with times played: CostValue[0] * CostValue[1]^(times-1),
            // truncated to uint. With CostValue {100, 2} and times 3 this gives 100 * 4 = 400;
            // times 1 gives the base 100.
            m_CurrentLevelEntryfee = (uint)(rewardinfo.CostValue[0] * Mathf.Pow(rewardinfo.CostValue[1], m_CompitionEle.times - 1));
            m_CostLabel.text = m_CurrentLevelEntryfee.ToString();
            if (m_CurrentCostType == (uint)LeagueRewardCostType.DIAMOND)
            {
                m_DiamondSprite.SetActive(true);
                m_CoinSprite.SetActive(false);
            }
            else
            {
                m_DiamondSprite.SetActive(false);
                m_CoinSprite.SetActive(true);
            }
            LogManager.Log("m_CurrentLevelEntryfee:" + m_CurrentLevelEntryfee + " Times:" + m_CompitionEle.times);
        }
        else
        {
            m_DiamondSprite.SetActive(false);
            m_CoinSprite.SetActive(false);
            m_IntroLabel.SetActive(false);
            m_CostLabel.gameObject.SetActive(false);
        }
    }

    uint GetMyRank()
    {
        // Returns the ranking of the entry whose char_idx equals the current user's ID, or 0 when
        // there is no rank info, the list is empty or the user is absent.
        if(m_RankInfo!=null&&m_RankInfo.m_RankDataList.Count!=0)
        {
           RankItemInfo item = m_RankInfo.m_RankDataList.Find(p => p.char_idx == DataUserManager.Singleton().GetUserInfo().ID);
           if(item!=null)
           {
               return item.ranking;
           }
        }
        return 0;
    }

    void Update()
    {
    }

    //界面滑动出效果
    private void MoveControl()
    {
        // Scales the tween's end x and its duration by scale_x: with to.x 400, duration 0.5 and
        // scale_x 1.5, the panel slides to 600 over 0.75 seconds.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration *= scale_x;
        tweenPos.PlayForward();
    }
    //外部调用显示特效
    public void BgTextureColorChange()
    {
        // Rewinds and replays both tweens, reusing the scaled target and duration that MoveControl
        // set.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    object OnHandleUpdateInstance(object pSender)
    {
        RepGlobalInstanceList repInfo = (RepGlobalInstanceList)pSender;
        // Acts only on a finished classical reply, reloading rank info and rebuilding the
        // controls; any other reply is ignored.
        if (repInfo.competition_type == CompetitionType.eCLASSICAL_COMPETITION && repInfo.is_finish == 1)
        {
            LogManager.Log("更新经典赛数据！");
            m_RankInfo = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCLASSICAL_COMPETITION, true);
            InitControl();
        }
        return null;
    }

    object ShowRankInfo(object pSender)
    {
        m_RankInfo = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCLASSICAL_COMPETITION, false);
        if (m_RankInfo != null)
            ShowRankItem(m_RankInfo.m_RankDataList);
        return null;
    }

    public override void ShowUI(object pSender)
    {
        // A null sender leaves the previous level fields in place; any sender other than a boxed
        // uint makes the cast throw.
        if (pSender == null)
            return;
        m_RacingID = (uint)pSender;
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        // May give null, which InitEnterFee and IsEnoughMoney both treat as free entry.
        m_CompitionEle = m_UserInstance.GetSingleCompetitionEle(currentLevelData.MainType, m_RacingID);
        LogManager.Log("当前关卡ID：" + m_RacingID);
    }

    //重置时间
    private void RefreshRewardTime()
    {
        uint seconds = m_UserInstance.classicalResetTime;
        uint hour = TimeUtils.GetHours(seconds);
        uint minutes = TimeUtils.GetMinutes(seconds);
        uint second = TimeUtils.GetSeconds(seconds);
        string str = Localization.Get("UIClassicRaceControl_7", true);//"距离竞技圈重置还有"
        // Each part below 10 gets a leading zero, so hour 1, minutes 2 and seconds 5 give
        // "01:02:05".
        if (hour < 10)
            str += "0" + hour + ":";
        else
            str += hour + ":";
        if (minutes < 10)
            str += "0" + minutes + ":";
        else
            str += minutes + ":";
        if (second < 10)
            str += "0" + second + Localization.Get("UIClassicRaceControl_7", true);
        else
            str += second + Localization.Get("UIClassicRaceControl_7", true);
        m_RewardTimeLabel.text = str;
    }

    //得到目标名次的奖励
    private uint GetTargetRankRewrd(int rank, RankDataInfo rankData)
    {
        //用这种方法只能检测到关卡中没有第90名的奖励时应该显示的奖励   90以上的玩家应该没有奖励或者显示获取不到奖励
        uint reward = 0;

        // A rank of 0 or below yields 0, a rank past the array uses the last entry (rank 5 with
        // three values gives RewardValue[2]), and any other rank reads index rank-1.
        if (rank <= 0)
            return 0;

        if (rank > rankData.RewardValue.Length)
        {
            reward = rankData.RewardValue[rankData.RewardValue.Length - 1];

        }
        else
            reward = rankData.RewardValue[rank - 1];

        LogManager.Log("rank:" + rank + " reward:" + reward);
        return reward;
    }

    protected override object OnHandleRankListInstance(object pSender)
    {
        RepFriendCompDataList repInfo = pSender as RepFriendCompDataList;
        // Rank data is reloaded only for a finished classical reply.
        if (repInfo.data_type == CompetitionType.eCLASSICAL_COMPETITION && repInfo.is_finish == 1)
        {
            m_RankInfo = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCLASSICAL_COMPETITION, false);
            if (m_RankInfo != null)
                ShowRankItem(m_RankInfo.m_RankDataList);
        }
        // Runs whatever the reply type or finish flag is.
        InitControl();
        return null;
    }

    //显示排名
    void ShowRankItem(List<RankItemInfo> ranks)
    {
        // Destroys children from last to first so that indices stay valid while the grid is
        // emptied before new items are added.
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
        }

        //默认显示自己的排名
        int showPosition = 0;

        for (int i = 0; i < ranks.Count; i++)
        {
            // Null entries are skipped but still use up their index, so item ids and showPosition
            // keep following list positions.
            if (ranks[i] == null)
                continue;
            LogManager.Log("排行榜个数：" + ranks.Count + " " + i.ToString() + ranks[i].char_idx);

            // 实例化
            GameObject obj = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid.transform);
            UIPlayerInfo su = obj.GetComponent<UIPlayerInfo>();

            su.ShowRankInfo(ranks[i], currentLevelData);

            if (ranks[i].char_idx == userManager.GetUserInfo().ID)
                showPosition = i;
        }

        uiGrid.Reposition();
       
        //定位自己的排名
        if (ranks.Count > 6 && showPosition > 5)
            showPosition -= 5;
        else
            showPosition = 0;

        scrollView.ScrollTo(showPosition, false);

        // Repositions again after 0.1 seconds; Invoke finds the method by its name string, so
        // renaming DelayToReposition breaks this without a compile error.
        Invoke("DelayToReposition", 0.1f);
    }

    void DelayToReposition()
    {
        uiGrid.Reposition();
    }

    private void StartGameButtonOnClick(System.Object arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        if (currentLevelData == null)
            return;

        // Below one stamina point the buy-stamina flow starts directly with choice 0 and no scene
        // request is made.
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return;
        }
        //先判断金钱是否足够
        if (!IsEnoughMoney())
            return;

        ReqTransferScene();

        // Disabled after the request to block repeated taps; only the relogin branch of
        // OnHandleRepEnterSceneBase turns it back on.
        startButton.SetEnable(false);
    }

    void PayForGame(int index, object vobj)
    {
        // Index 0 is the first tip button; any other choice does nothing.
        if (index == 0)
        {
            ReqTransferScene();
            startButton.SetEnable(false);
        }
    }

    private bool IsEnoughMoney()
    {
        // No element or zero plays means no fee, matching InitEnterFee hiding the cost.
        if (m_CompitionEle == null || m_CompitionEle.times == 0)
            return true;

        LogManager.Log("Times:" + m_CompitionEle.times + " Cost:" + m_CurrentLevelEntryfee);

        // Compares the matching wallet with the fee; a cost type that is neither diamond nor coin
        // fails here and gets the coin tip below.
        if ((m_CurrentCostType == (uint)LeagueRewardCostType.DIAMOND && userManager.GetUserInfo().DiamondCount >= m_CurrentLevelEntryfee) || (m_CurrentCostType == (uint)LeagueRewardCostType.COIN && userManager.GetUserInfo().CoinCount >= m_CurrentLevelEntryfee))
            return true;
        // Shows a one-button tip whose callback opens the shop at the diamond or coin price page.
        if (m_CurrentCostType == (uint)LeagueRewardCostType.DIAMOND)
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_NODIAMOND", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, GoToShop, (int)CheckPlatformType.PRICE_TYPE_DIAMOND));
        else
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_NOGOLD", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, GoToShop, (int)CheckPlatformType.PRICE_TYPE_COIN));
        return false;
    }

    void GoToBuyPhysical(int index, object vObj)
    {
        if (index == 0)
            ReqBuyPower();
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        base.OnHandleRepEnterSceneBase(arg);

        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // After a relogin from the lobby or login scene, the button is re-enabled and the
            // play-count update below is skipped.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                //如果是上一个场景是大厅或者登录场景，则重连成功后按钮标记恢复能点击状态
                startButton.SetEnable(true);
                return null;
            }
        }
        //更新完服务器消息后，最后更新该经典赛参与次数
        if (m_UserInstance == null)
        {
            LogManager.LogError("m_UserInstance为空！");
            return null;
        }

        // The play count is updated only when the element's param_2 is above zero.
        if (m_CompitionEle!=null&&m_CompitionEle.param_2 > 0)
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eCLASSICAL_COMPETITION, m_RacingID);

        return null;
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        // This interface is hidden before the level list for the same ExType is shown.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIClassicRacingStartInterface");
        ShowUIInfo showinfo = new ShowUIInfo();
        showinfo.UIName = "UIClassicRacingLevelInterface";
        showinfo.pSender = DataConfigRace.Singleton().GetTargetRace((uint)currentLevelData.ExType, MainType.None);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
    }

    void showGuide()
    {
        // Only the first guide whose flag is still clear is marked and shown, so each Start shows
        // at most one of the three in order.
        if ((UIGuideManager.GUIDE_Classic_1 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Classic_1);
            UIGuideManager.Singleton().setCurGuideId(611);
            UIGuideManager.Singleton().showGuide();
        }
        else if ((UIGuideManager.GUIDE_Classic_2 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Classic_2);
            UIGuideManager.Singleton().setCurGuideId(621);
            UIGuideManager.Singleton().showGuide();
        }
        else if ((UIGuideManager.GUIDE_Classic_3 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Classic_3);
            UIGuideManager.Singleton().setCurGuideId(631);
            UIGuideManager.Singleton().showGuide();
        }
    }
}

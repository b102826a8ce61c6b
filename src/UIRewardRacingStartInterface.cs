/*
 * Drives the start screen for the single-level bounty race. On Start it reads the bounty
 * competition entry from the user instance and loads the matching level config into
 * currentLevelData. It then fills the labels, asks the server for the server-wide bounty count and
 * may show one guide step. Server replies update the count label, or reload the entry when the
 * server reports the level finished. The start button checks level data, stamina and, where
 * MatchParam_Type[2] is 3, the VIP-based attempt allowance. Only then does it request the scene
 * transfer; the enter-scene reply updates the stored play counts.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app;
using zenvodor.app.scene;
/// <summary>
/// 悬赏赛关卡规则说明：
/// 1、只有一个关卡
/// </summary>
public class UIRewardRacingStartInterface : UIRaceStartBase
{
    public UILabel raceNameLabel;
    public UILabel levelLabel;
    public UILabel rewardLabel;
    public UILabel rewardCountLabel;
    public UILabel accessTimesLabel;
    public UIButton startButton;

    //排行奖励
    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public UnityEngine.Object m_RangingItemPrefab = null;

    /// <summary>
    /// Bounty competition entries from m_UserInstance; only the first entry becomes kr, in line
    /// with the single-level rule above.
    /// </summary>
    private List<ClientCompetitionEle> m_ServerGoldInfo;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each listener added here is removed in OnDisable with the same handler, so these replies
        // are handled only while the panel is enabled.
        base.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, this.OnHandleUpdateInstance);
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_TOTAL_OFFER_REWARD_TIMES, OnHandleRewardTimes);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        base.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, this.OnHandleUpdateInstance);
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_TOTAL_OFFER_REWARD_TIMES, OnHandleRewardTimes);
    }
    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(base.transform);
    }
    protected override void Start()
    {
        base.Start();
        
        // Scales only the clip width by scale_x; x, y and height are copied unchanged. For
        // example, a 600-wide region with scale_x 1.2 becomes 720 wide.
        UnityEngine.Vector4 region = scrollView.gameObject.GetComponent<UIPanel>().baseClipRegion;
        scrollView.gameObject.GetComponent<UIPanel>().baseClipRegion = new UnityEngine.Vector4(
            region.x, region.y, region.z * scale_x, region.w);

        // With an empty list, kr and currentLevelData keep their previous values, and
        // RefreshRaceInfo logs an error if kr is null.
        m_ServerGoldInfo = m_UserInstance.GetTargetCompitionList(CompetitionType.eREWARD_COMPETITION, 0);
        if (m_ServerGoldInfo.Count != 0)
        {
            kr = m_ServerGoldInfo[0];
            m_RacingID = kr.scene_id;

            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        }

        RefreshRaceInfo();
        SetTitle("悬赏赛");
        UIEventListener.Get(startButton.gameObject).onClick = StartGameButtonOnClick;

        //发送请求
        ReqTotalOfferRewardTimes rewardTimes = new ReqTotalOfferRewardTimes();
        // The reply arrives through OnHandleRewardTimes, registered in OnEnable.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TOTAL_OFFER_REWARD_TIMES, rewardTimes);

        showGuide();
    }

    /**
     * 显示悬赏赛引导
     */
    private void showGuide()
    {

        // Shows at most one guide step per call. The first of the three reward guide flags not yet
        // set in GuideFlag is marked, its guide is selected and shown, and the method returns.
        // Once all three flags are set, nothing happens.
        if ((UIGuideManager.GUIDE_Reward_1 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Reward_1);
            UIGuideManager.Singleton().setCurGuideId(911u);
            UIGuideManager.Singleton().showGuide();
            return;
        }
        if ((UIGuideManager.GUIDE_Reward_2 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Reward_2);
            UIGuideManager.Singleton().setCurGuideId(921u);
            UIGuideManager.Singleton().showGuide();
            return;
        }
        if ((UIGuideManager.GUIDE_Reward_3 & UIGuideManager.GuideFlag) <= 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Reward_3);
            UIGuideManager.Singleton().setCurGuideId(931u);
            UIGuideManager.Singleton().showGuide();
            return;
        }
    }

    void Update()
    {

    }

    private object OnHandleUpdateInstance(object pSender)
    {
        RepGlobalInstanceList ret = (RepGlobalInstanceList)pSender;
        // Ignores replies for other competition types, and bounty replies whose is_finish is not
        // 1.
        if (ret.competition_type != zenvodor.app.scene.CompetitionType.eREWARD_COMPETITION || ret.is_finish != 1)
        {
            return null;
        }

        LogManager.Log("更新悬赏赛数据！");

        //服务端通知当前关卡完成
        m_ServerGoldInfo = m_UserInstance.GetTargetCompitionList(CompetitionType.eREWARD_COMPETITION, 0);

        kr = m_ServerGoldInfo[0];
        m_RacingID = kr.scene_id;

        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);

        RefreshRaceInfo();
        return null;
    }

    /**
     * 刷新全服悬赏次数
     */
    private object OnHandleRewardTimes(object pSender)
    {
        RepTotalOfferRewardTimes rewardTimes = pSender as RepTotalOfferRewardTimes;
        LogManager.Log("全服悬赏次数：" + rewardTimes.times);
        rewardCountLabel.text = "" + rewardTimes.times;
        // When match parameter 3 has type 4, its value is appended as a cap: times 37 with
        // MatchParam_Value[3] 100 gives "37/100". Otherwise the bare count is shown.
        if (currentLevelData != null && currentLevelData.MatchParam_Type[3] == 4u)
        {
            rewardCountLabel.text += "/" + currentLevelData.MatchParam_Value[3];
        }
        return null;
    }

    private void ShowRankItem(List<RankItemInfo> ranks)
    {
        //PRE移除上一次显示的条目
        for (int i = uiGrid.transform.childCount - 1; i >= 0 && uiGrid.transform.childCount > 0; --i)
        {
            UnityEngine.GameObject.DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
        }
        // Null entries are skipped but keep their index, so the uint passed to CreateNewItem
        // matches the position in ranks.
        for (int i = 0; i < ranks.Count; ++i)
        {
            if (ranks[i] == null)
            {
                continue;
            }

            UnityEngine.GameObject go = CreateNewItem(m_RangingItemPrefab,
                (uint)i, uiGrid.transform, UnityEngine.Vector3.zero, UnityEngine.Vector3.zero);
            go.GetComponent<UIPlayerInfo>().ShowRankInfo(ranks[i], currentLevelData);
            //控制player不可能被点击
            if (ranks.Count < 5)
            {
                go.GetComponent<UnityEngine.BoxCollider>().enabled = false;
            }
        }
        uiGrid.Reposition();
    }

    private void RefreshRaceInfo()
    {
        if (kr == null)
        {
            UnityEngine.Debug.LogError("服务端的黄金赛关卡数据为空！");
            return;
        }

        raceNameLabel.text = currentLevelData.Name;

        levelLabel.text = GetQuality(currentLevelData.ExType);
        rewardLabel.text = currentLevelData.RewardResource_Value[0].ToString() + "金币";

        // Remaining attempts are VipLevel + 1 - kr.param_1, shown as 0 when VipLevel is below
        // param_1. For example, VIP 3 with param_1 2 shows 2, and VIP 1 with param_1 3 shows 0.
        if ((int)(m_UserInfo.VipLevel - kr.param_1) < 0)
        {
            accessTimesLabel.text = "0";
        }
        else
        {
            accessTimesLabel.text = "" + (m_UserInfo.VipLevel + 1 - (int)kr.param_1);
        }
    }

    private string GetQuality(uint qua)
    {
        string str = string.Empty;
        // Maps ExType 0 to 4 onto grades C through SS; any other value yields an empty string.
        switch (qua)
        {
            case 0:
                str = "C级通缉令";
                break;
            case 1:
                str = "B级通缉令";
                break;
            case 2:
                str = "A级通缉令";
                break;
            case 3:
                str = "S级通缉令";
                break;
            case 4:
                str = "SS级通缉令";
                break;
            default: break;
        }
        return str;
    }

    protected override object OnHandleCompletitionResetTime(object pSender)
    {
        base.OnHandleCompletitionResetTime(pSender);

        return null;
    }

    private void StartGameButtonOnClick(object arg)
    {

        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame", -1.0f);

        if (currentLevelData == null)
        {
            LogManager.Log("本地的关卡数据为空！");
            return;
        }

        // Below one stamina point, the buy-stamina flow starts; GoToBuyPhysical requests the
        // purchase only for button index 0.
        if (userManager.GetUserInfo().PhysicalCount < 1.0f)
        {
            this.GoToBuyPhysical(0, null);
            return;
        }

        // The attempt check applies only when the third match parameter type is 3. It uses the
        // same VipLevel - kr.param_1 test that shows 0 in RefreshRaceInfo.
        if (currentLevelData.MatchParam_Type[2] == 3u)
        {
            if ((int)(m_UserInfo.VipLevel - kr.param_1) < 0)
            {
                // At VIP level 12 the tip only says no attempts remain. Below it, the tip's button
                // opens the VIP shop through GoToVIP.
                if (m_UserInfo.VipLevel == 12)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                                Localization.Get("UITIP_HINT", true), Localization.Get("RACE_REWARD_NOTIMES", true),
                                    new string[] { Localization.Get("UITIP_SUBMIT", true) },
                                    null, null, null, true, true)
                            );
                }
                else
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                                Localization.Get("UITIP_HINT", true), Localization.Get("RACE_REWARD_UPDATEVIP", true),
                                new string[] { Localization.Get("RACE_REWARD_GOVIP", true) },
                                null, GoToVIP, null, true, true)
                            );
                }
                return;
            }
         }

        //请求更换场景
        ReqTransferScene();
        // Disabled once the transfer is requested; in this class, only the relogin branch of
        // OnHandleRepEnterSceneBase enables it again.
        startButton.SetEnable(false);
    }

    private bool CanEntryGame()
    {
        //检查次数是否已经达到
        m_ServerGoldInfo = m_UserInstance.GetTargetCompitionList(CompetitionType.eREWARD_COMPETITION, 0);
        if (m_ServerGoldInfo != null)
        {
            // Finds the entry by the current level ID and allows entry while MatchParam_Value[1]
            // exceeds kr.param_1 by at least 1. For example, 5 and 4 pass, but 5 and 5 fail.
            kr = m_ServerGoldInfo.Find(p => p.scene_id == currentLevelData.ID);
            if (kr != null)
            {
                if ((int)(currentLevelData.MatchParam_Value[1] - kr.param_1) >= 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //index==0表示确定
    private void GoToBuyPhysical(int index, object vObj)
    {
        if (index == 0)
            this.ReqBuyPower();
    }
    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        //处理界面
        base.OnHandleRepEnterSceneBase(arg);

        //处理断网重连的逻辑
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            //如果关卡编号是0表示刚从登陆界面进入游戏，不处理
            //如果最后场景的编号是大厅场景的编号，表示刚攻略成功，没有退出界面就断线，不处理
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 ||
                    NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                startButton.SetEnable(true);
                return null;
            }
        }

        //处理刷新黄金赛数据
        if (m_UserInstance != null)
        {
            // Updates the stored bounty competition counts for m_RacingID.
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eREWARD_COMPETITION, m_RacingID);
        }
        return null;
    }

    private void GoToVIP(int index, object vObj)
    {
        if (index == 0)
        {
            LogManager.Log("进入VIP商城！");
            ShowUIInfo sInfo = new ShowUIInfo();
            sInfo.UIName = "Main_UIProfile";
            // Opens the profile UI on its VIP tab; index 0 is the tip's only button.
            sInfo.pSender = UIProfile.TAG_VIP;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sInfo);
        }
    }

    private void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIRewardRacingStartInterface");
    }
}

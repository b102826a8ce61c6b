/*
 * Defines UIResultRewardInfo, which a caller passes to ShowUI, and a reward panel that lists the
 * rewards of a finished race. ShowUI reads the race type and that type's competition count to find
 * the cost of the next double-reward purchase; fillInfo then sets labels, creates one grid item
 * per reward and sizes the background. The reward button hides the panel, opens a grade or
 * rank-animation UI, or sends a transfer request. The double button checks currency and asks the
 * server to multiply the result. The server replies come back through OnHandleMultipleResult and
 * OnHandleEnterScene. The second one always initializes the career map level and attaches the UI
 * that fits the race type.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using zenvodor;
using static zenvodor.protocol.ss2c;

public class UIResultRewardInfo
{
    /// <summary>
    /// Rewards shown as grid items; fillInfo treats null as an empty list and then shows the
    /// no-reward tip.
    /// </summary>
    public List<RewardElemInfo> m_rewardInfoList;
    /// <summary>
    /// When set and the race is not a chapter reward, the reward button opens the rank animation
    /// instead of sending a transfer.
    /// </summary>
    public UIResultRankAnimationInfo m_RankInfo;
    public bool m_IsPVP;
    public bool m_IsCarTeam;
    /// <summary>
    /// In chapter mode, the reward button only hides this panel, and m_Param picks between its two
    /// button labels.
    /// </summary>
    public bool m_IsChapterReward;
    public bool m_Param;
    public bool m_distanceChallenge;
    public bool m_driftChallenge;
    public uint m_PassID;
    public bool m_isCarTeamChallenge;
    public RepInstanceResult resultInfo;
    /// <summary>
    /// A GameSceneType value cast to uint; it selects the double-cost config, the double button and
    /// the UI opened after the scene transfer.
    /// </summary>
    public uint m_RaceType;
    public bool m_isCarOwner;
    /// <summary>
    /// Passed to the car-master start UI and placed as the selected car for the big-reward race.
    /// </summary>
    public uint m_CarId;
	public bool m_isGrandPrix;
	public int m_lvIndex;
    public bool m_isMadMan;
    /// <summary>
    /// Handed unchanged to the crazy-men rank UI.
    /// </summary>
    public int madIndex = -1;
    /// <summary>
    /// Compared with DataConfigGame.WorldMatchClassifyTimes to decide whether the new-grade UI
    /// opens.
    /// </summary>
    public uint m_WorldLeagueTimes;//世界杯比赛局数
}

public class UIResultCareerReward : UIBase {

    public UILabel m_title_tf;
    public UILabel m_btn_tf;
    public GameObject m_rewardBtn;
    public GameObject m_doubleRewardBtn;
    public UILabel m_doubleRewardBtnLabel;
    public UILabel m_doubleCostBtnLabel;
    public UILabel m_Tip;
    public UIGrid m_grid;

    public GameObject m_rewardItemPrefab;

    private List<RewardElemInfo> m_rewardInfoList;
    private UIResultRewardInfo m_Info;

    public UISprite m_bg;
    public UISprite m_shadow;

    /// <summary>
    /// Config for the next double-reward purchase. When it is null, the label keeps its prefab text
    /// and a click returns before any request is sent.
    /// </summary>
    public DoubleCostConfigInfo m_doubleCostConfig;
    /// <summary>
    /// Read from param_2 of the first competition entry for the race type, or left at 0 when there
    /// is none.
    /// </summary>
    public uint m_doubleCount;

    /// <summary>
    /// The reward button starts centred; fillInfo moves it left only when it also shows the double
    /// button.
    /// </summary>
    void Awake()
    {
        m_doubleRewardBtn.SetActive(false);
        m_rewardBtn.transform.localPosition = new Vector3(0, -316, 0);
    }

    /// <summary>
    /// Both server replies are only handled while the panel is enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_MULTIPLE_RESULT, OnHandleMultipleResult);
    }

    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_MULTIPLE_RESULT, OnHandleMultipleResult);
    }

    /// <summary>
    /// Type 1 means success and sends the transfer straight away. Types 0, 2 and 3 show a
    /// one-button hint with their own text, and type 2 uses the same text as the diamond shortage
    /// check. Any other type does nothing.
    /// </summary>
    private object OnHandleMultipleResult(object pSender)
    {
        LogManager.Log("OnHandleMultipleResult:" + pSender);
        RaceMultipleResult result = pSender as RaceMultipleResult;

        string content = string.Empty;
        switch (result.result_type)
        {
            case 0:
                {
                    content = Localization.Get("RACE_RESULT_11");
                    break;
                }
            case 1:
                {
                    ReqTransfer req = new ReqTransfer();
                    SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
                    break;
                }
            case 2:
                {
                    content = Localization.Get("RACE_RESULT_12");
                    break;
                }
            case 3:
                {
                    content = Localization.Get("RACE_RESULT_13");
                    break;
                }
        }

        if (content != string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_HINT"), content, new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
        }
        return null;
    }

    /// <summary>
    /// Ignored during a relogin. Otherwise the panel hides itself and picks a follow-up UI from the
    /// race type. It always sends the career map level init, attaching the chosen UI to
    /// mCacheShowUIInfo instead of opening it directly.
    /// </summary>
    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

		ShowUIInfo showUiInfo = null;

        switch (m_Info.m_RaceType)
        {
            case (uint)GameSceneManager.GameSceneType.RACE_GOLDENCHALLENGE:
                {
					showUiInfo = new ShowUIInfo();
					showUiInfo.UIName = "UIGlodenRacingInterface";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_WEEK_GOLDENCHALLENGE:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UIGlodenRacingInterface";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_DISTANCE_CHALLENGE:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UIDistanceChallengeInterface";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_WEEK_DISTANCECHALLENGE:
                {
                    // No follow-up UI is attached for this type, or for RACE_CAREER below, so only
                    // the level init is sent.
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_DRIFTCHALLENGE:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UIDriftChallengeInterface";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_CARTEAM_CHALLENGE:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UICarTeamChallengeRacingInterface";
                    // A named opponent and the pass ID are forwarded only when a challenge result
                    // exists and its result_val is not 1.
                    if (null != m_Info.resultInfo.carTeamChallengeResult && m_Info.resultInfo.carTeamChallengeResult.result_val != 1)
                    {
                        List<string> dataList = new List<string>();
                        dataList.Add(m_Info.resultInfo.carTeamChallengeResult.cur_name);
                        dataList.Add(m_Info.m_PassID.ToString());
                        showUiInfo.pSender = dataList;
                    }
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_CAREER:
                {
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_ONLINE:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UIOnlineRaceModelSelection";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_CRAZY_MEN:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UICrazyMenRankInterface";
                    showUiInfo.pSender = m_Info.madIndex;
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_CARMASTER:
                {

                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UIOwnersRacingStartInterface";
                    showUiInfo.pSender = m_Info.m_CarId;
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_TEAM:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UITeamRacingInterface";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_WORLD_LEAGUE:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UIWorldMatch";
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_BIG_REWARD:
                {
                    showUiInfo = new ShowUIInfo();
                    RaceInfo raceinfo = new RaceInfo();
                    // The big-reward start screen gets a RaceInfo with the single car used and the
                    // quality index from the result.
                    raceinfo.selectedCarIDs.Add(m_Info.m_CarId);
                    raceinfo.carQuality = m_Info.m_lvIndex;
                    showUiInfo.UIName = "UIBigRewardRacingStartInterface";
                    showUiInfo.pSender = raceinfo;
                    break;
                }
            default:
                {
                    showUiInfo = new ShowUIInfo();
                    showUiInfo.UIName = "UICareerMapInterface";
                    break;
                }
        }

        DataLevelSendInfo data = new DataLevelSendInfo();
        data.ID = DataConfigGame.CareerMapID;
        data.MainType = (uint)GameSceneManager.GameSceneType.RACE_CAREER;
        data.SubType = 0;
        data.MapPrefab = "Scene_0_1";
		if(null!=showUiInfo){
			data.mCacheShowUIInfo.Add(showUiInfo);
		}
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
        return null;
    }

    /// <summary>
    /// Checks run in order: chapter rewards only hide the panel, and world-league races may open
    /// the grade UI and stop there. Then the rank animation replaces this panel if there is rank
    /// info, or else a transfer request is sent.
    /// </summary>
    public void RewardButtonOnClick(object pSender)
    {
        LogManager.Log("关闭！");
        if (m_Info.m_IsChapterReward)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIResultCareerReward");
            return;
        }
        else if (m_Info.m_RaceType == (uint)GameSceneManager.GameSceneType.RACE_WORLD_LEAGUE)
        {
            // && binds tighter than ||, so this is true when the times equal the threshold, or
            // when they exceed it and the stored grade differs from the user's grade. Example with
            // a threshold of 10: 10 always opens the grade UI, and 12 opens it only if the grade
            // changed.
            if (DataUserManager.Singleton().GetUserInstance().worldLeagueGradeRecord != DataUserManager.Singleton().GetUserInfo().world_grade
                && m_Info.m_WorldLeagueTimes > DataConfigGame.WorldMatchClassifyTimes
                || m_Info.m_WorldLeagueTimes == DataConfigGame.WorldMatchClassifyTimes)
            {
                ShowUIInfo android = new ShowUIInfo();
                android.UIName = "UIGetNewGrade";
                android.pSender = m_Info.m_WorldLeagueTimes;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, android);

                return;
            }
        }
        if (m_Info != null && m_Info.m_RankInfo != null)
        {
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "UIResultRankAnimation_B";
            ui.pSender = m_Info.m_RankInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIResultCareerReward");
        }
        else
        {
            ReqTransfer req = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
        }
    }

    /// <summary>
    /// Time.time of the last double request that was sent; it is used to drop repeat clicks within
    /// one second.
    /// </summary>
    private float time;
    /// <summary>
    /// Cost type 3 is checked against diamonds and type 4 against coins, and other cost types are
    /// not checked. The one-second throttle runs after the currency check, so shortage hints are
    /// never throttled. The request carries the race type cast to a byte.
    /// </summary>
    public void DoubleRewardBtnClicked()
    {
        LogManager.Log("双倍奖励！");
        if (m_doubleCostConfig != null)
        {
            if (m_doubleCostConfig.Cost_umt_type == 3)
            {
                if (DataUserManager.Singleton().GetUserInfo().DiamondCount < m_doubleCostConfig.Cost_value)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
                        new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_RESULT_12"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                    return;
                }
            }
            else if (m_doubleCostConfig.Cost_umt_type == 4)
            {
                if (DataUserManager.Singleton().GetUserInfo().CoinCount < m_doubleCostConfig.Cost_value)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                        new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_RESULT_14"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                    return;
                }
            }
        }
        else {
            return;
        }

        float t = Time.time;
        if (t - time < 1f) return;
        time = t;

        ReqCalcResultMultiple req = new ReqCalcResultMultiple();

        req.competition_type = (byte)m_Info.m_RaceType;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_RESULT_MULTIPLE, req);
    }

    /// <summary>
    /// Button index 0 sends the transfer request; other indices only log.
    /// </summary>
    void OnUITipButtonClicked1(int index, object vObj){
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ReqTransfer req = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
        }
    }

    private void fillInfo(){
        

        switch (m_Info.m_RaceType)
        {
            case (uint)GameSceneManager.GameSceneType.RACE_CAREER:
                {
                    m_title_tf.text = Localization.Get("RACE_CAREER_PICK");
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_TEAM:
                {
                    m_title_tf.text = Localization.Get("RACE_CARTEAM_PICK");
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_BIG_REWARD:
                {
                    m_title_tf.text = Localization.Get("RACE_BIGREWARD_PICK");
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_CARMASTER:
                {
                    m_title_tf.text = Localization.Get("RACE_CARMASTER_PICK");
                    break;
                }
            case (uint)GameSceneManager.GameSceneType.RACE_ONLINE:
                {
                    m_title_tf.text = Localization.Get("RACE_ONLINE_PICK");
                    break;
                }
        }

        // Only the two golden challenge types show the double button; the reward button then
        // shifts to x = -250 to sit beside it.
        if (m_Info.m_RaceType == (uint)GameSceneManager.GameSceneType.RACE_GOLDENCHALLENGE
            || m_Info.m_RaceType == (uint)GameSceneManager.GameSceneType.RACE_WEEK_GOLDENCHALLENGE)
        {
            m_doubleRewardBtn.SetActive(true);

            if (m_doubleCostConfig != null)
            {
                m_doubleCostBtnLabel.text = m_doubleCostConfig.Cost_value + "";
                m_doubleRewardBtnLabel.text = Localization.Get("RACE_RESULT_55");
            }

            m_rewardBtn.transform.localPosition = new Vector3(-250, -316, 0);
        }

        if (m_Info.m_IsChapterReward)
        {
            if (m_Info.m_Param)
            {
                m_btn_tf.text = Localization.Get("RACE_RESULT_15");
            }
            else
            {
                m_btn_tf.text = Localization.Get("RACE_RESULT_17");
            }

            m_title_tf.text = Localization.Get("RACE_RESULT_16");
        }
        else
        {
            m_btn_tf.text = Localization.Get("RACE_RESULT_18");
            m_title_tf.text = Localization.Get("RACE_RESULT_19");
        }
        
        // The no-reward tip is shown when the list is null or empty.
        if (m_rewardInfoList != null && m_rewardInfoList.Count > 0)
        {
            m_Tip.gameObject.SetActive(false);
        }
        else
        {
            m_Tip.gameObject.SetActive(true);
        }

        // An empty list replaces null so the loop and showBg can read Count.
        if (m_rewardInfoList == null)
        {
            m_rewardInfoList = new List<RewardElemInfo>();
        }

        GameObject item;
        RewardElemInfo rewardInfo;
        for (int i = 0; i < m_rewardInfoList.Count; i++)
        {
            item = CreateItem(i);
            rewardInfo = m_rewardInfoList[i];
            // Each reward is marked clickable before its item is filled.
            rewardInfo.canClick = true;
            item.GetComponent<UIGetRewardItem>().show(rewardInfo);
        }

        // Items are created at the grid origin, so the grid must reposition them after all are
        // added.
        m_grid.Reposition();

        showBg();
    }

    private void showBg()
    {
        // Three or more rewards widen the background by 370 per item plus 200: 3 give 1310 and 4
        // give 1680. Fewer keep the fixed 1210.
        if (m_rewardInfoList.Count >= 3)
        {
            m_bg.width = 370 * m_rewardInfoList.Count + 200;
            m_shadow.width = 370 * m_rewardInfoList.Count + 200;
        }
        else
        {
            m_bg.width = 1210;
            m_shadow.width = 1210;
        }
    }

    /// <summary>
    /// Same setup as the career panel's rows: parented to the grid, given its layer, and reset to
    /// local zero position and unit scale.
    /// </summary>
    private GameObject CreateItem(int index)
    {
        GameObject newObject = (GameObject)Object.Instantiate(m_rewardItemPrefab);
        newObject.transform.parent = m_grid.transform;
        NGUITools.SetLayer(newObject, m_grid.gameObject.layer);
        newObject.transform.localPosition = Vector3.zero;
        newObject.transform.localScale = Vector3.one;

        return newObject;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_Info = pSender as UIResultRewardInfo;

        if (m_Info != null)
        {
            m_rewardInfoList = m_Info.m_rewardInfoList;
        }

        m_doubleCount = 0;

        // The race type is narrowed to a byte before the cast to CompetitionType, matching the
        // byte sent in the double request.
        List<ClientCompetitionEle> countDatas = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList((CompetitionType)(byte)m_Info.m_RaceType);
        if (countDatas != null && countDatas.Count > 0)
        {
            m_doubleCount = countDatas[0].param_2;
        }

        // The config is looked up for the next purchase. Example: with param_2 = 2 done already,
        // the cost of the third double is shown.
        m_doubleCostConfig = DataConfigDoubleCost.Singleton().getConfigInfo(m_Info.m_RaceType, m_doubleCount+1);

        fillInfo();

        SoundManager.Singleton().m_SoundEffect.Play("UIWindowOpen");
    }

    public override void HideUI(string Name)
    {
        base.HideUI(Name);
    }
}

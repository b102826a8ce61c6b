/*
 * Runs the drift challenge screen and follows the same flow as the distance screen, using the
 * drift competition type and drift activity. It fills one grid item per entry and polls ranking
 * data every five seconds while the activity is open. It merges ranking replies into rangeEles and
 * reads them into param when the enter-scene reply arrives. Starting a race here is gated by an
 * entry fee that grows with the times already played on that level. The player must confirm the
 * cost in a tip before the scene transfer is requested.
 */
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;
using System.Collections.Generic;
using zenvodor.app.activity;

/// <summary>
/// 漂移挑战UI界面.
/// </summary>
public class UIDriftChallengeInterface:UIRaceStartBase
{
    public Object itemPrefab;

    public UIGrid m_Grid;
    public UIScrollView m_ScrollView;
    public UILabel m_RaceTimesLabel;
    public UILabel m_RaceTimeLabel;

    //每行4个
    private int m_ColumnLimit = 4;
    private int gridCount;
    private int currentPage;
    /// <summary>
    /// Drift competition entries, reloaded in Start and when the drift activity reopens; each
    /// entry's times drives its fee.
    /// </summary>
    private List<ClientCompetitionEle> eles;
    /// <summary>
    /// Built on the first poll and reused, since the drift competition type never changes.
    /// </summary>
    private ReqChallengeRangList elem;
    private RepChallengeRangeList repElem;
    /// <summary>
    /// Ranking entries kept across replies, updated in place by idx or appended when new.
    /// </summary>
    private List<RangeEle> rangeEles = new List<RangeEle>();

    void Start()
    {
        //标题
        SetTitle(Localization.Get("UIChallengeRace_1"));

        //初始化漂移挑战数据
        eles = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eDRIFT_COMPETITION);

        //初始化列表数据
        InitScrollViewItem();

        // Open activity polls at once and every 5 seconds; a closed one still gets a single
        // request so labels fill.
        if (IsRaceOpen())
        {
            InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
        }
        else
        {
            ReqAllChallengeInfo();
        }

        //设置时间限制
        m_RaceTimeLabel.text = string.Format(Localization.Get("UIChallengeRace_2"), DataConfigGame.DriftStart, DataConfigGame.DriftEnd);
    }

    /// <summary>
    /// 初始化按钮信息(例如音乐、声音等的按钮初始化选中状态)
    /// </summary>
    void initButtonMess()
    {
        InitButtonMessage(transform);
    }

    void Update()
    {
    }

    protected new void OnEnable()
    {
        base.OnEnable();
        //显示按钮信息
        Invoke("initButtonMess", 0.2f);
        // Each listener added here is removed in OnDisable with the same event and method.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(this.OnHandleListenInitLevelFinish));
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST, new RegistFunction(OnHandleRepChallengeRangeInfo));
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(this.OnHandleActivityStatusUpdate));
    }

    protected new void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(this.OnHandleListenInitLevelFinish));
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST, new RegistFunction(OnHandleRepChallengeRangeInfo));
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(this.OnHandleActivityStatusUpdate));
}

   

    private object OnHandleListenInitLevelFinish(object pSender)
    {
        // Cancel before restarting, because repeated InvokeRepeating calls stack and would double
        // the request rate.
        CancelInvoke("ReqAllChallengeInfo");
        InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
        return null;
    }

    /// <summary>
    /// 请求所有挑战排名数据
    /// </summary>
    private void ReqAllChallengeInfo()
    {
        if (elem == null)
        {
            elem = new ReqChallengeRangList();
            elem.competition_type = CompetitionType.eDRIFT_COMPETITION;
        }
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHALLENGE_RANG_LIST, elem);
    }

    /// <summary>
    /// 处理获取所有玩家排名的回复
    /// </summary>
    private object OnHandleRepChallengeRangeInfo(object pSender)
    {
        repElem = pSender as RepChallengeRangeList;
        // Merge step, e.g. stored idx 1 range 300 and a reply with idx 1 range 420 and idx 4 range
        // 90 leaves idx 1 at 420 and appends idx 4.
        for (int i = 0; i < repElem.elems.Length; i++)
        {
            RangeEle range = GetRangeEleByID(repElem.elems[i].idx);
            if (range != null)
            {
                range.range = repElem.elems[i].range;
            }
            else
            {
                rangeEles.Add(repElem.elems[i]);
            }
        }
        // Total join count from the latest reply.
        m_RaceTimesLabel.text = string.Format(Localization.Get("UIChallengeRace_4"), repElem.totoal_join_count);
        return null;
    }

    private object OnHandleActivityStatusUpdate(object pSender)
    {
        RepActivityStatusUpdate rep = pSender as RepActivityStatusUpdate;

        // Only drift activity messages are handled: opening reloads entries, rebuilds the grid and
        // resumes polling, closing stops polling.
        if (rep.activity_type == ActivityType.ACTIVITY_TYPE_DRIFT && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            //重新初始化列表等
            eles = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eDRIFT_COMPETITION);
            InitScrollViewItem();
            InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_DRIFT && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE)
        {
            //停止请求
            CancelInvoke("ReqAllChallengeInfo");
        }

        return null;
    }

    private void InitScrollViewItem()
    {
        // An empty entry list leaves existing items in place.
        if (eles.Count == 0)
        {
            Debug.LogError("Waring:NO Eles Data!");
            return;
        }
        //首先销毁全部item
        for (int i = m_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Reverse order keeps child indexes valid while removing, and immediate destruction
            // keeps old items out of Reposition.
            DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
        }


        int count = 1;
        LevelDataInfo info;
        ClientCompetitionEle ele;
        for (int i = 0; i < eles.Count; i++)
        {
            // Entries are matched by id equal to position, so grid order follows id.
            ele = GetEleByIndex(i);

            GameObject obj = CreateNewItem(itemPrefab, ele.scene_id, m_Grid.transform, Vector3.zero, Vector3.zero);
            info = DataConfigLevel.Singleton().GetLevelInfoByID(ele.scene_id);
            obj.GetComponent<UIRaceDetailInfo>().ShowRaceInfo(i, ele, info);
            // Name stores "sceneId-index", e.g. "2003-0", split again on click.
            obj.name = ele.scene_id + "-" + i.ToString();
            UIEventListener.Get(obj).onClick = RegistNewButtonEvent;
            count++;
        }
        //将scrollView刷新
        m_Grid.Reposition();
        // Jumps the scroll view back to the first item after the layout is rebuilt.
        m_ScrollView.ScrollTo(0, false);
    }

    private ClientCompetitionEle GetEleByIndex(int index)
    {
        for (int i = 0; i < eles.Count; i++)
        {
            if (eles[i].id == index)
            {
                return eles[i];
            }
        }
        return null;
    }

    private void RegistNewButtonEvent(GameObject arg)
    {
        LogManager.Log("开始游戏！");
        //检测是否可以进行游戏。活动是否开启
        if (!IsRaceOpen())
        {
            // Closed-activity tip with the drift start time substituted for {0}.
            string raceCloseStr = Localization.Get("RACE_BIGREWARD_RACECLOSE");
            raceCloseStr = raceCloseStr.Replace("{0}", DataConfigGame.DriftStart.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), raceCloseStr,
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            return;
        }
        //单体计算界面的当前关卡ID
        string[] strs = arg.name.Split('-');
        // Splitting "2003-0" gives m_RacingID 2003 and levelIndex 0.
        m_RacingID = uint.Parse(strs[0]);
        levelIndex = int.Parse(strs[1]);

        LogManager.Log("当前关卡ID：" + m_RacingID);

        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);

        // kr supplies the times played on this level for the fee and its id for the later distance
        // lookup.
        kr = m_UserInstance.GetSingleCompetitionEle(currentLevelData.MainType, m_RacingID);

        // Fee grows geometrically with plays, e.g. base 1000, factor 2 and 3 plays give 1000 * 2^3
        // = 8000, truncated to uint.
        uint entryFee = (uint)(currentLevelData.EntryFee_Value[0] * Mathf.Pow(currentLevelData.EntryFee_Value[1], kr.times));

        LogManager.Log("EnterFee:" + entryFee);
        //钻石
        if (currentLevelData.EntryFee_Type[0] == 3u && m_UserInfo.DiamondCount < entryFee)
        {
            // Fee type 3 is checked against diamonds and type 4 against coins; a shortfall shows a
            // tip whose button calls GoToShop with the fee type.
            LogManager.Log("钻石不足！");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_NODIAMOND"),
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, (int)currentLevelData.EntryFee_Type[0], true, true));
            return;
        }
        //金币
        else if (currentLevelData.EntryFee_Type[0] == 4u && m_UserInfo.CoinCount < entryFee)
        {
            LogManager.Log("金币不足！");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_NOGOLD"),
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, (int)currentLevelData.EntryFee_Type[0], true, true));
            return;
        }
        string str = Localization.Get("RACE_COST");
        // Fees above 100000 are shown in units of 10000 with a suffix, e.g. 250000 shows as 25
        // plus the suffix; exactly 100000 is shown as is.
        if (entryFee > 100000)
        {
            str = str.Replace("{0}", ((float)entryFee / 10000f).ToString() + Localization.Get("TXT_24"));
        }
        else
        {
            str = str.Replace("{0}", entryFee.ToString());
        }
        // Entering happens only through this confirmation tip, whose button calls ReqEnterScene.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str,
            new string[] { Localization.Get("RACE_GORACING") }, null, ReqEnterScene, null, true, false));
        return;
    }

    /// <summary>
    /// 请求服务器进入游戏
    /// </summary>
    private void ReqEnterScene(int index, object vObj)
    {
        // Only button index 0 starts the race.
        if (index == 0)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");
            // Polling is cancelled right after the transfer request so no ranking requests go out
            // during the race.
            ReqTransferScene();
            //取消ReqAllChallengeInfo的调用。退出游戏的时候调用
            CancelInvoke("ReqAllChallengeInfo");
        }
    }

    /// <summary>
    /// 请求服务器进入游戏的回复
    /// </summary>
    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        //处理断线重连返回
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // Reconnection back to the menu restarts polling and skips race setup.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                CancelInvoke("ReqAllChallengeInfo");
                InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
                return null;
            }
        }
        // Distance from ranking divided by 100 before the base handler runs, e.g. 8050 gives 80.5,
        // or 0 when no entry matches.
        param = (float)GetChallengeDistance((int)kr.id) / 100f;

        base.OnHandleRepEnterSceneBase(arg);

        if (m_UserInstance == null)
        {
            LogManager.LogError("m_UserInstance为空！");
        }
        else
        {
            LogManager.Log("更新已玩次数！");
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eDRIFT_COMPETITION, m_RacingID);
        }

        // Polling stays off during the race.
        CancelInvoke("ReqAllChallengeInfo");
        return null;
    }

    private bool IsRaceOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_DRIFT);
    }

    private int GetChallengeDistance(int index)
    {
        // Skips null entries and returns 0 when no idx matches.
        for (int i = 0; i < rangeEles.Count; i++)
        {
            if (rangeEles[i] == null) continue;
            if (rangeEles[i].idx == index)
            {
                return (int)rangeEles[i].range;
            }
        }
        return 0;
    }

    private RangeEle GetRangeEleByID(uint idx)
    {
        // First entry with this idx, or null so the reply handler appends.
        for (int i = 0; i < rangeEles.Count; i++)
        {
            if (rangeEles[i].idx == idx)
            {
                return rangeEles[i];
            }
        }
        return null;
    }

    void OnClickReturn()
    {
        // Hides the screen by this class's name.
        LogManager.Log("返回主界面！");
        //返回主界面
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIDriftChallengeInterface");
    }
}

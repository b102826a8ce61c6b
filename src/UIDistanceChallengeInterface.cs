/*
 * Runs the distance challenge screen. It builds one grid item per distance competition entry and
 * polls the server for ranking data every five seconds while the distance activity is open. A race
 * can start only while the activity is open and the VIP challenge count is not used up. Start
 * loads the entries, fills the grid and begins polling, and OnEnable and OnDisable pair up the
 * handlers for level init, ranking replies and activity status. Ranking replies are merged into
 * rangeEles, which the enter-scene reply reads to set param before the base class handles it. Item
 * names carry "sceneId-index", which the click handler splits to recover the chosen level.
 */
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;
using System.Collections.Generic;
using zenvodor.app.activity;

/// <summary>
/// 距离挑战UI界面.
/// </summary>
public class UIDistanceChallengeInterface:UIRaceStartBase 
{
    public Object itemPrefab; 
    public Object item_AlphaPrefab;
    public UIGrid m_Grid;
    public UIScrollView m_ScrollView;
    public UILabel m_RaceTimesLabel;
    public UILabel m_RaceTimeLabel;
    public GameObject m_GoVIPButton;
    public UILabel m_CanRaceTimes;


    //每行4个
    private int m_ColumnLimit = 4;
    private int gridCount;
    private int currentPage;
    /// <summary>
    /// Competition entries of the distance type, reloaded in Start and when the activity reopens;
    /// the sum of their times is the played count used for the VIP limit.
    /// </summary>
    private List<ClientCompetitionEle> eles;
    /// <summary>
    /// Request built once on first poll and reused for every later poll, since its competition type
    /// never changes.
    /// </summary>
    private ReqChallengeRangList elem;
    private RepChallengeRangeList repElem;
    /// <summary>
    /// Ranking entries accumulated across replies; an entry with a known idx is updated in place
    /// and a new idx is appended, so nothing is ever removed.
    /// </summary>
    private List<RangeEle> rangeEles = new List<RangeEle>();

    void Start()
    {
        //标题
        SetTitle(Localization.Get("UIChallengeRace_1"));

        //初始化距离挑战数据
        eles = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eDISTANCE_COMPETITION);

        //初始化列表数据
        InitScrollViewItem();

        // With a delay of 0, InvokeRepeating sends the first request at once and then repeats
        // every 5 seconds; when the activity is closed a single request is still sent so the
        // ranking labels fill.
        if (IsRaceOpen())
        {
            InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
        }
        else
        {
            ReqAllChallengeInfo();
        }
        //设置时间限制
        m_RaceTimeLabel.text = string.Format(Localization.Get("UIChallengeRace_2"),DataConfigGame.LengthStart,DataConfigGame.LengthEnd);

        // Stays 0 while the activity is closed, so the label shows no remaining plays.
        int playTimes = 0;
        if (IsRaceOpen())
        {
            playTimes = DataConfigVip.Singleton().GetConfigInfo(m_UserInfo.VipLevel).Challenge_Count - GetPlayedTimes();
        }
        // Clamp for when played exceeds the VIP limit, e.g. limit 3 and played 5 gives -2, shown
        // as 0.
        if (playTimes < 0)
        {
            playTimes = 0;
        }
        m_CanRaceTimes.text = string.Format(Localization.Get("UIChallengeRace_3"),playTimes);
        // The same VIP page can also be reached from the shortage tip in RegistNewButtonEvent.
        UIEventListener.Get(m_GoVIPButton).onClick = OnClickGoVIP;
    }

    void Update()
    {
    }

    protected new void OnEnable()
    {
        base.OnEnable();
        //显示按钮信息
        Invoke("initButtonMess", 0.2f);
        // Each registration here is removed in OnDisable with the same event and method, so a
        // hidden screen stops reacting to these events.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(this.OnHandleListenInitLevelFinish));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST, new RegistFunction(OnHandleRepChallengeRangeInfo));
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(this.OnHandleActivityStatusUpdate));
    }

    protected new void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(this.OnHandleListenInitLevelFinish));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST, new RegistFunction(OnHandleRepChallengeRangeInfo));
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(this.OnHandleActivityStatusUpdate));
    }

    /// <summary>
    /// 初始化按钮信息(例如音乐、声音等的按钮初始化选中状态)
    /// </summary>
    void initButtonMess()
    {
        InitButtonMessage(transform);
    }

    private object OnHandleListenInitLevelFinish(object pSender)
    {
        // Cancel first because a second InvokeRepeating on the same method adds another schedule,
        // which would double the polling rate.
        CancelInvoke("ReqAllChallengeInfo");
        InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
        return null;
    }

    private void OnClickGoVIP(GameObject arg)
    {
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "Main_UIProfile";
        showInfo.pSender = UIProfile.TAG_VIP;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    /// <summary>
    /// 请求所有挑战排名数据
    /// </summary>
    private void ReqAllChallengeInfo()
    {
        // The request object is created lazily so the first poll, whether repeating or single,
        // sets the competition type.
        if (elem == null)
        {
            elem = new ReqChallengeRangList();
            elem.competition_type = CompetitionType.eDISTANCE_COMPETITION;
        }
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHALLENGE_RANG_LIST,elem);
    }

    /// <summary>
    /// 处理获取所有玩家排名的回复
    /// </summary>
    private object OnHandleRepChallengeRangeInfo(object pSender)
    {
        repElem = pSender as RepChallengeRangeList;
        // Merge step, e.g. stored idx 2 range 500 and a reply with idx 2 range 650 and idx 3 range
        // 100 leaves idx 2 at 650 and appends idx 3.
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
        // Shows the total number of players who joined, taken from each reply.
        m_RaceTimesLabel.text = string.Format(Localization.Get("UIChallengeRace_4"), repElem.totoal_join_count);
        for (int i = 0; i < rangeEles.Count; i++)
        {
            LogManager.Log("idx:" + rangeEles[i].idx + " Range:" + rangeEles[i].range);
        }
        return null;
    }

    private object OnHandleActivityStatusUpdate(object pSender)
    {
        RepActivityStatusUpdate rep = pSender as RepActivityStatusUpdate;

        // Only distance activity messages matter; opening reloads entries and rebuilds the grid
        // before polling resumes, closing stops polling, and any other type or status is ignored.
        if (rep.activity_type == ActivityType.ACTIVITY_TYPE_DISTANCE && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            //重新初始化列表等
            eles = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList(CompetitionType.eDISTANCE_COMPETITION);
            InitScrollViewItem();

            InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
        }
        else if(rep.activity_type == ActivityType.ACTIVITY_TYPE_DISTANCE && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE)
        {
            //停止请求
            CancelInvoke("ReqAllChallengeInfo");
        } 

        return null;
    }

    private void InitScrollViewItem()
    {
        // An empty entry list leaves the current grid items untouched.
        if(eles.Count == 0)
        {
            Debug.LogError("Waring:NO Eles Data!");
            return;
        }
        //首先销毁全部item
        for (int i = m_Grid.transform.childCount - 1; i >= 0; i--)
        {
            // Children are removed from the last index down so earlier indexes stay valid, and
            // immediately so Reposition below does not lay out the old items.
            DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
        }


        int count = 1;
        LevelDataInfo info;
        ClientCompetitionEle ele;
        for (int i = 0; i < eles.Count; i++)
        {
            // Looks up the entry whose id equals the loop position, so grid order follows entry id
            // rather than list order.
            ele = GetEleByIndex(i);

            GameObject obj = CreateNewItem(itemPrefab, ele.scene_id, m_Grid.transform, Vector3.zero, Vector3.zero);
            info = DataConfigLevel.Singleton().GetLevelInfoByID(ele.scene_id);
            obj.GetComponent<UIRaceDetailInfo>().ShowRaceInfo(i,ele,info);
            // The name encodes scene id and position, e.g. scene 1005 at position 2 becomes
            // "1005-2", which RegistNewButtonEvent splits back apart.
            obj.name = ele.scene_id + "-" + i.ToString();
            UIEventListener.Get(obj).onClick = RegistNewButtonEvent;
            count++;
        }
        //将scrollView刷新
        m_Grid.Reposition();
        // After repositioning, the scroll view is jumped back to the start so the first item is
        // visible.
        m_ScrollView.ScrollTo(0, false);
    }

    private ClientCompetitionEle GetEleByIndex(int index)
    {
        for (int i = 0; i < eles.Count; i++)
        {
            // Linear search by id; returns null when no entry has that id.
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
            // The closed-activity tip fills {0} with the configured start time and offers only a
            // confirm button with no callback.
            string raceCloseStr = Localization.Get("RACE_BIGREWARD_RACECLOSE");
            raceCloseStr = raceCloseStr.Replace("{0}", DataConfigGame.LengthStart.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), raceCloseStr,
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            return;
        }
        //单体计算界面的当前关卡ID
        string[] strs = arg.name.Split('-');
        // Parsing the item name, e.g. "1005-2" gives m_RacingID 1005 and levelIndex 2.
        m_RacingID = uint.Parse(strs[0]);
        levelIndex = int.Parse(strs[1]);

        LogManager.Log("当前关卡ID：" + m_RacingID);

        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);

        List<InstanceRewardConfigInfo> rewardInfos = DataConfigInstanceReward.Singleton().GetRewardConfigInfo((uint)currentLevelData.MainType, (uint)(levelIndex + 1));

        // kr is kept because its id later selects the ranking distance when the enter-scene reply
        // arrives.
        kr = m_UserInstance.GetSingleCompetitionEle(currentLevelData.MainType, m_RacingID);

        // The played count sums every distance entry, so the VIP limit applies to all levels
        // together rather than per level.
        if (GetPlayedTimes() >= DataConfigVip.Singleton().GetConfigInfo(m_UserInfo.VipLevel).Challenge_Count)
        {
            LogManager.Log("次数不足！");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TIP_9"),
                new string[]{Localization.Get("UITIP_SUBMIT")}, null, OnOnClickGoToVIP, null, true, true));
            return;
        }
        // No confirmation tip is shown here; passing 0 makes ReqEnterScene treat this as the first
        // button and start the transfer at once.
        ReqEnterScene(0, null);
        return;
    }

    /// <summary>
    /// 请求服务器进入游戏
    /// </summary>
    private void ReqEnterScene(int index, object vObj)
    {
        // Only button index 0 proceeds, which lets the same method serve as a tip callback where
        // other buttons do nothing.
        if (index == 0)
        {
            // Polling is cancelled once the transfer is requested so ranking requests stop while
            // entering the race.
            ReqTransferScene();
            SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");
            //取消ReqAllChallengeInfo的调用。退出游戏的时候调用
            CancelInvoke("ReqAllChallengeInfo");
        }
    }

    private void OnOnClickGoToVIP(int index, object arg)
    {
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "Main_UIProfile";
        showInfo.pSender = UIProfile.TAG_VIP;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    /// <summary>
    /// 获取已玩次数
    /// </summary>
    private int GetPlayedTimes()
    {
        // Sum of times over all entries, e.g. times 1, 0 and 2 give 3.
        int times = 0;
        for (int i = 0; i < eles.Count; i++)
        {
            times += eles[i].times;
        }
        return times;
    }

    /// <summary>
    /// 请求服务器进入游戏的回复
    /// </summary>
    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        //处理断线重连返回
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // On reconnection with no last scene, or with the main UI as the cached scene, the
            // reply only returns to this menu, so polling restarts and no race setup runs.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                CancelInvoke("ReqAllChallengeInfo");
                InvokeRepeating("ReqAllChallengeInfo", 0, 5f);
                return null;
            }
        }
        // Ranking range divided by 100 and set before the base handler runs, e.g. range 12345
        // gives 123.45, or 0 when no ranking matches kr.id.
        param = (float)GetChallengeDistance((int) kr.id) / 100f;

        base.OnHandleRepEnterSceneBase(arg);

        if (m_UserInstance == null)
        {
            LogManager.LogError("m_UserInstance为空！");
        }
        else
        {
            LogManager.Log("更新已玩次数！");
            m_UserInstance.UpdateCompitionTimes(CompetitionType.eDISTANCE_COMPETITION, m_RacingID);
        }

        // Polling stays off while the race runs.
        CancelInvoke("ReqAllChallengeInfo");
        return null;
    }

    private bool IsRaceOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_DISTANCE);
    }

    private int GetChallengeDistance(int index)
    {
        // Null entries are skipped; the int index is compared with idx, and 0 is returned when
        // nothing matches.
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
        // Returns the first entry with this idx, or null, which tells the reply handler to append.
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
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI,"UIDistanceChallengeInterface");
    }
}

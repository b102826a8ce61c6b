/*
 * Drives a team challenge screen where each level of the player's fleet tier appears as a slot
 * that fleets can capture, laid out three to a page in a snapping scroll view. Start asks the
 * server to move into the challenge scene, then reads level, VIP and competition data and builds
 * one item per level. Server replies are routed through events registered on enable: a list reply,
 * which may arrive in several packets, is accumulated, sorted and mapped onto the items as
 * captured or free slots. Clicking a slot either claims a reward, explains why a challenge is
 * blocked, or opens the pre-race screen, and a later enter-scene reply starts the race.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.scene;
using zenvodor.app.shop;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol;

public class UITeamChallengeRacingInterface : UIRaceStartBase
{ 
    /// <summary>
    /// Grid prefab instantiated once per page of up to m_ColumnLimit items.
    /// </summary>
    public UnityEngine.Object gridPrefab;                            //UIGrid预设
    public UnityEngine.Object itemPrefab;                            //item预设
    /// <summary>
    /// Filler prefab used to pad the last page to a full row so its layout matches full pages.
    /// </summary>
    public UnityEngine.Object item_AlphaPrefab;

    public GameObject scrollView;                                    //背景
    public UISprite m_DockPanel_1;
    public UISprite m_DockPanel_2;

    /// <summary>
    /// Items per page; InitScrollViewItem starts a new grid whenever the 1-based item index leaves
    /// remainder 1, e.g. indices 1, 4 and 7 for a limit of 3.
    /// </summary>
    private int m_ColumnLimit = 3;                                   //每行个数
    public UILabel m_CapturedSolidLabel;                             //已征服数量

    //界面左侧信息（剩余赛事、奖励倒计时）
    public UILabel m_LeftRaceTimesLabel;                             //剩余赛事次数
    public UILabel m_RaceNamelaebl;                                  //赛事名称
    public UILabel m_RaceIntroLabel;                                 //赛事简介

    /// <summary>
    /// Number of grids built by InitScrollViewItem; also fed to the page indicator as its page
    /// count.
    /// </summary>
    private int gridCount = 0;

    /// <summary>
    /// Grid to snap to: set to the first grid when items are built, and replaced by the grid
    /// holding the player's own capture when a list arrives.
    /// </summary>
    private GameObject centerOnGrid;
    private UICenterOnChild centerScript;

    /// <summary>
    /// Raised by ReqResourcesLoad and lowered by ServerNoResponse after ten seconds if nothing else
    /// has lowered it.
    /// </summary>
    public GameObject m_FrontMask;                                   //加载数据的时候使用的遮罩

    public GameObject m_ShowPagePanel;
    private ShowCurrentPagePointsControl showPageScript;

    /// <summary>
    /// Page index; read back from a grid's name with int.Parse, so grids must be named by page
    /// number.
    /// </summary>
    private int currentPage = 0;

    /// <summary>
    /// One item per level in m_LevelData order; the list handler writes captured slots into its
    /// tail and free slots into its head.
    /// </summary>
    private List<GameObject> parkingItems = new List<GameObject>();       //装备集装箱实例	
    /// <summary>
    /// Client competition records for this competition type, matched to a level by scene_id.
    /// </summary>
    private List<ClientCompetitionEle> eles = new List<ClientCompetitionEle>();
    /// <summary>
    /// Collects elements across partial list packets until one arrives with is_finish set to 1.
    /// </summary>
    private List<CarTeamChallInfoEle> mCacheList = new List<CarTeamChallInfoEle>();

    private DataUserCarPort carPort = null;                               //车辆存储类
    private InstanceRewardConfigInfo rewardConfigInfo = null;
    private VipConfigInfo vipConfig = null;
    private FleetLvConfigInfo fleetConfig = null;

    /// <summary>
    /// Whole seconds since startup when the last list packet arrived; passed to
    /// TimeUtils.RemainTime as the reference point for countdowns shown per item.
    /// </summary>
    private uint m_ReceiveChallInfoTime = 0;                              //收到服务器车主挑战赛列表的客户端时间
    /// <summary>
    /// Seconds left on the capture fund when the list arrived: fund time minus time since capture,
    /// clamped at zero.
    /// </summary>
    private uint m_LeftCaptureTime = 0;

    /// <summary>
    /// Sorted snapshot of the last complete list; null until one arrives, and all membership checks
    /// return false or zero until then.
    /// </summary>
    private CarTeamChallInfoEle[] teamEles = null;

    /// <summary>
    /// Set by the fund CD reply; while server time is at or before it, the intro label shows the
    /// settlement text instead of the reward countdown.
    /// </summary>
    public uint carTeamFundResetTime = 0;

    /// <summary>
    /// 注册消息
    /// </summary>
    protected override void OnEnable()
    {
        // Handlers are registered here and removed in OnDisable, so replies are only handled while
        // the screen is active.
        base.OnEnable();

        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);                                          //请求 购买车辆回包
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_GLOBAL_INFO_LIST, OnHandleRepCarChallengeInfoList);         //请求 车队挑战赛
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);                       //请求 领取奖励
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_FUND_CD, OnHandleRepCarTeamFundCD);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT, OnHandleRepTransferResult);
        // IsReQuest is false on the first enable, so the list is only re-requested on enables that
        // follow an OnDisable.
        if (IsReQuest)
            ReqCarTeamChallengeList();
		IsReQuest = false;
    }

    /// <summary>
    /// 注销消息
    /// </summary>
    protected override void OnDisable()
    {
        // Setting IsReQuest here makes the next OnEnable fetch a fresh list.
        base.OnDisable();

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);                                          //请求 购买车辆回包
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_GLOBAL_INFO_LIST, OnHandleRepCarChallengeInfoList);         //请求 车队挑战赛
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);                       //请求 领取奖励
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_FUND_CD, OnHandleRepCarTeamFundCD);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT, OnHandleRepTransferResult);
        IsReQuest = true;
    }

    // Use this for initialization
    void Start()
    {
        // Order matters: InitControl fills m_LevelData, InitScrollViewItem needs it to build items
        // and sets gridCount, and the page panel below reads gridCount.
        ReqResourcesLoad();

        InitControl();

        InitScrollViewItem();

        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // Spacing of page dots scales with screen width via scale_x.
            showPageScript.toggleSpan = 60 * scale_x;
            showPageScript.PageCount = gridCount;
            showPageScript.ShowSwitchButton = false;
            showPageScript.ChangePage = ChangePage;
        }

        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.OnCenterChanged += OnCenterChanged;
        // centerOnGrid here is the first grid set by InitScrollViewItem, so the view starts on
        // page 0 unless a list reply has already replaced it.
        centerScript.Recenter();

        if (centerOnGrid != null)
        {
            centerScript.CenterOn(centerOnGrid.transform);
            currentPage = int.Parse(centerOnGrid.name);
        }
        centerScript.mSelectIndex = currentPage;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows a tip when opened with a two-string list: element 0 is inserted into the message and
    /// element 1 is parsed as a level ID whose name is used, falling back to a fixed word when the
    /// level is not found.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // Any parse or index failure in the payload is logged by the catch and does not stop the
        // screen from opening.
        try
        {
            if (pSender != null)
            {
                List<string> orderDetail = pSender as List<string>;
                if (orderDetail != null && orderDetail.Count > 0)
                {
                    LevelDataInfo targetLevel = DataConfigLevel.Singleton().GetLevelInfoByID(uint.Parse(orderDetail[1]));                    
                    string Targetname = string.Format(Localization.Get("RACE_CARCHANLLENGE_BEATED1", true), targetLevel == null ? "车队" : targetLevel.Name, orderDetail[0]);
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Targetname, new string[] { Localization.Get("COMMON_KNOW", true) }));                   
                }               
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    //发送加载场景的事件
    private void ReqResourcesLoad() {
        // Mask blocks input while the scene transfer is pending; ServerNoResponse is scheduled as
        // a fallback to lift it.
        m_FrontMask.SetActive(true);   //开启遮罩，防止在加载的时候 用户做操作
        ReqTransfer reqEvent = new ReqTransfer();
        reqEvent.dst_scene_type_idx = (int)SceneType.SCENE_CAR_TEAM_CHALLENGE;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqEvent);

        Invoke("ServerNoResponse",10.0f);
    }

    /// <summary>
    /// Runs ten seconds after the transfer request and only hides the mask if it is still showing.
    /// </summary>
    private void ServerNoResponse() {
        if (m_FrontMask.activeSelf)
        {            
            m_FrontMask.SetActive(false);    //10秒后还是没有加载 就把遮罩关闭掉
        }
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    private void InitControl()
    {        
        //获取指定类型的关卡                
        m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eCAR_TEAM_CHALL_COMPETITION, FleetMyData.Instance().lv, false);

        // m_LevelData holds the levels of this competition type for the fleet's current level; its
        // count sets the number of slots.
        LogManager.Log("m_LevelData.Count:" + m_LevelData.Count);
                
        carPort = DataUserManager.Singleton().GetUserCarPort();
        vipConfig = DataConfigVip.Singleton().GetConfigInfo(m_UserInfo.VipLevel);
        eles = m_UserInstance.GetTargetCompitionList(CompetitionType.eCAR_TEAM_CHALL_COMPETITION);

        //更新界面左侧信息（剩余赛事次数，赛事名称，简介）
        string text = Localization.Get("RACE_CARTEAMCHALLENGE3", true);        
        text = text.Replace("{0}", FleetMyData.Instance().lv.ToString());
        m_RaceNamelaebl.text = text;
        // Remaining attempts are the VIP allowance minus fights used, clamped at zero: an
        // allowance of 5 with 2 fights shows "3/5", and with 6 fights shows "0/5".
        text = ((int)(vipConfig.ChallengeRace - m_UserInfo.carTeamChallFightTimes) < 0 ? 0 : (int)(vipConfig.ChallengeRace - m_UserInfo.carTeamChallFightTimes)) + "/" + vipConfig.ChallengeRace;
        m_LeftRaceTimesLabel.text = text;

        // During the fund settlement window the intro text replaces the reward countdown;
        // otherwise the fleet level config supplies the value passed to ShowTeamRewardIntro.
        if (TimeUtils.CurrentServerTime <= carTeamFundResetTime)
        {
            m_RaceIntroLabel.text = Localization.Get("RACE_CARTEAMCHALLENGE8", true);
        }
        else
        {
            fleetConfig = DataConfigFleetLv.Singleton().GetInfoByLV(FleetMyData.Instance().lv);
            text = Localization.Get("RACE_CARTEAMCHALLENGE2", true);
            if (fleetConfig != null)
            {
                ShowTeamRewardIntro(fleetConfig.ChallengeRace_Count);
            }            
        }

        // Dock panels keep a fixed height of 82 while their width scales with screen width.
        m_DockPanel_1.SetDimensions((int)(513 * scale_x), 82);
        m_DockPanel_2.SetDimensions((int)(513 * scale_x), 82);
    }

    //显示剩余时间
    private void ShowTeamRewardIntro(uint time) {
		// Formats time as hh:mm:ss with each part zero-padded to two digits, so parts of 5, 3 and
		// 9 give "05:03:09", then fills {0} with that and {1} with the fleet config reward;
		// fleetConfig must be set before this runs.
		tip = Localization.Get("RACE_CARTEAMCHALLENGE2", true);
		uint hours = TimeUtils.GetHours (time);
		uint mintues = TimeUtils.GetMinutes (time);
		uint seconds = TimeUtils.GetSeconds (time);
		string timer = string.Empty;
		tip = Localization.Get("RACE_CARTEAMCHALLENGE2", true);
		
		if (hours < 10)
			timer += "0" + hours + ":";
		else
			timer += hours + ":";
		if (mintues < 10)
			timer += "0" + mintues + ":";
		else
			timer += mintues + ":";
		if (seconds < 10)
			timer += "0" + seconds;
		else
			timer += seconds;
		tip = tip.Replace ("{0}", timer);
		tip = tip.Replace ("{1}", AwardTool.ChangeValue (fleetConfig.ChallengeRace_Reward, 3));
		m_RaceIntroLabel.text = tip;
    }

    /// <summary>
    /// Page-indicator callback: grid children of the scroll view are in page order, so the page
    /// index is used directly as the child index.
    /// </summary>
    private void ChangePage(int m_Page)
    {
        currentPage = m_Page;                
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.mSelectIndex = currentPage;
    }

    /// <summary>
    /// 根据服务器下发的排行信息来更新车主挑战赛界面的上榜信息
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleRepCarChallengeInfoList(object pSender)
    {        
        // List packets are accumulated in mCacheList; the own-fleet element and isOnTheList come
        // only from the packet being handled, and nothing is drawn until the final packet with
        // is_finish equal to 1.
        RepCarTeamChallInfoList protocol = (RepCarTeamChallInfoList)pSender;
		m_ReceiveChallInfoTime = (uint)Time.realtimeSinceStartup;
		centerOnGrid = null;
        bool isOnTheList = false;

        CarTeamChallInfoEle carTeamChallEle = null;

        for (int m = 0; m < protocol.elems.Length; m++)
        {
            if (protocol.elems[m].car_team_id == FleetMyData.Instance().fleet_id)
            {         
                carTeamChallEle = protocol.elems[m];
                isOnTheList = true;
            }
            mCacheList.Add(protocol.elems[m]);
        }

        if (protocol.is_finish != 1)
        {
            return null;
        }

        // Sorting by capture_left_time fixes which element is teamEles[0], which the fund
        // countdown and IsFullList rely on.
        mCacheList.Sort(new SortTeamChallengeEle());        
        teamEles = mCacheList.ToArray();
        mCacheList.Clear();

        // Slot IDs already placed, so GetFreeSlotID can hand each free item a distinct unused
        // slot.
        List<uint> ListSlots = new List<uint>();
        LevelDataInfo tempLevl = null;
        ClientCompetitionEle tempEle = null;

        //刷新已经被抢的
        for (int i = Mathf.Max(0, parkingItems.Count - teamEles.Length), j = 0; i < parkingItems.Count; i++, j++)
        {
            if (i >= parkingItems.Count)
            {
                continue;
            }
            
            // Each item is bound to the level whose SubType equals the entry's slot ID, and
            // renamed to that level's ID so the click handler can read it back.
            ListSlots.Add(teamEles[j].slot_id);
            tempLevl = m_LevelData.Find(p => (p.SubType == teamEles[j].slot_id));
            if (tempLevl != null)
            {
                tempEle = eles.Find(p => p.scene_id == tempLevl.ID);
            }
            parkingItems[i].GetComponent<UIShowCarTeamChallengeItemInfo>().ShowRacingInfo(tempEle,tempLevl,teamEles[j],teamEles[j].slot_id,m_ReceiveChallInfoTime);

            parkingItems[i].name = tempLevl.ID.ToString();
            UIEventListener.Get(parkingItems[i]).onClick = RegistNewButtonEvent;
            // The grid holding the player's own capture becomes the page to snap to after refresh.
            if (teamEles[j].char_id == m_UserInfo.ID)
            {
                centerOnGrid = parkingItems[i].transform.parent.gameObject;
            }
        }

        //刷新空位
        for (int i = 0; i < parkingItems.Count - teamEles.Length; i++)
        {            
            uint SlotID = GetFreeSlotID(ListSlots);
            ListSlots.Add(SlotID);
            tempLevl = m_LevelData.Find(p => (p.SubType == (SlotID)));
            if (tempLevl != null)
            {
                tempEle = eles.Find(p => p.scene_id == tempLevl.ID);
            }
            parkingItems[i].GetComponent<UIShowCarTeamChallengeItemInfo>().ShowRacingInfo(tempEle,tempLevl, null, SlotID, m_ReceiveChallInfoTime);
            parkingItems[i].name = tempLevl.ID.ToString();
            UIEventListener.Get(parkingItems[i]).onClick = RegistNewButtonEvent;            
        }

        // Shows own-fleet captures against the total number of levels.
        m_CapturedSolidLabel.text = GetOnTheListCount() + "/" + m_LevelData.Count;        
        //显示剩余时间

        if (TimeUtils.CurrentServerTime <= carTeamFundResetTime)
        {
            m_RaceIntroLabel.text = Localization.Get("RACE_CARTEAMCHALLENGE8", true);
        }
        else if (IsFullList()) {
            // Full list: every slot is held by one fleet, so the first entry's fund timer applies
            // to all, and a half-second repeating refresh drives the countdown.
            m_LeftCaptureTime = (uint)Mathf.Max((int)teamEles[0].car_team_fund_time - (int)(TimeUtils.CurrentServerTime - teamEles[0].car_team_capture_time), 0);
            InvokeRepeating("RefreshCarTeamFundTime", 0.0f, 0.5f);
        }
        else if (isOnTheList)
        {
            // Own fleet holds some slots but not all: the countdown is shown once from this
            // fleet's entry without repeating.
            m_LeftCaptureTime = (uint)Mathf.Max((int)carTeamChallEle.car_team_fund_time - (int)(TimeUtils.CurrentServerTime - carTeamChallEle.car_team_capture_time), 0);            
            ShowTeamRewardIntro(m_LeftCaptureTime);
        }

        if (centerOnGrid != null)
        {
            centerScript.CenterOn(centerOnGrid.transform);
            currentPage = int.Parse(centerOnGrid.name);
            centerScript.mSelectIndex = currentPage;
        }       

        return null;
    }

    /// <summary>
    /// 处理某场赛事赢了之后的更新请求
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleUpdateInstance(object pSender)
    {
        // Rebuilds data and items the same way as Start, then snaps the view and reselects the
        // last page.
        LogManager.Log("更新车主挑战赛关卡数据！");
        
        //更新车主挑战赛关卡列表数据
        InitControl();
        InitScrollViewItem();

        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // Page-dot spacing here is wider than the one used in Start.
            showPageScript.toggleSpan = 85 * scale_x;
            showPageScript.PageCount = gridCount;
            showPageScript.ShowSwitchButton = false;
            showPageScript.ChangePage = ChangePage;
        }
        
        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.OnCenterChanged += OnCenterChanged;
        centerScript.Recenter();
        centerScript.mSelectIndex = currentPage;                //选中上次选择的条目

        return null;
    }

    /// <summary>
    /// Maps the shop result to a tip: err_type 0 means the purchase succeeded, not enough money has
    /// its own message, and any other code shows a generic failure.
    /// </summary>
    private object OnHandleBuyCarResult(object pSend)
    {
        ShopHandleResult protocol = pSend as ShopHandleResult;
        if (protocol.err_type == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_NEWCAR", true), Localization.Get("UITIP_HADNEWCAR", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }));
            LogManager.Log("车辆购买成功！");
        }
        else if (protocol.err_type == ShopError.SHOPERROR_NOT_ENOUGH_MONEY)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_17", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }));
            LogManager.Log("金币或者钻石不足！");
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_8", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }));
            LogManager.Log("参数出错，操作失败！");
        }
        return null;
    }

    /// <summary>
    /// 当前所在Page改变
    /// </summary>
    /// <param name="centerObj"></param>
    private void OnCenterChanged(GameObject centerObj)
    {
        // Keeps currentPage and the page dots in step with whichever grid the scroll view snapped
        // to, using the grid's name as its page number.
        if (centerObj == null)
        {
            return;
        }        
        currentPage = Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }

    //初始化itemGrid
    private void InitScrollViewItem()
    {
        // With no levels the grid is left as is and no items are built.
        if (m_LevelData.Count == 0)
        {
            LogManager.LogError("m_LevelData is null!");
            return;
        }

        //清空父节点下的所有已实例化的元素
        for (int i = scrollView.transform.childCount - 1; i >= 0; i--)
        {
            // DestroyImmediate removes old children at once, so the new grids' child indices start
            // at zero and match page numbers.
            UnityEngine.Object.DestroyImmediate(scrollView.transform.GetChild(i).gameObject);
        }       

        UIGrid tGrid = null;

        //生成item实例列表
        GameObject tTempItem = null;            //item
        gridCount = 0;
        // Example with 7 levels and a limit of 3: grids are created at i equal to 1, 4 and 7,
        // giving gridCount 3 and a last grid holding one item.
        for (int i = 1; i <= m_LevelData.Count; i++)
        {
            if (i % m_ColumnLimit == 1)
            { 
                //创建Grid
                tGrid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                // Row size is fixed at 3 here, matching m_ColumnLimit's initial value.
                tGrid.maxPerLine = 3;
                tGrid.repositionNow = true;
                gridCount++;
                if (i == 1)
                {
                    centerOnGrid = tGrid.gameObject;
                }
            }
            //创建Item
            tTempItem = CreateNewItem(itemPrefab, (uint)(i - 1), tGrid.transform, new Vector3(), new Vector3());

            parkingItems.Add(tTempItem);
        }

        //添加alpha
        if (tGrid != null && tGrid.transform.childCount < m_ColumnLimit)
        {
            for (int i = tGrid.transform.childCount; i < m_ColumnLimit; i++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, tGrid.transform);
            }
        }
    }

    //槽位的点击事件
    private void RegistNewButtonEvent(GameObject arg)
    {
        // Item names are level IDs set by the list handler, so the clicked level is found by name.
        m_RacingID = Convert.ToUInt32(arg.name);

        currentLevelData = m_LevelData.Find(p => p.ID == m_RacingID);
        LogManager.Log("当前关卡索引：" + m_RacingID);

        UIShowCarTeamChallengeItemInfo m_UIShowCarTeamChallengeItemInfo = arg.GetComponent<UIShowCarTeamChallengeItemInfo>();        
        string TargetName = string.Empty;

        // Clicking one's own capture only claims the reward, and only once its remaining time has
        // reached zero.
        if (m_UIShowCarTeamChallengeItemInfo.mEle != null && m_UIShowCarTeamChallengeItemInfo.mEle.char_id == m_UserInfo.ID)
        {
            if (TimeUtils.RemainTime(m_UIShowCarTeamChallengeItemInfo.mEle.reward_left_time, m_ReceiveChallInfoTime) <= 0)
            {
                ReqAward(m_UIShowCarTeamChallengeItemInfo.mEle.slot_id);
            }            
            return;
        }

        // A player already holding a slot cannot challenge another; the view jumps back to their
        // own page and a tip explains why.
        if (IsOnTheList())
        {
            if (centerOnGrid != null)
            {
                centerScript.CenterOn(centerOnGrid.transform);
                currentPage = int.Parse(centerOnGrid.name);
                centerScript.mSelectIndex = currentPage;
            }

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CARTEAMCHALLENGE_DEFENDER", true), new string[] { Localization.Get("COMMON_KNOW", true) }));            
            return;
        }

        // Remaining blocks are checked in order: challenge cooldown, then stamina, then remaining
        // attempts; the first that fails stops the challenge.
        if (TimeUtils.RemainTime(m_UserInfo.carTeamChallengeCD, m_UserInfo.receiveTeamChallCDTime) > 0)
        {
            LogManager.Log("挑战失败CD阶段！ " + TimeUtils.RemainTime(m_UserInfo.carTeamChallengeCD, m_UserInfo.receiveTeamChallCDTime));
            TargetName = Localization.Get("RACE_CARCHANLLENGE_COOLDOWN", true);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), TargetName, new string[] { Localization.Get("COMMON_KNOW", true) }));
            return;
        }
        if (m_UserInfo.PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return;
        }       

        // Same clamped difference as the attempts label: zero or less remaining blocks the
        // challenge.
        if ((int)(vipConfig.ChallengeRace - m_UserInfo.carTeamChallFightTimes) <= 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CARTEAMCHALLENGE_CHALLENGETIME", true), new string[] { Localization.Get("COMMON_KNOW", true) }));            
            return;
        }

        ReqTransferEnter(m_UIShowCarTeamChallengeItemInfo);
    }

    //向 Server 传送 进入场景请求
    private void ReqTransferEnter(UIShowCarTeamChallengeItemInfo TargetInfo)
    {
        // Does not talk to the server directly; it opens the pre-race screen and passes the level
        // ID and clicked item in a TeamChallengeRacingStartInfo.
        ShowUIInfo setScene = new ShowUIInfo();
        setScene.UIName = "UICarTeamChallengeRacingStartInterface";

        TeamChallengeRacingStartInfo teamChallengeInfo = new TeamChallengeRacingStartInfo();
        teamChallengeInfo.race_id = currentLevelData.ID;
        teamChallengeInfo.TargetInfo = TargetInfo;
        setScene.pSender = teamChallengeInfo;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, setScene);
    }

    /// <summary>
    /// Checks by the player's own character ID, not by fleet, whether they hold any slot in the
    /// last complete list.
    /// </summary>
    private bool IsOnTheList()
    {
        if (teamEles == null || teamEles.Length == 0) { return false; }

        for (int i = 0; i < teamEles.Length; i++)
        {
            if (teamEles[i].char_id == m_UserInfo.ID)
            {
                return true;
            }
        }
        return false;
    }


    //是否全部被占领
    private bool IsFullList() { 
     // True when every entry belongs to the same fleet as the first and their count equals the
     // number of levels: 6 levels and 6 entries of one fleet gives true, while 5 entries gives
     // false.
     if (teamEles == null || teamEles.Length == 0) { return false; }       
        int fleetCount = 0;
        uint fleetId = teamEles[0].car_team_id;
        for (int i = 0; i < teamEles.Length; ++i)
        {
            if (teamEles[i].car_team_id == fleetId)
            {
                fleetCount++;
            }
        }
        if (fleetCount == m_LevelData.Count) { 
            return true;
        }
     return false;
    }


    //自己占领的槽位数
    private int GetOnTheListCount()
    {
        // Counts entries held by the player's fleet; zero before any complete list arrives.
        if (teamEles == null || teamEles.Length == 0) { return 0; }
        int count = 0;
        for (int i = 0; i < teamEles.Length ; i++)
        {
            if (teamEles[i].car_team_id == FleetMyData.Instance().fleet_id)
            {
                count++;
            }
        }
        return count;
    }

    //车辆碎片不足
    private void GoToVipPanel(int index, object vObj)
    {
        // Opens the profile screen on its VIP tab when the first button of a tip (index 0) is
        // chosen.
        if (index == 0)
        {
            ShowUIInfo UIInfo = new ShowUIInfo();
            UIInfo.UIName = "Main_UIProfile";
            UIInfo.pSender = UIProfile.TAG_VIP;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UIInfo);
        }
    }


    /// <summary>
    /// On success with a non-zero char_idx, the opponent's car, paint, girl data and avatar are
    /// cached for the race; missing-guild and invalid guild-level results send the player back to
    /// the main scene with a tip; any other result re-requests the list.
    /// </summary>
    private object OnHandleRepTransferResult(object pSender)
    {
        RepComTransferResult protocol = pSender as RepComTransferResult;

        if (protocol.is_success == ErrorType.eCHALL_SUCCESS)
        {
            if (protocol.car_info.char_idx != 0)
            {
                // 有车辆信息，将protocol.car_info保存下来
                carChallengeInfoDB = protocol.car_info;
                binLookCarGirlData = protocol.bin_look_car_girl_data;
                mCacheCarPaintInfo = protocol.mColorInfo;
                WholePaint = protocol.suit_paint;
                PicID = protocol.avatar_idx;
            }
        }
        else if (protocol.is_success == ErrorType.eCHALL_NO_GUILD)
        {
            // The missing-guild case also refreshes the player's fleet data before leaving.
            FleetDataManager.Instance.ReqMyFleetData(true);
            ReqTransfer reconnect = new ReqTransfer();
            reconnect.dst_scene_type_idx = (int)SceneType.SCENE_MAIN;
            m_IsReqTransfer = true;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reconnect);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CARTEAMCHALLENGE5", true), new string[] { Localization.Get("COMMON_KNOW", true) }));
        }
        else if (protocol.is_success == ErrorType.eCHALL_GUILD_LV_INVALID)
        { 
            ReqTransfer reconnect = new ReqTransfer();
            reconnect.dst_scene_type_idx = (int)SceneType.SCENE_MAIN;
            m_IsReqTransfer = true;

            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reconnect);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CARTEAMCHALLENGE6", true), new string[] { Localization.Get("COMMON_KNOW", true) }));
        }
        else
        {
            //更新列表            
            ReqCarTeamChallengeList();
        }
        return null;
    }

    //更新列表
    private void ReqCarTeamChallengeList()
    {
        // The group level is the fleet level narrowed to a byte; replies come back to
        // OnHandleRepCarChallengeInfoList.
        ReqCarTeamChallGlobalInfoList req = new ReqCarTeamChallGlobalInfoList();        
        req.group_lv = (byte)FleetMyData.Instance().lv;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_CHALL_GLOBAL_INFO_LIST,req);
    }

    //请求领取奖励
    private void ReqAward(uint slotId)
    {
        // Claims the reward for one slot; a successful reply is handled by OnHandleGetAwardResult,
        // which refreshes the list.
        ReqCarTeamChallAcceptAward req = new ReqCarTeamChallAcceptAward();
        req.slot_id = slotId;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_CHALL_ACCEPT_AWARD, req);
    }

    /// <summary>
    /// Handles the server's enter-scene reply: during a relogin it returns early when there is no
    /// last scene or the cached scene is the main scene; otherwise it confirms loading for the
    /// challenge and main scenes, and any other scene starts the race.
    /// </summary>
    protected override object OnHandleRepEnterSceneBase(object arg)
    {        
        EnterScene enterScene = arg as EnterScene;

        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                return null;
            }
        }

        if (enterScene.location.scene_obj_idx == (int)SceneType.SCENE_CAR_TEAM_CHALLENGE)
        {
            //发送场景资源确认
            SceneResLoaded reqSceneEvent = new SceneResLoaded();
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, reqSceneEvent);
            return null;
        }

        // Entering the main scene also hides this screen.
        if (enterScene.location.scene_obj_idx == (int)SceneType.SCENE_MAIN)
        {
            //发送场景资源确认
            SceneResLoaded reqSceneEvent = new SceneResLoaded();
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, reqSceneEvent);

            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICarTeamChallengeRacingInterface");
            return null; //进入大地图场景
        }
        
        if (CarGirlDataManager.Singleton() == null)
        {
            LogManager.LogError("CarGirlDataManager.Singleton is null!");
        }
        // Reduces the girl use count before the race level is initialised.
        CarGirlDataManager.Singleton().CutDownGirlUseCount();

        //加载赛事资源
        if (currentLevelData == null)
        {
            LogManager.LogError("currentLevelData is null!");
        }

        // Race levels other than the two excluded types get level data with TargetID and
        // TargetSlot as extra parameters and open the game UI; this competition type also opens
        // the pre-start screen.
        if (currentLevelData.MainType != CompetitionType.TYPE_DEVIL
            && currentLevelData.MainType != CompetitionType.TYPE_GUIDE)
        {
            DataLevelSendInfo levelInfo = GetLevelSendInfo();
            if (levelInfo == null)
            {
                LogManager.LogError("DataLevelSendInfo is null!");
                return null;
            }

            levelInfo.Parm = TargetID;
            levelInfo.Parm_B = TargetSlot;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, levelInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
            if (currentLevelData.MainType == CompetitionType.eCAR_TEAM_CHALL_COMPETITION)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");              //非剧情的场景加载两段式界面
            }
        }
        return null;
    }

    /// <summary>
    /// 获取一个空闲的SlotID
    /// </summary>
    /// <returns>返回保存的空闲ID</returns>
    private uint GetFreeSlotID(List<uint> TargetList)
    {
        // Slot IDs are the fleet level times 1000 plus a 1-based index: at level 2 with 4 items
        // and {2001, 2003} taken, the result is 2002; if every index is taken, level times 1000 is
        // returned.
        for (int m = 1; m <= parkingItems.Count; m++)
        {
            uint freeSolt = (uint)(FleetMyData.Instance().lv * 1000 + m);
            if (TargetList.Contains(freeSolt)) { continue; }
            return freeSolt;
        }
        return FleetMyData.Instance().lv * 1000;
    }

    /// <summary>
    /// Returns to the main scene; the enter-scene handler then confirms loading and hides this
    /// screen.
    /// </summary>
    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        ReqTransfer reconnect = new ReqTransfer();
        reconnect.dst_scene_type_idx = (int)SceneType.SCENE_MAIN;
        m_IsReqTransfer = true;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reconnect);
    }

    /// <summary>
    /// 去购买体力
    /// </summary>
    /// <param name="index"></param>
    /// <param name="vObj"></param>
    private void GoToBuyPhysical(int index, object vObj)
    {
        // Only index 0 acts; a stamina count already at or above DataConfigGame.EnergyBuying shows
        // a tip, and otherwise one unit of stamina is requested.
        if (index == 0)
        {
            if (m_UserInfo.PhysicalCount >= DataConfigGame.EnergyBuying)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_16", true), new string[] { Localization.Get("COMMON_KNOW", true) }));
            }
            else
            {
                ShopDataManager.Singleton().reqBuyPower(1);
            }
        }
    }

    /// <summary>
    /// Starts false so the first enable does not request the list; OnDisable turns it on.
    /// </summary>
    private bool IsReQuest = false;
    private uint TargetID = 0;
    private uint TargetSlot = 0;

    /// <summary>
    /// Time parts and tip text reused on every tick of RefreshCarTeamFundTime.
    /// </summary>
    private uint hours = 0;
    private uint mintues = 0;
    private uint seconds = 0;
    private uint tempTime = 0;
    private string tip = string.Empty;
    /// <summary>
    /// Runs every half second while every slot is held by one fleet; the label only updates when
    /// that fleet is the player's, and the tick stops and re-requests the list once the remaining
    /// time reaches zero.
    /// </summary>
    private void RefreshCarTeamFundTime()
    {
        // Remaining time counts from m_LeftCaptureTime as taken when the list arrived; as a uint,
        // the later check for zero or less only matches zero.
        tempTime = TimeUtils.RemainTime(m_LeftCaptureTime, m_ReceiveChallInfoTime);
        LogManager.Log("tempTime: " + tempTime);
        if (teamEles[0].car_team_id == FleetMyData.Instance().fleet_id)
        {            
           
            hours = TimeUtils.GetHours(tempTime);
            mintues = TimeUtils.GetMinutes(tempTime);
            seconds = TimeUtils.GetSeconds(tempTime);
            string timer = string.Empty;
            tip = Localization.Get("RACE_CARTEAMCHALLENGE2", true);
            if (hours < 10)
                timer += "0" + hours + ":";
            else
                timer += hours + ":";
            if (mintues < 10)
                timer += "0" + mintues + ":";
            else
                timer += mintues + ":";
            if (seconds < 10)
                timer += "0" + seconds;
            else
                timer += seconds;
            if (fleetConfig != null)
            {
                tip = tip.Replace ("{0}",timer);
                tip = tip.Replace ("{1}", AwardTool.ChangeValue(fleetConfig.ChallengeRace_Reward, 0));                
                m_RaceIntroLabel.text = tip;
            }
        }

        if (tempTime <= 0)
        {
            CancelInvoke("RefreshCarTeamFundTime");
            ReqCarTeamChallengeList();
        }
    }

    /// <summary>
    /// 奖励列表
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleGetAwardResult(object pSender)
    {
        // A result_type of 0 means the reward was granted; the list is re-fetched so the slot's
        // state updates, and other results change nothing.
        RepCarTeamChallAwardResult protocol = pSender as RepCarTeamChallAwardResult;
        if (protocol.result_type == 0)
        {
            ReqCarTeamChallengeList();
        }        
        return null;
    }

    /// <summary>
    /// 基金结算日
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    public object OnHandleRepCarTeamFundCD(object pSender)
    {
        // Stores the settlement end time; InitControl and the list handler compare it with server
        // time to pick the intro text.
        RepCarTeamFundCD protocol = pSender as RepCarTeamFundCD;
        carTeamFundResetTime = protocol.cd_time;
        return null;
    }

    /// <summary>
    /// 排序规则    
    /// 按升序排序
    /// </summary>
    public class SortTeamChallengeEle : IComparer<CarTeamChallInfoEle>
    {
        /// <summary>
        /// Orders list elements by ascending capture_left_time, so teamEles[0] has the smallest
        /// remaining capture time.
        /// </summary>
        public int Compare(CarTeamChallInfoEle x, CarTeamChallInfoEle y)
        {            
            return (int)(x.capture_left_time - y.capture_left_time);
        }
    }
}

/// <summary>
/// Payload sent to the pre-race screen by ReqTransferEnter.
/// </summary>
public class TeamChallengeRacingStartInfo
{
    /// <summary>
    /// Clicked item, whose data describes the slot and any current holder.
    /// </summary>
    public UIShowCarTeamChallengeItemInfo TargetInfo;

    /// <summary>
    /// ID of the level the player chose to challenge.
    /// </summary>
    public UInt32 race_id;
}

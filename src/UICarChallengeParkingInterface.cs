/*
 * Shows one car's parking slots in a car challenge and lets the player start or instantly finish a
 * race on a slot. ShowUI stores the car id and picks the matching level. Start then sizes the dock
 * panels, loads the reward config, builds paged grids of parking items and requests the slot list
 * from the server. Replies build up in a cache until one is marked finished. The list is then
 * sorted and spread over the items, and items without a server entry get generated free slot ids.
 * Page dots and UICenterOnChild stay in step by parsing grid names as page numbers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;

public class UICarChallengeParkingInterface : UIRaceStartBase
{
    /// <summary>
    /// Orders entries by reward_left_time, smallest first, by casting the difference to int; for
    /// example 30 and 120 give -90, so the 30 entry sorts first.
    /// </summary>
    public class SortChallengeEle : IComparer<CarChallengeInfoEle>
    {
        public int Compare(CarChallengeInfoEle x, CarChallengeInfoEle y)
        {
            return (int)(x.reward_left_time - y.reward_left_time);
        }
    }

    public UnityEngine.Object gridPrefab;
    public UnityEngine.Object itemPrefab;
    public UnityEngine.Object item_AlphaPrefab;
    public GameObject scrollView;
    public UISprite m_DockPanel_1;
    public UISprite m_DockPanel_2;
    public GameObject m_ShowPagePanel;

    /// <summary>
    /// Number of parking items per grid page; a new grid starts at items 1, 5, 9 and so on.
    /// </summary>
    private int m_ColumnLimit = 4;
    private int gridCount = 0;
    private GameObject centerOnGrid;
    /// <summary>
    /// Stays -2 until ChangePage or OnCenterChanged sets a real page index; Start hands it to the
    /// centering script as the selected index.
    /// </summary>
    private int currentPage = -2;
    private InstanceRewardConfigInfo rewardConfigInfo;
    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;
    private List<GameObject> parkingItems = new List<GameObject>();
    private CarChallengeInfoEle[] eles;
    /// <summary>
    /// Collects elems across several list replies; it is emptied once a reply with is_finish equal
    /// to 1 has been handled.
    /// </summary>
    private List<CarChallengeInfoEle> mCacheList = new List<CarChallengeInfoEle>();
    /// <summary>
    /// False on the first enable, so the first request comes from InitScrollViewItem; OnDisable
    /// sets it so that the next enable asks for the list again.
    /// </summary>
    bool IsReQuest = false;
    /// <summary>
    /// Diamond price of an instant finish, read from the master race config whenever the slot list
    /// completes.
    /// </summary>
    uint fastCost = 0;
    /// <summary>
    /// Copied into the level send info as Parm and Parm_B when the scene is entered.
    /// </summary>
    uint TargetID = 0;
    uint TargetSlot = 0;
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST, new RegistFunction(OnHandleRepCarChallengeInfoList));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT, new RegistFunction(OnHandleResult));

        // Asks for the list again on re-enable, because replies that arrive while disabled have no
        // registered handler.
        if (IsReQuest)
        {
            ReqCarChallengeInfoList();
        }
        IsReQuest = false;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        // The new delegate still removes the one added in OnEnable, because C# delegates compare
        // equal when their target and method match.
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST, new RegistFunction(OnHandleRepCarChallengeInfoList));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT, new RegistFunction(OnHandleResult));
        IsReQuest = true;
    }
    object OnHandleResult(object pSender)
    {
        // Turns the instant-finish result into a localized tip; only the no-times case also closes
        // this screen, and any other result shows nothing.
        RepCalcInsResultAtOnceResult mMsgBase = (RepCalcInsResultAtOnceResult)pSender;
        string tip = string.Empty;
        switch ((CalcResultAtOnce)mMsgBase.result_type)
        {
            case CalcResultAtOnce.eCALC_AT_ONCE_COST_FAILED:
                tip = Localization.Get("GoldRace_UI_TIP_8");
                break;
            case CalcResultAtOnce.eCALC_AT_ONCE_ERROR:
                tip = Localization.Get("GoldRace_UI_TIP_9");
                break;
            case CalcResultAtOnce.CalcResultAtOnceAreadyCalced:
                tip = Localization.Get("GoldRace_UI_TIP_10");
                break;
            case CalcResultAtOnce.eCALC_AT_ONCE_NO_TIMES:
                tip = Localization.Get("GoldRace_UI_TIP_11");
                OnClickReturn();
                break;
            default:
                break;
        }
        if (tip != string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), tip, new string[] { Localization.Get("COMMON_KNOW") }, null, null, null, true));
        }
        return null;
    }
    protected override void Start()
    {
        // InitControl must run first, because it loads rewardConfigInfo, and InitScrollViewItem
        // returns early without it; InitScrollViewItem also sets gridCount, which the page dots
        // read just below.
        InitControl();
        InitScrollViewItem();
        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            showPageScript.toggleSpan = (85f * scale_x);
            showPageScript.PageCount = gridCount;
            showPageScript.ShowSwitchButton = false;
            showPageScript.ChangePage = new ShowCurrentPagePointsControl.ChangePageFunction(ChangePage);
        }
        // Centers the view on the first grid, which InitScrollViewItem recorded, and syncs the
        // selected index with currentPage.
        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.OnCenterChanged += new UICenterOnChild.OnCenterChangedDelegate(OnCenterChanged);
        centerScript.Recenter();
        if (centerOnGrid != null)
        {
            centerScript.CenterOn(centerOnGrid.transform);
        }
        centerScript.mSelectIndex = currentPage;
    }
    void Update()
    {

    }
    void InitControl()
    {
        // Width scales with scale_x (513 at a scale of 1); height stays fixed at 82.
        m_DockPanel_1.SetDimensions((int)(513f * scale_x), 82);
        m_DockPanel_2.SetDimensions((int)(513f * scale_x), 82);
        if (currentLevelData != null)
        {
            // Looks up the reward config by the level's MainType and ExType; when ShowUI found no
            // matching level it stays null.
            rewardConfigInfo = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType((uint)currentLevelData.MainType, 0, currentLevelData.ExType);
        }
    }
    void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        // Relies on the scroll view's children being the grids in page order, which
        // InitScrollViewItem creates in that order.
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.mSelectIndex = currentPage;
    }
    void OnCenterChanged(GameObject centerObj)
    {
        // Relies on each centered grid being named with its page number as an integer.
        currentPage = Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }
    object OnHandleRepTransferResult(object pSender)
    {
        RepComTransferResult mMsg = pSender as RepComTransferResult;
        if (mMsg.is_success == ErrorType.eCHALL_SUCCESS)
        {
            if (mMsg.car_info.char_idx != 0)
            {
                carChallengeInfoDB = mMsg.car_info;
                binLookCarGirlData = mMsg.bin_look_car_girl_data;
                mCacheCarPaintInfo = mMsg.mColorInfo;
                WholePaint = mMsg.suit_paint;
                PicID = mMsg.avatar_idx;
            }
        }
        else
        {
            ReqCarChallengeInfoList();
        }
        return null;
    }
    void ReqCarChallengeInfoList()
    {
        ReqCarChallengeInfoList msg = new ReqCarChallengeInfoList();
        // The list is always asked for the first car id in carIDs.
        msg.car_tid = carIDs[0];
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_CHALLENGE_INFO_LIST, msg);
    }
    object OnHandleRepCarChallengeInfoList(object pSender)
    {
        RepCarChallengeInfoList mMsg = (RepCarChallengeInfoList)pSender;
        // Adds this reply's part to the cache and waits for more unless is_finish is 1.
        for (int i = 0; i < mMsg.elems.Length; i++)
        {
            mCacheList.Add(mMsg.elems[i]);
        }
        if (mMsg.is_finish != 1) return null;
        mCacheList.Sort(new SortChallengeEle());
        eles = mCacheList.ToArray();
        mCacheList.Clear();
        // The price comes from the config row for the user's current times count in the car
        // challenge.
        uint curMasterId = DataUserManager.Singleton().GetUserInstance().m_raceType2TimeDic[(uint)CompetitionType.eCAR_CHALLENGE_COMPETITION];
        MasterRaceConfigInfo mInfo = DataConfigMasterRace.Singleton().GetMasterInfoWithTimes(curMasterId);
        fastCost = mInfo.FinCostValue;
        List<uint> TargetList = new List<uint>();
        // Server entries fill the last items. For example, 8 items and 3 entries give start 5, so
        // items 5 to 7 get entries 0 to 2. With more entries than items, start is 0 and only the
        // first parkingItems.Count entries are shown.
        int start = Mathf.Max(0, parkingItems.Count - eles.Length);
        for (int i = start, j = 0; i < parkingItems.Count; i++, j++)
        {
            if (i < parkingItems.Count)
            {
                TargetList.Add(eles[j].slot_id);
                parkingItems[i].GetComponent<UIShowParkingItemInfo>().ShowRacingInfo(i, eles[j], eles[j].slot_id, fastCost);
                // The item's name becomes its index, which the click handlers parse back from the
                // button's parent.
                parkingItems[i].name = i.ToString();
                RegistNewButtonEvent(parkingItems[i]);
            }
        }
        // Fills the leading items that have no server entry with free slot ids; TargetList grows
        // on each pass, so no two items get the same id.
        for (int i = 0; i < parkingItems.Count - eles.Length; i++)
        {
            uint mFreeSlotID = GetFreeSlotID(TargetList);
            TargetList.Add(mFreeSlotID);
            parkingItems[i].GetComponent<UIShowParkingItemInfo>().ShowRacingInfo(i, GetServerNodeInfo(mFreeSlotID), mFreeSlotID, fastCost);
            parkingItems[i].name = i.ToString();
            RegistNewButtonEvent(parkingItems[i]);
        }
        return null;
    }

    /// <summary>
    /// On the scene-enter reply, a relogin with no last scene, or with the main UI as the last
    /// cached scene, stops here. Otherwise it cuts the car girl use count. For types other than
    /// classical and guide it also sets up the fight level and shows the main game UI, plus the
    /// pre-start UI for the car challenge.
    /// </summary>
    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        EnterScene msg = arg as EnterScene;
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
                return null;
        }
        if (CarGirlDataManager.Singleton() == null)
        {
            LogManager.LogError("CarGirlDataManager.Singleton is null!");
        }
        CarGirlDataManager.Singleton().CutDownGirlUseCount();

        if (currentLevelData == null)
        {
            LogManager.LogError("currentLevelData is null!");

        }

        if ((currentLevelData.MainType != CompetitionType.eCLASSICAL_COMPETITION) && (currentLevelData.MainType != CompetitionType.TYPE_GUIDE))
        {
            DataLevelSendInfo mInfo = GetLevelSendInfo();
            if (mInfo == null)
            {
                LogManager.LogError("DataLevelSendInfo is null!");
                return null;
            }
            mInfo.Parm = TargetID;
            mInfo.Parm_B = TargetSlot;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
            if (currentLevelData.MainType == CompetitionType.eCAR_CHALLENGE_COMPETITION)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");
            }
        }

        return null;
    }
    /// <summary>
    /// Tries carId*1000+1 up to carId*1000+itemCount and returns the first one not yet taken. For
    /// example, car 12 with 4 items and 12001 and 12003 taken returns 12002; with all taken it
    /// returns 12000.
    /// </summary>
    uint GetFreeSlotID(List<uint> TargetList)
    {
        for (int i = 1; i <= parkingItems.Count; i++)
        {
            uint mSlot = (uint)(carIDs[0] * 1000 + i);
            if (TargetList.Contains(mSlot)) continue;
            return mSlot;
        }
        return carIDs[0] * 1000;
    }
    /// <summary>
    /// Linear search for the server entry with this slot id; returns null when none matches.
    /// </summary>
    CarChallengeInfoEle GetServerNodeInfo(uint slotID)
    {
        for (int i = 0; i < eles.Length; i++)
        {
            if (eles[i].slot_id == slotID) return eles[i];
        }
        return null;
    }
    void InitScrollViewItem()
    {
        if (rewardConfigInfo == null)
        {
            LogManager.LogError("RewardConfig is null!");
            return;
        }
        // Function_Value[0] is the total number of parking items to build.
        LogManager.Log(rewardConfigInfo.Function_Value[0]);

        for (int i = scrollView.transform.childCount - 1; i >= 0; i--)
        {
            // DestroyImmediate removes the old children at once, so the grids created next are the
            // only children that ChangePage indexes into.
            DestroyImmediate(scrollView.transform.GetChild(i).gameObject);
        }
        UIGrid mLastGrid = null;
        gridCount = 0;
        // Ten items, for example, make grids at items 1, 5 and 9, so three pages; each item gets
        // the id i-1, and the first grid becomes the initial center.
        for (int i = 1; i <= rewardConfigInfo.Function_Value[0]; i++)
        {
            if (i % m_ColumnLimit == 1)
            {
                mLastGrid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                mLastGrid.maxPerLine = 4;
                mLastGrid.repositionNow = true;
                gridCount++;
                if (i == 1)
                {
                    centerOnGrid = mLastGrid.gameObject;
                }
            }
            GameObject mObj = CreateNewItem(itemPrefab, (uint)(i - 1), mLastGrid.transform);
            parkingItems.Add(mObj);
        }
        // Pads a partly filled last grid with transparent items up to four; with ten items, two
        // are added.
        if (mLastGrid != null && mLastGrid.transform.childCount < m_ColumnLimit)
        {
            for (int i = mLastGrid.transform.childCount; i < m_ColumnLimit; i++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, mLastGrid.transform);
            }
        }
        // Sent only after parkingItems exists, because the reply handler writes into those items.
        ReqCarChallengeInfoList();
    }

    void RegistNewButtonEvent(GameObject arg)
    {
        // A click on the item opens the occupant's details, Button opens the race start screen,
        // and ButtonFast asks for an instant finish.
        UIEventListener.Get(arg).onClick = OnClickDetailInfo;
        UIEventListener.Get(arg.transform.FindChild("Button").gameObject).onClick = OnClickParkingItem;
        UIEventListener.Get(arg.transform.FindChild("ButtonFast").gameObject).onClick = OnClickButtonFast;
    }

    void OnClickParkingItem(GameObject arg)
    {
        int mTargetIndex = Convert.ToInt32(arg.transform.parent.name);
        LogManager.Log("当前关卡索引：" + mTargetIndex);
        // At least one energy is needed; otherwise it tries to buy one.
        if (m_UserInfo.PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return;
        }

        ReqTransferEnter(arg.transform.parent.GetComponent<UIShowParkingItemInfo>());
    }
    void OnClickButtonFast(GameObject arg)
    {
        int mTargetIndex = Convert.ToInt32(arg.transform.parent.name);
        LogManager.Log("当前关卡索引：" + mTargetIndex);
        if (m_UserInfo.PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return;
        }
        UIShowParkingItemInfo mInfo = arg.transform.parent.GetComponent<UIShowParkingItemInfo>();
        // The checks run in this order: energy, a slot already holding a character, enough
        // diamonds for fastCost, then a VIP level at least Unlock_Stars; only then is the request
        // sent, and its reply arrives in OnHandleResult.
        if (mInfo.mEle != null && mInfo.mEle.char_id > 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
            new UITipShowInfo(Localization.Get("UITIP_HINT"),
                              Localization.Get("RACE_CARTEAMCHALLENGE9"),
                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true));
            return;
        }
        if (fastCost > (uint)DataUserManager.Singleton().GetUserInfo().DiamondCount)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
       new UITipShowInfo(Localization.Get("COMMON_BUY"),
                         Localization.Get("SHOP_0"),
               new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") }, null, OnUITipButtonClicked2, null, true));
            return;
        }
        if (currentLevelData.Unlock_Stars > DataUserManager.Singleton().GetUserInfo().VipLevel)
        {
            string content = "VIP{0}才能使用立即完成功能";
            content = string.Format(content, currentLevelData.Unlock_Stars);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
       new UITipShowInfo(Localization.Get("UITIP_HINT"),
                         content,
               new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true));

            return;
        }

        UIShowParkingItemInfo mInfo1 = arg.transform.parent.GetComponent<UIShowParkingItemInfo>();
        ReqCalcResultAtOnce mMsg = new zenvodor.protocol.c2ss.ReqCalcResultAtOnce();
        mMsg.competition_type = CompetitionType.eCAR_CHALLENGE_COMPETITION;
        mMsg.calc_type = CalcType.eCALC_NORMAL;
        mMsg.scene_id = currentLevelData.ID;
        mMsg.slot_idx = mInfo1.m_SlotID;
        mMsg.car_tid = carIDs[0];
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_RESULT_AT_ONCE, mMsg);
    }
    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        // Index 0 opens the gold shop. Index 1 opens online diamond double-mode grade selection,
        // but only if online races are open. From the shop or player scene, a level is set up
        // first.
        if (index == 0)
        {
            ShowUIInfo mInfo = new ShowUIInfo();
            mInfo.UIName = UINameConst.UIShop;
            mInfo.pSender = SHOPNPC.GOLD;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mInfo);
        }
        else if (index == 1)
        {
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)CompetitionType.eONLINE_COMPETITION))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true));
                return;
            }

            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo mInfo = new DataLevelSendInfo();
                mInfo.ID = 1001;
                mInfo.MainType = 13;
                mInfo.SubType = 0;
                mInfo.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mInfo);
            }
            ShowUIInfo mUIInfo = new ShowUIInfo();
            mUIInfo.UIName = UINameConst.UIOnlineRaceGradeSelection;
            RaceInfo mRaceInfo = new RaceInfo();
            mRaceInfo.competitionType = CompetitionType.eONLINE_COMPETITION;
            mRaceInfo.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            mUIInfo.pSender = mRaceInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mUIInfo);
        }
    }
    void OnClickDetailInfo(GameObject arg)
    {
        UIShowParkingItemInfo mInfo = arg.GetComponent<UIShowParkingItemInfo>();
        // Details open only for an item whose character index is positive.
        if (mInfo != null && mInfo.m_CharIdx > 0)
        {
            ShowUIInfo eventInfo = new ShowUIInfo();
            eventInfo.UIName = UINameConst.UIPlayerDetailInfo_Fleet_B;
            eventInfo.pSender = arg.GetComponent<UIShowParkingItemInfo>().m_CharIdx;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, eventInfo);
        }
    }

    /// <summary>
    /// Opens the racing start screen with the first car id, the level id and the chosen item.
    /// </summary>
    void ReqTransferEnter(UIShowParkingItemInfo TargetInfo)
    {
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UICarChallengeRacingStartInterface";
        CarChallengeRacingStartInfo mInfo = new CarChallengeRacingStartInfo();
        mInfo.carId = carIDs[0];
        mInfo.raceId = currentLevelData.ID;
        mInfo.TargetInfo = TargetInfo;
        info.pSender = mInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
    #region implemented abstract members of UIRaceStartBase
    public override void ShowUI(object pSender)
    {
        // A null sender is ignored; otherwise the car id is appended, but every later lookup reads
        // carIDs[0].
        if (pSender == null)
        {
            return;
        }

        carIDs.Add((uint)pSender);

        kr = m_UserInstance.GetSingleCompetitionEle(CompetitionType.eCAR_CHALLENGE_COMPETITION, (uint)carIDs[0]);
        m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eCAR_CHALLENGE_COMPETITION, 0, false);
        // If several levels unlock with this car, the last match wins.
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            if (m_LevelData[i].Unlock_CarsID == carIDs[0])
            {
                currentLevelData = m_LevelData[i];
                m_RacingID = currentLevelData.ID;
            }
        }
    }
    #endregion
    void OnClickReturn()
    {
        LogManager.Log("返回！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, UINameConst.UICarChallengeParkingInterface);
    }
    void GoToBuyPhysical(int index, object vObj)
    {
        // Buys one energy unless energy is already at or above DataConfigGame.EnergyBuying, in
        // which case a tip is shown; other indexes do nothing.
        if (index == 0)
        {
            if (m_UserInfo.PhysicalCount >= DataConfigGame.EnergyBuying)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
         new UITipShowInfo(Localization.Get("UITIP_HINT"),
                               Localization.Get("SHOP_16"),
                     new string[] { Localization.Get("COMMON_KNOW") }, null, null, null, true));
                return;
            }

            ShopDataManager.Singleton().reqBuyPower(1);
        }
    }
}

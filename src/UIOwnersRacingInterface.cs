/*
 * Builds the paged car-owner race level selector. Level entries of the car master competition are
 * fetched from the user instance, ordered by ExType, and laid out four per grid page inside a
 * centering scroll view with a page indicator. Clicking a level opens the race start screen when
 * the unlocking car is owned, or otherwise routes to the car purchase screen; purchase results
 * come back as tip dialogs. Start must run InitControl before InitScrollViewItem, because the
 * latter reads m_LevelData and carPort. A finished global instance update repeats the same
 * sequence and re-requests the first-place list.
 */
using System;
using System.Collections.Generic;
using zenvodor.app.scene;
using zenvodor.app.shop;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UIOwnersRacingInterface : UIRaceBase {

    public UnityEngine.Object gridPrefab;//预设列表
    public UnityEngine.Object itemPrefab;//预设Item
    public UnityEngine.Object item_AlphaPrefab;//预设透明Item
    public GameObject scrollView;//视图

    public UILabel m_RaceTimeLabel;
    public UILabel m_RewardTimeLabel;

    //页数UI
    public UISprite m_DockPanel_1;
    public UISprite m_DockPanel_2;

    /// <summary>
    /// Competition entries. Rows are matched to m_LevelData through scene_id equal to the level ID.
    /// </summary>
    private List<ClientCompetitionEle> m_CarMasterData;
    /// <summary>
    /// Number of grid pages built by the last InitScrollViewItem, passed to the page indicator as
    /// its page count.
    /// </summary>
    private int gridCount;
    /// <summary>
    /// Page to center on after a rebuild: the first page, or the page of the last level whose
    /// unlock car is owned.
    /// </summary>
    private GameObject centerOnGrid;
    //每行几个item
    private int m_ColumnLimit = 4;

    //滑动列表中心脚本
    private UICenterOnChild centerScript;
    //显示页数进度脚本
    private ShowCurrentPagePointsControl showPageScript;
    //定义翻页标识
    public GameObject m_ShowPagePanel;
    //当前页数
    private int currentPage = -2;

    /// <summary>
    /// The current user's car port, queried to decide whether each level's unlock car is owned.
    /// </summary>
    private DataUserCarPort carPort;

    /// <summary>
    /// ReqFirstList is sent every time the panel is enabled, including before Start builds the list
    /// on first activation.
    /// </summary>
    private void OnEnable() {
        ReqFirstList();
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
    }

    private void OnDisable() {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
    }

    void Start() {
        InitControl();
        InitScrollViewItem();

        //显示页数进度条
        if (m_ShowPagePanel != null) {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // Indicator spacing scales with scale_x, like the dock panels sized in InitControl.
            showPageScript.toggleSpan = 85f * scale_x;
            showPageScript.PageCount = gridCount;
            showPageScript.ShowSwitchButton = false;  //不显示切换界面按钮
            showPageScript.ChangePage = ChangePage;
        }
        //获得滑动列表的数据
        centerScript = scrollView.GetComponent<UICenterOnChild>();
        // Subscribed before Recenter and CenterOn so the page indicator follows the initial
        // centering.
        centerScript.OnCenterChanged += OnCenterChanged;
        centerScript.Recenter();
        //设置默认中心位置
        if (centerOnGrid != null) {
            centerScript.CenterOn(centerOnGrid.transform);
        }

        centerScript.mSelectIndex = currentPage;
    }

    void Update() { }

    private void InitControl() {
        // Refetched on every rebuild, so SortLevelItem and the grid reflect the latest instance
        // list.
        m_CarMasterData = m_UserInstance.GetTargetCompitionList(CompetitionType.eCAR_MASTER_COMPETITION, 0);
        //根据关卡类型对关卡数据进行排列
        SortLevelItem();
        m_RaceTimeLabel.text = Localization.Get("RACE_CARMASTER_START");
        m_RewardTimeLabel.text = Localization.Get("RACE_CARMASTER_REWARD");
        carPort = DataUserManager.Singleton().GetUserCarPort();
        //校正页数面板大小
        m_DockPanel_1.SetDimensions((int)(513 * scale_x), 82);
        m_DockPanel_2.SetDimensions((int)(513 * scale_x), 82);
    }

    /// <summary>
    /// 改变页数
    /// </summary>
    /// <param name="m_Page">传回页数</param>
    private void ChangePage(int m_Page) {
        // m_Page is used directly as the child index of scrollView, so it must lie between 0 and
        // gridCount - 1.
        currentPage = m_Page;
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.mSelectIndex = currentPage;
    }

    private void ReqFirstList() {
        ReqCarMasterRankFirst first = new ReqCarMasterRankFirst();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_RANK_CAR_MASTER_FRIST, first);
    }

    object OnHandleUpdateInstance(object pSender) {
        RepGlobalInstanceList data = (RepGlobalInstanceList)pSender;
        // Only a finished update for the car master competition triggers a rebuild; other types
        // and unfinished updates are ignored.
        if (data.competition_type != CompetitionType.eCAR_MASTER_COMPETITION || data.is_finish != 1) {
            return null;
        }
        LogManager.Log("更新车主赛关卡数据！");
        InitControl();
        InitScrollViewItem();
        if (showPageScript != null) {
            // The page count is refreshed because the number of levels, and so of grid pages, may
            // have changed.
            showPageScript.PageCount = gridCount;
        }
        ReqFirstList();
        //设置默认中心位置
        if (centerOnGrid != null) {
            centerScript.CenterOn(centerOnGrid.transform);
        }
        centerScript.mSelectIndex = currentPage;
        return null;
    }

    object OnHandleBuyCarResult(object pSend) {
        ShopHandleResult shopBuyCarResult = pSend as ShopHandleResult;
        // Success, lack of money and any other error each show a one-button tip with its own text.
        if (shopBuyCarResult.err_type == ShopError.SHOPERROR_NONE) {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_NEWCAR"), Localization.Get("UITIP_HADNEWCAR"),
                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true));
            LogManager.Log("车辆购买成功！");
        }
        else if (shopBuyCarResult.err_type == ShopError.SHOPERROR_NOT_ENOUGH_MONEY) {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_17"),
                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true));
            LogManager.Log("金币或者钻石不足！");
        }
        else {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_8"),
                    new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true));
            LogManager.Log("参数出错，操作失败！");
        }

        return null;
    }

    void OnCenterChanged(GameObject centerObj) {
        // Parsing the centered child's name as the page number requires every grid to carry a
        // numeric name, or Convert throws.
        currentPage = Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }
    /// <summary>
    /// 按照ExType排序
    /// </summary>
    void SortLevelItem() {
        // Builds one LevelDataInfo per competition entry, in entry order, before sorting.
        m_LevelData = new List<LevelDataInfo>();
        for (int i = 0; i < m_CarMasterData.Count; i++) {
            LevelDataInfo LevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_CarMasterData[i].scene_id);
            m_LevelData.Add(LevelData);
        }
        LevelDataInfo temp = null;
        // For each i, comparing against every j and swapping when i's ExType is smaller leaves the
        // list in ascending ExType order once i reaches the end. Equal ExTypes may swap places.
        // Example: ExTypes 3, 1, 2 become 1, 3, 2 at i=1 and 1, 2, 3 at i=2.
        for (int i = 0; i < m_LevelData.Count; i++) {
            for (int j = 0; j < m_LevelData.Count; j++) {
                if (m_LevelData[i].ExType < m_LevelData[j].ExType) {
                    temp = m_LevelData[i];
                    m_LevelData[i] = m_LevelData[j];
                    m_LevelData[j] = temp;
                }
            }
        }
    }
    /// <summary>
    /// 初始化滑动列表
    /// </summary>
    void InitScrollViewItem() {
        // With no levels, the existing items stay and gridCount is left unchanged.
        if (m_LevelData.Count == 0) {
            LogManager.LogError("Waring:NO Level Data!");
            return;
        }
        //清空所有栏目
        for (int i = scrollView.transform.childCount - 1; i >= 0; i--) {
            GameObject.DestroyImmediate(scrollView.transform.GetChild(i).gameObject);
        }
        UIGrid aGrid = null;
        ClientCompetitionEle monsterData = null;
        gridCount = 0;
        for (int i = 1; i <= m_LevelData.Count; i++) {
            //1.创建List对象
            if (i % m_ColumnLimit == 1) {
                aGrid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                aGrid.maxPerLine = 4;
                aGrid.repositionNow = true;
                gridCount++;
                //设置默认选中汽车
                if (i == 1) {
                    centerOnGrid = aGrid.gameObject;
                }
            }
            //2.创建新行
            monsterData = m_CarMasterData.Find(p => p.scene_id == m_LevelData[i - 1].ID);

            GameObject theSelectedGrid = CreateNewItem(itemPrefab, monsterData.scene_id, aGrid.transform);
            RegistNewButtonEvent(theSelectedGrid);
            bool isHasCar = carPort.GetIsOwnCar(m_LevelData[i - 1].Unlock_CarsID);
            theSelectedGrid.GetComponent<UIShowOwnersRaceInfo>().ShowRacingInfo(monsterData, m_LevelData[i - 1], isHasCar);
            // Each owned car moves the default page, so the last owned level in ExType order wins.
            if (isHasCar) {
                centerOnGrid = aGrid.gameObject;
            }
        }
        //如果这一行不够四个则用透明预制件填充空位置
        if (aGrid != null && aGrid.transform.childCount < m_ColumnLimit) {
            for (int i = aGrid.transform.childCount; i < m_ColumnLimit; i++) {
                CreateNewAlphaItem(item_AlphaPrefab, aGrid.transform);
            }
        }
    }
    /// <summary>
    /// 注册按钮回调
    /// </summary>
    /// <param name="arg"></param>
    void RegistNewButtonEvent(GameObject arg) {
        UIEventListener.Get(arg).onClick = LevelButtonOnClick;
    }
    /// <summary>
    /// 进入关卡
    /// </summary>
    void LevelButtonOnClick(GameObject level) {
        // Requires the clicked item's name to be the numeric level ID, since it is parsed and
        // looked up in m_LevelData.
        uint id = Convert.ToUInt32(level.name);
        LogManager.Log("当前关卡：" + id);
        LevelDataInfo levelData = null;
        levelData = m_LevelData.Find(p => p.ID == id);
        // An owned unlock car opens the start screen with that car ID. Otherwise purchase is
        // offered, unless the car's first cost type is 5.
        if (carPort.GetIsOwnCar(levelData.Unlock_CarsID)) {
            ShowUIInfo showUiInfo = new ShowUIInfo();
            showUiInfo.UIName = "UIOwnersRacingStartInterface";
            showUiInfo.pSender = levelData.Unlock_CarsID;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUiInfo);
        }
        else {
            CarConfigInfo carInfo = DataConfigCar.Singleton().getCarConfigInfo(levelData.Unlock_CarsID);
            if (carInfo.CostType[0] == 5) {
                //通过角色升级获得的车辆，不让他购买
            }
            else {
                GoToBuyCarInterface(levelData.Unlock_CarsID);
            }
        }
    }
    //刷新当前车辆
    void RefreshAllCar() {
    }
    /// <summary>
    /// Opens the owner-specific purchase screen, passing carID as its sender data.
    /// </summary>
    void GoToBuyCarInterface(uint carID) {
        LogManager.Log("去买车界面购买车辆！");
        ShowUIInfo showUiInfo = new ShowUIInfo();
        showUiInfo.UIName = "UIBuyCarInterface_Owner";
        showUiInfo.pSender = carID;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUiInfo);
    }
    //返回
    void OnClickReturn() {
        LogManager.Log("返回！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIOwnersRacingInterface");
    }
}

/*
 * Builds a paged list of the user's big-award competition entries: grids of four items placed in a
 * scroll view, with a page-dot control kept in step with whichever grid is centered. Start runs
 * InitControl first, to load level config and the entry list. InitScrollViewItem then builds the
 * grids from that data, and only after that are the page control and centering wired up. While
 * enabled, the screen rebuilds when a finished instance list for this competition type arrives,
 * and re-checks after a short delay whether the race is still open whenever activity status
 * changes. Clicking an item opens car selection with the item's index in RaceInfo.carQuality.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenvodor.app.unit;
using zenvodor.app.scene;
using zenvodor.app.activity;
using static zenvodor.protocol.ss2c;

public class UIBigRewardRacingInterface : UIRaceBase
{
    /// <summary>
    /// Instantiated once per group of four entries; each instance becomes one page of the scroll
    /// view.
    /// </summary>
    public UnityEngine.Object gridPrefab;
    public UnityEngine.Object itemPrefab;
    /// <summary>
    /// Invisible filler item used to pad the last grid up to m_ColumnLimit.
    /// </summary>
    public UnityEngine.Object item_AlphaPrefab;
    public GameObject scrollView;
    public UILabel m_RaceTimeLabel;
    public UILabel m_RewardTimeLabel;
    public UISprite m_DockPanel_1;
    public UISprite m_DockPanel_2;
    public GameObject m_ShowPagePanel;
    /// <summary>
    /// Entry i-1 of this list becomes item i when the grids are built, so list order is display
    /// order.
    /// </summary>
    private List<ClientCompetitionEle> m_BigRewardData;
    private int gridCount = 0;
    /// <summary>
    /// Set to the first grid built; Start and the refresh handler center on it after rebuilding.
    /// </summary>
    private GameObject centerOnGrid;
    /// <summary>
    /// Items per grid; also divides mCurrentUnLockIndex to find that item's page.
    /// </summary>
    private int m_ColumnLimit = 4;
    /// <summary>
    /// Stays -2 until ChangePage or OnCenterChanged sets it, and is copied into
    /// centerScript.mSelectIndex in Start.
    /// </summary>
    private int currentPage = -2;
    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;
    /// <summary>
    /// Start jumps only when this is above 0, to page index / 4; for example index 9 gives page 2.
    /// </summary>
    private int mCurrentUnLockIndex = -1;
    DataUserCarPort carPort;
    void OnEnable()
    {
        this.ReqFirstList();
        // Each registration here is paired with the matching unregister call in OnDisable, so
        // handlers do not outlive the enabled screen.
        this.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, this.OnHandleUpdateInstance);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, this.OnHandleActivityStatusUpdate);
        this.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, this.OnHandleActivityStatusUpdate);
    }
    void OnDisable()
    {
        this.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, this.OnHandleUpdateInstance);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, this.OnHandleActivityStatusUpdate);
        this.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, this.OnHandleActivityStatusUpdate);
    }
    private object OnHandleActivityStatusUpdate(object pSender)
    {
        // Invoke looks the method up by name, so this string must match handleActivityOpen
        // exactly.
        Invoke("handleActivityOpen", 0.3f);
        return null;
    }
    /// <summary>
    /// Does nothing while the big-award race is open; once it is closed, shows a tip and opens the
    /// main and big-league screens.
    /// </summary>
    void handleActivityOpen()
    {
        DataUserActivity activityData = DataUserManager.Singleton().GetUserActivity();
        if (!activityData.IsRaceOpen((ActivityType)zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CONTROL_3", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }));
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeague");
            return;
        }
    }
    void Start()
    {
        // InitControl must run first because InitScrollViewItem reads m_LevelData and
        // m_BigRewardData, and the page count below needs gridCount from the build.
        InitControl();
        InitScrollViewItem();

        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // Dot spacing scales with screen width, matching the scaled dock panel widths.
            showPageScript.toggleSpan = 85 * scale_x;
            showPageScript.PageCount = gridCount;
            showPageScript.ShowSwitchButton = false;
            showPageScript.ChangePage = ChangePage;
        }

        // scrollView must carry a UICenterOnChild; OnCenterChanged keeps currentPage and the dots
        // in sync.
        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.OnCenterChanged += OnCenterChanged;
        centerScript.Recenter();
        if (centerOnGrid != null)
        {
            centerScript.CenterOn(centerOnGrid.transform);
        }
        centerScript.mSelectIndex = currentPage;
        if (mCurrentUnLockIndex > 0)
        {
            // Example: with unlock index 5, 5 / 4 = 1, so the second page is centered.
            ChangePage(mCurrentUnLockIndex / m_ColumnLimit);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    void InitControl()
    {
        // Sub-level 0 of the big-award config; InitScrollViewItem stops with an error if this list
        // is empty.
        m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, 0, false);
        m_BigRewardData = m_UserInstance.GetBigLeagueCompetitionList();
        m_RaceTimeLabel.text = string.Empty;
        m_RewardTimeLabel.text = string.Empty;
        carPort = DataUserManager.Singleton().GetUserCarPort();

        // Panel width scales with scale_x while height stays fixed at 82.
        m_DockPanel_1.SetDimensions((int)(513 * scale_x), 82);
        m_DockPanel_2.SetDimensions((int)(513 * scale_x), 82);

    }
    /// <summary>
    /// The child index equals the page number because grids are added to scrollView in order.
    /// </summary>
    void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.mSelectIndex = currentPage;
    }
    void ReqFirstList()
    {
      
    }
    private object OnHandleUpdateInstance(object pSender)
    {
        // The payload is cast directly, so this handler expects a RepGlobalInstanceList.
        RepGlobalInstanceList msg = (RepGlobalInstanceList)pSender;
        // Ignores lists for other competition types and lists whose is_finish is not 1.
        if (msg.competition_type != CompetitionType.eBIG_AWARD_COMPETITION || msg.is_finish != 1)
        {
            return null;
        }
        LogManager.Log("更新车主赛关卡数据！");

        // Same rebuild order as Start: data first, then grids.
        InitControl();
        InitScrollViewItem();
        ReqFirstList();
        if (centerOnGrid != null)
        {
            centerScript.CenterOn(centerOnGrid.transform);
        }
        centerScript.mSelectIndex = currentPage;
       
        return null;
    }
    private void OnCenterChanged(GameObject centerObj)
    {
        // Convert.ToInt32 throws FormatException unless the centered object's name is an integer.
        currentPage = System.Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }
    private void InitScrollViewItem()
    {
        // With no level config the old grids are left as they are.
        if (m_LevelData.Count == 0)
        {
            LogManager.LogError("Waring:NO Level Data!");
            return;
        }
        // Deletes from the last child down; DestroyImmediate removes them at once, so the new
        // grids start at child index 0.
        for (int i = scrollView.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(scrollView.transform.GetChild(i).gameObject);
        }
        UIGrid bigGrid = null;
        LevelDataInfo levelData = null;
        gridCount = 0;

        // i is 1-based so that i % 4 == 1 opens a new grid at entries 1, 5, 9 and so on.
        for (int i = 1; i <= m_BigRewardData.Count; i++)
        {

            if (i % m_ColumnLimit == 1)
            {
                bigGrid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                bigGrid.maxPerLine = 4;
                bigGrid.repositionNow = true;
                gridCount++;
                if (i == 1)
                {
                    centerOnGrid = bigGrid.gameObject;
                }
            }
            levelData = m_LevelData.Find(p => p.ID == this.m_BigRewardData[i - 1].scene_id);
            // The item is named from the entry id; ShowRacingInfo gets the entry and its
            // zero-based position.
            GameObject button = CreateNewItem(itemPrefab, m_BigRewardData[i - 1].id, bigGrid.transform, Vector3.zero, Vector3.zero);

            button.GetComponent<UIBigLeagueRacingItem>().ShowRacingInfo(m_BigRewardData[i - 1], i - 1);
            RegistNewButtonEvent(button);
        }
        //列数补齐
        if (bigGrid != null && bigGrid.transform.childCount < this.m_ColumnLimit)
        {
            // Example: with 6 entries the last grid holds 2 items, so 2 filler items are added.
            for (int i = bigGrid.transform.childCount; i < this.m_ColumnLimit; i++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, bigGrid.transform);
            }
        }
    }
    private void RegistNewButtonEvent(GameObject arg)
    {
    }
    /// <summary>
    /// Expects a name of the form "index-flag". Flag 0 means unavailable, and only the unenable
    /// sound plays unless the debug flag is set. int.Parse throws if either part is missing or not
    /// numeric.
    /// </summary>
    private void LevelButtonOnClick(GameObject level)
    {
        string[] nameParts = level.name.Split('-');
        if (int.Parse(nameParts[1]) == 0 && !GlobalConst.IsDebugResult)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_Unenable", -1f);
            return;
        }
        SoundManager.Singleton().m_SoundEffect.Play("Button_PowerSelect", -1f);
        int levelIndex = int.Parse(nameParts[0]);
        LogManager.Log("当前关卡索引：" + levelIndex);
        ShowUIInfo _uiInfo = new ShowUIInfo();
        _uiInfo.UIName = "UIBigRewardSelectCar";
        RaceInfo raceInfo = new RaceInfo();
        // The level index travels in carQuality; the level screen maps values 1 to 4 onto its
        // sub-station level.
        raceInfo.carQuality = levelIndex;
        _uiInfo.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _uiInfo);
    }
    /// <summary>
    /// True when the level has no unlock requirement. Otherwise true only if a career record exists
    /// for Unlock_CarsID with a nonzero star count.
    /// </summary>
    private bool HadPlayed(LevelDataInfo currentLevel)
    {
        if (currentLevel.Unlock_CarsID == 0)
        {
            return true;
        }
        LevelDataInfo lockLevel = DataConfigLevel.Singleton().GetLevelInfoByID(currentLevel.Unlock_CarsID);
        CarrerClientEle ccInfo = m_UserInstance.GetCarrerInfoWithID(currentLevel.Unlock_CarsID);
        if (ccInfo == null || ccInfo.pass_info.star == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Hides this screen by its registered UI name.
    /// </summary>
    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIBigRewardRacingInterface");
    }
}

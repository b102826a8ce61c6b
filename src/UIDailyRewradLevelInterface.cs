/*
 * Shows the levels of one big-award sub-station as pages of six. Each page is a page prefab placed
 * under InitPos that lays its levels along the map path. ShowUI takes a RaceInfo and turns its
 * carQuality into the sub-station level, which Start then uses to load level config and the
 * server's competition entries. A finished instance list for the big-award type rebuilds the
 * pages. Picking a level stores the matching entry id in raceInfo.param and opens the race start
 * screen, while returning reopens car selection with the same RaceInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenvodor.app.unit;
using zenvodor.app.scene;

public class UIDailyRewradLevelInterface : UIRaceBase
{
    public GameObject m_ShowPagePanel;
    public UILabel raceNameLabel;
	
	public UILabel getRewardTime;
    public GameObject scrollView;
    public int centerOnIndex = 0;
    private uint nextID = 0;
    private int gridCount = 0;
    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;
	
    public UnityEngine.Object gridPrefab;
    public UnityEngine.Object itemPrefab;
    public UnityEngine.Object item_AlphaPrefab;
    /// <summary>
    /// Levels per page; the page-number formula in InitScrollViewItem hard-codes the same 6.
    /// </summary>
    private int m_ColumnLimit = 6;
    private int currentPage = 0;
    RaceInfo raceInfo = null;
    /// <summary>
    /// Stays 0 until ShowUI sets it from raceInfo.carQuality.
    /// </summary>
    uint level = 0;
    /// <summary>
    /// Server entries for this level; their scene_id matches level config IDs and their id is sent
    /// onward in raceInfo.param.
    /// </summary>
    List<ClientCompetitionEle> m_ServerRewardInfo;
    private List<UIGrid> uiGrids = new List<UIGrid>();
    public GameObject PagePrefab = null;
    public UIGrid InitPos;
    public UICareerMapPathManager mPath;
    
    void OnEnable()
    {
        this.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, this.OnHandleUpdateInstance);
    }
    void OnDisable()
    {
        this.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, this.OnHandleUpdateInstance);
    }
	// Use this for initialization
    private void Start()
    {
        LogManager.Log("当前等级ID：" + level);
        // level picks the sub-station, so it must be set before this runs.
        m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, level, false);
        m_ServerRewardInfo = m_UserInstance.GetTargetCompitionList(CompetitionType.eBIG_AWARD_COMPETITION, level);

        InitScrollViewItem();
        SetTitle(Localization.Get("UIDailyRewardRacing_8", true));
        raceNameLabel.text = Localization.Get("UIDailyRewardRacing_11", true);
        LogManager.Log("currentPage:" + centerOnIndex);
    }

    // Update is called once per frame
    private void Update()
    {
    }
    public override void ShowUI(object pSender)
    {
        if (pSender != null)
        {
            // A null pSender leaves raceInfo and level as they were.
            raceInfo = pSender as RaceInfo;
            GetSubStationID();
        }
    }
    /// <summary>
    /// Maps carQuality 1 to 4 onto the same level number; any other value keeps the previous level.
    /// </summary>
    private uint GetSubStationID()
    {
        switch (raceInfo.carQuality)
        {
            case 1:
                level = 1;
                break;
            case 2:
                level = 2;
                break;
            case 3:
                level = 3;
                break;
            case 4:
                level = 4;
                break;
            default:
                break;
        }
        return level;
    }
    private object OnHandleUpdateInstance(object pSender)
    {
        zenvodor.protocol.ss2c.RepGlobalInstanceList msg = (zenvodor.protocol.ss2c.RepGlobalInstanceList)pSender;
        if (msg.competition_type != CompetitionType.eBIG_AWARD_COMPETITION || msg.is_finish != 1)
        {
            return null;
        }
        LogManager.Log("更新大奖赛关卡数据！");
        m_ServerRewardInfo = m_UserInstance.GetTargetCompitionList(CompetitionType.eBIG_AWARD_COMPETITION, level);
        // InitScrollViewItem only increments gridCount, so it is reset here before rebuilding.
        gridCount = 0;
        InitScrollViewItem();
        showPageScript.PageCount = gridCount;
        centerScript.Recenter();
        centerScript.mSelectIndex = currentPage;
        return null;
    }
    private void OnCenterChanged(GameObject centerObj)
    {
        // Pages are named with their zero-based page index in InitScrollViewItem, so this parses
        // back to the page number.
        currentPage = System.Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
        centerScript.mSelectIndex = currentPage;
    }
    void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        // Looks the page up by name, which is its page index as a string.
        centerScript.CenterOn(scrollView.transform.FindChild(currentPage.ToString()));
    }
    private void InitScrollViewItem()
    {
        if (m_LevelData.Count == 0)
        {
            Debug.LogError("Waring:NO Level Data!");
            return;
        }
        // Clears old pages from the last child down before rebuilding.
        for (int i = InitPos.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(InitPos.transform.GetChild(i).gameObject);
        }
        LogManager.Log("m_LevelData:" + m_LevelData.Count);
        List<LevelDataInfo> pageLevelList = new List<LevelDataInfo>();
        // A page is built only when an entry completes a group of six. For example, 14 entries
        // give pages "0" and "1" with six levels each, and the last two entries stay in
        // pageLevelList when the loop ends.
        for (int i = 0; i < m_ServerRewardInfo.Count; i++)
        {
            pageLevelList.Add(DataConfigLevel.Singleton().GetLevelInfoByID(m_ServerRewardInfo[i].scene_id));
            if ((i + 1) % m_ColumnLimit == 0)
            {
                UIGreatMapPageManager uiPageCS = (Instantiate(PagePrefab) as GameObject).GetComponent<UIGreatMapPageManager>();
                OtherTool.FixTransformParent(InitPos.transform, uiPageCS.transform);
                // Example: i = 5 gives the name "0", and i = 11 gives "1".
                uiPageCS.name = ((i + 1) / m_ColumnLimit - 1).ToString();
                gridCount++;
                // The first argument is the 1-based page number, plus 6 when the sub-station level
                // is above 2; for example, the second page of level 3 gives 2 + 6 = 8.
                uiPageCS.InitLevelWithInfoList((i + 1) / 6 + (GetSubStationID() > 2 ? 6 : 0), pageLevelList, this, GetSubStationID(), mPath, 0);
                pageLevelList.Clear();
            }
        }
    }
    private void RegistNewButtonEven(GameObject arg)
    {
        UIEventListener.Get(arg).onClick = LevelButtonOnClick;
    }
    private void LevelButtonOnClick(GameObject level)
    {
        // The button name must be the level's scene ID as an unsigned number.
        uint levelID = System.Convert.ToUInt32(level.name);
        LogManager.Log("大奖赛分站ID：" + levelID);
        // Finds the server entry for that scene ID and stores its id in the shared raceInfo before
        // opening the start screen.
        raceInfo.param = (int)m_ServerRewardInfo.Find(p => p.scene_id == levelID).id;
        ShowUIInfo _uiInfo = new ShowUIInfo();
        _uiInfo.UIName = "UIDailyRwardRacingStartInterface";
        _uiInfo.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _uiInfo);
    }
    //活动播放完后，直接跳入，重写一个跳转方法
    public void CliclLevel(uint LevelID)
    {
        // Same jump as a level click, but it takes the scene ID directly instead of reading it
        // from a button name.
        raceInfo.param = (int)m_ServerRewardInfo.Find(p => p.scene_id == LevelID).id;
        ShowUIInfo _uiInfo = new ShowUIInfo();
        _uiInfo.UIName = "UIDailyRwardRacingStartInterface";
        _uiInfo.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _uiInfo);
    }
    private void OnClickReturn()
    {
        // Reopening car selection with the same raceInfo keeps the chosen carQuality.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIDailyRewardLevelInterface");
        ShowUIInfo _uiInfo = new ShowUIInfo();
        _uiInfo.UIName = "UIDailyRewardCarSelection";
        _uiInfo.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _uiInfo);
    }
}

using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;
using AppRace = zenvodor.app.scene;

/// <summary>
/// Lists the team-race stages on pages and opens the start screen for the stage the player picks.
/// </summary>
public class UITeamRacingInterface : UIRaceBase
{
    public UILabel getRewardTimeLabel;
    public UILabel raceNameLabel;

    public UIGrid grid;
    public GameObject scrollView;
    /// <summary>
    /// Applied once to the centering script's selected index at the end of Start. OnCenterChanged
    /// then overwrites that index with the current page.
    /// </summary>
    public int centerOnIndex;

    private int currentPage = 0;					//当前页的关卡
    /// <summary>
    /// Counted up by InitScrollViewItem as each page is built, so it must be reset to 0 before any
    /// rebuild.
    /// </summary>
    private int pageCount = 0;						//总共的页数

    private UICenterOnChild centerScript;
    public ShowCurrentPagePointsControl showPageScript;

    public Object itemPrefab;
    public Object item_AlphaPrefab;

    /// <summary>
    /// Open competition entries from the user instance; entry i is paired with branch_integer[i]
    /// when scores are read.
    /// </summary>
    List<ClientCompetitionEle> m_ServerTeamInfo;//开放数据

    public GameObject PagePrefab;
    public UIGrid InitPos;
    public UICareerMapPathManager mPath;

    /// <summary>
    /// Stages per page: 13 entries give pages of 6, 6 and 1, so pageCount becomes 3.
    /// </summary>
    int m_ColumnLimit = 6;//每行最多显示多少个

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }

    void Start()
    {
        RaceDataInfo race = DataConfigRace.Singleton().GetTargetRace((uint)AppRace.CompetitionType.eCARTEAM_COMPETITION);
        if (race != null)
        {
            SetTitle(race.Name);
            raceNameLabel.text = race.Name;
        }
        else SetTitle("车队赛");
        // Scales the inspector width in place; running this again would compound the factor.
        grid.cellWidth = scale_x * grid.cellWidth;

        getRewardTimeLabel.text = DataConfigGame.CarTeam_gameRewardTimeTxt;
        m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(AppRace.CompetitionType.eCARTEAM_COMPETITION);//获得关卡
        m_ServerTeamInfo = m_UserInstance.GetTargetCompitionList(AppRace.CompetitionType.eCARTEAM_COMPETITION);//开放数据
        LogManager.Log("车队赛的关卡数:" + m_ServerTeamInfo.Count);
        // Must run before the page indicator is configured, because it is what computes pageCount.
        InitScrollViewItem();
        showPageScript.canClick = true;
        showPageScript.PageCount = pageCount;
        showPageScript.ShowSwitchButton = true;
        showPageScript.CurrentPage = currentPage;
        showPageScript.ChangePage = ChangePage;

        centerScript = grid.GetComponent<UICenterOnChild>();
        centerScript.OnCenterChanged += OnCenterChanged;
        centerScript.Recenter();
        centerScript.CenterOn(grid.GetChild(currentPage));
        centerScript.mSelectIndex = centerOnIndex;
    }

    /// <summary>
    /// 处理初始化完成事件
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleInitLevelFinish(object pSender)
    {
        // The story is shown only when every open stage has a positive score.
        if (!GetIsFinishLevel())
        {
            return null;
        }
        ShowCareerStory();
        return null;
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    /// <returns></returns>
    private bool GetIsFinishLevel()
    {
        // Fewer stored scores than open stages counts as unfinished, and it also keeps GetScore
        // from indexing past the array.
        if (FleetMyData.Instance().GetMyMemberData.branch_integer.Length < m_ServerTeamInfo.Count)
        {
            return false;
        }
        for (int i = 0; i < m_ServerTeamInfo.Count; i++)
        {
            if (GetScore(i) <= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 获取获取分数
    /// </summary>
    /// <param name="Index"></param>
    /// <returns></returns>
    private uint GetScore(int Index)
    {
        // Outside the same period every score reads as 0, so GetIsFinishLevel returns false.
        return FleetDataManager.Instance.isSamePeriod ? FleetMyData.Instance().GetMyMemberData.branch_integer[Index] : 0;
    }
    // Update is called once per frame
    void Update()
    {
    }

    void OnCenterChanged(GameObject centerObj)
    {
        // Page objects are named with their page number when built, so parsing the name gives the
        // page index.
        currentPage = System.Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
        centerScript.mSelectIndex = currentPage;
    }

    void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        centerScript.CenterOn(grid.GetChild(currentPage));
    }

    /// <summary>
    /// 生成关卡图片
    /// </summary>
    void InitScrollViewItem()
    {
        // With no level config no pages are built and existing ones are left in place.
        if (m_LevelData.Count == 0)
        {
            Debug.LogError("Waring:NO Level Data!");
            return;
        }

        //清空原有图片
        for (int i = InitPos.transform.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(InitPos.transform.GetChild(i).gameObject);
        }

        LogManager.Log("m_LevelData:" + m_LevelData.Count);

        //生成新的图片
        List<LevelDataInfo> pageInfo = new List<LevelDataInfo>();
        for (int i = 0; i < m_ServerTeamInfo.Count; i++)
        {
            // Stages are collected in server order until a page's worth is reached.
            pageInfo.Add(DataConfigLevel.Singleton().GetLevelInfoByID(m_ServerTeamInfo[i].scene_id));

            // Flushes a page after every sixth stage and for the final partial batch; with 7
            // entries pages flush at i = 5 and i = 6.
            if ((i + 1) % m_ColumnLimit == 0 || i == m_ServerTeamInfo.Count - 1)
            {
                //生成一页
                UITeamMapPageManager m_Page = (Instantiate(PagePrefab) as GameObject).GetComponent<UITeamMapPageManager>();
                if (m_Page == null)
                {
                    LogManager.LogError("UITeamMapPageManager is null!");
                    return;
                }
                OtherTool.FixTransformParent(InitPos.transform, m_Page.transform);
                // This name is what OnCenterChanged parses back into currentPage.
                m_Page.name = pageCount.ToString();
                m_Page.InitLevelWithInfoList(pageCount, pageCount + 1, pageInfo, this, mPath, 0);
                // Empties the batch so the next page starts with a fresh set of stages.
                pageInfo.Clear();
                pageCount++;
            }
        }

        grid.Reposition();
    }


    private void RegistNewButtonEven(GameObject arg)
    {
        UIEventListener.Get(arg).onClick = LevelButtonOnClick;
    }

    //请求关卡
    void LevelButtonOnClick(GameObject level)
    {
        // Expects the button object's name to be the numeric competition id.
        int id = System.Convert.ToInt32(level.name);
        LogManager.Log("当前关卡：" + id);
        GoToLevel(id);
    }

    void GoToLevel(int id)
    {
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UITeamRacingStartInterface";
        // The competition id travels to the start screen as the event's sender.
        info.pSender = id;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    public void CliclLevel(uint LevelID)
    {
        // Converts a stage's scene id to the id of the matching competition entry before opening
        // it.
        GoToLevel((int)m_ServerTeamInfo.Find(p => p.scene_id == LevelID).id);
    }

    void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UITeamRacingInterface");
    }

    /// <summary>
    /// 响应服务器更新实例数据回调
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleUpdateInstance(object pSender)
    {
        zenvodor.protocol.ss2c.RepGlobalInstanceList instance = (zenvodor.protocol.ss2c.RepGlobalInstanceList)pSender;
        // Reacts only to team-competition packets with is_finish equal to 1, and ignores every
        // other update.
        if (instance.competition_type != zenvodor.app.scene.CompetitionType.eCARTEAM_COMPETITION || instance.is_finish != 1) return null;
        LogManager.Log("更新车队赛关卡数据！");
        m_ServerTeamInfo.Clear();
        m_ServerTeamInfo = m_UserInstance.GetTargetCompitionList(AppRace.CompetitionType.eCARTEAM_COMPETITION);//开放数据
        // Restarts numbering so the rebuilt pages are named from 0 and counted afresh.
        pageCount = 0;
        InitScrollViewItem();
        showPageScript.PageCount = pageCount;
        // Keeps the page in range after the rebuild: page 3 with 2 pages becomes 1, and with 0
        // pages it becomes 0.
        if (currentPage >= pageCount) currentPage = Mathf.Max(pageCount - 1, 0);
        showPageScript.CurrentPage = currentPage;
        return null;
    }

    /// <summary>
    /// 显示剧情信息
    /// </summary>
    private void ShowCareerStory(uint StoryID = 69001)
    {
        LogManager.Log("显示剧情信息！");
        // Runs the guide whose id is given; when OnHandleInitLevelFinish calls this, the default
        // id is used.
        UIGuideManager.Singleton().showGuideById(StoryID);
    }
}

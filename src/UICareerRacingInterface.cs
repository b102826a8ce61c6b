/*
 * Builds the paged level selector for one career chapter. Start reads the player's total stars and
 * pass records, loads the chapter's levels, and fills a scroll view with one grid per page of six
 * level buttons, padding a short last page with transparent items. Each button is marked open or
 * locked by IsLevelOpen. A click checks the level's requirement through ReachRequireValue and
 * either opens the race start screen or raises a tip whose callback, UpdateMyself, jumps to a
 * screen tied to that requirement or enters the level anyway. currentLevelData is the shared
 * state: the click sets it, and the requirement text and the tip callback read it.
 */
using System;
using System.Collections.Generic;
using zenvodor.app.unit;
using UnityEngine;

public class UICareerRacingInterface : UIRaceBase
{
    /// <summary>
    /// Only written to the log in Start; nothing shown here moves the view to this index.
    /// </summary>
    public int centerOnIndex = 0;
    uint nextID;
    /// <summary>
    /// Number of page grids. InitScrollViewItem increments it once per grid it creates, and Start
    /// passes it to the page indicator as PageCount, so the grids must be built first.
    /// </summary>
    int gridCount;
    /// <summary>
    /// One grid per page in creation order, so a grid's position in this list equals the number
    /// used as its GameObject name.
    /// </summary>
    List<UIGrid> uiGrids = new List<UIGrid>();
    [HideInInspector]
    public GameObject m_ShowPagePanel;
    [HideInInspector]
    public UILabel m_StarCount;
    [HideInInspector]
    public GameObject scrollView;

    //传进来赛车场的是第几张话，具体是第几个阶段
    private int chapterIndex;
    UICenterOnChild centerScript;
    /// <summary>
    /// Assigned only when m_ShowPagePanel is set in the inspector; OnCenterChanged writes the
    /// current page to it.
    /// </summary>
    ShowCurrentPagePointsControl showPageScript;
    /// <summary>
    /// A record whose pass_info.instance_id equals a level's ID means that level has been cleared;
    /// IsLevelOpen and GetLastUnlockGrid both search this list by ID.
    /// </summary>
    List<CarrerClientEle> passInfo;

    //玩家总星数
    private int StarCount;
    /// <summary>
    /// Items per grid, which also maps a level's position to its page: position 13 falls in page 13
    /// / 6 = 2.
    /// </summary>
    int m_ColumnLimit = 6;       //每组item数
    //当前显示的页
    int currentPage = -2;

    public UnityEngine.Object gridPrefab;
    public UnityEngine.Object itemPrefab;
    public UnityEngine.Object item_AlphaPrefab;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        // Read once here. The star label, IsLevelOpen and GetLastUnlockGrid all compare against
        // this snapshot.
        StarCount = (int)m_UserInstance.GetTotalStar();
        passInfo = m_UserInstance.CarrerList;

        //赛道组件现在的list
        m_LevelData = DataConfigLevel.Singleton().GetLevelInfoByChapterID((uint)chapterIndex);
        //list，中心位置有变化时候，设置界面现在所在的页面，新加的功能。中心初始在第一页；
        centerScript = scrollView.GetComponent<UICenterOnChild>();
        // Needs m_LevelData loaded just above, and must run before the page count below, because
        // it is what fills gridCount and uiGrids.
        InitScrollViewItem();

        //新的功能，有GameObject，说明此类不是对应的主类，是从单个关卡单元进入，使用这个脚本
        if (m_ShowPagePanel != null)
        {
            // Only in this branch is showPageScript assigned.
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            //记录总共多少页；
            showPageScript.PageCount = gridCount;
            //点击是否可以翻页，两边箭头面板的设置
            showPageScript.ShowSwitchButton = true;
        }
        //居中显示item；
        centerScript.Recenter();
        m_StarCount.text = StarCount.ToString();


        //加载完数据后统一再显示UI，而不用每次进入界面都重新刷新
        SetTitle(Localization.Get("UICareerRaceControl5"));
        LogManager.Log("currentPage:" + centerOnIndex);

        //清空未解锁赛道列表
        DataUserManager.Singleton().GetUserInstance().unLockCareerInfo.Clear();
    }

    void Update()
    {
    }

    /// <summary>
    /// Start reads chapterIndex to load the chapter's levels, so a chapter passed here takes effect
    /// only if ShowUI runs before Start. A null pSender leaves chapterIndex unchanged.
    /// </summary>
    public override void ShowUI(System.Object pSender)
    {
        if (pSender != null)
        {
            //第一次进入没有参数//进入带过来的索引
            chapterIndex = (int)pSender;
        }

    }

    /// <summary>
    /// Picks the page to show first. It prefers the most recently unlocked level, then the first
    /// level the player's stars allow that is not yet cleared with more than FrontStarOpen stars.
    /// </summary>
    private int GetLastUnlockGrid()
    {
        List<LevelDataInfo> tempList = DataUserManager.Singleton().GetUserInstance().unLockCareerInfo;
        // Start clears this list at its end, so after Start this branch is skipped and only the
        // star scan below decides.
        if (tempList.Count != 0)
        {
            for (int j = 0; j < m_LevelData.Count; j++)
            {
                if (m_LevelData[j].ID == tempList[tempList.Count - 1].ID)
                {
                    return GetGridIndex(j);
                }
            }
        }
        // Example: with StarCount 20 and levels needing 0, 10 and 30 stars, a cleared level 0
        // holding more than FrontStarOpen stars is skipped. Level 1 is then returned, whether or
        // not it has a pass record.
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            if (m_LevelData[i].Unlock_Stars <= StarCount)
            {
                if (passInfo.Exists((CarrerClientEle p) => { return p.pass_info.instance_id == m_LevelData[i].ID; }))
                {
                    if (passInfo.Find((CarrerClientEle p) => { return p.pass_info.instance_id == m_LevelData[i].ID; }).pass_info.star > DataConfigGame.FrontStarOpen)
                    {
                        continue;
                    }
                    return GetGridIndex(i);
                }
                return GetGridIndex(i);
            }
        }
        // No level qualified, so the first page is used.
        return 0;
    }

    /// <summary>
    /// 根据关卡Id返回对应的Grid的序列从而转到指定Page
    /// </summary>
    /// <returns>返回当前Grid的序列</returns>
    private int GetGridIndex(int index)
    {
        int minIndex;
        int maxIndex;
        // Grid i covers positions 6*i to 6*i+5, so position 13 returns grid 2 (12..17). The result
        // is the same as index / 6 while that grid exists.
        for (int i = 0; i < uiGrids.Count; i++)
        {
            minIndex = m_ColumnLimit * i;
            maxIndex = m_ColumnLimit * (i + 1) - 1;
            if (index >= minIndex && index <= maxIndex)
            {
                return i;
            }
        }
        // Reached when the position lies beyond the last grid or uiGrids is empty.
        return 0;
    }

    /// <summary>
    /// 中心位置item改变时候，调用的方法实现界面刷新
    /// </summary>
    void OnCenterChanged(GameObject centerObj)
    {
        // Grids are named by their page number when created, so the centered grid's name is its
        // page index.
        currentPage = System.Convert.ToInt32(centerObj.name);

        // Builds items for this page and its neighbours if their grids are still empty.
        InitTargetPageLevel(currentPage);
        //设置当前页面；
        showPageScript.CurrentPage = currentPage;
        // Keeps the centering script's selected index in step with the page shown by the
        // indicator.
        centerScript.mSelectIndex = currentPage;
    }

    /// <summary>
    /// 页码索引改变；m_Page，跟换page，
    /// </summary>
    private void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        // Looks up the grid by its page-number name, which is why grid names must stay page
        // numbers.
        centerScript.CenterOn(scrollView.transform.FindChild(currentPage.ToString()));
    }

    /// <summary>
    /// 按关卡数量添加分组，每组6个item;
    /// </summary>
    void AddAllGrid()
    {

        // Example: 13 levels give CeilToInt(13 / 6f) = CeilToInt(2.17) = 3 grids, the last holding
        // one level.
        gridCount = Mathf.CeilToInt((float)m_LevelData.Count / m_ColumnLimit);
        LogManager.Log("gridCount：" + gridCount);
        for (int i = 0; i < gridCount; i++)
        {
            UIGrid createdGrid = CreateNewGrid(gridPrefab, i, scrollView.transform);
            // With six items per grid, three per line lays each page out as two rows.
            createdGrid.maxPerLine = 3;
            uiGrids.Add(createdGrid);
        }
    }

    void InitScrollViewItem()
    {
        // Returning here matters: with no levels no grid is created, and the padding step below
        // reads tempGrid.
        if (m_LevelData.Count == 0)
        {
            Debug.LogError("Waring:NO Level Data!");
            return;
        }
        LogManager.Log("m_LevelData:" + m_LevelData.Count);

        // Counting from 1, index % 6 == 1 holds at 1, 7, 13, so a new grid starts before the 1st,
        // 7th, 13th level.
        int index = 1;
        UIGrid tempGrid = null;
        foreach (LevelDataInfo curLevel in m_LevelData)
        {
            if (index % m_ColumnLimit == 1)
            {
                gridCount++;
                // gridCount is incremented before the call, so gridCount - 1 is passed and grid
                // names run from 0 to gridCount - 1. OnCenterChanged parses the name as a page number
                // and uses it to index uiGrids, which starts at 0.
                tempGrid = CreateNewGrid(gridPrefab, gridCount - 1, scrollView.transform);
                m_ColumnLimit = 6;
                //一行最大数量
                tempGrid.maxPerLine = 3;
                uiGrids.Add(tempGrid);
            }
            // Every level item is created here up front. LevelButtonOnClick later parses a clicked
            // item's name as the level ID.
            GameObject rankItem = CreateNewItem(itemPrefab, curLevel.ID, tempGrid.transform, Vector3.zero, Vector3.zero);
            RegistNewButtonEven(rankItem);
            ShowRacingInfo(rankItem, curLevel);
            index += 1;
        }

        //最后一个分组不足半数时用透明item补齐；
        if (tempGrid.transform.childCount <= m_ColumnLimit / 2)
        {
            // Pads a last grid holding 1 to 3 levels up to four children: with 1 child the loop
            // runs for i = 1, 2, 3 and adds three transparent items. A last grid with 4 or more
            // levels is left as is.
            for (int i = tempGrid.transform.childCount; i <= m_ColumnLimit / 2; i++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, tempGrid.transform);
            }
        }
    }

    /// <summary>
    /// onCenter获取到的中心的索引，判断改索引是否已经初始化该分组；
    /// </summary>
    void InitTargetPageLevel(int currentPage)
    {
        UIGrid tempGrid = null;
        // Window of the page and its neighbours. With 3 grids, page 0 covers grids 0..1 and page 2
        // covers 1..2; with a single grid, page 0 covers only grid 0.
        int index1 = currentPage == 0 ? 0 : currentPage - 1;
        int index2 = currentPage + 2 > uiGrids.Count ? currentPage : currentPage + 1;
        for (int gridIndex = index1; gridIndex <= index2; gridIndex++)
        {
            // Grids that already hold children are left alone. Every grid from InitScrollViewItem
            // already has items, so only an empty grid gets its six slots built below.
            tempGrid = uiGrids[gridIndex];
            //避免重复生成item，但也有可能出现底部补充的，赛道行数不够6行的item，这个判断要注意一下
            if (tempGrid.transform.childCount == 0)
            {
                // Example: for grid 2 with 13 levels, positions 12..17 give one real item,
                // position 12, and five transparent ones.
                int minItemIndex = m_ColumnLimit * gridIndex;
                int maxItemIndex = m_ColumnLimit * (gridIndex + 1) - 1;
                for (int itemIndex = minItemIndex; itemIndex <= maxItemIndex; itemIndex++)
                {
                    // Same as itemIndex < m_LevelData.Count; positions past the last level become
                    // transparent fillers.
                    if ((itemIndex + 1) <= m_LevelData.Count)
                    {
                        GameObject rankItem = CreateNewItem(itemPrefab, m_LevelData[itemIndex].ID, tempGrid.transform, Vector3.zero, Vector3.zero);
                        RegistNewButtonEven(rankItem);
                        ShowRacingInfo(rankItem, m_LevelData[itemIndex]);
                    }
                    else
                    {
                        CreateNewAlphaItem(item_AlphaPrefab, tempGrid.transform);
                    }
                }
                // Lays out the children just added, since the grid does not place them by itself
                // here.
                tempGrid.Reposition();
            }

        }

    }


    /// <summary>
    /// 注册按钮事件
    /// </summary>
    void RegistNewButtonEven(GameObject arg)
    {
        // Assignment with = replaces any earlier onClick handler on the item rather than adding to
        // it.
        UIEventListener.Get(arg).onClick = LevelButtonOnClick;
    }

    /// <summary>
    /// 点击每个关卡，进入对应的赛车赛事的页面；item按钮被点击；
    /// </summary>
    void LevelButtonOnClick(GameObject level)
    {
        LogManager.Log("UIShowCareerRaceInfo:" + level.GetComponent<UIShowCareerRaceInfo>().canEntry);
        // canEntry is set by the item's UIShowCareerRaceInfo; locked items ignore the click.
        if (!level.GetComponent<UIShowCareerRaceInfo>().canEntry)
        {
            return;
        }
        uint currentLevelID = Convert.ToUInt32(level.name);
        LogManager.Log("当前关卡：" + currentLevelID);
        //筛选出对应的关卡的信息；
        currentLevelData = m_LevelData.Find((LevelDataInfo p) => { return p.ID == currentLevelID; });

        // currentLevelData must be set before ReachRequireValue, which builds its message from
        // that field.
        string currentRequireValue = string.Empty;
        //如果达到要求，则调转到赛道，
        if (ReachRequireValue(currentLevelData.Require_Type, currentLevelData.Require_Value, out currentRequireValue))
        {
            GoToLevel(currentLevelID);
        }
        else
        {
            // Tip buttons come in order: the operation text is button 0 and the enter text is
            // button 1. UpdateMyself receives the pressed button's index and currentLevelID, boxed
            // as a uint.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("RACE_CAREER_REQ_TIP"), currentRequireValue, new string[] { GetOperationText(currentLevelData.Require_Type), Localization.Get("RACE_CAREER_REQ_ENTER") }, null, UpdateMyself, currentLevelID, true, true));
        }
    }



    /// <summary>
    /// Uses currentLevelData from the last click to choose the target screen, so it relies on
    /// LevelButtonOnClick having run first.
    /// </summary>
    protected void UpdateMyself(int index, object vObj)
    {
        if (index == 0)
        {
            LogManager.Log("切换到其他界面！");
            SwitchToTargetInterfaceName(currentLevelData.Require_Type);
        }
        else if (index == 1)
        {
            // Unboxing with (uint) needs the object to hold a uint, which is what
            // LevelButtonOnClick passes.
            GoToLevel((uint)vObj);
        }
    }


    /// <summary>
    /// 发生界面切换的事件；跳转到赛道关卡；
    /// </summary>
    void GoToLevel(uint id)
    {
        // Asks the UI system to show the race start screen, with the level ID as its parameter.
        ShowUIInfo showUiInfo = new ShowUIInfo();
        showUiInfo.UIName = "UICareerRacingStartInterface";
        showUiInfo.pSender = id;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUiInfo);
    }

    /// <summary>
    /// 根据关卡的信息显示是否达到要求，生成不同的item（tip区分）
    /// </summary>
    void ShowRacingInfo(GameObject racingItem, LevelDataInfo curLevel)
    {
        //比对配置和服务器传过来的数据；
        CarrerClientEle ele = null;
        // ele comes back as the level's pass record, or null if it has none, and is handed on to
        // the item together with the open flag.
        bool isOpen = IsLevelOpen(curLevel, out ele);
        UIShowCareerRaceInfo rankInfo = racingItem.GetComponent<UIShowCareerRaceInfo>();
        rankInfo.ShowCurrentRaceInfo(curLevel, ele, StarCount, isOpen);
    }


    /// <summary>
    /// 判断一个关卡是否开启
    /// </summary>
    bool IsLevelOpen(LevelDataInfo level, out CarrerClientEle ele)
    {
        //当前关卡在本章中的位置；
        int levelIndex = m_LevelData.IndexOf(level);
        // Null when the player has no pass record for this level.
        ele = passInfo.Find((CarrerClientEle p) => { return p.pass_info.instance_id == level.ID; });

        //通关了该关卡
        if (ele != null || levelIndex == 0)
        {
            // The chapter's first level is always open, as is any level already cleared.
            return true;
        }
        else
        {
            // Example: if the previous level earned at least FrontStarOpen stars and StarCount is
            // at least this level's Unlock_Stars, the level opens. Failing either check leaves it
            // locked.
            int star = m_UserInstance.GetStarCountByID(m_LevelData[levelIndex - 1].ID);
            if (star >= DataConfigGame.FrontStarOpen)
            {
                //通过判断总的星数来控制其是否达到开启的要求；
                if (level.Unlock_Stars <= StarCount)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void OnClickReturn()
    {
        // Hides this screen by its UI name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICareerRacingInterface");
    }

    /// <summary>
    /// Maps requirement types 1 to 12 to localized attribute names; any other type yields an empty
    /// string.
    /// </summary>
    private string GetRequireAttribute(uint requeireType)
    {
        string currentValue = string.Empty;

        switch (requeireType)
        {
            case 1:
                currentValue = Localization.Get("UICareerRaceControl6");
                break;
            case 2:
                currentValue = Localization.Get("UICareerRaceControl7");
                break;
            case 3:
                currentValue = Localization.Get("UICareerRaceControl8");
                break;
            case 4:
                currentValue = Localization.Get("UICareerRaceControl9");
                break;
            case 5:
                currentValue = Localization.Get("UICareerRaceControl10");
                break;
            case 6:
                currentValue = Localization.Get("UICareerRaceControl11");
                break;
            case 7:
                currentValue = Localization.Get("UICareerRaceControl12");
                break;
            case 8:
                currentValue = Localization.Get("UICareerRaceControl13");
                break;
            case 9:
                currentValue = Localization.Get("UICareerRaceControl14");
                break;
            case 10:
                currentValue = Localization.Get("UICareerRaceControl15");
                break;
            case 11:
                currentValue = Localization.Get("UICareerRaceControl16");
                break;
            case 12:
                currentValue = Localization.Get("UICareerRaceControl17");
                break;
        }
        return currentValue;
    }

    private string GetIntroText(uint requeireType)
    {
        string currentValue = string.Empty;
        // Types 1, 2 and 5 share one text; type 12 and any unlisted type fall to the last key.
        if (requeireType == 1 || requeireType == 2)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_0");
        }
        else if (requeireType == 3)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_1");
        }
        else if (requeireType == 4)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_2");
        }
        else if (requeireType == 5)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_0");
        }
        else if (requeireType == 6)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_3");
        }
        else if (requeireType == 7)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_4");
        }
        else if (requeireType == 8)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_5");
        }
        else if (requeireType == 9)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_6");
        }
        else if (requeireType == 10)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_7");
        }
        else if (requeireType == 11)
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_8");
        }
        else
        {
            currentValue = Localization.Get("RACE_CAREER_REQ_9");
        }
        return currentValue;
    }

    private string GetOperationText(uint requeireType)
    {
        string operation = string.Empty;
        // Both branches read RACE_CAREER_REQ_UPDATE, so every type gets the same label for the
        // first tip button.
        if (requeireType == 9 || requeireType == 12)
        {
            operation = Localization.Get("RACE_CAREER_REQ_UPDATE");
        }
        else
        {
            operation = Localization.Get("RACE_CAREER_REQ_UPDATE");
        }
        return operation;
    }

    private void SwitchToTargetInterfaceName(uint requeireType)
    {
        string uiName = string.Empty;
        // && binds tighter than ||, so this reads as types 1 to 5, or type 11.
        if (requeireType >= 1 && requeireType <= 5 || requeireType == 11)
        {
            PartScreenParamInfo partScreenParam = new PartScreenParamInfo();
            partScreenParam.carInfo = m_CarPort.GetCurrentCar().m_CarParmmeter;
            partScreenParam.selectType = 1;

            // Type 11 sets no partPos, so it keeps whatever value PartScreenParamInfo starts with.
            if (requeireType == 1 || requeireType == 2 || requeireType == 5)
            {
                partScreenParam.partPos = 0;
            }
            else if (requeireType == 3)
            {
                partScreenParam.partPos = 2;
            }
            else if (requeireType == 4)
            {
                partScreenParam.partPos = 3;
            }
            ShowUIInfo showUiInfo = new ShowUIInfo();
            showUiInfo.UIName = "UIUpdateCarInterface";
            showUiInfo.pSender = partScreenParam;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUiInfo);
        }
        else if (requeireType >= 6 && requeireType <= 8)
        {
            uiName = "Main_UIProfile";
            ShowUIInfo showUiInfo = new ShowUIInfo();
            showUiInfo.UIName = "Main_UIProfile";
            showUiInfo.pSender = UIProfile.TAG_ABILITY;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUiInfo);
        }
        else if (requeireType == 9)
        {
            uiName = "UIGirl";
            // This branch and the last one send the UI name as a plain string, not a ShowUIInfo.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiName);
        }
        else
        {
            // Type 10, type 12 and any unlisted type all land on the main interface.
            uiName = "UIMainInterface";
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiName);
        }
    }

    private bool ReachRequireValue(uint requeireType, float requireValue, out string currentValue)
    {
        //是否达到条件
        bool isReached = false;
        currentValue = string.Empty;
        // Car-based checks, types 1 to 5, use the car currently selected in the car port.
        GameCarParameter param = m_CarPort.GetCurrentCar().m_CarParmmeter;

        //沿用之前的判断方法，在大类中判断具体的
        switch (requeireType)
        {
            case 1:
                // Lower is better here: with a required time of 5.0 and the car reaching 100 in
                // 5.4, 5.4 > 5.0 and the requirement fails.
                float time = param.GetTimeWithSpeed(100);
                if (time > requireValue)
                {
                    isReached = false;
                    // The message is built from currentLevelData, not from the parameters, so that
                    // field must already describe the clicked level.
                    currentValue = string.Format(Localization.Get("UICareerRaceControl18"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 2:
                // Types 2 to 5 pass when the car's value is at least the required value.
                float speed = param.GetMaxSpeed();
                if (speed < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl19"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 3:
                float hp = param.GetMaxHP();
                if (hp < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl110"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 4:
                float upSpeed = param.GetNo2SpeedUp(0);
                if (upSpeed < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl111"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 5:
                float maxSpeed = param.GetNo2MaxSpeed(1);
                if (maxSpeed < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl19"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 6:
                uint reactionLevel = DataUserManager.Singleton().GetUserInfo().reaction_level;
                // The uint level is converted to float for the comparison with requireValue.
                if (reactionLevel < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl112"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 7:
                uint controlLevel = DataUserManager.Singleton().GetUserInfo().control_level;
                if (controlLevel < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl112"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 8:
                uint driftLevel = DataUserManager.Singleton().GetUserInfo().drift_level;
                if (driftLevel < requireValue)
                {
                    isReached = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl112"), GetRequireAttribute(currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 9:
                // Here requireValue is used as an ID, truncated to uint; the requirement passes
                // once the player has that entry.
                if (DataUserManager.Singleton().GetGirlDataManager().GetGirlInfo((uint)requireValue) == null)
                {
                    isReached = false;
                    string name = DataConfigModel.Singleton().GetModelConfigInfo((uint)requireValue).Name;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl113"), GetRequireAttribute(currentLevelData.Require_Type), name, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            case 10:
                // Types 10 and 11 always count as met.
                isReached = true;
                break;
            case 11:
                isReached = true;
                break;
            case 12:
                // Passes only if the player owns the car whose ID is requireValue; otherwise the
                // message names that car.
                if (!DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar((uint)requireValue))
                {
                    isReached = false;
                    string currentCar = DataConfigCar.Singleton().getCarConfigInfo((uint)requireValue).Name;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl113"), GetRequireAttribute(currentLevelData.Require_Type), currentCar, GetIntroText(currentLevelData.Require_Type));
                }
                else
                {
                    isReached = true;
                }
                break;
            default:
                // Unknown requirement types never block entry.
                isReached = true;
                break;
        }
        return isReached;
    }
}

/*
 * Builds the race selection screen. Start reads every main race config, the user's cup count and
 * the newly unlocked competition types. InitScrollViewItem then lays the races out four per page,
 * in grids named by page index under the scroll view, and pads the last page with filler items.
 * After that the page indicator and UICenterOnChild are wired up: swiping updates currentPage
 * through OnCenterChanged, and tapping the indicator moves the view through ChangePage. Each race
 * item's click goes to RaceButtonOnClick, which parses the item's name back to a CompetitionType
 * and sends the show-UI event for that race's screen, in some cases after checking the user's
 * fleet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using zenvodor.app.scene;

/// <summary>
/// 赛事选择界面
/// </summary>
public class UIRacingSelectionInterface : UIBase
{
    /// <summary>
    /// Prefab for one page. Each instance must carry a UIGrid, because CreateNewGrid returns that
    /// component.
    /// </summary>
    public UnityEngine.Object gridPrefab;
    public UnityEngine.Object itemPrefab;
    /// <summary>
    /// Filler item used to pad the last page up to m_ColumnLimit slots.
    /// </summary>
    public UnityEngine.Object item_AlphaPrefab;
    public UILabel cupCount;
    public GameObject m_ShowPagePanel;
    public UIScrollView scrollView;

    /// <summary>
    /// Width factor from GetCurrentZoom; it scales the page spacing in CreateNewGrid.
    /// </summary>
    private float scale_x;
    /// <summary>
    /// Number of pages created so far, which is also the index and name of the next grid.
    /// </summary>
    private int gridCount;
    private uint totalCup;
    /// <summary>
    /// Index of the page in view. InitScrollViewItem moves it to the page of a newly unlocked race,
    /// and afterward OnCenterChanged and ChangePage keep it in step with the view.
    /// </summary>
    private int currentPage;
    private List<RaceDataInfo> allRaceInfo;
    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;
    /// <summary>
    /// Races per page. The page-break test i % m_ColumnLimit == 1 starts a new page at items 1, 5,
    /// 9 and so on.
    /// </summary>
    private int m_ColumnLimit = 4;

    /// <summary>
    /// Competition types reported as newly unlocked. Here they are used only to choose the starting
    /// page.
    /// </summary>
    private List<CompetitionType> unlockType;

    /// <summary>
    /// Stays false for the first half second after Start, and until then OnCenterChanged only
    /// records the page and never advances the guide.
    /// </summary>
    private bool needUpdateGuide = false;

    // Use this for initialization
    void Start()
    {
        DataUserManager.Singleton().GetUserInstance().ClearCompetitionUnlockInfo();
        SetTitle("赛事");
        // Must be set before InitScrollViewItem, which uses it to place the grids.
        scale_x = GetCurrentZoom();

        allRaceInfo = DataConfigRace.Singleton().GetAllRaceInfo(MainType.MainRace);
        totalCup = DataUserManager.Singleton().GetUserInfo().cup;
        unlockType = DataUserManager.Singleton().GetUserInstance().unLockCompetition;
        cupCount.text = totalCup.ToString();


        // Pages are built before the indicator and the centering, because both read the grid
        // children and the currentPage set here.
        InitScrollViewItem();

        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // Each child of the scroll view is one grid, so the child count equals the page count.
            showPageScript.PageCount = scrollView.transform.childCount;
            showPageScript.CurrentPage = currentPage;
            showPageScript.ShowSwitchButton = true;
            showPageScript.ChangePage = new ShowCurrentPagePointsControl.ChangePageFunction(ChangePage);
        }

        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.Recenter();
        // Centers on the page that holds a newly unlocked race, or on page 0 if there is none.
        // OnCenterChanged is subscribed only after this first call.
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.OnCenterChanged += this.OnCenterChanged;

        centerScript.mSelectIndex = currentPage;

        // Turns guide updates on after 0.5 seconds; see needUpdateGuide.
        Invoke("setNeedUpdateGuideTrue", 0.5f);
    }


    private void setNeedUpdateGuideTrue()
    {
        needUpdateGuide = true;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    private void OnEnable()
    {
        // Runs on every enable. After a 0.2 second delay it calls InitButtonMessage with this
        // transform.
        Invoke("initButtonMess", 0.2f);
    }

    private void initButtonMess()
    {
        InitButtonMessage(transform);
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 当当前页面改变时
    /// </summary>
    /// <param name="centerObj"></param>
    void OnCenterChanged(GameObject centerObj)
    {
        //需要响应引导并且不同
        if (needUpdateGuide &&
            currentPage != Convert.ToInt32(centerObj.name) &&
            UIGuideManager.Singleton().getCurGuideInfo() != null &&
            UIGuideManager.Singleton().getCurGuideInfo().screenId == name)
        {
            // The guide advances only after the startup delay, only on a real page change, and
            // only when the current guide step's screenId equals this object's name.
            UIGuideManager.Singleton().updateGuide();
        }

        // Grids are named by page index in CreateNewGrid, so the centered grid's name parses to
        // its page number. A non-numeric name would make Convert.ToInt32 throw FormatException.
        currentPage = Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }

    #region 当点击更换当前页面的回调
    /// <summary>
    /// Called by the page indicator with the tapped page index. The index must be below the scroll
    /// view's child count, otherwise GetChild fails.
    /// </summary>
    void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
    }
    #endregion
    #region 切换到车队赛界面提示框回调方法
    /// <summary>
    /// Tip-box callback. Index 0 is the first button and opens the fleet screen; any other index
    /// does nothing.
    /// </summary>
    void SwitchToCarTeamInterface(int index, object vObj)
    {
        if (index == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");
        }
    }
    #endregion
    #region 角色赛 buttonOnClick方法
    void CareerRaceButtonOnClick()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
    }
    #endregion
    #region 车队赛 buttonOnClick方法
    void TeamRaceButtonOnClick()
    {
        LogManager.Log("车队赛！");
        // When the fleet manager refuses play, no screen opens and only the car-team activity
        // state is logged.
        if (FleetDataManager.Instance.CanGoPlayGame())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITeamRacingInterface");
        }
        else
        {
            ActivityInfo activityInfo = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE);//车队活动
            // Builds a bracketed summary of the receive status, status and receive time, or
            // "[None]" when no such activity exists.
            string strInfo = string.Empty;
            if(activityInfo != null)
                strInfo += "[" + activityInfo.activityReceiveStatus.ToString() + " " + activityInfo.activityStatus.ToString() + " " + activityInfo.activityReceiveTime.ToString() + "]";
            else
                strInfo = "[None]";

            LogManager.Log("活动信息：" + strInfo);
        }
    }
    #endregion
    #region 经典赛 buttonOnClick方法
    void ClassicRaceButtonOnClick()
    {
        LogManager.Log("经典赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIClassicRacingSelectionInterface");
    }
    #endregion
    #region 接力赛 buttonOnClick方法
    void RelayButtonOnClick()
    {
        LogManager.Log("接力赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRelayRaceInterface");
    }
    #endregion
    #region 车友赛 buttonOnClick方法
    void FriendRaceButtonOnClick()
    {
        LogManager.Log("车友赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIOwnersRacingInterface");
    }
    #endregion
    #region 悬赏赛 buttonOnClick方法
    void RewardRaceButtonOnClick()
    {
        LogManager.Log("悬赏赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRewardRacingStartInterface");
    }
    #endregion
    #region 在线赛 buttonOnClick方法
    void OnlineRaceButtonOnClick()
    {
        LogManager.Log("在线赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIOnlineRaceModelSelection");
    }
    #endregion

    #region 车主挑战赛 buttonOnClick方法
    void CarChallengeRaceButtongOnClick()
    {
        LogManager.Log("车主挑战赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICarChallengeRacingInterface");
    }
    #endregion

    #region 世界联赛 buttonOnClick方法
    void WorldRaceButtonOnClick()
    {
        LogManager.Log("世界联赛！");

        // Shows the main interface first and then the world match entry, in that order.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchEnter");
    }
    #endregion
    #region 黄金赛 buttonOnClick方法
    void GoldecRaceButtonOnClick()
    {
        LogManager.Log("黄金赛！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGlodenRacingInterface");
    }
    #endregion
    #region 车队精英赛 buttonOnClick方法
    void CarTeamChallengeButtonOnClick()
    {
        LogManager.Log("车队精英赛！");
        // There are three outcomes. With no team, a tip appears whose confirm button opens the
        // fleet screen through GoToSwitchFleet. A team below DataConfigGame.CarTeamChallengeLv
        // gets a tip with no callback. Otherwise the challenge screen opens.
        if (!FleetDataManager.Instance.HasCarTeam)
        {
            UITipShowInfo mInfo = new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_CARTEAMCHALLENGE_REQUEST1"),
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToSwitchFleet, null, true, true);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, mInfo);
        }
        else if (FleetMyData.Instance().lv < DataConfigGame.CarTeamChallengeLv)
        {
            UITipShowInfo mInfo = new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_CARTEAMCHALLENGE_REQUEST2"),
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, mInfo);
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICarTeamChallengeRacingInterface");
        }
    }
    #endregion

    #region 返回Button OnClick 方法
    void ReturnButtonOnClick(object arg)
    {
        LogManager.Log("返回主界面！");
        // Hides this screen by its own UI name; arg is ignored.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIRacingSelectionInterface");
    }

    void OnClickReturn()
    {
        // Parameterless entry point that forwards to ReturnButtonOnClick.
        ReturnButtonOnClick(null);
    }

    #endregion

    #region 初始化ScrollView所有子项
    void InitScrollViewItem()
    {
        // With no race data the method returns before any grid exists, so the scroll view gets no
        // children.
        if (allRaceInfo.Count == 0)
        {
            Debug.LogError("Waring:NO Race Data!");
            return;
        }

        // i counts items from 1, so i % 4 == 1 marks the first item of each page.
        int i = 1;
        UIGrid currentGrid = null;

        for (int j = 0; j < allRaceInfo.Count; j++)
        {
            if (i % m_ColumnLimit == 1)
            {
                // With 6 races, i = 1 creates grid 0 and i = 5 creates grid 1. Grid 1 then holds 2
                // items and receives 2 fillers after the loop.
                currentGrid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                gridCount++;
                m_ColumnLimit = 4;

                currentGrid.maxPerLine = 4;
                // Tells NGUI's UIGrid to lay out its children on its next update, so the items
                // added after this call get positioned too.
                currentGrid.repositionNow = true;
            }

            // The item's name is the race type number, which RaceButtonOnClick later parses back.
            GameObject newItem = CreateNewItem(itemPrefab, allRaceInfo[j].RaceType, currentGrid.transform);
            RegistNewButtonEvent(newItem);
            UIRacingTypeControl racingScript = newItem.GetComponent<UIRacingTypeControl>();
            racingScript.ShowRaceInfo(allRaceInfo[j]);
            //每一个类型的赛事添加一个引导相关的ID，命名规则："Button_" + MainRace RaceType
            UIButtonMessage btnMessage = newItem.GetComponent<UIButtonMessage>();
            // Guide steps find this button by ButtonID, for example "Button_3" for race type 3.
            btnMessage.ButtonID = "Button_" + allRaceInfo[j].RaceType.ToString();

            if (unlockType.Count != 0)
                LogManager.Log("unlockType" + unlockType[0].ToString() + " CurrentRace:" + ((CompetitionType)(byte)allRaceInfo[j].RaceType).ToString());

            //定位到新解锁赛事所在的页
            if (unlockType.Count != 0 &&
                unlockType.Exists(p => (uint)p == allRaceInfo[j].RaceType))
            {
                // gridCount - 1 is the page currently being filled. The last matching race wins,
                // so with several unlocks the view opens on the page of the last one in config
                // order.
                currentPage = gridCount - 1;
            }
            i++;
        }


        // Pads the final page with filler items until it has m_ColumnLimit children; for example,
        // 2 real items get 2 fillers.
        if (currentGrid != null && currentGrid.transform.childCount < m_ColumnLimit)
        {
            for (int i1 = currentGrid.transform.childCount; i1 < m_ColumnLimit; i1++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, currentGrid.transform);
            }
        }
    }

    void RegistNewButtonEvent(GameObject arg)
    {
        // Assigning onClick replaces any handler already set on this listener.
        UIEventListener.Get(arg).onClick = RaceButtonOnClick;
    }

    void RaceButtonOnClick(GameObject raceType)
    {
        LogManager.Log("canEntry:" + raceType.GetComponent<UIRacingTypeControl>().canEntry);

        // Locked items, and items still playing their unlock animation, ignore clicks.
        if (!raceType.GetComponent<UIRacingTypeControl>().canEntry)
        {
            return;
        }

        // The item name is a numeric string. Enum.Parse accepts numbers, and a value with no
        // matching case falls to default and does nothing.
        CompetitionType ctType = (CompetitionType)(byte)Enum.Parse(typeof(CompetitionType), raceType.name);
        switch (ctType)
        {
            case CompetitionType.eCAREER_COMPETITION:
                CareerRaceButtonOnClick();//角色赛
                break;
            case CompetitionType.eCAR_MASTER_COMPETITION:
                FriendRaceButtonOnClick();//车友赛
                break;
            case CompetitionType.eWORLD_COMPETITION:
                WorldRaceButtonOnClick();//世界联赛
                break;
            case CompetitionType.eGOLD_COMPETITION:
                GoldecRaceButtonOnClick();//黄金赛
             	break;
            case CompetitionType.eCLASSICAL_COMPETITION:
                ClassicRaceButtonOnClick();//经典赛
                break;
            case CompetitionType.eRELAY_COMPETITION:
                RelayButtonOnClick();//接力赛
                break;
            case CompetitionType.eREWARD_COMPETITION:
                RewardRaceButtonOnClick();//悬赏赛
                break;
            case CompetitionType.eCARTEAM_COMPETITION:
                TeamRaceButtonOnClick();//车队赛
                break;
            case CompetitionType.eONLINE_COMPETITION:
                OnlineRaceButtonOnClick();//在线赛
                break;
            case CompetitionType.eCAR_CHALLENGE_COMPETITION:
                CarChallengeRaceButtongOnClick();//车主挑战赛
                break;
            case CompetitionType.eCAR_TEAM_CHALL_COMPETITION:
                CarTeamChallengeButtonOnClick();//车队精英赛
                break;
            case CompetitionType.eDISTANCE_COMPETITION:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, GlobalConst.UIDistanceChallengeInterface);
                break;
            case CompetitionType.eDRIFT_COMPETITION:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, GlobalConst.UIDriftChallengeInterface);
                break;
            case CompetitionType.eMADMAN_COMPETITION:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, GlobalConst.UICrazyMenRankInterface);
                break;
            default:
                break;
        }
    }
    #endregion

    #region UITip回调
    /// <summary>
    /// Callback for the no-team tip in CarTeamChallengeButtonOnClick. Index 0 is its single confirm
    /// button and opens the fleet screen.
    /// </summary>
    void GoToSwitchFleet(int index, object vObj)
    {
        if (index == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");
        }
    }
    #endregion

    #region Create New Objects
    UIGrid CreateNewGrid(UnityEngine.Object gridPrefab, int gridIndex, Transform parentTrans)
    {
        if (gridPrefab == null)
        {
            LogManager.Log("Waring:NO Grid Prefab!");
            return null;
        }
        GameObject newGrid = Instantiate(gridPrefab) as GameObject;
        // The name carries the page index that OnCenterChanged parses.
        newGrid.name = gridIndex.ToString();
        // Copies the parent's layer onto the grid and all of its children.
        NGUITools.SetLayer(newGrid, parentTrans.gameObject.layer);
        newGrid.transform.parent = parentTrans;
        newGrid.transform.localScale = Vector3.one;
        // x = 2200 * gridIndex * scale_x - 750. At 4:3 (scale 1), page 1 sits at 1450; at 16:9
        // (scale about 1.333), it sits at about 2183.
        newGrid.transform.localPosition = new Vector3(2200 * gridIndex  *  scale_x - 750f, 14f, 0f);
        return newGrid.GetComponent<UIGrid>();
    }


    GameObject CreateNewItem(UnityEngine.Object itemPrefab, uint itemID, Transform parentTrans)
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }
        GameObject newItem = (GameObject)Instantiate(itemPrefab);
        newItem.transform.parent = parentTrans;
        NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.name = itemID.ToString();
        return newItem;
    }


    GameObject CreateNewAlphaItem(UnityEngine.Object item_AlphaPrefab, Transform parentTrans)
    {
        if (item_AlphaPrefab == null)
        {
            LogManager.Log("Waring:NO Item_Alpha Prefab!");
            return null;
        }
        GameObject newItem = (GameObject)Instantiate(item_AlphaPrefab);
        newItem.transform.parent = parentTrans;
        NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.name = "ZAlphaItem";
        return newItem;
    }
    #endregion

    float GetCurrentZoom()
    {
        // Finds the UI camera by object name, so the scene must contain an object named
        // UICamera_0.
        Camera uiCam = GameObject.Find("UICamera_0").camera;
        // Divides the screen's aspect ratio by 4/3. A 4:3 screen gives 1, and 1920x1080 gives
        // 1.7778 / 1.3333 ≈ 1.333.
        float tmpRatio = (float)uiCam.pixelWidth / (float)uiCam.pixelHeight/1.3333334f;

        return tmpRatio;
    }
}

/*
 * Shows the big-award race entry screen, where three grade toggles choose the car grade and a
 * leaderboard lists the standings for that grade. Picking a toggle sets raceInfo.carQuality to 1,
 * 2 or 3. It then fetches that grade's rank data from m_UserInstance, caches it in rankInfo if no
 * entry for that grade exists yet, and rebuilds the list from pooled row objects. While the screen
 * is enabled, the two event handlers redraw the board for the selected grade when rank data
 * arrives or is cleared. The start button opens car selection and passes this same raceInfo
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;

public class UIDailyRewardRaceInterface : UIRaceBase
{
    public Object itemPrefab;
    public GameObject tog_1;
    public GameObject tog_2;
    public GameObject tog_3;
    public UILabel raceTimeLabel;
    public GameObject rewardRuleButton;
    public GameObject startGameButton;
    public UIScrollView scrollView;
    public UIGrid uiGrid;

    /// <summary>
    /// Last toggle chosen; compared by name so that clicking the active toggle again does nothing.
    /// </summary>
    private GameObject currentTog;
    
    private RaceInfo raceInfo;
    /// <summary>
    /// Per-grade cache matched on LevelRankInfo.ID against carQuality; HadRank keeps it to one
    /// entry per grade.
    /// </summary>
    private List<LevelRankInfo> rankInfo = new List<LevelRankInfo>();

    /// <summary>
    /// Row objects reused across redraws; inactive members are handed out again by GetRankItem.
    /// </summary>
    List<GameObject> rankObjPool = new List<GameObject>();
        
    LevelRankInfo tempRank;
    DataConfigRank rankConfig;
    
	// Use this for initialization
	void Start () 
    {
        SetTitle(Localization.Get("UIDailyRewardRacing_8"));
        // This object is later passed by reference to the car selection screen, so that screen
        // sees the carQuality and selectedCarIDs set here.
        raceInfo = new RaceInfo();
        raceInfo.competitionType = CompetitionType.eBIG_AWARD_COMPETITION;
        raceInfo.carQuality = 1;
        raceTimeLabel.text = Localization.Get("RACE_BIGREWARD_RACETIME");
        UIEventListener.Get(tog_1).onClick = SwitchRaceGrade;
        UIEventListener.Get(tog_2).onClick = SwitchRaceGrade;
        UIEventListener.Get(tog_3).onClick = SwitchRaceGrade;
        UIEventListener.Get(rewardRuleButton).onClick = RaceRewardButtonOnClick;
        UIEventListener.Get(startGameButton).onClick = RaceButtonOnClick;

        // currentTog is still null here, so the guard in SwitchRaceGrade passes and the first
        // grade's board loads.
        SwitchRaceGrade(tog_1);
    }
    
    // Update is called once per frame
    void Update() 
    {
    }

    void OnEnable()
    {
        // Registered here and removed in OnDisable, so the handlers run only while the screen is
        // enabled.
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleRankListInstance);
        RegistListen(GameEvent.DataEvent.EVENT_DATA_CLEAN_BIG_AWARD_RANKING,OnHandleListenInitLevelFinish);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleRankListInstance);
        UnRegistListen(GameEvent.DataEvent.EVENT_DATA_CLEAN_BIG_AWARD_RANKING,OnHandleListenInitLevelFinish);
    }

    /// <summary>
    /// When the grade has no rank data, ShowRankItem still recycles all rows first, so the board is
    /// left empty.
    /// </summary>
    object OnHandleListenInitLevelFinish(object pSender)
    {
        LogManager.Log("刷新大奖赛排行榜！");
        tempRank = m_UserInstance.GetRankInfo((uint)raceInfo.carQuality, CompetitionType.eBIG_AWARD_COMPETITION);
        if (tempRank != null && !HadRank(raceInfo.carQuality))
        {
            rankInfo.Add(tempRank);
        }
        ShowRankItem(tempRank!=null?tempRank.m_RankDataList:null);
        return null;
    }

    object OnHandleRankListInstance(object pSender)
    {
        RepFriendBigAwardDataList tempArg = pSender as RepFriendBigAwardDataList;
        // Batches for other competition types, and any batch with is_finish other than 1, are
        // ignored. In that case, or when the grade has no data, the current board stays as it is.
        if (tempArg.competition_type == CompetitionType.eBIG_AWARD_COMPETITION && tempArg.is_finish == 1)
        {
            tempRank = m_UserInstance.GetRankInfo((uint)raceInfo.carQuality, CompetitionType.eBIG_AWARD_COMPETITION);
            if (tempRank != null)
            {
                if (!HadRank(raceInfo.carQuality))
                {
                    rankInfo.Add(tempRank);
                }
                ShowRankItem(tempRank.m_RankDataList);
            }
        }
        return null;
    }

    private void SwitchRaceGrade(GameObject arg)
    {
        // The comparison is by GameObject name, so the toggles need distinct names for the grade
        // branches below to work.
        if (currentTog != null && currentTog.name == arg.name)
        {
            return;
        }
        if (arg.name == tog_1.name)
        {
            raceInfo.carQuality = 1;
        }
        else if (arg.name == tog_2.name)
        {
            raceInfo.carQuality = 2;
        }
        else if (arg.name == tog_3.name)
        {
            raceInfo.carQuality = 3;
        }

        // A toggle matching none of the names keeps the previous carQuality but still becomes
        // currentTog.
        currentTog = arg;
        // For example, clicking tog_2 sets carQuality 2 and requests rank data for grade 2 with
        // the extra true argument, which the handlers do not pass.
        tempRank = m_UserInstance.GetRankInfo((uint)raceInfo.carQuality, CompetitionType.eBIG_AWARD_COMPETITION, true);
        if (tempRank != null && !HadRank(raceInfo.carQuality))
        {
            rankInfo.Add(tempRank); 
        }
        ShowRankItem(tempRank != null ? tempRank.m_RankDataList : null);
    }

    bool HadRank(int raceDegree)
    {
        for(int i=0; i<rankInfo.Count; i++)
        {
            if (rankInfo[i].ID == raceDegree)
            {
                return true;
            }
        }
        return false;
    }
    LevelRankInfo GetRank(int raceDegree)
    {
        for (int i = 0; i < rankInfo.Count; i++ )
        {
            if (rankInfo[i].ID == raceDegree)
            {
                return rankInfo[i];
            }
        }
        return null;
    }
    
    void ReturnButtonOnClick(object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIDailyRewardRacingInterface");
    }

    void OnClickReturn()
    {
        ReturnButtonOnClick(null);
    }

    void ShowRankItem(List<RankItemInfo> ranks)
    {
        // Walks backwards because DestroyRankItem moves each child out of the grid, so childCount
        // shrinks during the loop.
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            if (uiGrid.transform.GetChild(i)==null)
            {LogManager.LogError("uiGrid.transform.GetChild(" + i + ") is null!");}
            DestroyRankItem(uiGrid.transform.GetChild(i).gameObject);
        }

        if (ranks==null)
        {
            return;
        }

        int tempIndex = 0;

        for (int i = 0; i < ranks.Count; i++)
        {
            if (ranks[i]==null)
            {
                continue;
            }

            GameObject tempRankItem = GetRankItem();
            
            // Null entries are skipped, so row names and the indices given to ShowRankInfo can
            // have gaps.
            tempRankItem.name = i.ToString();
            if (tempRankItem.GetComponent<UIDailyRewardRankItemInfo>() == null)
            {
                LogManager.LogError("rank.GetComponent<UIDailyRewardRankItemInfo> is null!");
            }
                
            tempRankItem.GetComponent<UIDailyRewardRankItemInfo>().ShowRankInfo(ranks[i], i);
            if (ranks[i].char_idx == DataUserManager.Singleton().GetUserInfo().ID)
            {
                // If the local user appears more than once, the last matching index wins.
                tempIndex = i;
            }
        }

        uiGrid.Reposition();
        // Keeps the user's row in view with five rows above it. For example, 20 rows with the user
        // at index 12 gives ScrollTo(7), while the user at index 3 gives ScrollTo(0).
        if (ranks.Count > 6 && tempIndex > 5)
        {
            tempIndex -= 5;
        }
        else
        {
            tempIndex = 0;
        }
        scrollView.ScrollTo(tempIndex);
    }

    void RegistNewButtonEvent(GameObject arg)
    {
        UIEventListener.Get(arg).onClick = RaceButtonOnClick;
    }

    void RaceButtonOnClick(GameObject arg)
    {
        // The activity check comes before the car check, so a closed race always shows the closed
        // message.
        if (!IsRewardRaceOpen())
        {
            ActivityInfo info = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_AWARD);
            string tempStr = Localization.Get("RACE_BIGREWARD_RACECLOSE");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
                new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                  tempStr,
                                  new string[] { Localization.Get("UITIP_SUBMIT") }));
            return;
        }
        if (!HasCurrentLevelCar())
        {
            string tempStr = Localization.Get("RACE_BIGREWARD_CARLOCK");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
                      new UITipShowInfo(Localization.Get("UITIP_HINT"), 
                                        tempStr, 
                                        new string[] { Localization.Get("COMMON_TOBUY") },null, GoToBuyCarInterface,0));
            return;
        }
        // Clears selections left from an earlier visit before the shared raceInfo goes to the car
        // selection screen.
        raceInfo.selectedCarIDs.Clear();
        ShowUIInfo tempInfo = new ShowUIInfo();
        tempInfo.pSender = raceInfo;
        tempInfo.UIName = "UIDailyRewardCarSelection";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempInfo);
    }

    bool IsRewardRaceOpen()
    {
        return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_AWARD);
    }

    bool HasCurrentLevelCar()
    {
        List<uint> quxeryList = null;
        // Grade 1 queries performance values 1 and 2, grade 2 queries 3 and 4, and grade 3 queries
        // 5 and 6. Any other carQuality passes null.
        if (raceInfo.carQuality == 1)
        {
            quxeryList = new List<uint>() { 1, 2 };
        }
        else if (raceInfo.carQuality == 2)
        {
            quxeryList = new List<uint>() { 3, 4 };
        }
        else if (raceInfo.carQuality == 3)
        {
            quxeryList = new List<uint>() { 5, 6 };
        }

        if (UICarPort.Singleton().GetCarWithPerformance(quxeryList).Count == 0)
        {
            return false;
        }
        return true;
    }
    
    void RaceRewardButtonOnClick(GameObject arg)
    {
        // The config singleton is fetched on the first click and kept for later clicks.
        if (rankConfig == null)
        {
            rankConfig = DataConfigRank.Singleton();
        }
        ShowUIInfo tempInfo = new ShowUIInfo();
        tempInfo.pSender =rankConfig.GetTargetRanks(CompetitionType.eBIG_AWARD_COMPETITION,(uint)raceInfo.carQuality);
        tempInfo.UIName = "UIRewardRuleInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempInfo);
    }

    /// <summary>
    /// Reactivates the first inactive pooled row and puts it back under the grid. If none is free,
    /// it instantiates a new row, which joins the pool only while the pool holds fewer than 55.
    /// Rows created after that are parked inactive by DestroyRankItem but are not handed out again.
    /// </summary>
    GameObject GetRankItem()
    {
        for (int i = 0; i < rankObjPool.Count; i++ )
        {
            GameObject tempRankItem = rankObjPool[i];
            if (tempRankItem.activeSelf == false)
            {
                tempRankItem.SetActive(true);
                tempRankItem.transform.parent = uiGrid.transform;
                return tempRankItem;
            }
        }

        GameObject itemObj = CreateNewItem();
        if (rankObjPool.Count < 55)
        {
            rankObjPool.Add(itemObj);
        }

        return itemObj;
    }

    void DestroyRankItem(GameObject item)
    {
        // The row is hidden and moved under the scroll view rather than destroyed, which takes it
        // out of the grid's layout.
        item.SetActive(false);
        item.transform.parent = scrollView.transform;
    }

    void GoToBuyCarInterface(int index,object vObj)
    {
        LogManager.Log("去购买车辆界面！");
        // Acts only on the first tip button and forwards vObj, converted to uint, as the buy
        // screen's payload.
        if (index==0)
        {
            ShowUIInfo tempInfo = new ShowUIInfo();
            tempInfo.UIName = "UIBuyCarInterface";
            tempInfo.pSender = System.Convert.ToUInt32(vObj);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempInfo);
        }
    }
        
    GameObject CreateNewItem()
    {
        // Returns null when no prefab is assigned, and that null is then returned to callers of
        // GetRankItem.
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }

        GameObject tempGO = (GameObject)Object.Instantiate(itemPrefab);
        tempGO.transform.parent = uiGrid.transform;
        // Copies the grid's layer and resets local position and scale, so the new row renders with
        // the grid.
        NGUITools.SetLayer(tempGO, uiGrid.gameObject.layer);
        tempGO.transform.localPosition = Vector3.zero;
        tempGO.transform.localScale = Vector3.one;
        return tempGO;
    }
}

/*
 * Builds the friends ranking list for the big-award competition from the user's rank data. It
 * chooses the highest level, from 4 down to 1, that contains the user. The list is rebuilt on
 * Start, and again 0.05 s after ranking data arrives or is cleared. Clicking the show button opens
 * the daily reward racing screen.
 */
using UnityEngine;

public class UIFriendsRankPanel : Controller 
{
    int minBGWidth = 350;
    int maxBGWidth = 950;
    int maxCenter;
    /// <summary>
    /// Clip offset x applied to the scroll panel after a successful load.
    /// </summary>
    int minCenter = -590;

    public UnityEngine.Object itemPrefab;
    public UISprite bgSprite;
    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public UnityEngine.GameObject showButton;

    private bool isShow;
    private TweenRotation tweenRotation;
    

    public delegate void PanelChange(bool arg);
    public PanelChange bgPanelChange;
    private bool canRotate;
    private bool  hasLoaded;
    
    void Start()
    {
       
        UIEventListener.Get(showButton).onClick = ShowRankPanel;
        tweenRotation = showButton.GetComponentInChildren<TweenRotation>();
        InitAllFriendsRank();
        if (hasLoaded)
        {
            // Moves the scroll view's clip to x = -590, keeping its y, and only when the rebuild
            // produced rows.
            scrollView.panel.clipOffset = new Vector2(minCenter, scrollView.panel.clipOffset.y);
        }
        
    }

    void OnEnable()
    {
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleListenInitLevelFinish);
        RegistListen(GameEvent.DataEvent.EVENT_DATA_CLEAN_BIG_AWARD_RANKING, OnHandleListenInitLevelFinish);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleListenInitLevelFinish);
        UnRegistListen(GameEvent.DataEvent.EVENT_DATA_CLEAN_BIG_AWARD_RANKING, OnHandleListenInitLevelFinish);
        
    }

	
    void WaitShowRank()
    {
        InitAllFriendsRank();
        if (hasLoaded)
        {
            scrollView.panel.clipOffset = new Vector2(minCenter, scrollView.panel.clipOffset.y);
        }
    }

     private object OnHandleListenInitLevelFinish(object pSender)
     {
         // Debounces the two data events: any number of events within 0.05 s cause a single
         // rebuild, because at most one call is kept pending.
         if (!IsInvoking("WaitShowRank"))
         {
             Invoke("WaitShowRank", 0.05f);
         }
         return null;
     }

	void Update ()
    {

	}

    private void InitAllFriendsRank()
    {

        //移除当前排行榜上所有项
        for (int i = uiGrid.transform.childCount - 1; i >= 0; i--)
        {
            if (uiGrid.transform.GetChild(i) == null)
            {
                LogManager.LogError("uiGrid.transform.GetChild(i)：i =" + i + " is null! ChildCount：" + uiGrid.transform.childCount);
            }
            // Removing from the last index down keeps the remaining indexes valid.
            // DestroyImmediate takes the rows away at once, so the childCount check after
            // insertion counts only the new rows.
            DestroyImmediate(uiGrid.transform.GetChild(i).gameObject);
        }

        //加载新的子项
        LevelRankInfo levelRank = GetRankList();
        // On no data or an empty list the grid stays empty, and hasLoaded and the scroll state are
        // left unchanged.
        if (levelRank == null)
        {
            return;
        }

        if (levelRank.m_RankDataList.Count <=0)
        {
            return;
        }

        //插入
        for (int i = 0; i < levelRank.m_RankDataList.Count; i++)
        {
            GameObject newItem = CreateNewItem(levelRank.m_RankDataList[i].char_idx);
            OtherTool.FixTransformParent(uiGrid.transform ,newItem.transform);
            if (levelRank.m_RankDataList[i] == null)
            {
                LogManager.LogError("tmpInfo.m_RankDataList[" + i + "] is null! tmpInfo.m_RankDataList.Count:" + levelRank.m_RankDataList.Count);
            }
            if (newItem.GetComponent<UIButtonMessage>() == null)
            {
                LogManager.LogError("newItem:[" + newItem.name + "] is null!");
            }
            if (newItem.GetComponent<UIFriendInfoItem>() == null)
            {
                LogManager.LogError("newItem.GetComponent<UIFriendInfoItem>():[" + newItem.name + "] is null!");
            }
                
                
            UIFriendInfoItem tmpItem = newItem.GetComponent<UIFriendInfoItem>();
            tmpItem.ShowRankInfo(levelRank.m_RankDataList[i],isShow);

            // The ButtonID pairs with the item name set in CreateNewItem; both come from char_idx.
            newItem.GetComponent<UIButtonMessage>().ButtonID = "Button_" + levelRank.m_RankDataList[i].char_idx;
            // Rows are placed by hand 175 units apart: row 0 at y 0, row 2 at y -350.
            newItem.transform.localPosition = new Vector3(0, -175 * i, 0);

        }

        // Four or fewer rows fit without scrolling, so the scroll view is turned off.
        if (uiGrid.transform.childCount <= 4)
        {
            scrollView.enabled = false;
        }
        hasLoaded = true;
    }

    private LevelRankInfo GetRankList()
    {
        // Scans levels 4, 3, 2, 1 and takes the first whose rank data contains the user's ID. For
        // example, if the user appears in levels 2 and 3, level 3 is used. If no level contains
        // the user, level 1 is used.
        uint level = 1;
        for (uint index = 4;index >0; index--)
        {
            LevelRankInfo levelRank = DataUserManager.Singleton().GetUserInstance().GetRankInfo(index,zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION);
            if (levelRank ==null)
            {
                continue;
            }
            if (levelRank.RankItemInfoByPlayerID(DataUserManager.Singleton().GetUserInfo().ID)!= null)
            {
                level = index;
                break;
            }
        }

        return DataUserManager.Singleton().GetUserInstance().GetRankInfo(level, zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION);
    }

    /// <summary>
    /// 排行榜点击
    /// </summary>
    /// <param name="arg"></param>
    private void ShowRankPanel(GameObject arg)
    {

        canRotate = true;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIDailyRewardRacingInterface");
    }

    private void BeginToRotate()
    {
        // isShow chooses the direction: true plays the rotation tween forward, false plays it in
        // reverse.
        if (isShow)
        {
            tweenRotation.PlayForward();
        }
        else
        {
            tweenRotation.PlayReverse();
        }
    }

    /// <summary>
    /// 创建一个新的子项目
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    private GameObject CreateNewItem(uint itemID)
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }

        // Each row is parented to the grid, put on the grid's layer and reset to zero position and
        // unit scale.
        GameObject newItem = (GameObject)Instantiate(itemPrefab);
        newItem.transform.parent  = uiGrid.transform;
        NGUITools.SetLayer(newItem, uiGrid.gameObject.layer);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.name = itemID.ToString();
        return newItem;
    }
}

/*
 * Builds the career map screen as a horizontally centred grid of chapter pages, one page per level
 * SubType, and keeps the labels, star totals and page visibility in step with the centred page.
 * Start reads the user's stars, pass list and unlock info, then picks the newest reachable level.
 * It creates empty pages up to that level's chapter and fills only the centred page and the one
 * before it. OnCenterChanged and SwitchToNextPage repeat that work as pages change. A page is
 * named by its zero-based index and holds chapter index + 1. The remaining helpers map requirement
 * type codes to localized text, target screens and pass checks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using zenvodor.app.unit;
using zenvodor.app.scene;



public partial class UICareerMapInterface : UIRaceBase
{
    public GameObject itemPrefab;
    public GameObject bgPrefab;
    public GameObject m_ShowPagePanel;
    public UILabel chapterLabel;
    public UILabel m_StarCount;
    public GameObject mask;
    public UIGrid uiGrid;
    public GameObject scrollView;
    /// <summary>
    /// Zero-based page index the grid is centred on at start; InitLevelItem also sets it to the
    /// chosen level's page.
    /// </summary>
    public int centerOnIndex;
    public GameObject nextButton;

    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;
    private uint nextID;
    /// <summary>
    /// Number of page objects created; RefreshChapterActive walks this many entries of chapters.
    /// </summary>
    private int chapterCount;
    /// <summary>
    /// The user's career pass entries; each has a pass_info whose instance_id is matched against
    /// level IDs and whose star holds the stars earned.
    /// </summary>
    private List<CarrerClientEle> passInfo;
    /// <summary>
    /// User's total stars read in Start, compared with each level's Unlock_Stars.
    /// </summary>
    private int StarCount;
    private int chapterIndex = 0;
    /// <summary>
    /// ID of a pending unlocked career level for this visit, or -1 when there is none.
    /// </summary>
    private int currentUnlockID = -1;
    /// <summary>
    /// Zero-based index of the centred page; the chapter number it shows is currentPage + 1.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Page objects in index order; entry i is named i.ToString() and holds chapter i + 1.
    /// </summary>
    private List<GameObject> chapters = new List<GameObject>();
    /// <summary>
    /// Receives the centred chapter's maximum stars from GetCurrentChapterStarCount for the star
    /// label.
    /// </summary>
    private uint m_TempTotalStars;
    private int currentLastLevelID = 0;
    private GameObject currentTip;
    public UICareerMapPathManager m_PathManager;
    public UICareerLevelPlayersInfo m_PlayersInfoControl;
    /// <summary>
    /// Stays false for half a second after Start, so centring done during setup does not advance
    /// the guide.
    /// </summary>
    bool needUpdateGuide = false;

    public UICareerMapActivityAni mActivityAniSprite;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {

        // Titles the screen with the configured career race name, falling back to a localized
        // string when no race is configured.
        RaceDataInfo raceInfo = DataConfigRace.Singleton().GetTargetRace((uint)CompetitionType.eCAREER_COMPETITION, MainType.None);
        if (raceInfo != null)
        {
            SetTitle(raceInfo.Name);
        }
        else
        {
            SetTitle(Localization.Get("UICareerRaceControl5"));
        }

        // Scales the grid cell width by the base class's scale_x before any page is created or
        // positioned.
        uiGrid.cellWidth = scale_x * uiGrid.cellWidth;

        StarCount = (int)m_UserInstance.GetTotalStar();
        passInfo = m_UserInstance.CarrerList;
        m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eCAREER_COMPETITION, (uint)SelectType.MainScreen);
        List<LevelDataInfo> unLockLevel = m_UserInstance.unLockCareerInfo;
        // A pending unlock counts only when it is one of the career levels; its ID minus one is
        // then used as the last played level, e.g. unlocking level 12 gives currentLastLevelID 11.
        if (unLockLevel.Count > 0 && m_LevelData.Exists(p => p.ID == unLockLevel[0].ID))
        {
            currentUnlockID = (int)unLockLevel[0].ID;
            currentLastLevelID = currentUnlockID - 1;
        }
        else
        {
            // Without a usable unlock, the last playable level is derived from pass records and
            // stars.
            currentLastLevelID = (int)GetLastCanPlayLevel();
        }

            // Pages are only created up to the chapter of the newer of the unlock and last playable
            // level, so later chapters have no page object.
            AddAllEmptyChapter();
            LogManager.Log("currentLastLevelID:" + currentLastLevelID + " currentUnlockID:" + currentUnlockID);
            // The start page is the chapter of the larger of the two IDs, made zero-based: a level
            // with SubType 3 gives page 2.
            currentPage = (int)m_LevelData.Find(p => (uint)p.ID == Math.Max(currentUnlockID, currentLastLevelID)).SubType - 1;
            centerOnIndex = currentPage;
           
            centerScript = uiGrid.GetComponent<UICenterOnChild>();
            centerScript.Recenter();
            centerScript.CenterOn(chapters[centerOnIndex].transform);
            // The handler is attached after the first CenterOn call, and mSelectIndex is kept
            // equal to the centred page here and in OnCenterChanged.
            centerScript.OnCenterChanged += OnCenterChanged;
            centerScript.mSelectIndex = centerOnIndex;
            // Only the centred page and the one before it get their level nodes now; other pages
            // are filled when they are centred.
            InitTargetChapter(currentPage);
        
        // These clears come after the unlock ID and the played level have been read above and
        // inside InitTargetChapter.
        m_UserInstance.ClearLevelUnLockInfo();
        m_UserInstance.ClearCareerPlayedInfo();
        InitButtonMessage(transform);
        UIEventListener.Get(nextButton).onClick = SwitchToNextPage;
        // Shows page/chapter count, taking the count from the last level's SubType, so level data
        // is expected in chapter order; page index 2 of 8 chapters shows 3/8.
        chapterLabel.text = (currentPage + 1) + "/" + m_LevelData[m_LevelData.Count - 1].SubType;
        // Shows the stars earned in the centred chapter over that chapter's maximum.
        m_StarCount.text = GetCurrentChapterStarCount(currentPage + 1, out m_TempTotalStars) + "/" + m_TempTotalStars.ToString();
        RefreshChapterActive();
        // Guide updates in OnCenterChanged are allowed only after this delay.
        Invoke("setNeedUpdateGuideTrue", 0.5f);
    }

    void setNeedUpdateGuideTrue()
    {
        needUpdateGuide = true;
    }

    void Update()
    {
    }
    /// <summary>
    /// Stores the sender as chapterIndex when one is given; the sender must be a boxed int.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        if (pSender != null)
        {
            chapterIndex = (int)pSender;
        }
    }

    /// <summary>
    /// Runs when the grid centres a page. CreateNewItem names each page with its zero-based index,
    /// so parsing the name gives the new currentPage.
    /// </summary>
    void OnCenterChanged(GameObject centerObj)
    {


        // Advances the guide only after the start delay, only on an actual page change, and only
        // when the active guide step's screenId equals this object's name.
        if (needUpdateGuide && currentPage != System.Convert.ToInt32(centerObj.name) && UIGuideManager.Singleton().getCurGuideInfo() != null && UIGuideManager.Singleton().getCurGuideInfo().screenId == this.name)
        {
            UIGuideManager.Singleton().updateGuide();
        }
        currentPage = System.Convert.ToInt32(centerObj.name);
        // Fills the new page and its predecessor if they are still empty, then refreshes the
        // labels and neighbour visibility.
        InitTargetChapter(currentPage);
        centerScript.mSelectIndex = currentPage;
        chapterLabel.text = (System.Convert.ToInt32(centerObj.name) + 1) + "/" + m_LevelData[m_LevelData.Count - 1].SubType;
        m_StarCount.text = GetCurrentChapterStarCount(System.Convert.ToInt32(centerObj.name) + 1, out m_TempTotalStars) + "/" + m_TempTotalStars.ToString();
        RefreshChapterActive();

    }

    /// <summary>
    /// Pages exist only up to the user's reachable chapter. Stepping past the last created page
    /// shows a guide instead of moving. One guide is shown when the step equals the total chapter
    /// count, because every chapter is created and the last one is showing. The other is shown when
    /// more chapters exist but are not reached. Example: with 8 chapters all created and page 7
    /// centred, the step gives 8 and the first guide.
    /// </summary>
    void SwitchToNextPage(GameObject arg)
    {
        currentPage += 1;
        if (currentPage > chapters.Count - 1)
        {
            if (currentPage == m_LevelData[m_LevelData.Count - 1].SubType)
            {
                UIGuideManager.Singleton().showGuideById(160);
            }

            else
            {
                UIGuideManager.Singleton().showGuideById(150);
            }
            return;

        }
        ChangePage(currentPage);
        RefreshChapterActive();
    }

    /// <summary>
    /// Sets currentPage and centres the grid on that page's object; m_Page must be below
    /// chapters.Count.
    /// </summary>
    private void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        centerScript.CenterOn(chapters[currentPage].transform);
        RefreshChapterActive();
    }

    /// <summary>
    /// Keeps only the centred page and its direct neighbours active, e.g. currentPage 3 activates
    /// pages 2, 3 and 4 and hides all others.
    /// </summary>
    private void RefreshChapterActive()
    {
        for (int i = 0; i < chapterCount; i++)
        {
            if (i == currentPage || Mathf.Abs(i - currentPage) <= 1)
            {
                chapters[i].SetActive(true);
            }
            else
            {
                chapters[i].SetActive(false);
            }

        }

    }

    private void AddAllEmptyChapter()
    {

        // The page count is that level's SubType, e.g. SubType 4 gives pages 0 to 3; each page is
        // named by its index for OnCenterChanged.
        chapterCount = (int)DataConfigLevel.Singleton().GetLevelInfoByID((uint)Math.Max(currentUnlockID, currentLastLevelID)).SubType;

        for (int i = 0; i < chapterCount; i++)
        {
            GameObject newObj;
            newObj = CreateNewItem(bgPrefab, (uint)i, uiGrid.transform);
            chapters.Add(newObj);
        }

        // Lays the new pages out along the grid once all are added.
        uiGrid.Reposition();
    }

    private void InitTargetChapter(int chapterID)
    {
        // Fills the given page and the one before it: only page 0 when chapterID is 0, pages 2 and
        // 3 when chapterID is 3.
        int startIndex = chapterID == 0 ? 0 : chapterID - 1;
        for (int i = startIndex; i <= chapterID; i++)
        {
            GameObject sel = chapters[i];
            // A page with more than four children is treated as already filled and skipped, so
            // centring it again does not rebuild its levels.
            if (sel.transform.childCount > 4)
                continue;

            List<LevelDataInfo> aboutLevelList = GetLevelByChapterID((uint)(i + 1));
            UICareerMapPageManager manager = sel.GetComponent<UICareerMapPageManager>();
            // The page manager gets the one-based chapter number, the shared player-info and path
            // managers, the played level's instance_id or 0 when there is none, both progress IDs,
            // and ShowMask as its mask callback.
            manager.InitLevelWithInfoList((uint)(i + 1), m_PlayersInfoControl, m_PathManager, DataUserManager.Singleton().GetUserInstance().playedEleInfo==null?0: (int)DataUserManager.Singleton().GetUserInstance().playedEleInfo.pass_info.instance_id, currentLastLevelID, currentUnlockID, ShowMask);
        }
    }

    /// <summary>
    /// Callback for page managers: the sender is a boxed bool that shows or hides the mask object;
    /// it returns null to fit the callback signature.
    /// </summary>
    private object ShowMask(object pSender)
    {
        bool toShow = (bool)pSender;
        if (toShow)
        {
            mask.SetActive(true);
        }
        else
        {
            mask.SetActive(false);
        }
        LogManager.Log("ShowMask：" + toShow);
        return null;
    }
    private void AddAllChapter()
    {
        // Takes six levels per chapter, so 20 levels give CeilToInt(3.33) = 4 pages; every page is
        // filled as soon as it is created.
        chapterCount = Mathf.CeilToInt(m_LevelData.Count / 6f);
        LogManager.Log("gridCount：" + chapterCount);
        for (int i = 0; i < chapterCount; i++)
        {
            GameObject newObj;
            newObj = CreateNewItem(bgPrefab, (uint)i, uiGrid.transform);
            List<LevelDataInfo> aboutLevelList = GetLevelByChapterID((uint)(i + 1));
            LogManager.Log("currentLastLevelID:" + currentLastLevelID + " currentUnlockID:" + currentUnlockID);
            UICareerMapPageManager manager = newObj.GetComponent<UICareerMapPageManager>();
            manager.InitLevelWithInfoList((uint)(i + 1), m_PlayersInfoControl, m_PathManager, DataUserManager.Singleton().GetUserInstance().playedEleInfo == null ? 0 : (int)DataUserManager.Singleton().GetUserInstance().playedEleInfo.pass_info.instance_id, currentLastLevelID, currentUnlockID, ShowMask);
            chapters.Add(newObj);
        }

        uiGrid.Reposition();
    }

    /// <summary>
    /// Walks levels in order, remembering the latest one with a pass record. At the first level
    /// without a record, that level is returned when two things hold. It must be the first level or
    /// have its Unlock_Stars covered by StarCount. The previous pass must also have earned at least
    /// FrontStarOpen stars. Otherwise the last passed level, or the first level, is returned.
    /// Example: A and B passed, B with enough stars, C needs 5 stars. StarCount 6 returns C;
    /// StarCount 4 returns B.
    /// </summary>
    private uint GetLastCanPlayLevel()
    {
        CarrerClientEle lastPlayedLevel = null;
        LevelDataInfo lastPlayedLevelInfo = null;
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            // Only the first pass entry with this instance_id is used.
            CarrerClientEle data = passInfo.Find(p => p.pass_info.instance_id == m_LevelData[i].ID);

            if (data != null)
            {
                lastPlayedLevel = data;
                lastPlayedLevelInfo = m_LevelData[i];
                continue;
            }
            if (i == 0 || m_LevelData[i].Unlock_Stars <= StarCount)
            {
                if (lastPlayedLevel != null)
                {
                    if (lastPlayedLevel.pass_info.star >= DataConfigGame.FrontStarOpen)
                    {
                        return m_LevelData[i].ID;
                    }
                    return lastPlayedLevelInfo == null ? m_LevelData[0].ID : lastPlayedLevelInfo.ID;
                }
                return lastPlayedLevelInfo == null ? m_LevelData[0].ID : lastPlayedLevelInfo.ID;
            }
            else
            {
                return lastPlayedLevelInfo == null ? m_LevelData[0].ID : lastPlayedLevelInfo.ID;
            }

        }
        // Reached only when every level has a pass record; the final level is returned.
        return m_LevelData[m_LevelData.Count - 1].ID;
    }
    /// <summary>
    /// Collects the levels whose SubType equals the one-based chapter number, in level-data order;
    /// an unknown chapter gives an empty list.
    /// </summary>
    private List<LevelDataInfo> GetLevelByChapterID(uint chapterID)
    {
        List<LevelDataInfo> list = new List<LevelDataInfo>();
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            if (m_LevelData[i].SubType == chapterID)
            {
                list.Add(m_LevelData[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the stars earned in a one-based chapter and outputs that chapter's maximum. Each
    /// level adds its Stars to the total and the star of its first matching pass entry to the sum;
    /// unplayed levels add only to the total. Three 3-star levels with 3 and 2 earned give 5 and
    /// totalStar 9.
    /// </summary>
    private int GetCurrentChapterStarCount(int chapterID, out uint totalStar)
    {
        int sum = 0;
        totalStar = 0;
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            if (m_LevelData[i].SubType != chapterID)
                continue;
            totalStar += m_LevelData[i].Stars;

            for (int j = 0; j < passInfo.Count; j++)
            {
                if (passInfo[j].pass_info.instance_id == m_LevelData[i].ID)
                {
                    sum += passInfo[j].pass_info.star;
                    break;
                }
            }

        }
        return sum;
    }
    private int GetLastUnlockChapter()
    {
        // Returns a zero-based chapter index. A pending unlock decides first; with no unlock, the
        // played level decides. When that ID matches no level, the first level whose star
        // requirement is met decides, if it is unpassed or passed with at most FrontStarOpen
        // stars; if none qualifies, 0.
        List<LevelDataInfo> unLockLevel = m_UserInstance.unLockCareerInfo;
        // 0 is used when there is no played level.
        uint playedLevelID = (uint)(m_UserInstance.playedEleInfo == null ? 0 : m_UserInstance.playedEleInfo.pass_info.instance_id);
        if (unLockLevel.Count != 0)
        {
            for (int i = 0; i < m_LevelData.Count; i++)
            {
                if (m_LevelData[i].ID == unLockLevel[0].ID)
                {
                    return (int)m_LevelData[i].SubType - 1;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_LevelData.Count; i++)
            {
                if (m_LevelData[i].ID == playedLevelID)
                {
                    return (int)m_LevelData[i].SubType - 1;
                }
            }
        }

        for (int i = 0; i < m_LevelData.Count; i++)
        {
            if (m_LevelData[i].Unlock_Stars <= StarCount)
            {
                if ((!passInfo.Exists(p => p.pass_info.instance_id == m_LevelData[i].ID)) || passInfo.Find(p => p.pass_info.instance_id == m_LevelData[i].ID).pass_info.star <= DataConfigGame.FrontStarOpen)
                    return (int)m_LevelData[i].SubType - 1;
            }

        }

        return 0;
    }
    private void InitLevelItem()
    {
        // Builds a node for every level and picks the level the tip points at. It also draws path
        // dots between consecutive levels. chapters must already hold a page for every SubType in
        // the data.
        if (m_LevelData.Count == 0)
        {
            Debug.LogError("Waring:NO Level Data!");
            return;
        }
        LogManager.Log("m_LevelData:" + m_LevelData.Count);
        LevelDataInfo currentLevel = m_LevelData[0];
        GameObject currenLevelParent = null;

        GameObject newLevel;
        CarrerClientEle playedLevel = m_UserInstance.playedEleInfo;
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            // Each node goes under its chapter's page at the level's configured position and is
            // named by the level ID.
            newLevel = CreateNewItem(itemPrefab, m_LevelData[i].ID, chapters[(int)m_LevelData[i].SubType - 1].transform, Vector3.one, m_LevelData[i].position);

            CarrerClientEle playedInfo = null;
            bool levelIsOpen = IsLevelOpen(m_LevelData[i], out playedInfo);
            UIShowMapNodeInfo _showLevelInfo = newLevel.GetComponent<UIShowMapNodeInfo>();

            _showLevelInfo.ShowCurrentRaceInfo(m_LevelData[i], playedInfo, StarCount, levelIsOpen);



            // With no played level, the last open level in data order becomes current; with a
            // played level, that level is chosen. centerOnIndex follows the chosen level's page.
            if (levelIsOpen && m_UserInstance.playedEleInfo == null)
            {
                currentLevel = m_LevelData[i];
                currenLevelParent = chapters[(int)m_LevelData[i].SubType - 1];
                centerOnIndex = (int)m_LevelData[i].SubType - 1;

            }
            else if (m_UserInstance.playedEleInfo != null && playedLevel.pass_info.instance_id == m_LevelData[i].ID)
            {
                currentLevel = m_LevelData[i];
                currenLevelParent = chapters[(int)m_LevelData[i].SubType - 1];
                centerOnIndex = (int)m_LevelData[i].SubType - 1;
            }
            // A level the user data marks as new gets an animated path from the previous level,
            // which calls the node's unlock callback when done. Other open levels after the first
            // get a static path. Levels whose ExType modulo 6 is 1 get no path in either case.
            if (DataUserManager.Singleton().GetUserInstance().IsNewLevel(m_LevelData[i].ID) && m_LevelData[i].ExType % 6 != 1)
            {
                LogManager.Log("DDDDDDDD");

                m_PathManager.StartPathAni(m_LevelData[i - 1].position, m_LevelData[i].position, i, _showLevelInfo.UnLockLevelCallBack, newLevel.transform);
            }
            else if (levelIsOpen && i > 0 && m_LevelData[i].ExType % 6 != 1)
            {
                m_PathManager.SetPath(m_LevelData[i - 1].position, m_LevelData[i].position, i, newLevel.transform);
            }
        }
        // Shows the chosen page's Tip child 190 units above the current level; currenLevelParent
        // is set only when some level was chosen above.
        currentTip = OtherTool.GetChildWithName("Tip", currenLevelParent.transform).gameObject;
        currentTip.SetActive(true);
        currentTip.transform.localPosition = new Vector3(currentLevel.position.x, currentLevel.position.y + 190, currentLevel.position.z);

    }

    private bool IsLevelOpen(LevelDataInfo level, out CarrerClientEle ele)
    {
        // The pass entry, or null, is returned through ele.
        ele = passInfo.Find(p => p.pass_info.instance_id == level.ID);
        int levelIndex = m_LevelData.IndexOf(level);
        // A level is open when it has a pass record or is the first level. Otherwise the previous
        // level must have at least FrontStarOpen stars and StarCount must cover Unlock_Stars, e.g.
        // Unlock_Stars 10 with StarCount 12.
        if (ele != null || levelIndex == 0)
        {
            return true;
        }

        int frontStars = m_UserInstance.GetStarCountByID(m_LevelData[levelIndex - 1].ID);
        if (frontStars >= DataConfigGame.FrontStarOpen && level.Unlock_Stars <= StarCount)
        {
            return true;
        }

        return false;


    }

    /// <summary>
    /// 返回按钮按下
    /// </summary>
    private void OnClickReturn()
    {
        // Asks the UI system to hide this screen by its name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICareerMapInterface");
    }

    private void OnClickActivity()
    {
        SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
        ShowUIInfo _showUIInfo = new ShowUIInfo();

        _showUIInfo.UIName = "UIActivity";
        // Each sprite the activity animation can show maps to a fixed sender value for UIActivity;
        // an unknown sprite opens UIActivity by name with no sender value.
        switch (mActivityAniSprite.GetCurrentSprite())
        {
            case "CarrerMap_Activity_0"://视频奖励
                _showUIInfo.pSender = 2;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
                break;
            case "CarrerMap_Activity_1"://世界涂鸦
                _showUIInfo.pSender = 5;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
                break;
            case "CarrerMap_Activity_2"://QQ群
                _showUIInfo.pSender = 7;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
                break;
            case "CarrerMap_Activity_3"://绑定有礼
                _showUIInfo.pSender = 4;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
                break;
            case "CarrerMap_Activity_4":
                _showUIInfo.pSender = 21;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
                break;
            default:
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIActivity");
                break;
        }
    }

    private GameObject CreateNewItem(UnityEngine.Object itemPrefab, uint itemID, Transform parentTrans, Vector3 itemScale = new Vector3(), Vector3 itemPos = new Vector3())
    {
        // Returns null without instantiating when the prefab is null.
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }
        GameObject newItem = (GameObject)GameObject.Instantiate(itemPrefab);
        newItem.transform.parent = parentTrans;
        // The new item takes the parent's layer so it renders with the rest of the grid.
        NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
        // A zero position or scale, including the defaults, becomes Vector3.one, so an item left
        // at defaults sits at local (1,1,1) with unit scale.
        newItem.transform.localPosition = itemPos == Vector3.zero ? Vector3.one : itemPos;
        newItem.transform.localScale = itemScale == Vector3.zero ? Vector3.one : itemScale;
        // The name is the ID as text; page indices passed here are what OnCenterChanged parses
        // back.
        newItem.name = itemID.ToString();
        return newItem;

    }
    private string GetRequireAttribute(uint requeireType)
    {
        // Maps requirement types 1 to 12 to localized attribute names; any other type gives an
        // empty string.
        string return_Text = string.Empty;
        switch (requeireType)
        {
            case 1:
                return_Text = Localization.Get("UICareerRaceControl6");
                break;
            case 2:
                return_Text = Localization.Get("UICareerRaceControl7");
                break;
            case 3:
                return_Text = Localization.Get("UICareerRaceControl8");
                break;
            case 4:
                return_Text = Localization.Get("UICareerRaceControl9");
                break;
            case 5:
                return_Text = Localization.Get("UICareerRaceControl10");
                break;
            case 6:
                return_Text = Localization.Get("UICareerRaceControl11");
                break;
            case 7:
                return_Text = Localization.Get("UICareerRaceControl12");
                break;
            case 8:
                return_Text = Localization.Get("UICareerRaceControl13");
                break;
            case 9:
                return_Text = Localization.Get("UICareerRaceControl14");
                break;
            case 10:
                return_Text = Localization.Get("UICareerRaceControl15");
                break;
            case 11:
                return_Text = Localization.Get("UICareerRaceControl16");
                break;
            case 12:
                return_Text = Localization.Get("UICareerRaceControl17");
                break;

        }
        return return_Text;
    }
    private string GetIntroText(uint requeireType)
    {
        // Types 1, 2 and 5 share one hint text; 0 and any type from 12 up fall to the last key.
        string return_Text = string.Empty;
        if (requeireType == 1 || requeireType == 2)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_0");
        }
        else if (requeireType == 3)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_1");
        }
        else if (requeireType == 4)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_2");
        }
        else if (requeireType == 5)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_0");
        }
        else if (requeireType == 6)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_3");
        }
        else if (requeireType == 7)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_4");
        }
        else if (requeireType == 8)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_5");
        }
        else if (requeireType == 9)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_6");
        }
        else if (requeireType == 10)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_7"); ;
        }
        else if (requeireType == 11)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_8");
        }
        else
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_9");
        }
        return return_Text;
    }
    private string GetOperationText(uint requeireType)
    {
        // Returns the RACE_CAREER_REQ_UPDATE text for every type.
        string return_Text = string.Empty;
        if (requeireType == 9 || requeireType == 12)
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_UPDATE");
        }
        else
        {
            return_Text = Localization.Get("RACE_CAREER_REQ_UPDATE");
        }
        return return_Text;
    }
    private void SwitchToTargetInterfaceName(uint requeireType)
    {
        string targetInterfaceName = string.Empty;
        // Opens the screen where a requirement can be met: car upgrade for types 1 to 5 and 11,
        // profile abilities for 6 to 8, UIGirl for 9, and the main screen for 10, 12 and any other
        // value.
        if (requeireType >= 1 && requeireType <= 5 || requeireType == 11)
        {

            PartScreenParamInfo _paramInfo = new PartScreenParamInfo();
            _paramInfo.carInfo = m_CarPort.GetCurrentCar().m_CarParmmeter;
            _paramInfo.selectType = 1;
            // partPos is 0 for types 1, 2 and 5, 2 for type 3 and 3 for type 4; type 11 leaves it
            // as constructed.
            if (requeireType == 1 || requeireType == 2 || requeireType == 5)
            {
                _paramInfo.partPos = 0;
            }
            else if (requeireType == 3)
            {
                _paramInfo.partPos = 2;
            }
            else if (requeireType == 4)
            {
                _paramInfo.partPos = 3;
            }
            ShowUIInfo _showUIInfo = new ShowUIInfo();
            _showUIInfo.UIName = "UIUpdateCarInterface";
            _showUIInfo.pSender = _paramInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
        }
        else if (requeireType >= 6 && requeireType <= 8)//3项能力
        {

            targetInterfaceName = "Main_UIProfile";
            ShowUIInfo _showUIInfo = new ShowUIInfo();
            _showUIInfo.UIName = "Main_UIProfile";
            _showUIInfo.pSender = UIProfile.TAG_ABILITY;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
        }
        else if (requeireType == 9)//车女开通
        {

            targetInterfaceName = "UIGirl";
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, targetInterfaceName);
        }
        else if (requeireType == 11)//引擎维修
        {
            PartScreenParamInfo _paramInfo = new PartScreenParamInfo();
            _paramInfo.carInfo = m_CarPort.GetCurrentCar().m_CarParmmeter;
            _paramInfo.selectType = 2;
            _paramInfo.partPos = 0;
            ShowUIInfo _showUIInfo = new ShowUIInfo();
            _showUIInfo.UIName = "UIUpdateCarInterface";
            _showUIInfo.pSender = _paramInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showUIInfo);
        }
        else
        {
            targetInterfaceName = "UIMainInterface";
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, targetInterfaceName);

        }
    }
    /// <summary>
    /// checkRequireType
    /// </summary>
    /// <param Name="requeireType"></param>
    /// <param Name="requireValue"></param>
    /// <param Name="currentValue"></param>
    /// <returns></returns>
    private bool ReachRequireValue(uint requeireType, float requireValue, out string currentValue)
    {

        // Type 1 passes when the time to speed 100 is at most requireValue. Types 2 to 8 pass when
        // the car or user value is at least requireValue. Type 9 needs girl info with that ID, and
        // type 12 needs ownership of that car. Types 10 and 11 return false with an empty message;
        // other types return true.
        bool return_Enable = false;
        currentValue = string.Empty;
        GameCarParameter carParameter = m_CarPort.GetCurrentCar().m_CarParmmeter;
        switch (requeireType)
        {
            case 1:
                float currentSpeent = carParameter.GetTimeWithSpeed(100);
                if (currentSpeent > requireValue)
                {
                    return_Enable = false;
                    // The failure message is built from currentLevelData, not from the parameters,
                    // so callers pass that level's Require_Type and Require_Value.
                    currentValue = string.Format(Localization.Get("UICareerRaceControl18"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));

                }
                else
                    return_Enable = true;
                break;
            case 2:
                float currentSpeed = carParameter.GetMaxSpeed();
                if (currentSpeed < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl19"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 3:
                float currentMaxHP = carParameter.GetMaxHP();
                if (currentMaxHP < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl110"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 4:
                float currentOilEfficiency = carParameter.GetNo2SpeedUp(0);
                if (currentOilEfficiency < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl111"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 5:
                float currentNo2SpeedUp = carParameter.GetNo2MaxSpeed(1);
                if (currentNo2SpeedUp < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl19"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 6:
                uint currentReactionLevel = (DataUserManager.Singleton().GetUserInfo().reaction_level);
                if (currentReactionLevel < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl112"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 7:
                uint currentControlLevel = (DataUserManager.Singleton().GetUserInfo().control_level);
                if (currentControlLevel < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl112"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 8:
                uint currentDriftLevel = (DataUserManager.Singleton().GetUserInfo().drift_level);
                if (currentDriftLevel < requireValue)
                {
                    return_Enable = false;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl112"), GetRequireAttribute((uint)currentLevelData.Require_Type), currentLevelData.Require_Value, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 9:
                if (DataUserManager.Singleton().GetGirlDataManager().GetGirlInfo((uint)requireValue) == null)
                {
                    return_Enable = false;

                    // For types 9 and 12 the message names the configured model or car instead of
                    // showing the numeric value.
                    string modelName = DataConfigModel.Singleton().GetModelConfigInfo((uint)requireValue).Name;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl113"), GetRequireAttribute((uint)currentLevelData.Require_Type), modelName, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            case 10://暂时未限制升级轮胎
                break;

            case 11://暂时未限制引擎解锁
                break;

            case 12:
                if (!(DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar((uint)requireValue)))
                {
                    return_Enable = false;
                    string carName = DataConfigCar.Singleton().getCarConfigInfo((uint)requireValue).Name;
                    currentValue = string.Format(Localization.Get("UICareerRaceControl113"), GetRequireAttribute((uint)currentLevelData.Require_Type), carName, GetIntroText((uint)currentLevelData.Require_Type));
                }
                else
                    return_Enable = true;
                break;
            default:
                return_Enable = true;
                break;
        }
        return return_Enable;

    }
}

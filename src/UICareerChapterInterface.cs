/*
 * Builds a paged, horizontally scrolling chapter picker. Start reads every chapter record, puts
 * the chapters into grid pages of four items, then connects a page indicator and a center-on-child
 * component so that swipes and page buttons report the same page. Each page object is named by its
 * page index and each item by its chapter ID. Those names are parsed back when the centered page
 * changes or an item is clicked. Clicking an enterable item asks the UI system to show the map
 * screen for that chapter ID, and the return handler hides this screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICareerChapterInterface : UIBase {
	public Object gridPrefab;
	public Object itemPrefab;
    public Object item_AlphaPrefab;
	public GameObject m_ShowPagePanel;
    public UIScrollView scrollView;

	/// <summary>
	/// Items per page; it is also the slot count the last page is padded up to.
	/// </summary>
	private int m_ColumnLimit = 4;
    private float scale_x;
    private int gridCount;
    private uint totalStar;
    /// <summary>
    /// Zero-based index of the page that is centered, shared by the indicator and the centering
    /// callbacks.
    /// </summary>
    private int currentPage = 0;

    private List<ChapterInfo> allChapterInfo; 

    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;

	// Use this for initialization
	void Start () {
        SetTitle(Localization.Get("UICareerRaceControl5",true));
        // The zoom must be known before InitScrollViewItem, because CreateNewGrid uses it to space
        // the pages.
        scale_x = GetCurrentZoom();
        allChapterInfo = DataConfigChapter.Singleton().allChapterInfo;
		totalStar = DataUserManager.Singleton().GetUserInstance().GetTotalStar();
        InitScrollViewItem();
        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // The page count comes from the scroll view's children, so the grids must already
            // exist when this line runs.
            showPageScript.PageCount = scrollView.transform.childCount;
            showPageScript.CurrentPage = currentPage;
            showPageScript.ShowSwitchButton = true;
            showPageScript.ChangePage = this.ChangePage;
        }
        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.Recenter();
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        // Swipes raise OnCenterChanged, which keeps currentPage and the indicator up to date.
        centerScript.OnCenterChanged += new UICenterOnChild.OnCenterChangedDelegate(OnCenterChanged);
        centerScript.mSelectIndex = currentPage;
        LogManager.Log("赛事选择当前页："+currentPage);
	}
	
    void Update () {
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    private void OnCenterChanged(GameObject centerObj)
    {
        // Pages are named by their index in CreateNewGrid, so parsing the centered object's name
        // gives the page number.
        currentPage = System.Convert.ToInt32(centerObj.name) ;
        showPageScript.CurrentPage = currentPage;
    }
    /// <summary>
    /// Callback for the indicator's switch buttons: it stores the chosen page and centers the
    /// scroll view on that page.
    /// </summary>
    private void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
    }
    private void SwitchToCarTeamInterface(int index,object vObj)
     {
        LogManager.Log("切换到车队界面！");
        // Only index 0 opens the fleet screen; any other index only logs.
        if (index == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");  
        }
     }
    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI,"UICareerChapterInterface");
    }
    //初始化标签页
    private void InitScrollViewItem()
    {
        if (allChapterInfo.Count == 0)
        {
            Debug.LogError("Waring:NO Race Data!");
            return;
        }
        // One-based running position of the chapter, used both for page breaks and as the number
        // passed to each item.
        int itemIndex = 1;
        UIGrid gridScript = null;
        foreach (ChapterInfo chapterEle in allChapterInfo)
        {
            // The test is true for positions 1, 5, 9 and so on, so a new page starts before every
            // fourth chapter. With 6 chapters, page 0 holds positions 1 to 4 and page 1 holds
            // positions 5 and 6.
            if (((itemIndex) % m_ColumnLimit) == 1)
            {
                gridScript = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                gridCount++;
                m_ColumnLimit = 4;
                gridScript.maxPerLine = 4;
                gridScript.repositionNow = true;
            }
            // The item is named by its chapter ID, which ChapterButtonOnClick parses back.
            GameObject newItem = CreateNewItem(itemPrefab, chapterEle.ID, gridScript.transform);
            //注册点击按钮事件
            RegistNewButtonEvent(newItem);

            UIChapterItemControl itemScript = newItem.GetComponent<UIChapterItemControl>();
            itemScript.ShowRaceInfo(itemIndex,chapterEle,totalStar);
            itemIndex++;
        }

		//新的需求是 即便没有都显示4 行
		if (gridScript != null && gridScript.transform.childCount < m_ColumnLimit){//有剩余
			for(int i = gridScript.transform.childCount ; i < m_ColumnLimit ; i++){
				CreateNewAlphaItem(item_AlphaPrefab,gridScript.transform);
			}
		}
    }
    //注册按钮事件
    private void RegistNewButtonEvent(GameObject arg)
    {
        UIEventListener.Get(arg).onClick = ChapterButtonOnClick;
    }
    //按钮点击事件
    private void ChapterButtonOnClick(GameObject item) {
        // Items whose control reports canEntry as false ignore clicks.
        if (!item.GetComponent<UIChapterItemControl>().canEntry)
        {
            return;
        }
        // The name is the chapter ID that CreateNewItem assigned.
        int ChapterId = int.Parse(item.name);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UICareerMapInterface";
        info.pSender = ChapterId;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);
        LogManager.Log("canEntry:" + ChapterId);
    }
    //创建标签页
    private UIGrid CreateNewGrid(Object gridPrefab, int gridIndex, Transform parentTrans) {
        if (gridPrefab == null) {
            LogManager.Log("Waring:NO Grid Prefab!");
            return null;
        }
        GameObject newGrid = Instantiate(gridPrefab) as GameObject;
        newGrid.name = gridIndex.ToString();
        NGUITools.SetLayer(newGrid, parentTrans.gameObject.layer);
        newGrid.transform.parent = parentTrans;
        newGrid.transform.localScale = Vector3.one;
        // Pages are placed 2200 times scale_x apart, starting at -750. At scale 1, page 0 sits at
        // x -750 and page 1 at x 1450. Every page sits at y -76.
        newGrid.transform.localPosition = new Vector3(2200 * gridIndex * scale_x - 750, -76, 0);
        return newGrid.GetComponent<UIGrid>();
    }
    //创建子项
    private GameObject CreateNewItem(Object itemPrefab, uint itemID, Transform parentTrans) {
        if (itemPrefab == null) {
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
	
	//-----------------------------------------补空的空节点
	private GameObject CreateNewAlphaItem(Object item_AlphaPrefab,Transform parentTrans){
		if (item_AlphaPrefab == null) {
			LogManager.Log("Waring:NO Item_Alpha Prefab!");
			return null;
		}
		GameObject newItem = (GameObject)Instantiate(item_AlphaPrefab);
		newItem.transform.parent = parentTrans;
		NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
		newItem.transform.localPosition = Vector3.zero;
		newItem.transform.localScale = Vector3.one;
		// Fillers get a non-numeric name and no click listener, so their names are never parsed.
		newItem.name = "ZAlphaItem";
		return newItem;
	}


    //完全屏模式下拉伸比例
    private float GetCurrentZoom() {
        UnityEngine.Camera cam = GameObject.Find("UICamera_0").camera;
        // Compares the camera's aspect ratio with 4:3. A 1600x900 view gives 1.778 / 1.333 =
        // 1.333, and a 4:3 view gives 1.
        float rate = ((float)cam.pixelWidth / cam.pixelHeight) / (800.0f / 600.0f);
        return rate;
    }
}

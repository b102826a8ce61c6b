/*
 * Builds a paged face picker for chat. ChatFacePane lays out one grid object per page, side by
 * side inside a scroll view. ChatFaceGrid fills one page with up to eight item slots, and
 * ChatFaceItemPane shows one face sprite and reports its id when clicked. Pages are filled lazily:
 * when a page is centred, by a swipe or by the arrow buttons, only that page and its direct
 * neighbours are loaded. The pane's ClickFun is copied down to the grids and items each time a
 * page loads, so a callback set later reaches the items only when their page is reloaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatFaceGrid:Controller
{
    public GameObject ItemPrefab;
    public int Page;
    public GameObject m_Grid;
    public RegistFunction ClickFun;
    /// <summary>
    /// Face ids for this page. If there are fewer than eight, the trailing slots are hidden.
    /// </summary>
    private List<int> m_list;
    /// <summary>
    /// Pool of slot objects kept across calls. Slot i is reused for the i-th face, so reloading a
    /// page creates no new objects after the first fill.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Fills exactly eight slots. A null or empty list returns early and leaves the previous
    /// contents in place. Example: the last page of 30 faces receives ids 25 to 30, so slots 0 to 5
    /// show faces, and slots 6 and 7 get id 0 and are hidden.
    /// </summary>
    public void initData(int page, List<int> list)
    {
        if (null == list || list.Count < 1)
        {
            return;
        }
        this.Page = page;
        this.m_list = list;
        int faceid;
        GameObject item;
        for (int i = 0; i < 8; i++)
        {
            if (itemList.Count > i)
            {
                item = itemList[i];
            }
            else
            {
                item = CreateItem(i);
                itemList.Add(item);
            }
            if (m_list.Count > i)
            {
                faceid = m_list[i];
                item.GetComponent<ChatFaceItemPane>().setInfo(faceid);
                // The callback is assigned only to slots that hold a face; hidden slots keep
                // whatever callback they already had.
                item.GetComponent<ChatFaceItemPane>().ClickFun = ClickFun;
            }
            else
            {
                item.GetComponent<ChatFaceItemPane>().setInfo(0);
            }
            
        }
    }

    /// <summary>
    /// Parents the new slot under the grid, resets its local transform so the UIGrid can position
    /// it, and puts it on the grid's layer.
    /// </summary>
    private GameObject CreateItem(int index)
    {
        GameObject item = (GameObject)GameObject.Instantiate(ItemPrefab);
        item.transform.parent = m_Grid.transform;
        NGUITools.SetLayer(item, m_Grid.gameObject.layer);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        return item;
    }
}

public class ChatFaceItemPane:Controller
{
    public UIButton m_btn;
    public UISprite m_face;
    private int m_faceId;
    public RegistFunction ClickFun;
    /// <summary>
    /// Id 0 means an empty slot and deactivates the object, which also runs OnDisable and unbinds
    /// the button. Any other id shows the sprite named by wrapping the id in braces; for example, 5
    /// becomes "{5}".
    /// </summary>
    public void setInfo(int faceId)
    {
        if (faceId == 0)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);

        m_faceId = faceId;
        m_face.spriteName = "{"+faceId+"}";
        
    }

    /// <summary>
    /// The click binding follows the object's active state, so a hidden slot has no handler bound.
    /// </summary>
    void OnEnable()
    {
        UIEventListener.Get(m_btn.gameObject).onClick = OnBtnClick;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_btn.gameObject).onClick = null;
    }

    /// <summary>
    /// Passes the stored face id, not the sprite name, to the callback that ChatFaceGrid set.
    /// </summary>
    void OnBtnClick(GameObject go = null)
    {
        LogManager.Log("btn clicked!");
        if (null != ClickFun)
        {
            ClickFun(m_faceId);
        }
    }
}

public class ChatFacePane : Controller
{
    private const uint maxRow = 1;
    public UIScrollView m_scrollView;
    public GameObject gridPref;
    public UIButton m_btnleft;
    public UIButton m_btnRight;
    UICenterOnChild m_CenterOnChild;
    /// <summary>
    /// Faces per page. With maxRow at 1, each page holds 8 faces.
    /// </summary>
    int maxCol = 8;
    List<GameObject> gridList = new List<GameObject>();
    int pageCount;
    int page_size = 7;
    List<int> faceIdList = new List<int>();
    int m_CurPage;
    int currentPage = -2;
    public RegistFunction ClickFun;
    /// <summary>
    /// Hard-codes four pages and face ids 1 to 30. Four pages of 8 give 32 slots, so the last page
    /// has two empty ones.
    /// </summary>
    void Start()
    {
        pageCount = 4;
        for (int i = 0; i < 30; i++)
        {
            faceIdList.Add(i+1);
        }
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged += OnCenterChanged;
        
        createList();
        InitTargetPage(0);
        m_CenterOnChild.Recenter();
        
        if (m_scrollView.transform.childCount > 0)
        {
            m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
            
        }
    }

   void OnEnable()
   {
       UIEventListener.Get(m_btnleft.gameObject).onClick = OnBtnClick;
       UIEventListener.Get(m_btnRight.gameObject).onClick = OnBtnClick;
   }

   void OnDisable()
   {
       UIEventListener.Get(m_btnleft.gameObject).onClick = null;
       UIEventListener.Get(m_btnRight.gameObject).onClick = null;
   }

   /// <summary>
   /// The arrow buttons move one page at a time and stop at page 0 and at page pageCount - 1.
   /// </summary>
   void OnBtnClick(GameObject go = null)
   {
       LogManager.Log("btn clicked!");
       if (m_btnleft.gameObject == go)
       {
           LogManager.Log("left btn clicked!");
           if (currentPage > 0)
           {                   
               currentPage--;
               changePage(currentPage);
           }
       }
       else if (m_btnRight.gameObject == go)
       {
            LogManager.Log("right btn clicked!");
            if (currentPage < pageCount - 1)
            {                
                currentPage++;
                changePage(currentPage);
            }
       }
   }

   /// <summary>
   /// Brings gridList in line with pageCount. Surplus grids are destroyed from the end, then
   /// missing indices are created, so existing pages keep their objects.
   /// </summary>
   void createList()
   {
       if (gridList.Count > pageCount)
       {
           GameObject item;
           for (int i = gridList.Count - 1; i >= pageCount; i--)
           {
               item = gridList[i];
               Destroy(item.gameObject);
               gridList.RemoveAt(i);
               item = null;
           }
       }
       if (pageCount <= 0)
       {
           return;
       }
       GameObject newitem = null;
       for (int i = 0; i < pageCount; i++)
       {
           if (gridList.Count <= i)
           {
               newitem = CreateNewGrid(i);
               gridList.Add(newitem);
           }
           
       }
   }

   /// <summary>
   /// Reads the page index back from the grid's name, which CreateNewGrid sets to the index.
   /// Renaming grid objects therefore breaks paging.
   /// </summary>
   private void OnCenterChanged(GameObject centerObj)
   {
       currentPage = System.Convert.ToInt32(centerObj.name);
       InitTargetPage(currentPage);
   }

   /// <summary>
   /// Centres on the child at the page index. This relies on the grids being the scroll view's
   /// children in creation order.
   /// </summary>
   private void changePage(int page)
   {
       LogManager.Log("翻页:" + page);
       currentPage = page;
       InitTargetPage(currentPage);
       if (m_scrollView.transform.childCount > 0)
       {
           m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(currentPage));
       }
   }
   /// <summary>
   /// Loads only the given page and its neighbours. With 4 grids: page 0 loads pages 0 to 1, page 2
   /// loads 1 to 3, and page 3 loads 2 to 3, because end stays at the page when page + 2 exceeds
   /// the grid count.
   /// </summary>
   private void InitTargetPage(int currentPage)
   {
       UIGrid grid = null;
       if (gridList.Count < 1)
       {
           return;
       }
       int start = (currentPage==0) ? 0 : currentPage - 1;
       int end = (currentPage + 2 > gridList.Count) ? currentPage: currentPage + 1;
       int realCount = (int)(maxCol * maxRow);
       int start_index = 0;
       List<int> list;
       ChatFaceGrid gridScript;
       GameObject item;
       for (int i = start; i <= end; i++)
       {
           item = gridList[i];
           start_index = i * realCount;
           // Every page except the last takes a full run of realCount ids, starting at i *
           // realCount.
           if (i < pageCount - 1)
           {
               list = faceIdList.GetRange(start_index, realCount);
           }
           else
           {
               // The last page takes the remainder, or a full page when the count divides evenly.
               // For example, 30 ids give 30 % 8 = 6, read from index 24.
               int realLeft = faceIdList.Count % realCount == 0 ? realCount : faceIdList.Count % realCount;
               list = faceIdList.GetRange(start_index, realLeft);
           }
           gridScript = item.GetComponent<ChatFaceGrid>();
           gridScript.ClickFun = ClickFun;
           gridScript.initData(i, list);
           grid = item.GetComponentInChildren<UIGrid>();
           // The column count is reapplied before Reposition, so each page lays out its eight
           // slots in one row.
           grid.maxPerLine = maxCol;
           grid.Reposition();
       }
   }

   private GameObject CreateNewGrid(int index)
   {
       GameObject item = (GameObject)GameObject.Instantiate(gridPref);
       item.name = index + "";
       item.layer = m_scrollView.gameObject.layer; 
       item.transform.parent = m_scrollView.transform;
       item.transform.localScale = Vector3.one;
       // Pages sit 1600 units apart on x; for example, index 2 is placed at x 3200.
       item.transform.localPosition = new Vector3(1600 * index * maxRow, 0, -0.1f);
       return item;
   }
}

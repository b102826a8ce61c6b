/*
 * Horizontally scrolling list with one UIGirlItem2 per entry of the model type list. Awake
 * captures the list. OnEnable creates or reuses items cached by index, scrolls to scrollTo, and
 * wires button messages after 0.2 s; OnDisable hides the items. Update waits until the scroll
 * view's UIStretch is disabled, then resets the scroll and calls GetPageShowCount. That method
 * counts how many items fit and spreads the spacing to fill the width. ShowUI with a uint id sets
 * scrollTo so that entry is in view the next time ShowList runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGirl : UIBase
{
  public UIGrid m_myGrid;
  public UIScrollView m_scrollView;
  public UIGirlItem2 m_ItemPrefab;

  private List<ModelConfigInfo> m_girlList = new List<ModelConfigInfo>();
  private int m_pageCount;
  private Dictionary<int, UIGirlItem2> m_itemDic = new Dictionary<int, UIGirlItem2>();
  private int scrollTo;
  private float itemW;
  private float itemSpace;
  private bool needCheck = true;
  public static int item_num = 3;
  private int pageShowCount = 3;

  // Use this for initialization
  void Start()
  {
    SetTitle(Localization.Get("GIRL_4"));
    ModelSpeakConfigInfo anInfo = DataConfigModelSpeak.Singleton().GetRandomInfo(1u);
    if (anInfo != null)
    {
      SoundManager.Singleton().m_SoundGirls.Play(anInfo.File);
    }
  }

  void Awake()
  {
    m_girlList = DataConfigModel.Singleton().m_typeList;
    // For example, 7 entries with item_num 3 give 3 pages.
    m_pageCount = Mathf.CeilToInt((float)m_girlList.Count / (float)item_num);
  }

  void Update()
  {
    // Runs once, on the first frame the stretch has finished, after the grid has children to measure.
    if (!needCheck) return;
    // The measuring runs once, on the first frame the stretch is disabled, and never again while
    // needCheck stays false.
    if (!m_scrollView.GetComponent<UIStretch>().enabled)
    {
      needCheck = false;
      m_scrollView.ResetPosition();
      m_scrollView.ResetPosToBegin();
      GetPageShowCount();
    }
  }

  private void GetPageShowCount()
  {
    if (m_scrollView.panel == null) return;
    Vector4 clipRegion = m_scrollView.panel.baseClipRegion;
    float scrollViewWidth = clipRegion.z;
    // itemW is taken from the first child's m_base width. With no children it keeps its earlier
    // value.
    if (m_myGrid.transform.childCount > 0)
    {
      Transform item = m_myGrid.transform.GetChild(0);
      if (item != null)
      {
        itemW = item.GetComponent<UIGirlItem2>().m_base.width;
      }
    }

    int num = m_myGrid.transform.childCount;
    pageShowCount = 0;
    for (int i = 0; i < num; i++)
    {
      Transform child = m_myGrid.transform.GetChild(i);
      if (child == null) break;
      // Counting stops at the first child whose local x lies beyond the clip width.
      if (child.localPosition.x > clipRegion.z) break;
      pageShowCount++;
    }
    // For example, a width of 900 with 3 items of 200 gives a spacing of (900 − 600) / 2 = 150 and
    // a cellWidth of 350. The Max keeps the divisor at 1 or more when one item or none fits.
    itemSpace = (scrollViewWidth - pageShowCount * itemW) / Mathf.Max(1, (pageShowCount - 1));
    m_myGrid.cellWidth = itemSpace + itemW;
    LogManager.Log ( "<color=yellow>item space ==== :" + itemSpace + "</color>" );

    float tmpW = itemW * pageShowCount + itemSpace * Mathf.Max(0, (pageShowCount - 1));
    // Continuing the example: tmpW = 600 + 300 = 900 and positionX = 450 − 100 = 350. The grid
    // moves to −350, so the first item's left edge sits at −450 and the row is centred.
    float positionX = tmpW / 2 - itemW / 2;
    m_myGrid.transform.localPosition = new Vector3(-positionX, 0, 0);
  }

  public override void ShowUI(System.Object pSender)
  {
    if (pSender is uint)
    {
      uint argMainId = (uint) pSender;
      ModelConfigInfo temp = DataConfigModel.Singleton().GetModelConfigInfo(argMainId);
      if (temp != null)
      {
        int index = DataConfigModel.Singleton().m_typeList.IndexOf(temp);
        // For example, index 5 with pageShowCount 3 gives min(−3, 0) = −3. Index 1 gives min(1, 0)
        // = 0, so entries on the first page cause no scroll. The calculation uses whatever
        // pageShowCount currently holds.
        scrollTo = Mathf.Min(-index + pageShowCount -1, 0);
      }
    }
  }

  void OnEnable()
  {
    RegistEvent ( GameEvent.UIEvent.SCROLL_VIEW_DRAGED, onScrollViewDraged );
    SoundManager.Singleton().m_SoundBackground.PlayGrilSoundBackground();
    ShowList();
    // Invoke finds the method by its name string, so renaming initButtonMess stops this call.
    Invoke("initButtonMess", 0.2f); 
  }

  void OnDisable()
  {
    UnRegistEvent ( GameEvent.UIEvent.SCROLL_VIEW_DRAGED, onScrollViewDraged );
    HideList();
  }

  /// <summary>
  /// Regaining focus runs ShowList again, redrawing every item and scrolling back to scrollTo.
  /// </summary>
  void OnApplicationFocus(bool focusStatus)
  {
    if (focusStatus)
    {
      ShowList();
    }
  }

  private void ResetScrollview()
  {
    m_scrollView.ResetPosition();
  }

  private void initButtonMess()
  {
    this.InitButtonMessage(this.transform);
  }

  private void ShowList()
  {
    for (int i = 0; i < m_girlList.Count; i++)
    {
      UIGirlItem2 item;
      // Items are created once per index and then reused each time the list is shown.
      if (!m_itemDic.TryGetValue(i, out item)) 
      {
        item = CreateNewItem ( i );
        item.name = "Girl" + i;
        m_itemDic[ i ] = item;
      }
      
      item.gameObject.SetActive(true);
      item.ShowInfo(m_girlList[i]);

      UIButtonMessage bm = item.m_btnUp.GetComponent<UIButtonMessage>();
      if ( bm != null )
      {
        // The ID follows the index exactly as written. For example, index 2 gives
        // "GirlItem_upgrade _2".
        bm.ButtonID = "GirlItem_upgrade _" + i;
      }
    }
    m_myGrid.Reposition();
    m_scrollView.ScrollTo ( scrollTo );
  }

  private void HideList()
  {
    foreach ( UIGirlItem2 item in m_itemDic.Values )
    {
      item.gameObject.SetActive ( false );
    }
  }

  private UIGirlItem2 CreateNewItem(int index)
  {
    UIGirlItem2 tmpItem = (UIGirlItem2)Instantiate(m_ItemPrefab);
    GameObjectTool.AttachToFatherWithRestore(tmpItem.gameObject, m_myGrid.gameObject);
    NGUITools.SetLayer(tmpItem.gameObject, m_myGrid.gameObject.layer);
    return tmpItem;
  }

  private void OnClickReturn()
  {
    SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGirl");
    // Leaving the screen switches the background music from the girl track to track 1000.
    SoundManager.Singleton().m_SoundBackground.PlaySoundBackground(1000);
  }

  private object onScrollViewDraged ( object pSender )
  {
    // The guide advances only when its current step is for a screen whose id equals this object's
    // name.
    if ( UIGuideManager.Singleton ().getCurGuideInfo () != null && UIGuideManager.Singleton ().getCurGuideInfo ().screenId == this.name )
    {
      UIGuideManager.Singleton ().updateGuide ();
    }
    return null;
  }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Project NGUI extension: a scroll view over a long list that keeps only a few row objects (the
/// children of its UIGrid, made by the screen) and reuses them. Row i of the pool shows data index
/// first + i, where first follows the scrolled distance; each row's name is its data index, so
/// callers read the index with int.Parse(go.name). A row that gets another index is passed to
/// OnItemChange; UpdateListItem passes every shown row to OnItemUpdate; a click on a row goes to
/// OnClickItem. Rows past the end of the data are hidden.
/// </summary>
public class LoopUIScrollView : MonoBehaviour
{
    public delegate void OnItemChange(GameObject go);
    public delegate void OnClickItem(GameObject go);
    public delegate void OnItemUpdate(GameObject go);

    public UIScrollView m_scrollView;
    public UIGrid m_grid;

    private OnItemChange m_OnItemChange;
    private OnClickItem m_OnClickItem;
    private OnItemUpdate m_OnItemUpdate;

    private List<GameObject> m_Items = new List<GameObject>();
    private int m_DataCount = 0;
    private int m_FirstIndex = 0;
    private Vector2 m_StartClipOffset;

    void Awake()
    {
        FindParts();
    }

    void FindParts()
    {
        if (m_scrollView == null)
        {
            m_scrollView = GetComponent<UIScrollView>();
        }
        if (m_grid == null)
        {
            m_grid = GetComponentInChildren<UIGrid>();
        }
    }

    public void SetDelegate(OnItemChange vOnItemChange, OnClickItem vOnClickItem, OnItemUpdate vOnItemUpdate)
    {
        m_OnItemChange = vOnItemChange;
        m_OnClickItem = vOnClickItem;
        m_OnItemUpdate = vOnItemUpdate;
    }

    /// <summary>
    /// Takes the grid's children as the row pool; with vResetPosition the list also goes
    /// back to its first row.
    /// </summary>
    public void Init(bool vResetPosition = false)
    {
        FindParts();
        if (vResetPosition && m_scrollView != null)
        {
            m_scrollView.ResetPosition();
        }
        m_Items.Clear();
        m_FirstIndex = 0;
        if (m_grid != null)
        {
            Transform vGrid = m_grid.transform;
            for (int i = 0; i < vGrid.childCount; i++)
            {
                GameObject vItem = vGrid.GetChild(i).gameObject;
                m_Items.Add(vItem);
                UIEventListener.Get(vItem).onClick = OnClickRow;
            }
        }
        if (m_scrollView != null && m_scrollView.panel != null)
        {
            m_StartClipOffset = m_scrollView.panel.clipOffset;
        }
    }

    public void UpdateListItem(int vCount)
    {
        m_DataCount = vCount;
        Place(m_FirstIndex, true);
    }

    /// <summary>
    /// Scrolls so that data index vIndex - vOffset is the first row.
    /// </summary>
    public void GoToIndex(int vIndex, int vOffset = 0)
    {
        int vFirst = ClampFirst(vIndex - vOffset);
        if (m_scrollView != null)
        {
            m_scrollView.ScrollTo(vFirst, false);
        }
        Place(vFirst, false);
    }

    void Update()
    {
        if (m_Items.Count == 0 || m_scrollView == null || m_scrollView.panel == null)
        {
            return;
        }
        int vFirst = ClampFirst(Mathf.FloorToInt(ScrolledDistance() / CellSize()));
        if (vFirst != m_FirstIndex)
        {
            Place(vFirst, false);
        }
    }

    float ScrolledDistance()
    {
        Vector2 vClip = m_scrollView.panel.clipOffset;
        if (m_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            return m_StartClipOffset.y - vClip.y;
        }
        return vClip.x - m_StartClipOffset.x;
    }

    float CellSize()
    {
        float vCell = m_scrollView.movement == UIScrollView.Movement.Vertical ? m_grid.cellHeight : m_grid.cellWidth;
        return vCell > 0f ? vCell : 1f;
    }

    int ClampFirst(int vFirst)
    {
        return Mathf.Max(0, Mathf.Min(vFirst, m_DataCount - m_Items.Count));
    }

    /// <summary>
    /// Gives pool row i the data index vFirst + i and puts it at that index's cell.
    /// </summary>
    void Place(int vFirst, bool vUpdateAll)
    {
        m_FirstIndex = vFirst;
        bool vVertical = m_scrollView == null || m_scrollView.movement == UIScrollView.Movement.Vertical;
        for (int i = 0; i < m_Items.Count; i++)
        {
            GameObject vItem = m_Items[i];
            int vIndex = vFirst + i;
            bool vShow = vIndex < m_DataCount;
            vItem.SetActive(vShow);
            if (!vShow)
            {
                continue;
            }
            bool vChanged = vItem.name != vIndex.ToString();
            vItem.name = vIndex.ToString();
            if (m_grid != null)
            {
                vItem.transform.localPosition = vVertical
                    ? new Vector3(0f, -vIndex * m_grid.cellHeight, 0f)
                    : new Vector3(vIndex * m_grid.cellWidth, 0f, 0f);
            }
            if (vUpdateAll)
            {
                if (m_OnItemUpdate != null)
                {
                    m_OnItemUpdate(vItem);
                }
            }
            else if (vChanged && m_OnItemChange != null)
            {
                m_OnItemChange(vItem);
            }
        }
    }

    void OnClickRow(GameObject vItem)
    {
        if (m_OnClickItem != null)
        {
            m_OnClickItem(vItem);
        }
    }
}

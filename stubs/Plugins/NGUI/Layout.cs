// Stand-in for the NGUI plug-in's layout and scrolling pieces (UIGrid, UIScrollView, UICenterOnChild,
// UITextList), with the project's own additions (UIScrollView.ScrollTo/ResetPosToBegin, UICenterOnChild's
// OnCenterChanged callback, selected index and explicit page list).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in rows and columns of fixed-size cells.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    protected bool mReposition = false;

    /// <summary>
    /// Lays the children out on the next frame.
    /// </summary>
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    /// <summary>
    /// The children in layout order (inactive ones left out when hideInactive is set).
    /// </summary>
    public BetterList<Transform> GetChildList()
    {
        Transform myTrans = transform;
        BetterList<Transform> list = new BetterList<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
        }
        else if (sorting == Sorting.Horizontal)
        {
            list.Sort(delegate(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); });
        }
        else if (sorting == Sorting.Vertical)
        {
            list.Sort(delegate(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); });
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        BetterList<Transform> list = GetChildList();
        return index < list.size ? list[index] : null;
    }

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
    }

    /// <summary>
    /// Puts child i in cell (i % maxPerLine, i / maxPerLine), rows going down from the grid's origin
    /// (columns and rows swap for the vertical arrangement).
    /// </summary>
    public virtual void Reposition()
    {
        mReposition = false;
        BetterList<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.size; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>
/// Scrolls its content inside a clipped panel: the content moves with the object's position and the
/// panel's clip offset moves the other way.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;

    protected UIPanel mPanel;
    protected bool mStartSaved = false;
    protected Vector3 mStartPos;
    protected bool mMoving = false;
    protected Vector3 mTarget;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    public bool isMoving
    {
        get { return mMoving; }
    }

    protected virtual void Awake()
    {
        SaveStart();
    }

    void SaveStart()
    {
        if (!mStartSaved)
        {
            mStartSaved = true;
            mStartPos = transform.localPosition;
        }
    }

    /// <summary>
    /// Moves the content by 'relative' and the clip area the other way.
    /// </summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        SaveStart();
        transform.localPosition += relative;
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            panel.clipOffset = co;
        }
    }

    /// <summary>
    /// Returns the content to where it started.
    /// </summary>
    public void ResetPosition()
    {
        SaveStart();
        mMoving = false;
        MoveRelative(mStartPos - transform.localPosition);
    }

    /// <summary>
    /// Project addition: stops any scrolling and returns the content to its first item.
    /// </summary>
    public void ResetPosToBegin()
    {
        ResetPosition();
    }

    /// <summary>
    /// Mouse-wheel scroll: delta in items, positive towards the beginning.
    /// </summary>
    public void Scroll(float delta)
    {
        if (!enabled || delta == 0f)
        {
            return;
        }
        Vector2 cell = CellSize();
        if (movement == Movement.Vertical)
        {
            MoveRelative(new Vector3(0f, -delta * cell.y, 0f));
        }
        else
        {
            MoveRelative(new Vector3(delta * cell.x, 0f, 0f));
        }
    }

    /// <summary>
    /// Project addition: scrolls so that the content sits 'index' cells from its start (moving up
    /// for a vertical list, along x for a horizontal one), sliding there when animate is set.
    /// </summary>
    public void ScrollTo(int index, bool animate = true)
    {
        SaveStart();
        Vector2 cell = CellSize();
        Vector3 target = mStartPos;
        if (movement == Movement.Vertical)
        {
            target.y += index * cell.y;
        }
        else
        {
            target.x += index * cell.x;
        }
        if (animate)
        {
            mTarget = target;
            mMoving = true;
        }
        else
        {
            mMoving = false;
            MoveRelative(target - transform.localPosition);
        }
    }

    Vector2 CellSize()
    {
        UIGrid grid = GetComponentInChildren<UIGrid>();
        if (grid != null)
        {
            return new Vector2(grid.cellWidth, grid.cellHeight);
        }
        return new Vector2(100f, 100f);
    }

    protected virtual void LateUpdate()
    {
        if (!mMoving)
        {
            return;
        }
        Vector3 current = transform.localPosition;
        Vector3 next = Vector3.Lerp(current, mTarget, Mathf.Clamp01(8f * Time.deltaTime));
        if ((mTarget - next).sqrMagnitude < 0.25f)
        {
            next = mTarget;
            mMoving = false;
        }
        MoveRelative(next - current);
    }
}

/// <summary>
/// Centres the scroll view on one of its children (pages).
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterChangedDelegate(GameObject centeredObject);

    /// <summary>
    /// Project addition: called with the child each time the view centres on one.
    /// </summary>
    public OnCenterChangedDelegate OnCenterChanged;

    /// <summary>
    /// Project addition: index of the selected page.
    /// </summary>
    public int mSelectIndex = 0;

    /// <summary>
    /// Project addition: the pages to centre on; when empty, the children of this object.
    /// </summary>
    public List<Transform> mTrans;

    protected GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    List<Transform> Candidates()
    {
        if (mTrans != null && mTrans.Count > 0)
        {
            return mTrans;
        }
        List<Transform> list = new List<Transform>();
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (t.gameObject.activeInHierarchy)
            {
                list.Add(t);
            }
        }
        return list;
    }

    /// <summary>
    /// Centres on the page closest to the middle of the view.
    /// </summary>
    public void Recenter()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null || sv.panel == null)
        {
            return;
        }
        Vector3 center = PanelCenter(sv.panel);
        float min = float.MaxValue;
        Transform closest = null;
        foreach (Transform t in Candidates())
        {
            if (t == null || !t.gameObject.activeInHierarchy)
            {
                continue;
            }
            float dist = (sv.panel.transform.InverseTransformPoint(t.position) - center).sqrMagnitude;
            if (dist < min)
            {
                min = dist;
                closest = t;
            }
        }
        if (closest != null)
        {
            CenterOn(closest);
        }
    }

    /// <summary>
    /// Scrolls so the target sits in the middle of the view and reports it.
    /// </summary>
    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null && sv.panel != null)
        {
            UIPanel panel = sv.panel;
            Vector3 offset = panel.transform.InverseTransformPoint(target.position) - PanelCenter(panel);
            if (sv.movement == UIScrollView.Movement.Horizontal)
            {
                offset.y = 0f;
            }
            if (sv.movement == UIScrollView.Movement.Vertical)
            {
                offset.x = 0f;
            }
            offset.z = 0f;
            sv.MoveRelative(-offset);
        }
        int index = Candidates().IndexOf(target);
        if (index >= 0)
        {
            mSelectIndex = index;
        }
        mCenteredObject = target.gameObject;
        if (OnCenterChanged != null)
        {
            OnCenterChanged(mCenteredObject);
        }
    }

    static Vector3 PanelCenter(UIPanel panel)
    {
        Vector4 region = panel.baseClipRegion;
        Vector2 offset = panel.clipOffset;
        return new Vector3(region.x + offset.x, region.y + offset.y, 0f);
    }
}

/// <summary>
/// A scrolling block of text made of added paragraphs.
/// </summary>
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public UIProgressBar scrollBar;
    public int paragraphHistory = 100;

    protected List<string> mParagraphs = new List<string>();

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateVisibleText();
    }

    /// <summary>
    /// Appends a paragraph, dropping the oldest beyond paragraphHistory.
    /// </summary>
    public void Add(string text)
    {
        mParagraphs.Add(text ?? "");
        while (mParagraphs.Count > paragraphHistory && mParagraphs.Count > 0)
        {
            mParagraphs.RemoveAt(0);
        }
        UpdateVisibleText();
    }

    void UpdateVisibleText()
    {
        UILabel label = textLabel != null ? textLabel : GetComponent<UILabel>();
        if (label != null)
        {
            label.text = string.Join("\n", mParagraphs.ToArray());
        }
        UIScrollBar sb = scrollBar as UIScrollBar;
        if (sb != null)
        {
            int lines = 0;
            foreach (string p in mParagraphs)
            {
                lines += p.Split('\n').Length;
            }
            int visible = label != null ? Mathf.Max(1, label.height / Mathf.Max(1, label.fontSize)) : lines;
            sb.barSize = lines <= visible ? 1f : (float)visible / lines;
        }
    }
}

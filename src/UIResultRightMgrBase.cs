using UnityEngine;

/// <summary>
/// Right panel of a phased result screen: the panel slides in and out with the TweenPosition_Extern
/// on this object (from its start position m_SlideDelta to the right), and lists m_ItemCount rows
/// built from m_CellItem in m_Grid, inside a scroll view.
/// </summary>
public class UIResultRightMgrBase : Controller
{
    public GameObject m_CellItem;
    public UIGrid m_Grid;

    /// <summary>
    /// Rows built in m_Grid.
    /// </summary>
    [HideInInspector]
    public int m_ItemCount;

    /// <summary>
    /// Seconds the player's row lights up before the rank is shown.
    /// </summary>
    public float m_LightUpMeTime = 1f;

    /// <summary>
    /// How far (local x) to the right the panel waits off screen.
    /// </summary>
    public float m_SlideDelta = 1000f;

    private TweenPosition_Extern m_Tween;
    private Vector3 m_ShowPos;

    protected virtual void Start()
    {
        m_Tween = GetComponent<TweenPosition_Extern>();
        if (m_Tween == null)
        {
            m_Tween = gameObject.AddComponent<TweenPosition_Extern>();
        }
        m_Tween.enabled = false;
        m_ShowPos = transform.localPosition;
        transform.localPosition = m_ShowPos + new Vector3(m_SlideDelta, 0f, 0f);
    }

    protected TweenPosition_Extern SlideIn(float vDuration)
    {
        return SlideIn(vDuration, 0f);
    }

    /// <summary>
    /// Slides the panel from off screen to its place over vDuration seconds after vDelay; the
    /// caller hangs its follow-up on the returned tween (delay + duration, or onFinished).
    /// </summary>
    protected TweenPosition_Extern SlideIn(float vDuration, float vDelay)
    {
        return Slide(m_ShowPos + new Vector3(m_SlideDelta, 0f, 0f), m_ShowPos, vDuration, vDelay);
    }

    /// <summary>
    /// Slides the panel back off screen, taking as long as the last slide.
    /// </summary>
    protected TweenPosition_Extern SlideOut()
    {
        return Slide(transform.localPosition, m_ShowPos + new Vector3(m_SlideDelta, 0f, 0f), m_Tween.duration, 0f);
    }

    private TweenPosition_Extern Slide(Vector3 vFrom, Vector3 vTo, float vDuration, float vDelay)
    {
        m_Tween.onFinished.Clear();
        m_Tween.from = vFrom;
        m_Tween.to = vTo;
        m_Tween.duration = vDuration;
        m_Tween.delay = vDelay;
        m_Tween.ResetToBeginning();
        m_Tween.enabled = true;
        m_Tween.PlayForward();
        return m_Tween;
    }

    /// <summary>
    /// Scrolls the list so that row vIndex (0-based) is the last of vVisibleCount visible rows.
    /// False, and nothing moves, when the row is already visible.
    /// </summary>
    protected bool ScrollTo(int vIndex, int vVisibleCount)
    {
        if (vIndex < vVisibleCount)
        {
            return false;
        }
        UIScrollView vScrollView = NGUITools.FindInParents<UIScrollView>(m_Grid.gameObject);
        if (vScrollView == null)
        {
            return false;
        }
        vScrollView.ScrollTo(vIndex - vVisibleCount + 1);
        return true;
    }

    /// <summary>
    /// The row built for index vIndex (rows are named by their index), or null.
    /// </summary>
    protected GameObject GameObjectByIndex(int vIndex)
    {
        Transform vTrans = m_Grid.transform.Find(vIndex.ToString());
        return vTrans == null ? null : vTrans.gameObject;
    }
}

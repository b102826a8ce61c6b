using UnityEngine;

/// <summary>
/// Left panel of a phased result screen: rows in m_Grid slide in by m_SlideDelta, then a
/// full-screen continue collider lets the player go on to the next panel (m_ObjectNextShow).
/// </summary>
public class UIResultLeftMgrBase : Controller
{
    public UIGrid m_Grid;

    /// <summary>
    /// How far (local x) the rows start off to the right before they slide in.
    /// </summary>
    public float m_SlideDelta = 1000f;

    /// <summary>
    /// Panel that takes over when the continue collider is clicked.
    /// </summary>
    public GameObject m_ObjectNextShow;

    public GameObject m_ContinueBoxClider;

    protected virtual void Start()
    {
        UIEventListener.Get(m_ContinueBoxClider).onClick = OnContinueClicked;
        // Clicks count only once the rows have landed (SetContinueBoxCliderVisible).
        m_ContinueBoxClider.SetActive(false);
    }

    protected void SetContinueBoxCliderVisible()
    {
        m_ContinueBoxClider.SetActive(true);
    }

    /// <summary>
    /// One click only: the collider is hidden again.
    /// </summary>
    protected virtual void OnContinueClicked(GameObject vGo)
    {
        vGo.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Base of the phased result screens. A subclass names one method per phase in
/// m_PhaseFuncStringArray (in Awake); ShowUI calls phase i after i * m_DurationPerPhase seconds,
/// skipping empty names. The calls are queued, so whatever the subclass does after base.ShowUI
/// (e.g. moving rows to their start) runs before phase 0.
/// </summary>
public class UIResultBase : UIBase
{
    /// <summary>
    /// Length of one phase in seconds; panels also use it as the duration of their slides.
    /// </summary>
    public float m_DurationPerPhase = 0.3f;

    /// <summary>
    /// Stagger in seconds between the rows of one phase.
    /// </summary>
    public float m_PhaseSpeed = 0.3f;

    protected string[] m_PhaseFuncStringArray;

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        StartPhase();
    }

    public override void HideUI(string Name)
    {
        CancelInvoke();
        base.HideUI(Name);
    }

    private void StartPhase()
    {
        CancelInvoke();
        if (m_PhaseFuncStringArray == null)
        {
            return;
        }
        for (int i = 0; i < m_PhaseFuncStringArray.Length; ++i)
        {
            if (string.IsNullOrEmpty(m_PhaseFuncStringArray[i]))
            {
                continue;
            }
            Invoke(m_PhaseFuncStringArray[i], i * m_DurationPerPhase);
        }
    }
}

/// <summary>
/// Timing a result screen (UIResultBase) hands to its panels with each phase: how long one phase
/// lasts and the stagger between rows inside it. Screens derive from it to add their own data.
/// </summary>
public class PhaseInfomation
{
    public float m_DurationPerPhase;
    public float m_PhaseSpeed;
}

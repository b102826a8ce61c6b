/// <summary>
/// Counts destroys through AddDestroy while Update accumulates elapsed seconds; GetIsOver reports
/// true once 20 seconds have accumulated.
/// </summary>
public class StructDestroyCar
{
    public float m_Timer;
    public int m_DestroyCount;

    //////////////////////////////////////////////////////////////////////////

    public void AddDestroy()
    {
        m_DestroyCount++;
    }

    public bool GetIsOver()
    {
        return m_Timer >= 20.0f;
    }

    public void Update(float DeltaTime)
    {
        m_Timer += DeltaTime;
    }
}

/// <summary>
/// Base of the player's data and net modules that DataUserManager adds in Awake. A module marks
/// itself ready with SetIsInit(true) once its first data has arrived; DataUserManager.GetIsInit
/// asks the first eight modules.
/// </summary>
public class DataUserBase : Controller
{
    protected bool m_IsInit = false;

    public virtual void SetIsInit(bool IsInit)
    {
        m_IsInit = IsInit;
    }

    public virtual bool GetIsInit()
    {
        return m_IsInit;
    }
}

/// <summary>
/// Client update kinds. LoadProgressManager compares the entry portal's answer
/// (EVENT_SYS_RECEIVE_ENTER_LIST: 1 when GamePlatformManager.EnterGame started the incremental
/// update, 2 otherwise) with Normal and Passive, and on Passive the platform's UpdateType from
/// AppPlat with Must and Inform. Only types 6 to 8 reach that point (GamePlatformManager.InitUpdate
/// handles the others itself), so Must and Inform are two of them.
/// </summary>
public enum UpdateType
{
    Normal = 1,
    Passive = 2,
    Must = 6,
    Inform = 7,
}

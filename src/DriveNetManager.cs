using static zenvodor.protocol.c2ss;
using zenvodor.app.unit;

/// <summary>
/// Sends the driving-ability requests; the reply (RepDriveResult) goes to the ability screens.
/// </summary>
public class DriveNetManager : DataUserBase
{
    private static DriveNetManager m_instance = null;
    public static DriveNetManager Instance { get { return m_instance; } }

    public DriveNetManager()
    {
        m_instance = this;
    }

    //能力升级
    public void ReqDriveLevel(DriveLevelOptType opt_type, uint type, uint level)
    {
        ReqDriveLevel p = new ReqDriveLevel();
        p.opt_type = opt_type;
        p.drive_type = (DriveType)(byte)type;
        // The level is sent as a byte, as UIAbilityItem does.
        p.level = (byte)level;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_DRIVE_LEVEL, p);
    }
}

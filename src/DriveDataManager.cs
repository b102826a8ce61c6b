using zenvodor.app.unit;

/// <summary>
/// Driving abilities (UIAbilityItem): checks an upgrade locally before DriveNetManager sends it.
/// The levels themselves are kept by ProfileDataManager.
/// </summary>
public class DriveDataManager : DataUserBase
{
    private static DriveDataManager m_instance = null;
    public static DriveDataManager Instance { get { return m_instance; } }

    public DriveDataManager()
    {
        m_instance = this;
    }

    /// <summary>
    /// Raises the ability of the given MainType from level lv by one, when it is unlocked and not at
    /// its top level.
    /// </summary>
    public void ReqDriveLevel(uint type, uint lv, bool showWarn = true)
    {
        if (!ProfileDataManager.Instance.CanUnlockDrive(type, lv, showWarn))
        {
            return;
        }
        DriverConfigInfo config = DataConfigDriver.Singleton().GetConfigDriverWithType(type, lv);
        // NextID 0 marks the top level, as UIAbilityItem shows it.
        if (config == null || config.NextID == 0)
        {
            return;
        }
        // The request names the DriveType, one below the MainType (UIAbilityItem sends and matches
        // drive_type as m_type - 1).
        DriveNetManager.Instance.ReqDriveLevel(DriveLevelOptType.EDriveLevelOptType_UpLevel, type - 1, lv);
    }
}

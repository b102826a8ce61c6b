/// <summary>
/// State of one server activity (RepActivityOpenInitList, RepActivityStatusUpdate). countdown_time
/// counts from receiveTime (TimeUtils.RemainTime).
/// </summary>
public class ActivityInfo
{
    public zenvodor.app.activity.ActivityType activityType;
    public zenvodor.app.activity.ActivityEvent activityStatus;
    public uint countdown_time;
    public uint carTeamPeriod;
    public uint receiveTime;
    // 领奖状态 (debug display only)
    public byte activityReceiveStatus;
    public uint activityReceiveTime;
}

/// <summary>
/// Tabs of UIActivity opened from the main interface (ActivityDataManager.Act_*).
/// </summary>
public enum ActivityTag : uint
{
    Refit = 19,         // ActivityDataManager.Act_RefitSale
}

public enum ActiveTabID : uint
{
    ActiveTab = 1,      // ActivityDataManager.Act_Active
}

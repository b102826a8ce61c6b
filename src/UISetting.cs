/// <summary>
/// Tabs of the settings screen (UIGameSettingMainUI) that other screens open it on.
/// </summary>
public enum UISetting
{
    TAG_Sound,
}

/// <summary>
/// Tab the team screen (UIFleet2) opens on when it is shown with a uint: 2 is the management tab
/// (UIFleet2Main.FLEET_MANAGE), where the building screen is reached from.
/// </summary>
public enum MainMenu
{
    View_FleetPanel = 2,
}

/// <summary>
/// Team screen tab opened by the "go to team management" tip.
/// </summary>
public enum Enum_TabType
{
    TAB_TYPE_FLEET_OPERATION = 2,
}

/// <summary>
/// Team buildings (TeamBuilding.xml Type); the team shop, type 1, is the only one, and Max is one
/// above it.
/// </summary>
public enum BuildType
{
    Max = 2,
}

/// <summary>
/// How a login screen is entered (its ShowUI argument): UILoadingProgress passes 1 for a platform
/// login, 3 for a guest and 0 for none; a switch of account from the settings passes 2.
/// </summary>
public class FightEnum
{
    public enum FightLoadType
    {
        AutoLogin = 1,
        Login = 2,
        Tourist = 3,
    }
}

/// <summary>
/// Argument of EVENT_FIGHT_CHANGE_USER, handed on to the login screen: Back_To_Login is the 2 the
/// game settings send on logout, which the login screens take as a switch of account. Kept an
/// int, as the login screens unbox it as one.
/// </summary>
public static class UserChangeType
{
    public const int Back_To_Login = (int)FightEnum.FightLoadType.Login;
}

/// <summary>
/// Level types of the menu scenes (as opposed to races, GameMainType). BIG_MENU_LOGIN is the main
/// menu scene entered on login: UILoadingProgress, UILoginBase and UILogin load Scene_0_1 with
/// MainType 13. MainUI runs its 5 s ping check only while that scene is the current level.
/// </summary>
public enum bigmenu_enum
{
    BIG_MENU_LOGIN = 13,
}

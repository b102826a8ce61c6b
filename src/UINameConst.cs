/// <summary>
/// Prefab names of screens opened through EVENT_UI_SHOW_UI, beside the GlobalConst.UI* names.
/// </summary>
public class UINameConst
{
    public const string UICareerMapInterface = "UICareerMapInterface";
    public const string UICarChallengeParkingInterface = "UICarChallengeParkingInterface";
    public const string UIOnlineRaceGradeSelection = "UIOnlineRaceGradeSelection";
    public const string UIUpdateCarInterface = "UIUpdateCarInterface";
    public const string UIShop = "UIShop";
    public const string UIMainGame = "UIMainGame";
    public const string UIMainGame_GreenHand = "UIMainGame_GreenHand";
    public const string UIMainGame_GreenHand_Hint = "UIMainGame_GreenHand_Hint";
    public const string UIPlayerDetailInfo_Fleet_B = "UIPlayerDetailInfo_Fleet_B";
    /// <summary>
    /// The dialog UIManager opens for EVENT_UI_SHOW_UITIP.
    /// </summary>
    public const string UITip = "UITip";
}

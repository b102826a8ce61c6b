/*
 * Gives each UI panel a class of string identifiers for its buttons, and exposes one shared
 * instance of each through static fields on ButtonID, so code reads a value as
 * ButtonID.UILottery.KeyGetButton. Most values are the panel name, an underscore and the button
 * name. The instances are created when ButtonID is first initialized.
 */
using UnityEngine;

/// <summary>
/// The fields are public instance strings, not const or readonly. Assigning one through the shared
/// ButtonID instance changes it for every caller that reads it afterwards.
/// </summary>
public class UILotteryButtonID
{
    public string KeyGetButton = "UILottery_KeyGetButton";
    public string DiamondGetButton = "UILottery_DiamondGetButton";
    public string TopdGetButton = "UILottery_TopGetButton";
}
public class UIGetRewardButtonID
{
    public string IKnowButton = "UIGetReward_IKnowButton";
}

public class UIGameSetButtonID
{
    public string ReturnButton = "UIGameSet_ReturnButton";
    public string ReturnMainButton = "UIGameSet_ReturnMainButton";
    /// <summary>
    /// Unlike the two fields above, these values have no panel prefix, so each is just the button
    /// name as written.
    /// </summary>
    public string DefaultSetButton = "DefaultSetButton";
    public string GuideButton = "GuideButton";
}
public class UILoginRewardButtonID
{
    public string RewardButton = "UILoginReward_RewardButton";
    public string VipRewardButton = "UILoginReward_VipRewardButton";
}

public class UIMessageCenterButtonID
{
    public string ReturnButton = "UIMessageCenter_ReturnButton";
    public string NoticeButton = "UIMessageCenter_NoticeButton";
    public string EmailButton = "UIMessageCenter_EmailButton";
    public string AwardsButton = "UIMessageCenter_AwardsButton";
    public string FriendButton = "UIMessageCenter_FriendButton";
    public string RecvButton = "UIMessageCenter_RecvButton";
}

/// <summary>
/// Each static field is initialized once, before ButtonID is first used. The fields are not
/// readonly, so replacing one swaps the identifiers that all later readers see.
/// </summary>
public class ButtonID
{
    public static UILoginButtonID UILogin = new UILoginButtonID();
    public static UIMainInterfaceButtonID UIMainInterface = new UIMainInterfaceButtonID();
    public static UITitlePanelButtonID UITitlePanel = new UITitlePanelButtonID();
    public static UICreateCharacterButtonID UICreateCharacter = new UICreateCharacterButtonID();
    public static UIRacingSelectionInterfaceButtonID UIRacingSelection = new UIRacingSelectionInterfaceButtonID();
    public static UIGoldRacingPreparationInterID UIGoldRacingPreparation = new UIGoldRacingPreparationInterID();
    public static UIClassicRacingPreparationInterID UIClassicRacingPreparation = new UIClassicRacingPreparationInterID();
    public static UICareerRacingPreparationInterID UICareerRacingPreparation = new UICareerRacingPreparationInterID();
    public static UIOwnerRacingPreparationInterID UIOwnerRacingPreparation = new UIOwnerRacingPreparationInterID();
    public static UIPackButtonID UIPack = new UIPackButtonID();
    public static UILotteryButtonID UILottery = new UILotteryButtonID();
    public static UIGetRewardButtonID UIGetReward = new UIGetRewardButtonID();
    public static UIGameSetButtonID UIGameSet = new UIGameSetButtonID();
    public static UILoginRewardButtonID UILoginReward = new UILoginRewardButtonID();
    public static UIMessageCenterButtonID UIMessageCenter = new UIMessageCenterButtonID();
    public static UIUpdateCarButtonID UIUpdateCar = new UIUpdateCarButtonID();
    public static UIShopButtonID UIShopBtnID = new UIShopButtonID();
    public static UIAccessoriesInterButtonID UIAccessories = new UIAccessoriesInterButtonID();
    public static UIPartButtonID UIPartBtnID = new UIPartButtonID();
    public static UIUpdateCarPartButtonID UIUpdateCarPartBtnID = new UIUpdateCarPartButtonID();
    public static UIShowCarDetailButtonID UIShowCarButtonID = new UIShowCarDetailButtonID();

}

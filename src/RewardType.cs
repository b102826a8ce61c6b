/// <summary>
/// Kind of a reward or cost (RewardElemInfo.type). AwardHandle.GetRewardType maps the tables'
/// numbers (zenvodor.app.item.ConfigRewardType: 1 coin/attribute, 2 item, 3 car, 4 girl) onto it,
/// so those share the tables' values.
/// </summary>
public enum RewardType
{
    INVALID = 0,
    ATTR = 1,
    ITEM = 2,
    CAR = 3,
    GIRL = 4,
    Rune = 5,
    //! sign-in reward kinds (DataConfigSign TypeArray); values are guesses
    RewardType_Diamond = 6,
    RewardType_Game = 7,
}

/// <summary>
/// MainType of a LoginReward row: the award kind codes of zenvodor.app.game_notice.EAwardType.
/// </summary>
public enum LoginRewardType
{
    TYPE_CAR = 4,
}

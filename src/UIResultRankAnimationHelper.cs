/// <summary>
/// Shared pieces of the rank lists on the result screens: NGUI colour prefixes that set the
/// player's own row apart, and the big-reward integral.
/// </summary>
public class UIResultRankAnimationHelper
{
    public static string PlayerNameColorPrefix(bool vIsMySelf)
    {
        return vIsMySelf ? "[fff681]" : "[ffffff]";
    }

    public static string ScoreColorPrefix(bool vIsMySelf)
    {
        return vIsMySelf ? "[fff681]" : "[73c7ff]";
    }

    /// <summary>
    /// Integral of a big-reward race run in vMoveTime seconds: the time in tenths of a second, the
    /// unit the result screens divide the server's integral by.
    /// </summary>
    public static uint IntegralHugeRewardByMoveTime(float vMoveTime)
    {
        return (uint)UnityEngine.Mathf.RoundToInt(vMoveTime * 10f);
    }
}

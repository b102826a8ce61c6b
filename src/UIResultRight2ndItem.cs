using UnityEngine;

/// <summary>
/// One row of the second right panel of a result screen (rank, reset time, reward).
/// </summary>
public class UIResultRight2ndItem : MonoBehaviour
{
    public UILabel m_DescriptionLabel;
    public UILabel m_ValueLabel;

    /// <summary>
    /// Counts the value label from vFrom to vTo over vDuration seconds, vPostfix after the number.
    /// </summary>
    public void ScrollValueTo(long vFrom, long vTo, string vPostfix, float vDuration)
    {
        m_ValueLabel.m_PostfixStr = vPostfix;
        m_ValueLabel.SlideToByDuration(vFrom, vTo, vDuration);
    }

    /// <summary>
    /// Shows the time left (seconds) as hh:mm:ss after the reset text, as the classic start screen
    /// does.
    /// </summary>
    public void SetDescriptionWithTime(uint vSeconds)
    {
        m_DescriptionLabel.text = Localization.Get("UIClassicRaceControl_7", true)
            + string.Format("{0:D2}:{1:D2}:{2:D2}", TimeUtils.GetHours(vSeconds), TimeUtils.GetMinutes(vSeconds), TimeUtils.GetSeconds(vSeconds));
    }
}

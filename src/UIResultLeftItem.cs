using UnityEngine;

/// <summary>
/// One row of a result screen's left panel: a description and a value that counts up.
/// </summary>
public class UIResultLeftItem : MonoBehaviour
{
    public UILabel m_DescriptionLabel;
    public UILabel m_ValueLabel;

    /// <summary>
    /// Counts the value label from vFrom to vTo over vDuration seconds, vPostfix (a unit) after the
    /// number.
    /// </summary>
    public void ScrollValueTo(long vFrom, long vTo, string vPostfix, float vDuration)
    {
        m_ValueLabel.m_PostfixStr = vPostfix;
        m_ValueLabel.SlideToByDuration(vFrom, vTo, vDuration);
    }
}

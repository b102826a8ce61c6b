using UnityEngine;

/// <summary>
/// One rank row of the first right panel of a result screen: player name, score and a highlight
/// that lights up on the player's own row.
/// </summary>
public class UIResultRight1stItem : MonoBehaviour
{
    public UILabel m_DescriptionLabel;
    public UILabel m_ValueLabel;

    /// <summary>
    /// Highlight shown by ShowLightUpAni; its tweens play from the start.
    /// </summary>
    public GameObject m_LightUpObject;

    [HideInInspector]
    public bool ItemIsMe;

    private uint m_CharID;

    /// <summary>
    /// Binds the row to a player; the player's own row gets the highlight colours on name and score.
    /// </summary>
    public void InitWith(uint vCharID)
    {
        m_CharID = vCharID;
        bool vIsMySelf = DataUserManager.Singleton().GetUserInfo().IsMySelf(m_CharID);
        m_DescriptionLabel.text = UIResultRankAnimationHelper.PlayerNameColorPrefix(vIsMySelf) + m_DescriptionLabel.text;
        m_ValueLabel.text = UIResultRankAnimationHelper.ScoreColorPrefix(vIsMySelf) + m_ValueLabel.text;
        if (m_LightUpObject != null)
        {
            m_LightUpObject.SetActive(false);
        }
    }

    public void ShowLightUpAni()
    {
        if (m_LightUpObject == null)
        {
            return;
        }
        m_LightUpObject.SetActive(true);
        foreach (UITweener vTween in m_LightUpObject.GetComponentsInChildren<UITweener>(true))
        {
            vTween.ResetToBeginning();
            vTween.PlayForward();
        }
    }
}

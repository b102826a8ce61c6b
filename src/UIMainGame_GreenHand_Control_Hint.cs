using UnityEngine;

/// <summary>
/// The control hint of the tutorial race (prefab "UIMainGame_GreenHand_Hint"): a title, the
/// instruction for the player's control mode and the picture of the control to use.
/// </summary>
public class UIMainGame_GreenHand_Control_Hint : UIBase
{
    public GameObject m_HintRoot;
    public UILabel m_TitleLabel;
    public UILabel m_ContentLabel;

    /// <summary>
    /// One picture per hint: 0 right turn, 1 left turn, 2 brake, 3 nitro, 4 drift.
    /// </summary>
    public GameObject[] m_HintIconList;

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_HintRoot.SetActive(false);
    }

    /// <summary>
    /// Content holds the line for tilt steering (control modes 0 and 1) and the line for the
    /// on-screen stick (modes 2 and 3); IconIndex picks the picture.
    /// </summary>
    public void ShowGreenHandHint(string Title, string[] Content, int IconIndex)
    {
        m_HintRoot.SetActive(true);
        m_TitleLabel.text = Title;
        m_ContentLabel.text = GlobalValueManager.GetIsEnableOtherControl() >= 2 ? Content[1] : Content[0];
        for (int i = 0; i < m_HintIconList.Length; ++i)
        {
            m_HintIconList[i].SetActive(i == IconIndex);
        }
    }

    public void HideGreenHandHint()
    {
        m_HintRoot.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// One cell of the lottery board path. Cells are linked parent to next in path order
/// (UILotteryNodeControl); a cell shows its lottery row's reward and lights up while the dice walk
/// passes it.
/// </summary>
public class UILotteryNode : MonoBehaviour
{
    public int m_index;
    public UILotteryNode m_parent;
    public UILotteryNode m_next;

    public UITexture m_icon;
    public UILabel m_name;
    public GameObject m_eff;

    private LotteryConfigInfo m_info;

    /// <summary>
    /// Shows the reward of the row; null shows an empty cell.
    /// </summary>
    public void ShowInfo(LotteryConfigInfo Info)
    {
        m_info = Info;
        BaseItemConfigInfo item = DataConfigLottery.Singleton().getBaseItemConfig(Info);
        if (m_icon != null)
        {
            m_icon.mainTexture = item == null ? null : item.texture;
        }
        if (m_name != null)
        {
            m_name.text = item == null ? string.Empty : item.Name;
        }
        ShowEff(false);
    }

    public void ShowEff(bool IsShow)
    {
        if (m_eff != null)
        {
            m_eff.SetActive(IsShow);
        }
    }
}

/*
 * Grid row that shows one record's round number and its first, second and third strings; a null
 * record blanks all four labels.
 */
using UnityEngine;

public class UIBigLeagueRecordItem : Controller
{
    public UISprite background;
    public UILabel txt_round;
    public UILabel txt_first;
    public UILabel txt_Second;
    public UILabel txt_Third;
    private BigLeagueRecordCfg m_cfg;
    void Start()
    {

    }

    public void ShowInfo(BigLeagueRecordCfg info)
    {
        m_cfg = info;
        if (m_cfg == null)
        {
            txt_round.text = string.Empty;
            txt_first.text = string.Empty;
            txt_Second.text = string.Empty;
            txt_Third.text = string.Empty;
            return;
        }
        txt_round.text = m_cfg.Round.ToString();
        txt_first.text = m_cfg.First;
        txt_Second.text = m_cfg.Second;
        txt_Third.text = m_cfg.Third;
    }
}

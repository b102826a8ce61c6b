/*
 * Renders one row of the fleet ranking and opens that fleet's detail window when clicked. ShowInfo
 * either fills the labels from a FleetPointInfo or, for a null entry, makes the row transparent
 * and blank so empty slots on the last page keep their place.
 */
using UnityEngine;

public class UIFleet2PointRankItem : Controller
{
    public UISprite m_bg;
    public UISprite m_bg2;
    public UILabel m_txtRank;
    public UILabel m_txtFleetName;
    public UILabel m_txtLeader;
    public UILabel m_txtLv;
    public UILabel m_txtFunds;
    public UISprite m_lightShow;
    private FleetPointInfo m_info;

    void Start()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
    }
    public void ShowInfo(FleetPointInfo elem)
    {
        m_info = elem;
        if (m_info != null)
        {
            gameObject.GetComponent<UIPanel>().alpha = 1;
            m_txtRank.text = m_info.rank.ToString();
            m_txtFleetName.text = m_info.name;
            m_txtLeader.text = m_info.leader_name;
            m_txtLv.text = m_info.show_integer.ToString();
            // Shows current over maximum members, for example "12/30".
            m_txtFunds.text = m_info.member_count + "/" + m_info.maxPerson;

            // Highlights the row only when the player belongs to a fleet and this entry's fleet_id
            // equals the player's own.
            bool light_show = FleetDataManager.Instance.HasCarTeam && m_info.fleet_id == FleetMyData.Instance().fleet_id;
            m_lightShow.gameObject.SetActive(light_show);
        }
        else
        {
            gameObject.GetComponent<UIPanel>().alpha = 0;
            m_txtRank.text = string.Empty;
            m_txtFleetName.text = string.Empty;
            m_txtLeader.text = string.Empty;
            m_txtLv.text = string.Empty;
            m_txtFunds.text = string.Empty;
            m_lightShow.gameObject.SetActive(false);
        }
    }
    public void OnClickItem()
    {
        // Blank padding rows hold null and do nothing on click.
        if (m_info == null) return;

        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);

        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIFleetInfo";
        // The clicked entry itself is passed as the sender for the UIFleetInfo window.
        uiInfo.pSender = m_info;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
    }
}

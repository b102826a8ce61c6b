/*
 * Shows one ranking row. ShowInfo fills the labels from a FleetLvInfo, or blanks them and makes
 * the row invisible through its UIPanel alpha when given null. Clicking a filled row opens
 * "UIFleetInfo" with that entry.
 */
using UnityEngine;

public class UIFleet2LvRankItem : Controller
{
    //
    // Unity UI
    //
	public UISprite m_bg;
	public UISprite m_bg2;
	public UILabel m_txtRank;
	public UILabel m_txtFleetName;
	public UILabel m_txtLeader;
	public UILabel m_txtLv;
	public UILabel m_txtFunds;
    public UISprite m_lightShow;
    //
	// Game Logic
    //
    private FleetLvInfo m_info;

	void Start()
	{
	}

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    //
    // Game Logic
    //
    public void ShowInfo(FleetLvInfo elem)
    {
        m_info = elem;
        if (m_info != null)
        {
            // Empty slots stay active but are hidden with alpha 0. Filled slots use alpha 1.
            gameObject.GetComponent<UIPanel>().alpha = 1f;

            m_txtRank.text = m_info.rank.ToString();
            m_txtFleetName.text = m_info.name;
            m_txtLeader.text = m_info.leader_name;
            m_txtLv.text = m_info.lv.ToString();
            m_txtFunds.text = m_info.funds.ToString();
            // The highlight shows only when the player has a team and this entry's fleet id equals
            // the player's own.
            bool isMatch = FleetDataManager.Instance.HasCarTeam && m_info.fleet_id == FleetMyData.Instance().fleet_id;
            m_lightShow.gameObject.SetActive(isMatch);
        }
        else
        {
            gameObject.GetComponent<UIPanel>().alpha = 0f;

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
        // Clicks on a blank slot are ignored and play no sound.
        if (m_info == null)
        {
            return;
        }

        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIFleetInfo";
        info.pSender = m_info;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}

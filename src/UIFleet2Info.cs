/*
 * Shows one team's details in a panel, taken from a full FleetInfo, or from a FleetBaseInfo while
 * the full FleetInfo is requested, or from nothing but a character id. ShowUI stores what it was
 * given and calls ShowInfo, which copies whichever record is present into the labels and decides
 * whether joining is offered. OnFleetInfoBack later replaces m_info with the server's FleetInfo
 * and redraws. The morale flag read in Awake decides, in Start, whether the morale row is shown
 * and how far down the rows below it sit. OnClickJoin and OnClickLeader first hide this panel,
 * then ask FleetDataManager to join or open the leader's player panel.
 */
using UnityEngine;
using zenvodor.app.team;

public class UIFleet2Info : UIBase
{
    //
    // Unity UI
    //
    public UILabel m_txt_title;
    public UILabel m_txt_1;
    public UILabel m_txt_2;
    public UILabel m_txt_3;
    public UILabel m_txt_4;
    public UILabel m_txt_5;
    public UILabel m_txt_6;
    public UILabel m_txt_7;

    public UILabel m_txt_name;
    public UILabel m_txt_leader_name;
    public UILabel m_txt_lv;
    public UILabel m_txt_people;
    public UILabel m_txt_full;
    public UILabel m_txt_join;
    public UILabel m_txt_worth;
    public UILabel m_txt_placard;
    public UIButton m_btn_join;
    public UISprite m_spr_hand;

    //
    // Game Logic
    //
    private FleetInfo m_info;
    private string player_ui_name;
    private uint char_id;
	private FleetBaseInfo m_base_info;
    private bool canApply;
    private bool showMorale;

	void Awake()
	{
        // Read in Awake because Awake runs before Start and before ShowInfo can be called, so all
        // three see the same value.
        showMorale = DataConfigGame.CarTeam_NeedWorth;
	}

    void Start()
    {
        m_txt_title.text = Localization.Get("FLEET_INFO_1");
        m_txt_1.text = Localization.Get("FLEET_INFO_2");
        m_txt_2.text = Localization.Get("FLEET_INFO_3");
        m_txt_3.text = Localization.Get("FLEET_INFO_4");
        m_txt_4.text = Localization.Get("FLEET_INFO_5");
        m_txt_5.text = Localization.Get("FLEET_INFO_6");
        // The morale caption and its value are hidden or shown together.
        m_txt_5.gameObject.SetActive(showMorale);
        m_txt_worth.gameObject.SetActive(showMorale);
        m_txt_6.text = Localization.Get("FLEET_INFO_7");
        m_txt_7.text = Localization.Get("FLEET_INFO_8");
        m_txt_full.text = Localization.Get("FLEET_INFO_10");
        // With the morale row shown, the join-type caption and value move down to y = -500 to make
        // room for it. Without it they sit at -400, in the row's place. x is kept and z is forced
        // to 0.
        if (showMorale)
        { 
            m_txt_6.transform.localPosition = new Vector3 (m_txt_6.transform.localPosition.x, -500, 0);
            m_txt_join.transform.localPosition = new Vector3 (m_txt_join.transform.localPosition.x, -500, 0);
        }
        else
        {
            m_txt_6.transform.localPosition = new Vector3 (m_txt_6.transform.localPosition.x, -400, 0);
            m_txt_join.transform.localPosition = new Vector3 (m_txt_join.transform.localPosition.x, -400, 0);
        }

    }

    //
    // Override Function
    //

    void OnEnable()
    {
        // Both handlers are registered here and removed in OnDisable, so a hidden panel does not
        // react. The second id is the web base event plus the JOIN_GROUP value, so only that
        // message type reaches OnUserChange.
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, OnFleetInfoBack);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)eCarServerTeamChatMsgType.JOIN_GROUP, OnUserChange);
    }

    void OnDisable()
    {
		UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, OnFleetInfoBack);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)eCarServerTeamChatMsgType.JOIN_GROUP, OnUserChange);
    }

    /// <summary>
    /// player_ui_name becomes the FleetInfo's or FleetBaseInfo's uiName, or "UIPlayerDetailInfo"
    /// for a character id. OnClickLeader later opens a panel of that name. A pSender of any other
    /// type changes no field.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        // Each branch sets only its own field, except that a FleetBaseInfo clears an older m_info
        // so that the new team is requested. Otherwise an older m_info still takes priority in ShowInfo.
        if (pSender is FleetInfo)
        {
            m_info = pSender as FleetInfo;
            player_ui_name = m_info.uiName;
        }
		else if(pSender is FleetBaseInfo)
		{
			m_info = null;
			m_base_info = pSender as FleetBaseInfo;
			player_ui_name = m_base_info.uiName;
		}
        else if (pSender is uint)
        {
            // Only char_id changes here. An earlier m_info or m_base_info stays and is shown again
            // by ShowInfo.
            char_id = (uint)pSender;
            player_ui_name = "UIPlayerDetailInfo";
        }

		// The request is sent whenever a base record exists without a full one. This includes a
		// uint call made after a FleetBaseInfo call. Until OnFleetInfoBack arrives, ShowInfo shows
		// the base record.
		if(m_info == null && m_base_info != null)
		{
			FleetDataManager.Instance.ReqFleetInfo(m_base_info.fleet_id);
		}

        ShowInfo();
    }

    void ShowInfo()
    {
        if (m_info != null)
        {
            m_txt_name.text = m_info.name;
            m_txt_leader_name.text = m_info.leader_name;
            // The hand sprite sits 50 units past the leader label's x plus its width. For example,
            // x 100 and width 80 give 230. y is kept.
            m_spr_hand.transform.localPosition = new Vector3(m_txt_leader_name.transform.localPosition.x + m_txt_leader_name.width + 50, m_spr_hand.transform.localPosition.y, 0);
            m_txt_lv.text = m_info.lv.ToString();
            // Shown as members over capacity, such as "12/30".
            m_txt_people.text = m_info.member_count + "/" + m_info.maxPerson;
            if (showMorale)
            {
                m_txt_worth.text = m_info.morale.ToString();
            }
            m_txt_join.text = m_info.joinTypeTxt;
            m_txt_placard.text = m_info.placard;
            m_txt_full.gameObject.SetActive(m_info.isFullMember);
        }
        else if (m_base_info != null)
        {
			m_txt_name.text = m_base_info.name;
			m_txt_leader_name.text = m_base_info.leader_name;
			m_spr_hand.transform.localPosition = new Vector3(m_txt_leader_name.transform.localPosition.x + m_txt_leader_name.width + 50, m_spr_hand.transform.localPosition.y, 0);
			m_txt_lv.text = m_base_info.lv.ToString();
			m_txt_people.text = m_base_info.member_count + "/" + m_base_info.maxPerson;
            if (showMorale)
            {
                m_txt_worth.text = m_base_info.morale.ToString();
            }
			m_txt_join.text = m_base_info.joinTypeTxt;
			m_txt_placard.text = m_base_info.placard;
			m_txt_full.gameObject.SetActive(m_base_info.isFullMember);
		}
        else
        {
            // With no record the labels are blanked, but the hand sprite keeps its last position.
            m_txt_name.text = string.Empty;
            m_txt_leader_name.text = string.Empty;
            m_txt_lv.text = string.Empty;
            m_txt_people.text = string.Empty;
            if (showMorale)
            {
                m_txt_worth.text = string.Empty;
            }
            m_txt_join.text = string.Empty;
            m_txt_placard.text = string.Empty;
            m_txt_full.gameObject.SetActive(false);
        }

        canApply = true;
		// Joining needs a full FleetInfo, no existing team, and a join type other than
		// GROUP_JOIN_TYPE_PROHIBIT. Otherwise the button shows the alternate label, and OnClickJoin
		// only closes the screen.
		if (FleetDataManager.Instance.HasCarTeam || m_info == null || m_info.join_type == GroupJoinType.GROUP_JOIN_TYPE_PROHIBIT)
        {
            canApply = false;
        }
        // The text goes to the first UILabel found under the button: key FLEET_INFO_9 when
        // canApply is true, and UIClientUpdate_9 otherwise.
        m_btn_join.GetComponentInChildren<UILabel>().text = canApply ? Localization.Get("FLEET_INFO_9") : Localization.Get("UIClientUpdate_9");
    }

    //
    // Game Event
    //
    public void OnClickReturn()
    {
        // The hide request names this panel by its GameObject name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
    }

    public void OnClickJoin()
    {
        // The panel is hidden before the check, so a refused join still closes it.
        OnClickReturn();

        if (m_info == null || !canApply)
        {
            return;
        }
		
		FleetDataManager.Instance.ReqJoinFleet(m_info.fleet_id, m_info);
    }

	public void OnClickLeader()
	{
		// With no full record or a leader id of 0, the click returns without closing the panel.
		if(m_info == null || m_info.leader_id == 0)
		{
			return;
		}
		
		OnClickReturn();
		
		// If this panel was opened for a character id and the leader is that character, the panel
		// closes and nothing else opens.
		if (char_id != 0 && m_info.leader_id == char_id)
		{
			return;
		}

        // An existing UIPlayerInfoPanel is reused. It is left alone if it already shows this
        // leader, and is otherwise pointed at the leader instead of opening a new panel.
        if (UIPlayerInfoPanel.instance != null)
        {
            if (UIPlayerInfoPanel.instance.m_char_id == m_info.leader_id)
            {
                return;
            }

            UIPlayerInfoPanel.instance.ShowUI(m_info.leader_id);
            return;
        }

        ShowUIInfo info = new ShowUIInfo();
        info.UIName = player_ui_name;
        info.pSender = m_info.leader_id;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
	}

    object OnFleetInfoBack(object pSender)
    {
        // A payload that is not a FleetInfo leaves m_info null, and ShowInfo then falls back to
        // m_base_info.
        m_info = pSender as FleetInfo;
        ShowInfo();
        return null;
    }

    object OnUserChange(object pSender)
    {
        // The payload is ignored. Once the player belongs to a team, this panel is hidden.
        if (FleetDataManager.Instance.HasCarTeam)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        }
        return null;
    }
}

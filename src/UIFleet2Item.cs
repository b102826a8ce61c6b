/*
 * One row of the team list. The owning list sets m_callback and calls ShowInfo with a FleetInfo or
 * null. The row marks teams the player has applied to, reading tmpApplyDic when filled and taking
 * apply-list events afterwards, and it reports clicks by passing itself to m_callback.
 */
using UnityEngine;

public class UIFleet2Item : Controller
{
    //
    // Unity UI
    //
    public UILabel m_txt_leaderName;
    public UILabel m_txt_teamName;
    public UILabel m_txt_morale;
    public UILabel m_txtPeople;
    public UILabel m_txtApply;
    public UISprite m_bg;
    public UISprite m_bg2;
    public UISprite m_isSelect;
    //
    // Game Logic
    //
    public FleetInfo m_info;
    public RegistFunction m_callback;
    private bool showMorale;
    private void Awake()
    {
        // Read in Awake so that Start has the value before it lays out the row.
        showMorale = DataConfigGame.CarTeam_NeedWorth;
    }

	// Use this for initialization
	void Start()
    {
        m_txt_morale.gameObject.SetActive(showMorale);
        m_isSelect.gameObject.SetActive(false);
        if (showMorale)
        { 
            // With the morale column shown, the team name moves left to x = -260. Without it, the
            // name is centred at x = 0. y is kept.
            m_txt_teamName.transform.localPosition = new Vector3(-260, m_txt_teamName.transform.localPosition.y, 0);
        }
        else
        {
            m_txt_teamName.transform.localPosition = new Vector3(0, m_txt_teamName.transform.localPosition.y, 0);
        }  

	}

    //
    // Override Function
    // 
    void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_ADD_APPLY_LIST, OnAddApplyList);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_ADD_APPLY_LIST, OnAddApplyList);
    }

    //
    // Game Logic
    //
    public void ShowInfo(FleetInfo data)
    {
        m_info = data;

        if (m_info != null)
        {
            m_txt_leaderName.text = m_info.leader_name;
            m_txt_teamName.text = m_info.name;
            m_txtPeople.text = m_info.member_count + "/" + m_info.maxPerson;
            // The morale text is formatted through AwardTool.ChangeValue with 0 and false, and is
            // set even while the morale label is hidden.
            m_txt_morale.text = AwardTool.ChangeValue(m_info.morale, 0, false);
            // The applied mark depends only on whether tmpApplyDic has this team's fleet id as a
            // key.
            bool isApply = FleetDataManager.Instance.tmpApplyDic.ContainsKey(m_info.fleet_id);
            m_txtApply.text = isApply ? Localization.Get("CAR_TEAM_64") : string.Empty;
            
        }
        else
        {
            m_txt_leaderName.text = string.Empty;
            m_txt_teamName.text = string.Empty;
            m_txtPeople.text = string.Empty;
            m_txt_morale.text = string.Empty;
            m_txtApply.text = string.Empty;
        }
    }

    //
    // Game Event
    //
    object OnAddApplyList(object pSender)
    {
        FleetInfo info = pSender as FleetInfo;
        // m_info is null until ShowInfo has run with data, and is null again after ShowInfo(null).
        // An event arriving then is ignored.
        if (info != null && m_info != null && info.fleet_id == m_info.fleet_id)
        {
            // The event can only set the mark. It is cleared only when ShowInfo runs again.
            m_txtApply.text = Localization.Get("CAR_TEAM_64");
        }
        return null;
    }

    public void OnClickItem()
    {
        if (m_callback != null)
        {
            // The row passes itself, so the owner can read m_info and move the highlight.
            m_callback(this);
        }
    }
}

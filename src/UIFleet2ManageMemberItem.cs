/*
 * Draws one row of the fleet management member list and turns its button clicks into
 * FleetDataManager requests. ShowInfo stores the member, fills the labels, dims role icons and
 * shows or hides buttons from the member's flags, and hides the whole row when given null. While
 * enabled, the row redraws itself when a member event names its char_idx, and it swaps in the
 * portrait texture when any portrait finishes loading. The click handlers read the stored member,
 * so ShowInfo must have run with non-null data first.
 */
using UnityEngine;

/// <summary>
/// 战队管理成员Item
/// </summary>
public class UIFleet2ManageMemberItem : Controller
{
    public UISprite m_background;
    public UITexture m_playerPic; //头像背景
    public UILabel m_txt_name;
    public UILabel m_txt_title;
    public UILabel m_txt_point;
    public UIButton m_btn_leader;
    public UIButton m_btn_viceLeader;
    public UIButton m_btn_Manage;
    public UIButton m_btn_handle;
    public UIGrid m_grid;

    /// <summary>
    /// Copied from FleetMyData.hasPower on each ShowInfo; it is the local player's power, not the
    /// shown member's.
    /// </summary>
    private bool m_isManager;
    private FleetMemberInfo m_memberInfo;

    void Start()
    {
    }

    void OnEnable()
    {
        // Both member events go to OnUpdateMember, which redraws only when the payload's char_idx matches
        // this row. Registration follows enable state, so hidden rows ignore the events.
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_DONATE, OnUpdateMember);
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, OnUpdateMember);
        base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_DONATE, OnUpdateMember);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, OnUpdateMember);
        base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    /// <summary>
    /// Called by the owning list and by OnUpdateMember; null deactivates the row and blanks its
    /// labels, which also makes both event handlers return early.
    /// </summary>
    public void ShowInfo(FleetMemberInfo data)
    {
        m_memberInfo = data;
        if (m_memberInfo != null)
        {
            gameObject.SetActive(true);
            SetPortraitWithPic();

            m_isManager = FleetMyData.Instance().hasPower;

            m_txt_name.text = m_memberInfo.name;
            TitleConfigInfo info = DataConfigTitle.Singleton().GetInfoByValue(m_memberInfo.pvp_score);
            m_txt_title.text = info.name;
            m_txt_point.text = m_memberInfo.alms_funds.ToString();

            m_btn_leader.gameObject.SetActive(true);
            UISprite leaderIcon = m_btn_leader.transform.GetChild(0).GetComponent<UISprite>();
            // Role icons stay on screen but are dimmed: alpha 1 when the member holds the role,
            // 0.3 when not.
            leaderIcon.alpha = m_memberInfo.isLeader ? 1 : 0.3f;

            m_btn_viceLeader.gameObject.SetActive(true);
            UISprite viceLeaderIcon = m_btn_viceLeader.transform.GetChild(0).GetComponent<UISprite>();
            viceLeaderIcon.alpha = m_memberInfo.isViceLeader ? 1 : 0.3f;
            // The vice-leader button is hidden on the leader's row, after its icon alpha has
            // already been set.
            m_btn_viceLeader.gameObject.SetActive(!m_memberInfo.isLeader);

            m_btn_Manage.gameObject.SetActive(true);
            // GetComponentInChildren skips inactive objects by default, so the button is activated
            // before the lookup; its real visibility is set on the next line but one.
            UISprite btn_manageIcon = m_btn_Manage.GetComponentInChildren<UISprite>();
            btn_manageIcon.alpha = m_memberInfo.isManage ? 1 : 0.3f;
            m_btn_Manage.gameObject.SetActive(m_memberInfo.isInFleet && !m_memberInfo.isLeader);

            m_btn_handle.gameObject.SetActive(false);

            m_btn_handle.gameObject.SetActive(true);

            UISprite btn_handleIcon = m_btn_handle.transform.GetChild(0).GetComponent<UISprite>();
            // The member's own row gets the leave icon, every other row the kick icon;
            // MakePixelPerfect resizes the sprite to the new image.
            btn_handleIcon.spriteName = m_memberInfo.isSelf ? icon_leave : icon_kick;
            btn_handleIcon.MakePixelPerfect();

            m_grid.Reposition();
        }
        else
        {
            gameObject.SetActive(false);

            m_txt_name.text = string.Empty;
            m_txt_point.text = string.Empty;
            m_txt_title.text = string.Empty;
        }
    }

    private const string icon_verify = "icon_2";
    private const string icon_kick = "icon_4";
    private const string icon_leave = "icon_3";
    private const string icon_leader = "icon_5";
    private const string icon_vice_leader = "icon_6";
    /// <summary>
    /// Shows whatever LoadingPictureByUserIdWithReturn returns for avatar_idx at once;
    /// OnHandleLoadedPortrait replaces it when the load event fires.
    /// </summary>
    private void SetPortraitWithPic()
    {
        m_playerPic.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_memberInfo.avatar_idx);
    }

    /// <summary>
    /// The event argument is ignored: each enabled row looks up its own avatar_idx, and a null
    /// lookup keeps the current texture.
    /// </summary>
    private object OnHandleLoadedPortrait(object vArg)
    {
        if (m_memberInfo == null)
        {
            return null;
        }

        Texture2D img = GetPortraitFile.Singleton().GetWithId(m_memberInfo.avatar_idx);

        LogManager.Log("OnHandleLoadedPortrait:" + img);

        if (img != null)
        {
            m_playerPic.mainTextureUnconvertedMaterial = img;
        }

        return null;
    }

    /// <summary>
    /// 查看玩家信息
    /// </summary>
    public void OnClickItem()
    {
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIPlayerDetailInfo";
        showUIInfo.pSender = m_memberInfo.char_idx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    /// <summary>
    /// 点击设置队长
    /// </summary>
    public void OnClickLeader()
    {
        if (m_memberInfo.isSelf)
        {
            return;
        }
        // Only the local fleet leader can pass on leadership; for anyone else the click does
        // nothing, and one's own row is ignored before this check.
        if (FleetMyData.Instance().IsLeader)
        {
            FleetDataManager.Instance.ReqChangeLeader(m_memberInfo.char_idx, m_memberInfo.pos, true);
        }
    }

    /// <summary>
    /// 点击副队长设置
    /// </summary>
    public void OnClickViceLeader()
    {
        if (m_memberInfo.isSelf)
        {
            return;
        }
        // Toggles the role: a vice leader is set back to plain member, anyone else is made
        // assistant.
        if (m_memberInfo.isViceLeader)
        {
            FleetDataManager.Instance.ReqChangeMemberPower(m_memberInfo.char_idx,
                m_memberInfo.pos, zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_MEMBER,true);
        }
        else
        {
            FleetDataManager.Instance.ReqChangeMemberPower(m_memberInfo.char_idx,
                m_memberInfo.pos,zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_ASSISTANT,true);
        }
        
        // Raised right after the request with the stored member; this row's OnUpdateMember redraws
        // from it, and UIFleet2My refreshes its header on the same event.
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, m_memberInfo);
    }

    /// <summary>
    /// 点击设置管理员
    /// </summary>
    public void OnClickManage()
    {
        if (m_memberInfo.isSelf)
        {
            return;
        }
        // Toggles between officer and plain member; no local event is raised here, so the row
        // redraws only when one arrives.
        if (m_memberInfo.isManage)
        {
            FleetDataManager.Instance.ReqChangeMemberPower(m_memberInfo.char_idx, m_memberInfo.pos, zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_MEMBER, true);
        }
        else
        {
            FleetDataManager.Instance.ReqChangeMemberPower(m_memberInfo.char_idx, m_memberInfo.pos, zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_OFFICER, true);
        }
    }

    /// <summary>
    /// 处理请离,离开
    /// </summary>
    public void OnClickHandle()
    {
        if (m_memberInfo.isSelf)
        {
            FleetDataManager.Instance.ReqLeaveFleet(true);
        }
        else
        {
            FleetDataManager.Instance.ReqKickMember(m_memberInfo.char_idx, m_memberInfo.name);
        }
    }

    /// <summary>
    /// 收到为成员进行修改时的反馈
    /// </summary>
    /// <param name="pSender">pSender</param>
    /// <returns></returns>
    private object OnUpdateMember(object pSender)
    {
        if (m_memberInfo == null)
        {
            return null;
        }

        // The as-cast makes any payload of another type null, so it is ignored just like an update
        // for a different member.
        FleetMemberInfo data = pSender as FleetMemberInfo;
        if (data != null && data.char_idx == m_memberInfo.char_idx)
        {
            ShowInfo(data);
        }

        return null;
    }
}

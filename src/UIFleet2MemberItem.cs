/*
 * Draws one member row of the fleet overview from a FleetMemberInfo and turns its kick or leave
 * button into a FleetDataManager request. The owner sets isSame before each ShowInfo, and the
 * portrait is replaced when the portrait-loaded event fires while the row is enabled.
 */
using UnityEngine;

/// <summary>
/// 战队成员Item
/// </summary>
public class UIFleet2MemberItem : Controller
{
    public UISprite m_leader;
    public UITexture m_playerTexture;
    public UILabel m_txt_name;
    public UILabel m_txt_point;
    public UIButton m_btn_kick;
    public UIButton m_btn_out;

    private FleetMemberInfo m_memberInfo;

    /// <summary>
    /// Set by the owner before ShowInfo; when false the points label shows "0" instead of the
    /// member's integer.
    /// </summary>
    public bool isSame;

    void Start()
    {
    }

    void OnEnable()
    {
        base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    public void ShowInfo(FleetMemberInfo data)
    {
        m_memberInfo = data;
        if (m_memberInfo != null)
        {
            SetPortraitWithPic();

            m_leader.spriteName = m_memberInfo.isLeader ? "pic5" : "icon_1";
            // Grayed when the member has no power; leaders get the pic5 sprite, everyone else
            // icon_1.
            m_leader.SetIsGray(!m_memberInfo.hasPower);
            m_leader.MakePixelPerfect();


            m_txt_name.text = m_memberInfo.name;
            m_txt_point.text = isSame ? m_memberInfo.integer.ToString() : "0";
            

            // Compared with the logged-in user's ID, so the out button appears only on the
            // player's own row.
            bool isOther = m_memberInfo.char_idx != DataUserManager.Singleton().GetUserInfo().ID;
            m_btn_out.gameObject.SetActive(!isOther);
            m_btn_kick.GetComponent<UISprite>().spriteName = m_memberInfo.isSelf ? "icon_3" : "icon_4";
            m_btn_kick.GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            // A null member only blanks the labels; hiding the row is left to the owner.
            m_txt_name.text = string.Empty;
            m_txt_point.text = string.Empty;
        }
    }

    /// <summary>
    /// 查看玩家信息
    /// </summary>
    public void OnClickItem()
    {
        if (m_memberInfo == null)
        {
            LogManager.LogError("OnClickItem -> m_memberInfo = null");
            return;
        }

        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIPlayerDetailInfo";
        showUIInfo.pSender = m_memberInfo.char_idx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    /// <summary>
    /// 离开,删除舰队成员
    /// </summary>
    public void OnClickKick()
    {
        if (m_memberInfo == null)
        {
            return;
        }
        //删除
        if (m_memberInfo.isSelf)
        {
            FleetDataManager.Instance.ReqLeaveFleet(true);
        }
        else if (FleetDataManager.Instance.CheckPower())
        {
            FleetDataManager.Instance.ReqKickMember(m_memberInfo.char_idx, m_memberInfo.name);
        }
    }

    private void SetPortraitWithPic()
    {
        m_playerTexture.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_memberInfo.avatar_idx);
    }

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
            m_playerTexture.mainTextureUnconvertedMaterial = img;
        }

        return null;
    }
}

/*
 * Draws one applicant row of the join-review list from a FleetMemberInfo and sends approve or
 * reject requests for that applicant's char_idx. ShowInfo activates and fills the row, or hides
 * and blanks it on null; the portrait set at bind time is replaced when the portrait-loaded event
 * fires while the row is enabled.
 */
using UnityEngine;


/// <summary>
/// 战队审核Item
/// </summary>
public class UIFleet2MemberVerifyItem : Controller
{
    private const string icon_verify = "icon_2";

    public UISprite m_background;
    public UITexture m_playerPic; //头像背景
    public UILabel m_txt_name;
    public UILabel m_txt_title;
    public UILabel m_txt_point;
    public UIButton m_btn_handle;

    private FleetMemberInfo m_memberInfo;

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
            gameObject.SetActive(true);
            SetPortraitWithPic();
            m_txt_name.text = m_memberInfo.name;
            // The title text comes from looking up pvp_score in the title config.
            TitleConfigInfo info = DataConfigTitle.Singleton().GetInfoByValue(m_memberInfo.pvp_score);
            m_txt_title.text = info.name;
            // The points label shows the applicant's morale, formatted by AwardTool.ChangeValue.
            m_txt_point.text = AwardTool.ChangeValue(m_memberInfo.morale, 0, false);
        }
        else
        {
            gameObject.SetActive(false);
            m_txt_name.text = string.Empty;
            m_txt_point.text = string.Empty;
            m_txt_title.text = string.Empty;
        }
    }

    private void SetPortraitWithPic()
    {
        m_playerPic.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_memberInfo.avatar_idx);
    }

    /// <summary>
    /// Ignores the event argument and re-reads this row's avatar_idx; a null lookup keeps the
    /// current texture.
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
    /// 点击审核通过按钮
    /// </summary>
    public void OnClickYes()
    {
        // Neither click handler changes the row; it changes only when the owning list redraws.
        FleetDataManager.Instance.ReqCheckPassJoinFleet(m_memberInfo.char_idx, true);
    }

    /// <summary>
    /// 点击拒绝按钮
    /// </summary>
    public void OnClickNo()
    {
        FleetDataManager.Instance.ReqDelApplyMember(m_memberInfo.char_idx);
    }
}

/*
 * One button in the VIP level list. ShowInfo sets its level, greys the button and shows the tip
 * when the player's level is below it, and shows the award mark when the reward can be drawn. On
 * the player's own level it plays the activation effect and sound once, when ProfileDataManager
 * asks for it. Clicks are forwarded to ClickFun with the item itself, and VIP level or reward flag
 * changes from the server refresh the button while it is enabled.
 */
using UnityEngine;

public class UIVipItem : Controller
{
    //UI

    public UITexture m_icon;               //等级按钮图片
    public GameObject m_select;            //vip等级可选择状态
    public UILabel m_txtTip;               //当vip等级未达到时显示
    public RegistFunction ClickFun;
    public UISprite m_award;
    public GameObject hasVipEff;

    //Data

    public int m_vipLv;                    //等级按钮等级
    private DataUserInfo user_info;

    // Use this for initialization
    void Start()
    {
        user_info = DataUserManager.Singleton().GetUserInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_level, new RegistFunction(OnVipLvChange));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_forever_reward_flag, new RegistFunction(OnVipDrawFlagChange));
    }

    void OnDisable()
    {
        hasVipEff.SetActive(false);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_level, new RegistFunction(OnVipLvChange));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_forever_reward_flag, new RegistFunction(OnVipDrawFlagChange));
    }

    public void ShowInfo(int lv)
    {
        

        m_vipLv = lv;
        // showDrawState must run first, because it reloads user_info, which ShowVipState and the
        // effect check below read.
        showDrawState();
        ShowVipState();
        m_icon.mainTexture = ResourcesManager.Singleton().LoadIconVipTexture(m_vipLv.ToString());
        m_icon.suitPic = true;
        m_icon.MakePixelPerfect();//添加texture为源图大小
        // needPlayVipActivation is cleared after the first matching item plays, so the effect
        // plays once.
        if(user_info.VipLevel == m_vipLv && ProfileDataManager.Instance.needPlayVipActivation)
        {
            hasVipEff.SetActive(true);
            SoundManager.Singleton().m_SoundEffect.Play(SoundID.VIP_LIGHT);
            ProfileDataManager.Instance.needPlayVipActivation = false;
        }
    }
    void showDrawState()
    {
        user_info = DataUserManager.Singleton().GetUserInfo();
        // The award mark shows only when the reward is not drawn and the player's level reaches
        // this one; for example, a player at level 4 sees it on undrawn levels 1 to 4.
        bool hasDraw = isDrawVipRewardFinished() ? false : ((int)user_info.VipLevel >= m_vipLv ? true : false);
        m_award.gameObject.SetActive(hasDraw);
    }
    public void OnClickVip()
    {
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        if (ClickFun != null)
        {
            ClickFun(this);
        }
    }

    /// <summary>
    /// 显示vip状态
    /// </summary>
    private void ShowVipState()
    {
        // Levels above the player's level are greyed and show the tip.
        bool isEmpty = (int)user_info.VipLevel < m_vipLv;
        m_icon.SetIsGray(isEmpty);
        m_txtTip.gameObject.SetActive(isEmpty);
    }
    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="bo"></param>
    public void SetSelect(bool bo)
    {
        m_select.gameObject.SetActive(bo);
    }


    /// <summary>
    /// vip等级奖励是否领取过
    /// </summary>
    /// <returns></returns>
    private bool isDrawVipRewardFinished()
    {
        // Uses the same bit layout as the draw request: bit m_vipLv of vip_forever_reward_flag.
        int flag = 1 << m_vipLv;
        return ((DataUserManager.Singleton().GetUserInfo().vip_forever_reward_flag & (uint)flag) == 0) ? false : true;
    }

    object OnVipDrawFlagChange(object pSender)
    {
        showDrawState();
        return null;
    }
    object OnVipLvChange(object pSender)
    {
        // Re-running ShowInfo with the same level refreshes all of the button's states.
        ShowInfo(m_vipLv);//动态更新按钮状态
        return null;
    }
}

/*
 * An achievement icon that, when canClick is set, opens the UIHonor panel for its m_type on click.
 * ShowInfo loads the icon for a given stage and toggles a reward effect, and that effect is
 * refreshed whenever an achievement change for m_type arrives.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

public class UIHonorItem : Controller
{
    public UITexture m_icon;
    public uint m_type;
    public GameObject m_eff;
    public bool canClick = true;

    private AchievementConfigInfo m_config;

    void Start()
    {
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, new RegistFunction(OnUserCheckHonor));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, new RegistFunction(OnUserCheckHonor));
    }

    /// <summary>
    /// 显示成就信息
    /// </summary>
    /// <param name="step"></param>
    public void ShowInfo(int step)
    {
        // Stage 0 means no stage is reached yet: the icon is greyed and stage 1's config supplies
        // the picture.
        if (step == 0)
        {
            m_icon.SetIsGray(true);
            step = 1;
        }
        CheckEffect();
        m_config = DataConfigAchievement.Singleton().GetAchievementConfigInfo(m_type, (uint)step);
        if (m_config != null)
        {
            m_icon.mainTexture = ResourcesManager.Singleton().LoadIconAchievementTexture(m_config.Icon);
            m_icon.MakePixelPerfect();
        }
    }

    public void OnClick()
    {
        if (!canClick) return;

        LogManager.Log(m_type);
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIHonor";
        showInfo.pSender = m_type;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    private void CheckEffect()
    {
        // Icons that can't be clicked never touch the effect, so it keeps whatever state it
        // already has.
        if (canClick)
        {
            bool has = AchievementDataManager.Singleton().HasReward(m_type);
            m_eff.SetActive(has);
        }
    }

    object OnUserCheckHonor(object pSender)
    {
        RepAchievementChange rsp = pSender as RepAchievementChange;
        if (rsp != null && rsp.type == m_type)
        {
            CheckEffect();
        }
        return null;
    }
}

using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.unit;
using zenvodor.protocol;

/// <summary>
/// Guides (tutorial steps) and the guide flags kept in the character's client settings.
/// GuideFlag holds the function guides already seen (one bit per GUIDE_* constant); it is copied
/// from the server's settings by DataUserInfo. Every change of a flag is written into the settings
/// and sent back with REQ_CLIENT_SETTINGS, so the server keeps them across logins.
/// A guide is a run of steps in the Guide table: guide 611 is followed by 612, 613... while the
/// table has them. The shown step goes out on EVENT_GUIDE_UPDATE (null when the guide ends).
/// </summary>
public class UIGuideManager : Controller
{
    /// <summary>
    /// The step on screen. screenId is the name of the screen that was current when the step was
    /// shown; that screen advances the guide with updateGuide.
    /// </summary>
    public class GuideInfo
    {
        public uint id;
        public string screenId;
    }

    public static ulong GuideFlag = 0;

    // Bits in the order of the guide ids (classic 61x, team 71x, owner 81x, reward 91x,
    // relay 101x, online 111x).
    public static ulong GUIDE_Classic_1 = 1ul << 0;
    public static ulong GUIDE_Classic_2 = 1ul << 1;
    public static ulong GUIDE_Classic_3 = 1ul << 2;
    public static ulong GUIDE_Team_1 = 1ul << 3;
    public static ulong GUIDE_Team_2 = 1ul << 4;
    public static ulong GUIDE_Team_3 = 1ul << 5;
    public static ulong GUIDE_Owner_1 = 1ul << 6;
    public static ulong GUIDE_Owner_2 = 1ul << 7;
    public static ulong GUIDE_Reward_1 = 1ul << 8;
    public static ulong GUIDE_Reward_2 = 1ul << 9;
    public static ulong GUIDE_Reward_3 = 1ul << 10;
    public static ulong GUIDE_Relay_1 = 1ul << 11;
    public static ulong GUIDE_Relay_2 = 1ul << 12;
    public static ulong GUIDE_Relay_3 = 1ul << 13;
    public static ulong GUIDE_Online_1 = 1ul << 14;
    public static ulong GUIDE_Online_2 = 1ul << 15;
    public static ulong GUIDE_Online_3 = 1ul << 16;

    private static UIGuideManager m_Interface;

    private uint m_CurGuideId;
    private GuideInfo m_CurGuideInfo;

    public static UIGuideManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }

    public GuideInfo getCurGuideInfo()
    {
        return m_CurGuideInfo;
    }

    public void setCurGuideId(uint id)
    {
        m_CurGuideId = id;
    }

    public void showGuide()
    {
        showGuideById(m_CurGuideId);
    }

    public void showGuideById(int id)
    {
        showGuideById((uint)id);
    }

    public void showGuideById(uint id)
    {
        m_CurGuideId = id;
        UIBase vCurrentUI = UIManager.Singleton() != null ? UIManager.Singleton().GetCurrentUI() : null;
        m_CurGuideInfo = new GuideInfo();
        m_CurGuideInfo.id = id;
        m_CurGuideInfo.screenId = vCurrentUI != null ? vCurrentUI.name : string.Empty;
        SendEvent(GameEvent.EventGuide.EVENT_GUIDE_UPDATE, m_CurGuideInfo);
    }

    /// <summary>
    /// Goes on to the next step of the guide on screen, or ends it when the table has no next step.
    /// </summary>
    public void updateGuide()
    {
        if (m_CurGuideInfo == null)
        {
            return;
        }
        uint vNextID = m_CurGuideInfo.id + 1;
        if (DataConfigGuide.Singleton().m_IDList.Contains(vNextID))
        {
            showGuideById(vNextID);
        }
        else
        {
            m_CurGuideInfo = null;
            SendEvent(GameEvent.EventGuide.EVENT_GUIDE_UPDATE, null);
        }
    }

    public void setGuideFlag(ulong flag)
    {
        GuideFlag |= flag;
        GetSettings().guide_function_flag = GuideFlag;
        SendSettings();
    }

    /// <summary>
    /// Sets (flag true) or clears bit id of the career guide flags.
    /// </summary>
    public void setGuideInCareerFlag(int id, bool flag)
    {
        ClientSetting vSettings = GetSettings();
        if (flag)
        {
            vSettings.guide_career_flag |= (uint)(1 << id);
        }
        else
        {
            vSettings.guide_career_flag &= ~(uint)(1 << id);
        }
        SendSettings();
    }

    public void setGuideCostTime(float time)
    {
        GetSettings().guide_user_cost_time = (uint)time;
        SendSettings();
    }

    public void setGuideUserControlFlag(int flag)
    {
        GetSettings().guide_user_control_flag = (byte)flag;
        SendSettings();
    }

    public void setGreenHandGuideUserControlFlag(int flag)
    {
        GetSettings().guide_greenhand_user_control_flag = (byte)flag;
        SendSettings();
    }

    public void setDetectorsSpeedFlag()
    {
        GetSettings().DetectorsSpeed++;
        SendSettings();
    }

    public void setDetertorsInjectionFlag()
    {
        GetSettings().DetertorsInjection++;
        SendSettings();
    }

    public void setDetertorsCheatingFlag()
    {
        GetSettings().DetertorsCheating++;
        SendSettings();
    }

    public void setPayBillMsg(List<UserBillInfo> list)
    {
        GetSettings().payBillList = list;
        SendSettings();
    }

    private ClientSetting GetSettings()
    {
        return DataUserManager.Singleton().GetUserInfo().bin_client_settings.client_settings;
    }

    private void SendSettings()
    {
        c2ss.ReqClientSettings vReq = new c2ss.ReqClientSettings();
        vReq.bin_client_settings = DataUserManager.Singleton().GetUserInfo().bin_client_settings;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CLIENT_SETTINGS, vReq);
    }
}

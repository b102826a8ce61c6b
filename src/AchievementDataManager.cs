using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Holds the player's achievement state per type (RepShowAchievementList, RepAchievementChange)
/// and the queue of stages newly reached, which UIGetAchievement shows one after another.
/// </summary>
public class AchievementDataManager : DataUserBase
{
    /// <summary>
    /// Shows the test buttons on the achievement rows (debug console).
    /// </summary>
    public static bool AchievementTest = false;

    private static AchievementDataManager m_instance = null;
    public static AchievementDataManager Singleton()
    {
        return m_instance;
    }

    private Dictionary<uint, DataAchievementInfo> m_InfoDic = new Dictionary<uint, DataAchievementInfo>();
    private List<AchievementConfigInfo> m_NewList = new List<AchievementConfigInfo>();

    public AchievementDataManager()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACHIEVEMENT_LIST_INFO, OnHandleAchievementList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, OnHandleAchievementChange);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACHIEVEMENT_LIST_INFO, OnHandleAchievementList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, OnHandleAchievementChange);
    }

    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit)
        {
            return;
        }
        m_InfoDic.Clear();
        m_NewList.Clear();
    }

    private object OnHandleAchievementList(object pSender)
    {
        RepShowAchievementList rep_msg = pSender as RepShowAchievementList;
        if (rep_msg == null)
        {
            return null;
        }
        for (ushort i = 0; i < rep_msg.amount; i++)
        {
            BinAchievementData2C elem = rep_msg.Get(i);
            m_InfoDic[elem.type] = new DataAchievementInfo(elem);
        }
        SetIsInit(true);
        return null;
    }

    private object OnHandleAchievementChange(object pSender)
    {
        RepAchievementChange rep_msg = pSender as RepAchievementChange;
        if (rep_msg == null)
        {
            return null;
        }
        DataAchievementInfo info;
        if (!m_InfoDic.TryGetValue(rep_msg.type, out info))
        {
            BinAchievementData2C elem = new BinAchievementData2C();
            elem.type = rep_msg.type;
            info = new DataAchievementInfo(elem);
            m_InfoDic[rep_msg.type] = info;
        }
        switch (rep_msg.updata_event)
        {
            case 1://达成新阶段
                if (rep_msg.achievement_stage > info.Elem.achievement_stage)
                {
                    AchievementConfigInfo config = DataConfigAchievement.Singleton().GetAchievementConfigInfo(rep_msg.type, rep_msg.achievement_stage);
                    if (config != null)
                    {
                        AddNewAchievement(config);
                    }
                }
                info.Elem.achievement_stage = (byte)rep_msg.achievement_stage;
                info.Elem.progress_count = rep_msg.progress_count;
                break;
            case 2://进度
                info.Elem.progress_count = rep_msg.progress_count;
                break;
            case 3://领取了奖励
                info.Elem.drawAwardFlag = (byte)rep_msg.praise_stage;
                break;
        }
        info.Config = DataAchievementInfo.GetCurConfig(info.Elem);
        return null;
    }

    /// <summary>
    /// Queues a newly reached stage; the first one opens UIGetAchievement, whose OK button walks
    /// the rest of the queue.
    /// </summary>
    private void AddNewAchievement(AchievementConfigInfo config)
    {
        m_NewList.Add(config);
        if (m_NewList.Count == 1)
        {
            ShowUIInfo showinfo = new ShowUIInfo();
            showinfo.UIName = "UIGetAchievement";
            showinfo.pSender = GetFristNewAchievement(true);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
        }
    }

    /// <summary>
    /// The state of one type, or null while the server has sent nothing for it.
    /// </summary>
    public DataAchievementInfo GetAchievementInfo(uint type)
    {
        DataAchievementInfo info;
        m_InfoDic.TryGetValue(type, out info);
        return info;
    }

    /// <summary>
    /// The oldest newly reached stage; remove takes it off the queue.
    /// </summary>
    public AchievementConfigInfo GetFristNewAchievement(bool remove)
    {
        if (m_NewList.Count == 0)
        {
            return null;
        }
        AchievementConfigInfo config = m_NewList[0];
        if (remove)
        {
            m_NewList.RemoveAt(0);
        }
        return config;
    }

    public void clearNewList()
    {
        m_NewList.Clear();
    }

    /// <summary>
    /// True when a reached stage of the type is not claimed yet.
    /// </summary>
    public bool HasReward(uint type)
    {
        DataAchievementInfo info = GetAchievementInfo(type);
        return info != null && info.Elem.achievement_stage > info.Elem.drawAwardFlag;
    }

    public bool IsHaveReward()
    {
        foreach (uint type in m_InfoDic.Keys)
        {
            if (HasReward(type))
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Keeps the open or closed state of each server activity type, filled from the login list and
 * updated by status broadcasts. Both handlers go through SetActivity, which creates an entry the
 * first time a type appears and overwrites it afterwards. SetIsInit(false) clears the dictionary,
 * and IsRaceOpen answers from it.
 */
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using zenvodor.app.activity;

/// <summary>
/// Which server activities are open: the list sent at login and the broadcasts when one opens or
/// closes.
/// </summary>
public class DataUserActivity : DataUserBase
{
    private Dictionary<ActivityType, ActivityInfo> m_ActivityDic = new Dictionary<ActivityType, ActivityInfo>();

    void OnEnable()
    {
        // Handlers are registered only while the component is enabled, so messages that arrive
        // while it is disabled are not recorded.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, OnHandleActivityInitList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityUpdate);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, OnHandleActivityInitList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityUpdate);
    }

    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (!IsInit)
        {
            // Clearing here means only statuses received after the reset are reported.
            m_ActivityDic.Clear();
        }
    }

    private object OnHandleActivityInitList(object pSender)
    {
        RepActivityOpenInitList rep_msg = pSender as RepActivityOpenInitList;
        if (rep_msg == null)
        {
            return null;
        }
        // Reads exactly amount elements; any later entries of elems are ignored.
        for (int i = 0; i < rep_msg.amount; i++)
        {
            ActivityOpenInitElem elem = rep_msg.elems[i];
            SetActivity(elem.activity_Type, elem.status, elem.countdown_time, elem.car_team_period);
        }
        // The component is marked initialised only after every element has been stored.
        SetIsInit(true);
        return null;
    }

    private object OnHandleActivityUpdate(object pSender)
    {
        RepActivityStatusUpdate rep_msg = pSender as RepActivityStatusUpdate;
        if (rep_msg == null)
        {
            return null;
        }
        // Countdown and period come from the inner union, not from the message itself.
        ActivityStatusUnion union = rep_msg.innerUnion.activityInfo;
        SetActivity(rep_msg.activity_type, rep_msg.status, union.countdown_time, union.car_team_period);
        return null;
    }

    private void SetActivity(ActivityType type, ActivityEvent status, uint countdown_time, uint car_team_period)
    {
        ActivityInfo info;
        if (!m_ActivityDic.TryGetValue(type, out info))
        {
            info = new ActivityInfo();
            info.activityType = type;
            m_ActivityDic[type] = info;
        }
        info.activityStatus = status;
        info.countdown_time = countdown_time;
        info.carTeamPeriod = car_team_period;
        // Whole seconds since the app started; the cast drops the fraction, so 12.9 becomes 12.
        info.receiveTime = (uint)UnityEngine.Time.realtimeSinceStartup;
    }

    public ActivityInfo GetActivityInfo(ActivityType type)
    {
        ActivityInfo info;
        m_ActivityDic.TryGetValue(type, out info);
        return info;
    }

    public bool IsRaceOpen(ActivityType type)
    {
        ActivityInfo info = GetActivityInfo(type);
        // False both for a type never received and for any status other than open.
        return info != null && info.activityStatus == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN;
    }

    public bool IsRaceOpen(uint type)
    {
        // The number is cast straight to the enum, and a value with no stored entry simply returns
        // false.
        return IsRaceOpen((ActivityType)type);
    }
}

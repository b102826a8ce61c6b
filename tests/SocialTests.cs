using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static zenvodor.protocol.ss2c;
using static GameSession;

/// <summary>
/// Social jobs (mail, task award, fleet create) through the first commit's managers and
/// NetClient against the game server stand-in on a free loopback port.
/// </summary>
[Collection("Engine")]
public class SocialTests : IDisposable
{
    private GameSession m_Session;
    private NetTests.NetProbe m_Probe;
    private GameObject m_Data;

    public SocialTests()
    {
        m_Session = new GameSession();
        m_Probe = m_Session.m_Probe;
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
        m_Data = new GameObject("DataUserManager");
    }

    public void Dispose()
    {
        m_Session.Dispose();
    }

    [Fact]
    public void FinishedTaskAwardIsClaimed()
    {
        m_Session.EnterGame("s2", "Tasker2");
        TaskNetManager tasks = m_Data.AddComponent<TaskNetManager>();

        tasks.ReqGetTaskAward(7, 0, 0);
        tasks.ReqTaskTest(7, 0, 1);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE].Count > 0);
        // The first claim came before the task was done and got no answer.
        Assert.Single(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE]);

        tasks.ReqGetTaskAward(7, 0, 0);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE].Count > 1);
        RepTaskChange change = m_Probe.Last<RepTaskChange>(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE);
        Assert.Equal((byte)zenvodor.app.task.TaskUpdataEvent.UPDATE_TASK_EVENT_AWARD, change.updata_event);
        Assert.Equal(7u, change.taskID);
        Assert.Equal(zenvodor.app.task.TaskState.TASK_STATUS_END, change.info.state);
    }

    [Fact]
    public void SignatureIsSetAndShownInThePlayerDetail()
    {
        uint charID = m_Session.EnterGame("s6", "Signer6");
        FriendsNetManager friends = m_Data.AddComponent<FriendsNetManager>();
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT, GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO);

        // As UISignSetting.OnClickBtnSetSign sends it.
        zenvodor.protocol.c2ss.reqSignName req = new zenvodor.protocol.c2ss.reqSignName();
        req.sign_name = System.Text.Encoding.UTF8.GetBytes("Drift_or_die");
        req.ToBin();
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_SIGN_NAME_SETTINGS, req);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT].Count > 0);
        Assert.Equal((byte)1, m_Probe.Last<repSignNameOpt>(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT).op_type);

        friends.ReqSearchPlayer(charID);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO].Count > 0);
        Assert.Equal("Drift_or_die", m_Probe.Last<RepPlayerDetailInfo>(GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO).info.sign_name);
    }

    [Fact]
    public void ActivenessChestIsClaimedOnceItsPointsAreReached()
    {
        m_Session.EnterGame("s7", "Active7");
        ActivityActiveDataManager active = m_Data.AddComponent<ActivityActiveDataManager>();
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO, GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CHANGE);

        // Three races won reach the second step of Active row 1: 20 points.
        active.SendTestActiveInfo(1, 3);
        RunUntil(() => active.GetValueWithType(1) == 3);

        // The 60-point chest is refused, the 20-point chest is given once.
        active.SendGetActiveItem(3);
        active.SendGetActiveItem(1);
        active.SendGetActiveItem(1);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO].Count > 0);
        // Answered after the second claim, which got nothing.
        active.SendTestActiveInfo(1, 3);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CHANGE].Count > 1);
        Assert.Single(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO]);
        RepShowActiveList list = m_Probe.Last<RepShowActiveList>(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO);
        Assert.Equal(3u, Array.Find(list.elems, e => (uint)e.type == 1).value);
    }
}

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
    public void MailListIsReadAndItsAttachmentClaimed()
    {
        m_Session.EnterGame("s1", "Mailer1");
        EmailDataManager mails = m_Data.AddComponent<EmailDataManager>();

        // As the debug console does, then as the mail centre does on opening.
        mails.SendTestMailMsg();
        RunUntil(() => mails.m_DicAllMail.Count == 2);
        Assert.Equal(1, mails.GetUnreadMailCount());
        Assert.Equal(1, mails.GetUnreadFriendMailCount());
        mails.SendMailListMsg();
        RunUntil(() => mails.m_DicAllMail.Count == 2);

        RepMailListElem withItem = mails.m_ListAllMail.Find(m => m.item_type_count > 0);
        mails.SendReadMailMsg(withItem.message_idx);
        RunUntil(() => withItem.Main_content != null);
        Assert.Equal((ushort)5, withItem.Main_content.normal.carry_item_count);
        Assert.Equal(0, mails.GetUnreadMailCount());

        // As UiMessageDetail.OnRecvClick does for a mail with attachments.
        mails.SendTakeMailMsg(withItem.message_idx, 1);
        RunUntil(() => !mails.m_DicAllMail.ContainsKey(withItem.message_idx));
        Assert.Single(mails.m_ListAllMail);

        // The friend request mail is declined (UiMessageDetail.OnCancelClick).
        mails.SendDeleteMailMsg(new ulong[] { mails.m_ListAllMail[0].message_idx });
        RunUntil(() => mails.m_DicAllMail.Count == 0);
    }

    [Fact]
    public void FleetIsCreatedWithThePlayerAsLeader()
    {
        uint charID = m_Session.EnterGame("s3", "Leader3");
        FleetNetManager fleets = m_Data.AddComponent<FleetNetManager>();

        fleets.ReqCreateWorldCarTeam("Comets", 2);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT].Count > 0);
        RepCarTeamOperationResult result = m_Probe.Last<RepCarTeamOperationResult>(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
        Assert.Equal(zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE, result.event_type);
        Assert.Equal("Comets", result.createTeam.team_name);
        Assert.Equal(charID, result.createTeam.master_char_idx);
        Assert.Equal(2, result.createTeam.morale_index);
    }

    [Fact]
    public void FleetIsFoundInTheListAndDonatedTo()
    {
        uint charID = m_Session.EnterGame("s4", "Leader4");
        FleetNetManager fleets = m_Data.AddComponent<FleetNetManager>();
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_GROUP_LIST);
        fleets.ReqCreateWorldCarTeam("Meteors", 0);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT].Count > 0);
        uint teamID = m_Probe.Last<RepCarTeamOperationResult>(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT).createTeam.team_idx;

        // As FleetDataManager.ReqGlobalFleetList pages the team list from the start.
        fleets.ReqCarTeamList(0);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_GROUP_LIST].Count > 0);
        RepCarTeamList list = m_Probe.Last<RepCarTeamList>(GameEvent.WebEvent.kMSGIDX_REP_GROUP_LIST);
        RepCarTeamListElem mine = Array.Find(list.elems, e => e != null && e.team_idx == teamID);
        Assert.Equal("Meteors", mine.team_name);
        Assert.Equal("Leader4", mine.master_name);
        Assert.Equal((byte)1, mine.member_count);

        fleets.ReqMoneyDonateFleet(50);
        fleets.ReqMoneyDonateFleet(30);
        RunUntil(() => m_Probe.Last<RepCarTeamOperationResult>(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT).memberDonate.group_funds == 80);
        Assert.Equal(80u, m_Probe.Last<RepCarTeamOperationResult>(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT).memberDonate.alms_funds_count);
    }

    [Fact]
    public void PlayerIsSearchedButGetsNoStaminaUnlessFollowed()
    {
        uint charID = m_Session.EnterGame("s5", "Seeker5");
        FriendsNetManager friends = m_Data.AddComponent<FriendsNetManager>();
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO, GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT);

        friends.ReqSearchPlayer(charID);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO].Count > 0);
        RepPlayerDetailInfo found = m_Probe.Last<RepPlayerDetailInfo>(GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO);
        Assert.Equal((byte)1, found.op_type);
        Assert.Equal(charID, found.info.char_id);
        Assert.Equal("Seeker5", found.info.name);

        friends.ReqGivePowerToPlayer(charID);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT].Count > 0);
        Assert.Equal(zenvodor.app.unit.PresentResult.eNOT_FRIEND, m_Probe.Last<RepPresentResult>(GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT).result);
    }
    [Fact]
    public void FleetApplicantIsApprovedByTheLeader()
    {
        m_Data.AddComponent<DataUserManager>();
        m_Session.EnterGame("s8", "Leader8");
        FleetDataManager fleets = FleetDataManager.Instance;
        FleetNetManager.Instance.ReqCreateWorldCarTeam("Comets8", 0);
        RunUntil(() => fleets.HasCarTeam);
        fleets.ReqMyFleetData();
        RunUntil(() => FleetMyData.Instance().GetMyMemberData != null);
        Assert.Equal("Comets8", FleetMyData.Instance().name);
        Assert.Equal(1u, FleetMyData.Instance().lv);
        // As the fleet settings' join style: by application only.
        fleets.ReqChangeJoinStyle(zenvodor.app.team.GroupJoinType.GROUP_JOIN_TYPE_APPLY);
        RunUntil(() => FleetMyData.Instance().join_type == zenvodor.app.team.GroupJoinType.GROUP_JOIN_TYPE_APPLY);

        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Session, "s8b", "Rookie8"))
        {
            uint rookie = m_Session.CharacterOf("s8b").m_Info.char_id;
            // The second player applies, as FleetNetManager.ReqJoinCarTeam builds it.
            zenvodor.protocol.c2ss.ReqCarTeamOperation apply = new zenvodor.protocol.c2ss.ReqCarTeamOperation();
            apply.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN;
            apply.join_member_type = zenvodor.app.team.JoinMemberType.JOIN_MEMBER_JOIN_TYPE;
            apply.car_team_idx = FleetMyData.Instance().fleet_id;
            typeof(ProgressJobsTests.Peer).GetMethod("Send", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(peer, new object[] { apply });
            RunUntil(() => peer.Last<RepCarTeamOperationResult>() != null);
            Assert.Equal(0u, m_Session.CharacterOf("s8b").m_Info.group);

            // The applicant page on opening, then its pass button (UIFleet2MemberVerifyItem).
            fleets.ReqFleetApplyList(true, false);
            RunUntil(() => fleets.applyMemberList.Exists(m => m.char_idx == rookie));
            fleets.ReqCheckPassJoinFleet(rookie);
            RunUntil(() => FleetMyData.Instance().GetMemberData(rookie) != null);
            Assert.Equal("Rookie8", FleetMyData.Instance().GetMemberData(rookie).name);
            RunUntil(() => m_Session.CharacterOf("s8b").m_Info.group == FleetMyData.Instance().fleet_id);
        }
    }

    [Fact]
    public void EmptyChatLineAndEmptyNameAreNotSent()
    {
        m_Data.AddComponent<DataUserManager>();
        uint id = m_Session.EnterGame("s9", "Talker9");
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REQ_CHAT, GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, GameEvent.UIEvent.EVENT_UI_SHOW_UITIP);

        // The chat screen's send button with nothing typed, then with a line.
        ChatDataManager.Singleton().SendMsg("", zenvodor.app.chat.ChatType.CT_WORLD);
        ChatDataManager.Singleton().SendMsg("gg", zenvodor.app.chat.ChatType.CT_WORLD);
        RunUntil(() => ChatDataManager.Singleton().mWorldChatInfoList.Exists(i => i.sender_idx == id));
        Assert.Single(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REQ_CHAT]);

        // The creation screen's start button with a blank name: a tip, no request.
        UIPPCreateCharacter create = new GameObject("UIPPCreateCharacter").AddComponent<UIPPCreateCharacter>();
        create.m_CharInput = new GameObject("Input").AddComponent<UIInput>();
        create.m_CharInput.value = "   ";
        create.SendMessage("OnCreateClicked", create.gameObject);
        Assert.Single(m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP]);
        Assert.Empty(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER]);
    }
}

using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using zenvodor.protocol.c2ls;
using zenvodor.protocol.fep2c;
using zenvodor.protocol.login;
using zenvodor.protocol.ls2c;
using zenvodor.protocol.ws2c;
using static GameSession;

/// <summary>
/// The login flow of the first commit (NetGameFlow, NetReLoginFlow) through NetClient against the
/// game server stand-in, run in this process on a free loopback port.
/// </summary>
[Collection("Engine")]
public class NetTests : IDisposable
{
    /// <summary>
    /// Records the argument of every event it is registered for.
    /// </summary>
    public class NetProbe : Controller
    {
        /// <summary>
        /// Keyed by event id; each list holds the arguments in the order the events were raised.
        /// </summary>
        public Dictionary<uint, List<object>> m_Got = new Dictionary<uint, List<object>>();

        public void Watch(params uint[] ids)
        {
            foreach (uint id in ids)
            {
                // An id already watched is skipped, so it gets no second handler and its recorded
                // list is not reset.
                if (m_Got.ContainsKey(id))
                {
                    continue;
                }
                m_Got[id] = new List<object>();
                uint key = id;
                // The handler only appends the argument to its id's list and returns null.
                RegistEvent(id, arg => { m_Got[key].Add(arg); return null; });
            }
        }

        public T Last<T>(uint id) where T : class
        {
            List<object> got = m_Got[id];
            // Gives null when nothing was recorded yet, and also when the newest argument is not a
            // T, since the cast uses as.
            return got.Count == 0 ? null : got[got.Count - 1] as T;
        }
    }

    private GameSession m_Session;
    private NetProbe m_Probe;

    public NetTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_Accounts["test"] = "123456";
        m_Session = new GameSession(settings);
        m_Probe = m_Session.m_Probe;
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, GameEvent.WebEvent.kMSGIDX_REP_ENTERGAME,
            GameEvent.WebEvent.EVENT_WEB_DISCONNECT);
    }

    public void Dispose()
    {
        m_Session.Dispose();
    }

    [Fact]
    public void DeveloperLoginCreatesACharacterAndEntersTheMainScene()
    {
        m_Session.Login("a5", "secret");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST].Count > 0);
        // A fresh account such as a5 starts with no characters, so the list reports a count of 0.
        Assert.Equal(0, m_Probe.Last<RepCharacterList>(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST).char_count);

        // As UICreateCharacter does once the name is accepted.
        ReqCreateCharacter req = new ReqCreateCharacter();
        req.char_data.name = "Racer5";
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, req);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > 0);

        zenvodor.protocol.ss2c.CharacterInfo info = m_Probe.Last<zenvodor.protocol.ss2c.CharacterInfo>(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO);
        Assert.Equal("Racer5", info.char_info.name);
        zenvodor.protocol.ss2c.EnterScene scene = m_Probe.Last<zenvodor.protocol.ss2c.EnterScene>(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE);
        Assert.Equal((ulong)GlobalCacheValueManager.MainUISceneId, scene.location.scene_obj_idx);
    }

    [Fact]
    public void EnterSceneReadsTheCreateRuleInTheOrderItIsWritten()
    {
        zenvodor.app.scene.CreateInstanceRule rule = new zenvodor.app.scene.CreateInstanceRule();
        rule.sub_rule_type = zenvodor.app.scene.InstanceRuleType.IRT_GOLD;
        rule.max_allow_player_count = 1;
        zenvodor.app.scene.CreateInstanceRule read = new zenvodor.app.scene.CreateInstanceRule();
        // The rule goes through ToBin and back through FromBin; both fields coming back equal
        // shows the read order matches the write order.
        read.FromBin(new Net.ByteArray(rule.ToBin()));
        Assert.Equal(zenvodor.app.scene.InstanceRuleType.IRT_GOLD, read.sub_rule_type);
        Assert.Equal(1u, read.max_allow_player_count);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        m_Session.Login("test", "wrong");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_LOGIN].Count > 1);
        Assert.Equal(LoginResult.kLoginAccountOrPasswordError, m_Probe.Last<RepLogin>(GameEvent.WebEvent.kMSGIDX_REP_LOGIN).login_result);
        Assert.Empty(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST]);
    }

    [Fact]
    public void LostConnectionIsReportedAndReconnectEntersTheSameCharacter()
    {
        m_Session.EnterGame("a7", "Racer7");

        // Closing every server-side session of a7 drops the client's link, which the client
        // reports as EVENT_WEB_DISCONNECT.
        foreach (Session session in m_Session.m_Server.SessionsOf("a7"))
        {
            session.Close();
        }
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.EVENT_WEB_DISCONNECT].Count > 0);

        // As NetReLoginFlow does to reconnect: the one character is entered again at once.
        m_Session.Login("a7", "secret");
        // Waits for an enter-scene reply beyond the first, which came from the entry before the
        // link was closed.
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > 1);
        Assert.Equal(RepEnterGame.Result.Success, m_Probe.Last<RepEnterGame>(GameEvent.WebEvent.kMSGIDX_REP_ENTERGAME).result);
        Assert.Equal("Racer7", m_Probe.Last<zenvodor.protocol.ss2c.CharacterInfo>(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO).char_info.name);
    }
}

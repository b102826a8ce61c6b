/*
 * Keeps a client-side cache of rank-award mails, filled from server replies and kept in step with
 * take and add notifications. Mails are stored twice, in a list for index order and a dictionary
 * keyed by award_idx for duplicate checks and removal, and every add or remove touches both.
 * Finishing a level clears the cache and requests a fresh list, while a socket connect only clears
 * it. After a list or new-mail message, refresh events go out through Facade and a sound plays, so
 * views can re-read through the getters.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.unit;


public class EmailAwardsDataManager : Controller
{
    /// <summary>
    /// Arrival order of mails; the UI reads it by position through GetMailByIndex and must stay
    /// matched with m_DicAllMail.
    /// </summary>
    public List<RepRankAwardInfoListElem> m_ListAllMail = new List<RepRankAwardInfoListElem>();
    /// <summary>
    /// Same mails keyed by award_idx; an id already present is skipped, so resent mails are not
    /// duplicated.
    /// </summary>
    public Dictionary<ulong, RepRankAwardInfoListElem> m_DicAllMail = new Dictionary<ulong, RepRankAwardInfoListElem>();

    public EmailAwardsDataManager()
    {
    }

    /// <summary>
    /// 全局缓存库单例
    /// </summary>
    static EmailAwardsDataManager m_instance = null;
    /// <summary>
    /// Returns the instance that last ran Awake, so it is null until that happens.
    /// </summary>
    public static EmailAwardsDataManager Singleton()
    {
        return EmailAwardsDataManager.m_instance;
    }

    void Awake()
    {
        m_instance = this;
    }
    void OnEnable()
    {
        // Each handler registered here is removed in OnDisable with the same event id and
        // delegate, so a disabled object stops changing the cache.
        this.RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_INFO_LIST,       OnAwardsListMsg);
        this.RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_GAIN_RANK_AWARD_RESULT,     OnGetAwardsMailMsg);
        this.RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_OPERATOR,        OnNotifyMailMsg);
        this.RegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CONNECTED,                OnHandleSocketConnect);
        this.RegistEvent((uint)GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }
    // When Disable unregister
    void OnDisable()
    {
        this.UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_INFO_LIST,       OnAwardsListMsg);
        this.UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_GAIN_RANK_AWARD_RESULT,     OnGetAwardsMailMsg);
        this.UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_OPERATOR,        OnNotifyMailMsg);
        this.UnRegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CONNECTED,                    OnHandleSocketConnect);
        this.UnRegistEvent((uint)GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH,     OnHandleInitLevelFinish);
    }


    /// <summary>
    /// A new connection drops the cached mails without requesting a list.
    /// </summary>
    object OnHandleSocketConnect(object arg)
    {
        ClearAllMail();

        return null;
    }

    /// <summary>
    /// Clearing first means the level always starts with only what the new list reply brings.
    /// </summary>
    object OnHandleInitLevelFinish(object pSender)
    {
        ClearAllMail();
        SendMailListMsg();
        return null;
    }

    /// <summary>
    /// Only an index below the list count returns a mail; a larger one logs an error and returns
    /// null, so callers must check for null.
    /// </summary>
    public RepRankAwardInfoListElem GetMailByIndex(int idx)
    {
        if (m_ListAllMail.Count > idx)
        {
            return m_ListAllMail[idx];
        }
        else
        {
            LogManager.LogError("GetMailByIndex - idx error:" + idx);
            return null;
        }
    }

    public int GetMailCount()
    {
        return m_DicAllMail.Count;
    }

    /// <summary>
    /// Returns the same count as GetMailCount: every cached mail is counted, whatever its read
    /// state.
    /// </summary>
    public int GetUnreadMailCount()
    {
        return m_DicAllMail.Count;
    }

    public void ClearAllMail()
    {
        m_DicAllMail.Clear();
        m_ListAllMail.Clear();
    }

    /// <summary>
    /// Maps an award type to a numeric mail type, for example CHAR_RANK_AWARD_FISSION gives 7; any
    /// type not listed passes through as its own enum value.
    /// </summary>
    public uint GetMailType(zenvodor.app.mail.CharRankAwardType instance_type)
    {
        switch (instance_type)
        {
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_EXTREM:
                return 101;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_FISSION:
                return 7;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_BEAST:
                return 100;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_RUN:
                return 102;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_IMP_COIN:
                return 103;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_LIMIT:
                return 104;
            case zenvodor.app.mail.CharRankAwardType.CharRankAwardType_CarTeam:
                return 11;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_ACTIVITY:
                return 105;
            default:
                return (uint)instance_type;
        }
    }
    
    /// <summary>
    /// The cache is emptied after the request is sent, so the list reply that arrives through
    /// OnAwardsListMsg refills it from scratch.
    /// </summary>
    public void SendMailListMsg()
    {
        LogManager.Log("[packet]SendAwardsListMsg");
        ReqGlobalTimeRankAwardList req = new ReqGlobalTimeRankAwardList();
        SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REQ_GLOBAL_TIME_RANK_AWARD_LIST, req);
        ClearAllMail();
    }

    /// <summary>
    /// Asks the server to hand out one award by its award_idx; the mail is removed locally only
    /// when OnGetAwardsMailMsg sees a successful result.
    /// </summary>
    public void SendTakeMailMsg(ulong mail_message_idx)
    {
        LogManager.Log("[packet]SendTakeAwardsMsg");
        ReqGainGlobalTimeRankAward req = new ReqGainGlobalTimeRankAward();
        req.award_idx = mail_message_idx;
        SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REQ_GAIN_GLOBAL_TIME_RANK_AWARD, req);
    }

    public void SendTestMailMsg()
    {
        LogManager.Log("[packet]SendTestAwardsMsg");
        ReqTestCreateGlobalTimeRankAward req = new ReqTestCreateGlobalTimeRankAward();
        SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REQ_TEST_CREATE_GLOBAL_TIEM_RANK_AWARD, req);
    }

    /// <summary>
    /// Merges one list reply into the cache, skipping ids already held.
    /// </summary>
    object OnAwardsListMsg(object pSender)
    {
        LogManager.Log("[packet]OnAwardsListMsg");
        RepRankAwardInfoList msg = pSender as RepRankAwardInfoList;
        LogManager.Log("[award]OnAwardsListMsg - mail count" + msg.amount);
        // An empty reply returns early, so no refresh events go out and no sound plays.
        if (msg.amount == 0)
            return null;
        // Reads elems up to msg.amount, so amount must not exceed the number of elements sent.
        for (int i = 0; i < msg.amount; ++i)
        {
            RepRankAwardInfoListElem tmpmail = msg.elems[i];
            if (!m_DicAllMail.ContainsKey(tmpmail.award_idx))
            {
                m_DicAllMail.Add(tmpmail.award_idx, tmpmail);
                m_ListAllMail.Add(tmpmail);
            }

        }

        // These three events and the sound also fire when every mail in the reply was already
        // cached.
        Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REFRESH_MAIL_TIPS, null);
        Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, null);
        Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_DELETE_MSG, null);
        SoundManager.Singleton().m_SoundEffect.Play("Message_tip");
        return null;
    }

    object OnGetAwardsMailMsg(object pSender)
    {
        LogManager.Log("[packet]OnGetAwardsMsg");
        RepGainRankAwardResult msg = pSender as RepGainRankAwardResult;
        // Only a result of 1 changes the cache; any other result leaves the mail in place and
        // sends no event.
        if (msg.result == 1)
        {
            //成功
            LogManager.Log("[awards]OnGetAwardsMailMsg ID:" + msg.award_idx);
            m_DicAllMail.Remove(msg.award_idx);
            // Walks the list to find the matching mail, because the list has no key lookup.
            foreach (var item in m_ListAllMail)
            {
                if (item.award_idx == msg.award_idx)
                {
                    m_ListAllMail.Remove(item);
                    // Leaving the loop right after Remove is required, since continuing a foreach
                    // over a list changed during the walk throws.
                    break;
                }
            }
            Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_DELETE_MSG, 8u);
        }
        return null;
    }

    /// <summary>
    /// Handles a server push about a single mail; opt_type 1 adds it, and 2 or any other value
    /// changes nothing.
    /// </summary>
    object OnNotifyMailMsg(object pSender)
    {
        LogManager.Log("[packet]OnNotifyMailMsg");
        RepRankAwardOpterator msg = pSender as RepRankAwardOpterator;
        switch (msg.opt_type)
        {
            case 1:
                //新的邮件
                RepRankAwardInfoListElem tmpmail = msg.data;
                // Applies the same duplicate check as the list reply, but here the refresh events
                // and sound fire even when the mail was already present.
                if (!m_DicAllMail.ContainsKey(tmpmail.award_idx))
                {
                    m_DicAllMail.Add(tmpmail.award_idx, tmpmail);
                    m_ListAllMail.Add(tmpmail);
                }
                Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REFRESH_MAIL_TIPS, null);
                Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, null);
                Facade.Singleton().SendEvent((uint)GameEvent.WebEvent.kMSGIDX_DELETE_MSG, null);
                SoundManager.Singleton().m_SoundEffect.Play("Message_tip");
                break;
            case 2:
                break;
        }
        return null;
    }

}

/*
 * Caches game notices sent by the server in one dictionary and answers UI queries about them.
 * Replies arrive as events that are registered only while the component is enabled. The list,
 * update, delete and award-result handlers each change the cache and then call RefreshTips, which
 * broadcasts two events so mail tips and mail views can redraw. A web connect event empties the
 * cache without broadcasting. Requests go out through SendEvent, and sending one never touches the
 * cache; only the handlers change it.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.game_notice;
using zenvodor.app.unit;

/// <summary>
/// Holds the server's game notices keyed by msg_idx: plain notices (some carry an award) and the
/// scrolling marquee notices shown by PublicNoticeView.
/// </summary>
public class NoticeDataManager : Controller
{
    /// <summary>
    /// The key is the notice index: data.msg_idx for list entries and message_idx for update,
    /// delete and award replies, so the two must agree for lookups to hit.
    /// </summary>
    public Dictionary<uint, NotifyNoticeListElem> m_DicAllNotice = new Dictionary<uint, NotifyNoticeListElem>();

    static NoticeDataManager m_instance = null;
    /// <summary>
    /// Set in Awake, so this returns null before any instance has woken, and the last instance to
    /// wake wins.
    /// </summary>
    public static NoticeDataManager Singleton()
    {
        return NoticeDataManager.m_instance;
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        // Each registration here is undone in OnDisable, so while disabled no reply is applied and
        // the cache keeps its old contents.
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_LIST, OnNoticeListMsg);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_UPDATE, OnNoticeUpdateMsg);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_DELETE, OnNoticeDeleteMsg);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GET_NOTICE_RESULT, OnNoticeAwardResultMsg);
        this.RegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, OnHandleSocketConnect);
    }

    void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_LIST, OnNoticeListMsg);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_UPDATE, OnNoticeUpdateMsg);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_DELETE, OnNoticeDeleteMsg);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GET_NOTICE_RESULT, OnNoticeAwardResultMsg);
        this.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, OnHandleSocketConnect);
    }

    object OnHandleSocketConnect(object arg)
    {
        // A new connection drops every cached notice. No refresh event is sent, so tips change
        // only when the next reply is handled.
        m_DicAllNotice.Clear();
        return null;
    }

    public void SendNoticeListMsg()
    {
        LogManager.Log("[packet]SendNoticeListMsg");
        ReqGetCharNoticeList req = new ReqGetCharNoticeList();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GET_CHAR_NOTICE_LIST, req);
    }

    public void SendGetNoticeAward(uint message_idx)
    {
        LogManager.Log("[packet]SendGetNoticeAward");
        ReqGetNoticeAward req = new ReqGetNoticeAward();
        // message_idx is the cache key. The entry is marked taken only when OnNoticeAwardResultMsg
        // later gets a NONE result for it.
        req.message_idx = message_idx;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_NOTICE_AWARD, req);
    }

    /// <summary>
    /// The marquee notices, in arrival order.
    /// </summary>
    public List<NotifyNoticeListElem> getCircleNotice()
    {
        List<NotifyNoticeListElem> list = new List<NotifyNoticeListElem>();
        foreach (NotifyNoticeListElem notice in m_DicAllNotice.Values)
        {
            if (notice.data.msg_type == JalvoLiaNotice.GAME_NOTICE_TYPE_TROTTING)
            {
                list.Add(notice);
            }
        }
        return list;
    }

    /// <summary>
    /// Plain notices whose award can still be taken.
    /// </summary>
    public int GetUnreadNoticeCount()
    {
        // Example: one plain notice still allowed, one plain notice already taken and one allowed
        // marquee notice give a count of 1.
        int count = 0;
        foreach (NotifyNoticeListElem notice in m_DicAllNotice.Values)
        {
            if (notice.data.msg_type == JalvoLiaNotice.GAME_NOTICE_TYPE_NOTICE && notice.get_type == ENoticeGetType.NOTICE_GET_TYPE_ALLOW_GET)
            {
                count++;
            }
        }
        return count;
    }

    object OnNoticeListMsg(object pSender)
    {
        NotifyNoticeList msg = pSender as NotifyNoticeList;
        if (msg == null)
            return null;
        // Entries are merged, not replaced: notices absent from this list stay cached, and a
        // repeated index keeps the later element. Only the first amount elements are read.
        for (int i = 0; i < msg.amount; ++i)
        {
            m_DicAllNotice[msg.elems[i].data.msg_idx] = msg.elems[i];
        }
        RefreshTips();
        return null;
    }

    object OnNoticeUpdateMsg(object pSender)
    {
        RepGameNoticeUpdate msg = pSender as RepGameNoticeUpdate;
        if (msg == null)
            return null;
        NotifyNoticeListElem notice;
        // An unknown index creates a new entry marked as still takeable. A known one keeps its
        // get_type, so a taken award stays taken across updates.
        if (!m_DicAllNotice.TryGetValue(msg.message_idx, out notice))
        {
            notice = new NotifyNoticeListElem();
            notice.get_type = ENoticeGetType.NOTICE_GET_TYPE_ALLOW_GET;
            m_DicAllNotice[msg.message_idx] = notice;
        }
        notice.data = msg.data;
        notice.cooldown = msg.cooldown;
        notice.continued_seconds = msg.continued_seconds;
        RefreshTips();
        return null;
    }

    object OnNoticeDeleteMsg(object pSender)
    {
        RepGameNoticeDel msg = pSender as RepGameNoticeDel;
        if (msg == null)
            return null;
        // Removing an index that is not cached does nothing, but the refresh events are still
        // sent.
        m_DicAllNotice.Remove(msg.message_idx);
        RefreshTips();
        return null;
    }

    object OnNoticeAwardResultMsg(object pSender)
    {
        NotifyNoticeAwardResult msg = pSender as NotifyNoticeAwardResult;
        if (msg == null)
            return null;
        NotifyNoticeListElem notice;
        // Only a NONE result on a cached notice marks it taken. Any other result, or an unknown
        // index, leaves the cache as it was and just refreshes.
        if (msg.result_type == ECharNoticeAwardResultType.CHAR_NOTICE_AWARD_RESULT_TYPE_NONE && m_DicAllNotice.TryGetValue(msg.notice_idx, out notice))
        {
            notice.get_type = ENoticeGetType.NOTICE_GET_TYPE_ALREADY;
        }
        RefreshTips();
        return null;
    }

    void RefreshTips()
    {
        // Both events carry no payload and fire after every handled reply, even one that changed
        // nothing.
        Facade.Singleton().SendEvent(GameEvent.WebEvent.kMSGIDX_REFRESH_MAIL_TIPS, null);
        Facade.Singleton().SendEvent(GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, null);
    }
}

/*
 * Keeps the player's mail list in step with the server. It requests the list, stores replies
 * without duplicates, and applies read, take and delete results to the stored mails. Every handler
 * that changes mails ends with RefreshTips, which fires the two mail UI events. A reconnect or a
 * new list request empties both collections first, so the next list reply rebuilds them. Unread
 * counts are computed on demand by walking the list.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.mail;

/// <summary>
/// Holds the player's ordinary mails (system and friend mails), keyed by message_idx in the
/// dictionary and kept in arrival order in the list; the two must be changed together.
/// </summary>
public class EmailDataManager : Controller
{
    public List<RepMailListElem> m_ListAllMail = new List<RepMailListElem>();
    public Dictionary<ulong, RepMailListElem> m_DicAllMail = new Dictionary<ulong, RepMailListElem>();

    static EmailDataManager m_instance = null;
    public static EmailDataManager Singleton()
    {
        // Null until Awake has run on the component.
        return EmailDataManager.m_instance;
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MAIL_LIST, OnMailListMsg);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_READ_MAIL, OnReadMailMsg);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MAIL_COMMAND, OnMailCommandMsg);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_DELETE_MAIL, OnDeleteMailMsg);
        // A new connection drops all stored mail, so the list has to be requested again to refill
        // it.
        this.RegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, OnHandleSocketConnect);
    }

    void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MAIL_LIST, OnMailListMsg);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_READ_MAIL, OnReadMailMsg);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MAIL_COMMAND, OnMailCommandMsg);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_DELETE_MAIL, OnDeleteMailMsg);
        this.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, OnHandleSocketConnect);
    }

    object OnHandleSocketConnect(object arg)
    {
        ClearAllMail();
        return null;
    }

    public void ClearAllMail()
    {
        m_DicAllMail.Clear();
        m_ListAllMail.Clear();
    }

    /// <summary>
    /// Friend mails are the stamina gift (2) and the friend request (3); every other type is a
    /// system mail.
    /// </summary>
    public static bool IsFriendMail(RepMailListElem mail)
    {
        return mail.message_type == (byte)EMailContentType.NOTICE_TYPE_RELATION_PHYSICAL
            || mail.message_type == (byte)EMailContentType.NOTICE_TYPE_ADD_RELATION;
    }

    public static bool IsRead(RepMailListElem mail)
    {
        // Either the local has_read field or the server's readed bit marks a mail as read.
        return mail.has_read || (mail.flags & (uint)EMailFlags.MAIL_FLAG_READED) != 0;
    }

    public int GetUnreadMailCount()
    {
        int count = 0;
        foreach (RepMailListElem mail in m_ListAllMail)
        {
            // Friend mails are left out, so this count and GetUnreadFriendMailCount never overlap.
            // For example, one unread friend request and two unread system mails give 2 here and 1
            // there.
            if (!IsFriendMail(mail) && !IsRead(mail))
            {
                count++;
            }
        }
        return count;
    }

    public int GetUnreadFriendMailCount()
    {
        int count = 0;
        foreach (RepMailListElem mail in m_ListAllMail)
        {
            if (IsFriendMail(mail) && !IsRead(mail))
            {
                count++;
            }
        }
        return count;
    }

    public void SendMailListMsg()
    {
        LogManager.Log("[packet]SendMailListMsg");
        ReqMailList req = new ReqMailList();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MAIL_LIST, req);
        // As for the award mails, the reply is the only content.
        ClearAllMail();
    }

    public void SendReadMailMsg(ulong mail_message_idx)
    {
        LogManager.Log("[packet]SendReadMailMsg");
        ReqReadMail req = new ReqReadMail();
        req.mail_message_idx = mail_message_idx;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_READ_MAIL, req);
    }

    public void SendTakeMailMsg(ulong mail_message_idx, int delete_mail)
    {
        LogManager.Log("[packet]SendTakeMailMsg");
        ReqTakeMail req = new ReqTakeMail();
        req.mail_message_idx = mail_message_idx;
        // Only the low byte of delete_mail is sent, so 256 would arrive as 0.
        req.delete_mail = (byte)delete_mail;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TAKE_MAIL, req);
    }

    public void SendDeleteMailMsg(ulong[] mailIds)
    {
        LogManager.Log("[packet]SendDeleteMailMsg");
        // Both protocol namespaces are imported with using static and each has a ReqDeleteMail, so
        // the name is written out in full.
        zenvodor.protocol.c2ss.ReqDeleteMail req = new zenvodor.protocol.c2ss.ReqDeleteMail();
        req.amount = (ushort)mailIds.Length;
        for (int i = 0; i < mailIds.Length && i < req.elems.Length; i++)
        {
            req.elems[i] = mailIds[i];
        }
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_DELETE_MAIL, req);
    }

    public void SendTestMailMsg()
    {
        LogManager.Log("[packet]SendTestMailMsg");
        ReqMailTest req = new ReqMailTest();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MAIL_TEST, req);
    }

    object OnMailListMsg(object pSender)
    {
        RepMailList msg = pSender as RepMailList;
        if (msg == null)
            return null;
        for (int i = 0; i < msg.amount; ++i)
        {
            RepMailListElem tmpmail = msg.elems[i];
            // A mail already held is skipped, so a repeated idx neither duplicates the list entry
            // nor throws from Dictionary.Add.
            if (!m_DicAllMail.ContainsKey(tmpmail.message_idx))
            {
                // The flag bit is folded into has_read once here, so later checks can rely on the
                // field as well.
                tmpmail.has_read = IsRead(tmpmail);
                m_DicAllMail.Add(tmpmail.message_idx, tmpmail);
                m_ListAllMail.Add(tmpmail);
            }
        }
        RefreshTips();
        // The sound plays whenever the reply carries entries, even if every one of them was
        // already held.
        if (msg.amount > 0)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Message_tip");
        }
        return null;
    }

    object OnReadMailMsg(object pSender)
    {
        RepReadMail msg = pSender as RepReadMail;
        RepMailListElem mail;
        // Replies for a mail that is no longer held are ignored.
        if (msg == null || !m_DicAllMail.TryGetValue(msg.message_idx, out mail))
            return null;
        // The list and the dictionary share this element, so the body set here shows through both.
        mail.Main_content = msg.mail_content;
        mail.has_read = true;
        RefreshTips();
        return null;
    }

    object OnMailCommandMsg(object pSender)
    {
        RepMailCommand msg = pSender as RepMailCommand;
        if (msg == null)
            return null;
        // Any error leaves the stored mail untouched.
        if (msg.error_type != EMailCommandError.MAIL_COMMAND_ERROR_NULL)
        {
            // The error names are the text keys, as for the other result enums.
            TipManager.Instance.ShowTip(Localization.Get(msg.error_type.ToString()));
            return null;
        }
        RepMailListElem mail;
        if (m_DicAllMail.TryGetValue(msg.message_idx, out mail))
        {
            // The attachments are taken; the mail itself goes with NotifyDeleteMail when it was
            // taken with delete.
            mail.item_type_count = 0;
            mail.count_char_mod = 0;
            // has_read is set as well, so the mail stops counting as unread.
            mail.has_read = true;
        }
        RefreshTips();
        return null;
    }

    object OnDeleteMailMsg(object pSender)
    {
        zenvodor.protocol.ss2c.ReqDeleteMail msg = pSender as zenvodor.protocol.ss2c.ReqDeleteMail;
        if (msg == null)
            return null;
        for (int i = 0; i < msg.amount; ++i)
        {
            RepMailListElem mail;
            // Ids that are not held are skipped; a found mail is removed from both collections so
            // they stay matched.
            if (m_DicAllMail.TryGetValue(msg.elems[i], out mail))
            {
                m_DicAllMail.Remove(msg.elems[i]);
                m_ListAllMail.Remove(mail);
            }
        }
        RefreshTips();
        return null;
    }

    void RefreshTips()
    {
        Facade.Singleton().SendEvent(GameEvent.WebEvent.kMSGIDX_REFRESH_MAIL_TIPS, null);
        Facade.Singleton().SendEvent(GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, null);
    }
}

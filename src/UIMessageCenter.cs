/*
 * Lists one kind of message at a time and opens a row's detail on click. ShowList destroys the
 * previous rows and builds a ContentInfo for each current entry through GetMailContent,
 * GetAwardContent or GetNoticeContent. AddRow then clones the hidden prefab and keys that info and
 * the detail window name by the row's object name in two dictionaries that OnClickItem reads back.
 * For an unread mail the click only records its id in m_ReadingMail and asks the server;
 * OnHandleReadMail matches the reply against that id, stores the content and opens the detail.
 * Handlers are registered in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.mail;
using zenvodor.app.game_notice;

/// <summary>
/// The message centre (UIMainInterface.OpenMailButtonOnClick). Its tabs list the system mails and
/// the friend mails of EmailDataManager, the award mails of EmailAwardsDataManager and the notices
/// of NoticeDataManager; a row opens its detail window (UiMessageDetail, UiMessageAwardsDetail,
/// UiMessageNoticeDetail) with the row's ContentInfo. A mail is read from the server before its
/// detail opens, since the detail's receive button needs its content.
/// </summary>
public class UIMessageCenter : UIBase
{
    /// <summary>
    /// Every row shares this button id, so all row clicks reach OnClickItem. It is also the prefix
    /// of row names: AddRow appends the row's index, giving keys such as UIMessageCenter_Item0.
    /// </summary>
    public const string ITEM_ID = "UIMessageCenter_Item";

    public GameObject m_ItemPrefab;
    public UIGrid m_Grid;
    public UILabel m_EmptyLabel;

    private enum Tab
    {
        Email,
        Friend,
        Awards,
        Notice,
    }

    /// <summary>
    /// Kept across showings: ShowUI doesn't reset it, so reopening the window shows the tab last
    /// chosen.
    /// </summary>
    private Tab m_Tab = Tab.Email;
    /// <summary>
    /// Index of the mail whose content was requested, or 0 when none is pending. A read reply for
    /// any other index is ignored, and a newer click on another unread mail replaces it.
    /// </summary>
    private ulong m_ReadingMail;
    /// <summary>
    /// Both dictionaries are keyed by row object name, filled together in AddRow and cleared
    /// together in ShowList, so they always hold the same keys.
    /// </summary>
    private Dictionary<string, UIMessageItemBase.ContentInfo> m_RowInfo = new Dictionary<string, UIMessageItemBase.ContentInfo>();
    private Dictionary<string, string> m_RowDetail = new Dictionary<string, string>();

    void Awake()
    {
        // The template stays inactive so it never shows as a row; AddRow activates each clone.
        m_ItemPrefab.SetActive(false);
    }

    void OnEnable()
    {
        RegistFunctionWithButtonID(ButtonID.UIMessageCenter.ReturnButton, OnClickReturn);
        RegistFunctionWithButtonID(ButtonID.UIMessageCenter.EmailButton, OnClickEmail);
        RegistFunctionWithButtonID(ButtonID.UIMessageCenter.FriendButton, OnClickFriend);
        RegistFunctionWithButtonID(ButtonID.UIMessageCenter.AwardsButton, OnClickAwards);
        RegistFunctionWithButtonID(ButtonID.UIMessageCenter.NoticeButton, OnClickNotice);
        RegistFunctionWithButtonID(ITEM_ID, OnClickItem);
        // A changed mail list and a deletion both rebuild the current tab.
        RegistListen(GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, OnHandleMailUpdate);
        RegistListen(GameEvent.WebEvent.kMSGIDX_DELETE_MSG, OnHandleMailUpdate);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_READ_MAIL, OnHandleReadMail);
        // Rows are built after this call, so AddRow runs InitButtonMessage on each new row itself.
        InitButtonMessage(transform);
    }

    void OnDisable()
    {
        UnRegistFunctionWithButtonID(ButtonID.UIMessageCenter.ReturnButton, OnClickReturn);
        UnRegistFunctionWithButtonID(ButtonID.UIMessageCenter.EmailButton, OnClickEmail);
        UnRegistFunctionWithButtonID(ButtonID.UIMessageCenter.FriendButton, OnClickFriend);
        UnRegistFunctionWithButtonID(ButtonID.UIMessageCenter.AwardsButton, OnClickAwards);
        UnRegistFunctionWithButtonID(ButtonID.UIMessageCenter.NoticeButton, OnClickNotice);
        UnRegistFunctionWithButtonID(ITEM_ID, OnClickItem);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, OnHandleMailUpdate);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_DELETE_MSG, OnHandleMailUpdate);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_READ_MAIL, OnHandleReadMail);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // Dropping the pending id means that a read reply asked for before this showing no longer
        // opens a detail.
        m_ReadingMail = 0;
        ShowList();
    }

    object OnClickReturn(object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, GlobalConst.UIMessageCenter);
        return null;
    }

    object OnClickEmail(object arg)
    {
        m_Tab = Tab.Email;
        ShowList();
        return null;
    }

    object OnClickFriend(object arg)
    {
        m_Tab = Tab.Friend;
        ShowList();
        return null;
    }

    object OnClickAwards(object arg)
    {
        m_Tab = Tab.Awards;
        ShowList();
        return null;
    }

    object OnClickNotice(object arg)
    {
        m_Tab = Tab.Notice;
        ShowList();
        return null;
    }

    object OnHandleMailUpdate(object arg)
    {
        // While the window is hidden the rebuild is skipped; ShowUI rebuilds on the next showing
        // anyway.
        if (!IsHide)
        {
            ShowList();
        }
        return null;
    }

    /// <summary>
    /// A row of a mail not read yet asks for its content; the detail opens with the reply.
    /// </summary>
    object OnClickItem(object arg)
    {
        GameObject vRow = arg as GameObject;
        UIMessageItemBase.ContentInfo vInfo;
        if (vRow == null || !m_RowInfo.TryGetValue(vRow.name, out vInfo))
        {
            return null;
        }
        // This lookup can't miss once TryGetValue has succeeded, because AddRow fills both
        // dictionaries with the same key.
        string vDetail = m_RowDetail[vRow.name];
        RepMailListElem vMail;
        // Only mail rows wait for the server, and only while their Main_content is still null.
        // Award and notice rows, mails already read and mails no longer in m_DicAllMail open at
        // once with the row's info.
        if (vDetail == GlobalConst.UiMessageDetail && EmailDataManager.Singleton().m_DicAllMail.TryGetValue(vInfo.id, out vMail) && vMail.Main_content == null)
        {
            // Recorded before the request so that OnHandleReadMail can match the reply.
            m_ReadingMail = vInfo.id;
            EmailDataManager.Singleton().SendReadMailMsg(vInfo.id);
            return null;
        }
        ShowDetail(vDetail, vInfo);
        return null;
    }

    object OnHandleReadMail(object pSender)
    {
        RepReadMail vMsg = pSender as RepReadMail;
        RepMailListElem vMail;
        // The reply is dropped when it isn't a RepReadMail, when the window is hidden, when it
        // answers a different mail than the last one requested, or when the mail has left the
        // dictionary.
        if (vMsg == null || IsHide || vMsg.message_idx != m_ReadingMail || !EmailDataManager.Singleton().m_DicAllMail.TryGetValue(vMsg.message_idx, out vMail))
        {
            return null;
        }
        m_ReadingMail = 0;
        // Caching the content on the mail entry lets later clicks on that mail open directly. The
        // ContentInfo is rebuilt instead of reusing the row's, because GetMailContent only adds
        // attachments once Main_content is set.
        vMail.Main_content = vMsg.mail_content;
        ShowDetail(GlobalConst.UiMessageDetail, GetMailContent(vMail));
        return null;
    }

    void ShowDetail(string vDetail, UIMessageItemBase.ContentInfo vInfo)
    {
        ShowUIInfo vShow = new ShowUIInfo();
        vShow.UIName = vDetail;
        vShow.pSender = vInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShow);
    }

    void ShowList()
    {
        // The child list is copied because reparenting changes the grid's children while they are
        // being enumerated. The parent is cleared because Unity destroys objects only at the end
        // of the frame, and Reposition below would otherwise still lay out the old rows.
        foreach (Transform vChild in new List<Transform>(m_Grid.GetChildList()))
        {
            vChild.parent = null;
            Destroy(vChild.gameObject);
        }
        m_RowInfo.Clear();
        m_RowDetail.Clear();
        switch (m_Tab)
        {
            case Tab.Email:
            case Tab.Friend:
                foreach (RepMailListElem vMail in EmailDataManager.Singleton().m_ListAllMail)
                {
                    // Comparing the two flags keeps friend mails on the Friend tab and every other
                    // mail on the Email tab.
                    if (EmailDataManager.IsFriendMail(vMail) == (m_Tab == Tab.Friend))
                    {
                        AddRow(GlobalConst.UiMessageDetail, GetMailContent(vMail), vMail.sender_name);
                    }
                }
                break;
            case Tab.Awards:
                foreach (RepRankAwardInfoListElem vAward in EmailAwardsDataManager.Singleton().m_ListAllMail)
                {
                    AddRow(GlobalConst.UiMessageAwardsDetail, GetAwardContent(vAward), string.Empty);
                }
                break;
            case Tab.Notice:
                // Only notices of type GAME_NOTICE_TYPE_NOTICE are listed, in the dictionary's
                // enumeration order.
                foreach (NotifyNoticeListElem vNotice in NoticeDataManager.Singleton().m_DicAllNotice.Values)
                {
                    if (vNotice.data.msg_type == JalvoLiaNotice.GAME_NOTICE_TYPE_NOTICE)
                    {
                        AddRow(GlobalConst.UiMessageNoticeDetail, GetNoticeContent(vNotice), string.Empty);
                    }
                }
                break;
        }
        // The empty label follows the number of rows built, so a tab whose entries are all
        // filtered out also shows it.
        m_EmptyLabel.gameObject.SetActive(m_RowInfo.Count == 0);
        m_Grid.Reposition();
    }

    void AddRow(string vDetail, UIMessageItemBase.ContentInfo vInfo, string vSender)
    {
        GameObject vRow = (GameObject)GameObject.Instantiate(m_ItemPrefab);
        NGUITools.SetLayerWithAttach(vRow, m_Grid.gameObject, Vector3.zero);
        // The index is taken before this row is stored, so names run upwards from ITEM_ID plus 0
        // and stay unique within one listing.
        vRow.name = ITEM_ID + m_RowInfo.Count;
        vRow.SetActive(true);
        // NGUI delivers clicks only to objects with a collider. The UIButtonMessage carries
        // ITEM_ID so that the click is routed to OnClickItem.
        if (vRow.GetComponent<Collider>() == null)
        {
            vRow.AddComponent<BoxCollider>();
        }
        UIButtonMessage vMessage = vRow.GetComponent<UIButtonMessage>() ?? vRow.AddComponent<UIButtonMessage>();
        vMessage.ButtonID = ITEM_ID;
        // The first label under the row shows the text; a row without one gets a label on its
        // root.
        UILabel vLabel = vRow.GetComponentInChildren<UILabel>() ?? vRow.AddComponent<UILabel>();
        vLabel.text = string.IsNullOrEmpty(vSender) ? vInfo.Title : vInfo.Title + " " + vSender;
        m_RowInfo[vRow.name] = vInfo;
        m_RowDetail[vRow.name] = vDetail;
        InitButtonMessage(vRow.transform);
    }

    /// <summary>
    /// The texts of the mail's type (Email table) and its attachments: the item of a normal mail,
    /// the currencies a friend sent.
    /// </summary>
    UIMessageItemBase.ContentInfo GetMailContent(RepMailListElem vMail)
    {
        UIMessageItemBase.ContentInfo vInfo = new UIMessageItemBase.ContentInfo();
        vInfo.id = vMail.message_idx;
        // Title, content and button text come from the Email table row for the mail's type; an
        // unknown type leaves them null.
        EamilConfigInfo vConfig = DataConfigEmail.Singleton().GetInfo(vMail.message_type);
        if (vConfig != null)
        {
            vInfo.Title = vConfig.Title;
            vInfo.Content = vConfig.Content;
            vInfo.Button = vConfig.Button;
        }
        vInfo.frient_name = vMail.sender_name;
        ReadMailNotice vContent = vMail.Main_content;
        // Before a mail is read there are no attachments, so list rows never carry items for
        // unread mails.
        if (vContent == null)
        {
            return vInfo;
        }
        switch ((EMailContentType)vMail.message_type)
        {
            case EMailContentType.MAIL_CONTENT_TYPE_NORMAL:
                // A normal mail with a zero item count shows no attachment.
                if (vContent.normal.carry_item_count > 0)
                {
                    AddItem(vInfo, EAwardType.AWARD_TYPE_ITEM, vContent.normal.carry_item_type_idx, vContent.normal.carry_item_count);
                }
                break;
            case EMailContentType.NOTICE_TYPE_RELATION_PHYSICAL:
                // At most three currencies are added, fewer when count_char_mod is smaller: a
                // count of 5 adds entries 0 to 2, and a count of 2 adds entries 0 and 1.
                for (int i = 0; i < vContent.relation_give_item.count_char_mod && i < 3; i++)
                {
                    vInfo.frined_gold = vContent.relation_give_item.char_mod_value[0];
                    AddItem(vInfo, EAwardType.AWARD_TYPE_CURRENT, vContent.relation_give_item.char_mod_type[i], vContent.relation_give_item.char_mod_value[i]);
                }
                break;
        }
        return vInfo;
    }

    UIMessageItemBase.ContentInfo GetAwardContent(RepRankAwardInfoListElem vAward)
    {
        UIMessageItemBase.ContentInfo vInfo = new UIMessageItemBase.ContentInfo();
        vInfo.id = vAward.award_idx;
        // The text row is chosen by the mail type that EmailAwardsDataManager maps the race's
        // instance type to. The race fields below are copied for the detail window.
        EamilConfigInfo vConfig = DataConfigEmail.Singleton().GetInfo(EmailAwardsDataManager.Singleton().GetMailType(vAward.award_info.instance_type));
        if (vConfig != null)
        {
            vInfo.Title = vConfig.Title;
            vInfo.Content = vConfig.Content;
            vInfo.Button = vConfig.Button;
        }
        vInfo.race_ins_type = vAward.award_info.instance_type;
        vInfo.race_idx = vAward.award_info.pass_idx;
        vInfo.race_rank = vAward.award_info.ranking;
        // Both the award count and the array length bound the loop, so a count larger than the
        // array stops at the array's end.
        for (int i = 0; i < vAward.award_info.award_count && i < vAward.award_info.award_item.Length; i++)
        {
            CharaRankAwardItem vItem = vAward.award_info.award_item[i];
            // Prop awards become items; every other award type is shown as a currency.
            EAwardType vType = vItem.type == EMRankAwardType.ERank_Award_Prop ? EAwardType.AWARD_TYPE_ITEM : EAwardType.AWARD_TYPE_CURRENT;
            AddItem(vInfo, vType, vItem.template_idx, vItem.num);
        }
        return vInfo;
    }

    UIMessageItemBase.ContentInfo GetNoticeContent(NotifyNoticeListElem vNotice)
    {
        UIMessageItemBase.ContentInfo vInfo = new UIMessageItemBase.ContentInfo();
        vInfo.id = vNotice.data.msg_idx;
        // The caption is a fixed UTF-8 buffer, so its trailing NUL padding is trimmed.
        vInfo.Title = System.Text.Encoding.UTF8.GetString(vNotice.data.caption).TrimEnd('\0');
        vInfo.Content = vNotice.data.context_str;
        vInfo.Button = Localization.Get("COMMON_KNOW", true);
        // Set only when the notice may still be claimed and carries at least one award.
        vInfo.need_send_msg = vNotice.get_type == zenvodor.app.unit.ENoticeGetType.NOTICE_GET_TYPE_ALLOW_GET && vNotice.data.bin_award.award_count > 0;
        for (int i = 0; i < vNotice.data.bin_award.award_count && i < vNotice.data.bin_award.award.Length; i++)
        {
            // Each award entry's value is used as the id and its expend as the count.
            AddItem(vInfo, vNotice.data.bin_award.award[i].type, vNotice.data.bin_award.award[i].value, vNotice.data.bin_award.award[i].expend);
        }
        return vInfo;
    }

    void AddItem(UIMessageItemBase.ContentInfo vInfo, EAwardType vType, uint vID, uint vCount)
    {
        UIMessageItemBase.ItemInfo vItem = new UIMessageItemBase.ItemInfo();
        vItem.mType = vType;
        vItem.mItemType = vID;
        vItem.mItemCount = vCount;
        vInfo.m_ListItem.Add(vItem);
    }
}

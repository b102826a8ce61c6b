/*
 * Shows one ordinary mail and acts on it. ShowUI takes a ContentInfo, finds the mail record in
 * EmailDataManager by its id, fills body placeholders according to message_type, sets the receive
 * label and cancel button for friend requests and fills up to four reward slots. Each button first
 * closes the window and then acts on the stored id: cancel deletes the mail, close deletes it when
 * its config's AutoDelete is 0, and receive claims attachments after a bag-space estimate, accepts
 * a friend request, runs car-team checks or just deletes the mail. OnClickInfo, called from the
 * receive tip, opens the ranking screen that matches the mail's content type.
 */
using System;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.mail;

public class UiMessageDetail : UIBase
{
    public UILabel m_TitleText;
    public UILabel m_ContentText;
    public UILabel m_RecvButtonText;
    public GameObject m_ItemObj;
    public GameObject m_CancelButton;

    // 消息数据
    private ulong m_message_idx = 0;
    /// <summary>
    /// Set by ShowUI; its id is copied to m_message_idx, which all button handlers use to find the
    /// mail again.
    /// </summary>
    private UIMessageItemBase.ContentInfo m_content_info = null;

    void Start()
    {
    }

    // Use this for initialization
    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_content_info = (pSender as UIMessageItemBase.ContentInfo);
        m_message_idx = m_content_info.id;
        m_TitleText.text = m_content_info.Title;
        m_RecvButtonText.text = m_content_info.Button;

        RepMailListElem res;
        // When the id is unknown res stays null: no placeholder is replaced, the cancel button
        // hides and the reward slots are still filled.
        EmailDataManager.Singleton().m_DicAllMail.TryGetValue(m_message_idx, out res);
        string content = m_content_info.Content;
        if (res != null)
        {
            switch (res.message_type)
            {
                //邮件类--申请回复
                case 2:
                case 3:
                    // Types 2 and 3 both fill the friend's name and gold amount.
                    content = content.Replace("|name|", "[FFFF00]" + m_content_info.frient_name + "[-]");
                    content = content.Replace("|num|", "[FFFF00]" + m_content_info.frined_gold + "[-]");
                    break;
                //邮件类--NPC好友声援
                case 13:
                    // npa.time is divided by 60 and rounded up, so 61 gives 2 and 120 gives 2.
                    int time = (int)Mathf.Ceil(m_content_info.npa.time / 60.0f);
                    content = content.Replace("|time|", "[FFFF00]" + time + "[-]");
                    CarConfigInfo car_info = DataConfigCar.Singleton().getCarConfigInfo(m_content_info.npa.car_idx);
                    if (car_info != null)
                    {
                        content = content.Replace("|car|", "[FFFF00]" + car_info.Name + "[-]");
                    }
                    else
                    {
                        // A missing car config leaves an empty yellow span where the car name
                        // would go.
                        content = content.Replace("|car|", "[FFFF00][-][-]");
                    }
                    content = content.Replace("|name|", "[FFFF00]" + m_content_info.npa.name.ToString() + "[-]");
                    break;
                //邮件类--公会解散
                case 15:
                    content = content.Replace("|group|", "[FFFF00]" + m_content_info.ngsm.group_name + "[-]");
                    break;
                //邮件类--公会弹劾
                case 16:
                    content = content.Replace("|group|", "[FFFF00]" + m_content_info.ngcpba.group_name + "[-]");
                    content = content.Replace("|name|", "[FFFF00]" + m_content_info.ngcpba.name + "[-]");
                    break;
                //邮件类--公会经费发放
                case 17:
                    content = content.Replace("|group|", "[FFFF00]" + m_content_info.ngcfa.group_name + "[-]");
                    content = content.Replace("|group_funds|", "[FFFF00]" + m_content_info.ngcfa.group_funds + "[-]");
                    break;
                    // 邮件类--车队成员申请弹劾队长回复邮件
                case 18:
                    // Type 18 shows its body with no replacements.
                    break;
            }
        }
        // The body always gets a two-space indent here, whether or not res was found.
        m_ContentText.text = "  " + content;
        // For type 3 from someone already a friend, the receive button is relabeled with
        // UIMessageCenter5 and cancel hidden; type 3 from a non-friend shows cancel; every other
        // case hides it.
        if (res != null && FriendsDataManager.Instance.GetFriendInfo(res.sender) != null && res.message_type == 3)
        {
            m_RecvButtonText.text = Localization.Get("UIMessageCenter5", true);
            m_CancelButton.SetActive(false);
        }
        else if (res != null && res.message_type == 3)
        {
            m_CancelButton.SetActive(true);
        }
        else
        {
            m_CancelButton.SetActive(false);
        }

        if (res != null && res.message_type == 2)
        {
            // Type 2 mails show no reward slots; because the list belongs to the ContentInfo
            // passed in, the caller's object loses its items as well.
            m_content_info.m_ListItem.Clear();
        }

        for (int index = 0; index < 4; ++index)
        {
            Transform item_root_tran = OtherTool.GetChildWithName("SpriteFrame" + (index + 1).ToString(), m_ItemObj.transform);
            if (index < m_content_info.m_ListItem.Count)
            {
                item_root_tran.gameObject.SetActive(true);
                zenvodor.app.game_notice.EAwardType t = m_content_info.m_ListItem[index].mType;
                uint item_id = m_content_info.m_ListItem[index].mItemType;
                UITexture tex = OtherTool.GetChildWithName("ItemTexture", item_root_tran).gameObject.GetComponent<UITexture>();
                // Item rewards use the item config's texture; currency and both fill-percent types
                // load attribute icons by id; girl, car and other types keep the slot's previous
                // texture.
                switch (t)
                {
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_ITEM:
                        ItemConfigInfo item_info = DataConfigItem.Singleton().getItemConfigInfo(item_id);
                        tex.mainTexture = item_info.mainTexture;
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_CURRENT:
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_FILL_MONEY_PERCENT:
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_FILL_VIP_CARD_PERCENT:
                        uint hash = m_content_info.m_ListItem[index].mItemType;
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(hash.ToString(), true);
                        break;
                }
                tex.MakePixelPerfect();
                tex.transform.localScale = Vector3.one * 1.2f;
                OtherTool.GetChildWithName("Label", item_root_tran).gameObject.GetComponent<UILabel>().text = "+" + m_content_info.m_ListItem[index].mItemCount.ToString();
            }
            else
            {
                // Unused slots are hidden; they are shown again when a later mail fills them.
                item_root_tran.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Click On The Cancel Button.
    /// </summary>
    public void OnCancelClick()
    {
        // The delete request is sent only while the mail is still present in m_DicAllMail.
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageDetail");
        RepMailListElem info;
        if (EmailDataManager.Singleton().m_DicAllMail.TryGetValue(m_message_idx, out info))
        {
            ulong[] mailIds = new ulong[] { m_message_idx };
            EmailDataManager.Singleton().SendDeleteMailMsg(mailIds);
        }
    }

    /// <summary>
    /// Click On The Close Button.
    /// </summary>
    public void OnClickClose()
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageDetail");
        RepMailListElem info;
        // Closing deletes the mail only when the config for its message_type has AutoDelete equal
        // to 0; any other value keeps the mail.
        if (EmailDataManager.Singleton().m_DicAllMail.TryGetValue(m_message_idx, out info) && DataConfigEmail.Singleton().GetInfo(info.message_type).AutoDelete == 0)
        {
            ulong[] mailIds = new ulong[] { m_message_idx };
            EmailDataManager.Singleton().SendDeleteMailMsg(mailIds);
        }
    }



    /// <summary>
    /// Click On The Receive button.
    /// </summary>
    public void OnRecvClick()
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageDetail");
        RepMailListElem info;
        if (EmailDataManager.Singleton().m_DicAllMail.TryGetValue(m_message_idx, out info))
        {
            // The follow-up tip uses the same rule as in the awards window: shown only when
            // Content_1 is non-empty and not "0".
            EamilConfigInfo config_info = DataConfigEmail.Singleton().GetInfo(info.message_type);
            if (config_info.Content_1.Length > 0 && config_info.Content_1 != "0")
            {
                Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), config_info.Content_1, new string[] { config_info.Button_1 }, null, OnClickInfo, m_message_idx, true));
            }
            // Mails with mod or item attachments are claimed; otherwise a friend request, a
            // car-team mail or a plain mail is handled in the branches below.
            if (info.count_char_mod > 0 || info.item_type_count > 0)
            {
                //发放物品、钻石金币时需要先判断背包是否能领取,物品即将发完后不计算为消耗物品
                if (info.Main_content.group_item_create.count_char_info > 0)
                {
                    // Bag slots needed are estimated per rule with effect_type 1 whose item config
                    // exists and has a nonzero AddNum, as effect_expend divided by AddNum rounded
                    // up: 25 with AddNum 10 needs 3; null rules and other effect types add
                    // nothing.
                    int RuleCount = info.Main_content.group_item_create.count_char_info;
                    int CostPos = 0;//使用背包数量
                    for (int index = 0; index < RuleCount; index++)
                    {
                        zenvodor.app.mail.AwardRuleInfo m = info.Main_content.group_item_create.ARIArray[index];
                        if (m == null)
                            continue;
                        if (m.effect_type == 1)
                        {
                            ItemConfigInfo info_item = DataConfigItem.Singleton().getItemConfigInfo(m.effect_value);
                            if (info_item != null)
                            {
                                if (info_item.AddNum != 0)
                                {
                                    CostPos += Mathf.CeilToInt(m.effect_expend / (float)info_item.AddNum);
                                }
                            }
                        }
                    }
                    // When the estimate exceeds the free slots, the ITEM_7 tip appears and nothing
                    // is sent; the window has already closed, and a zero estimate skips this
                    // check.
                    if (CostPos > 0 && CostPos > ItemDataManager.Instance.GetCanUsePos())
                    {
                        string message = Localization.Get("ITEM_7", true);
                        TipManager.Instance.ShowTip(message);
                        return;
                    }
                }
                EmailDataManager.Singleton().SendTakeMailMsg(m_message_idx, 1);
                //播放领取邮件中物品的声音
                for (int index = 0; index < info.char_mod_type.Length; ++index)
                {
                    switch ((CharModType)info.char_mod_type[index])
                    {
                        case CharModType.CHAR_MOD_TYPE_DIAMOND:
                            SoundManager.Singleton().m_SoundEffect.Play("Buy_Diamond");
                            break;
                        case CharModType.CHAR_MOD_TYPE_COIN:
                            SoundManager.Singleton().m_SoundEffect.Play("Buy_Coin");
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (info.message_type == 3 && FriendsDataManager.Instance.GetFriendInfo(info.sender) == null)
            {
                if (FriendsDataManager.Instance.GetFriendsCount() >= DataConfigGame.Friend_Limit)
                {
                    base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), string.Format(Localization.Get("EmailHint_0", true), DataConfigGame.Friend_Limit), new string[] { Localization.Get("COMMON_KNOW", true) }));
                    return;
                }
                ulong[] mailIds = new ulong[] { m_message_idx };
                EmailDataManager.Singleton().SendDeleteMailMsg(mailIds);
                FriendsNetManager.Instance.ReqCarePlayer(info.sender, 1);
            }
            else if( info.message_type == 16 || info.message_type == 18 )//搬迁车队邮件的情况下
            {
                // Types 16 and 18 delete the mail before any check, so the tips below cannot keep
                // it; when both checks pass nothing more happens here.
                ulong[] mailIds = new ulong[] { m_message_idx };
                EmailDataManager.Singleton().SendDeleteMailMsg(mailIds);
                //没有车队
                if (!FleetDataManager.Instance.HasCarTeam)
                {
                    // Without a car team the tip's button leads to GoToSwitchFleet.
                    base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CARTEAMCHALLENGE_REQUEST1", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, GoToSwitchFleet, null, true));
                    return;
                }
                //搬迁等级不符合
                if (FleetMyData.Instance().lv < DataConfigGame.CarTeamChallengeLv)
                {
                    base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CARTEAMCHALLENGE_REQUEST2", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true));
                    return;
                }
            }
            else
            {
                // Any other mail, including a type 3 from someone already a friend, is simply
                // deleted.
                ulong[] mailIds = new ulong[] { m_message_idx };
                EmailDataManager.Singleton().SendDeleteMailMsg(mailIds);
            }
        }
    }
    /// <summary>
    /// Only button 0 acts and opens UIFleet2.
    /// </summary>
    private void GoToSwitchFleet(int index, object vObj)
    {
        if (index == 0)
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");
        }
    }

    private void OnClickInfo(int idx, object vObj)
    {
        // Only the first tip button acts; the mail id comes back through vObj, set when the tip
        // was created in OnRecvClick.
        if (idx != 0)
            return;
        ulong msg_id = (ulong)(vObj);
        RepMailListElem info;
        if (EmailDataManager.Singleton().m_DicAllMail.TryGetValue(msg_id, out info))
        {
            // Ranking content types open their matching screen; the captain-impeachment types and
            // any other value do nothing.
            EMailContentType mail_type = (EMailContentType)info.message_type;
            switch (mail_type)
            {
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAREER:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerRacingInterface");
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAR_MASTER:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIOwnersRacingInterface");
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_GOLD:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRewardRacingStartInterface");
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CLASSICAL:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIClassicRacingStartInterface");
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_RELAY:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRelayRaceInterface");
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_AWARD:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIDailyRewardRacingInterface");
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICrazyMenRankInterface");
                    break;

                case EMailContentType.MAIL_CONTENT_TYPE_ALLENGE_COMPETITION:
                    Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICarChallengeRacingInterface");
                    break;
                // 邮件类--车队成员申请弹劾队长邮件(弹劾队长)
                case EMailContentType.EMT_PQ_CAR_TEAM_CAPTAIN:
                    break;
                // 邮件类--车队成员申请弹劾队长回复邮件(回复弹劾队长)
                case EMailContentType.EMT_PQ_CAR_TEAM_CAPTAIN_RES:
                    break;

            }
        }
    }
}

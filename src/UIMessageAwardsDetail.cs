/*
 * Shows one rank-award mail and claims it. ShowUI takes a UIMessageItemBase.ContentInfo, keeps its
 * id, fills title and button text, rewrites the body through ConvertMailContent and fills up to
 * four reward slots. ConvertMailContent replaces placeholders only for car-master and big-award
 * rankings; other award types get the body unchanged. OnRecvClick closes the window, looks the
 * mail up in EmailAwardsDataManager by the stored id, may show a follow-up tip from the email
 * config, sends the take-mail message and plays a sound for each diamond or coin reward.
 */
using System;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UiMessageAwardsDetail : UIBase
{
    public UILabel m_TitleText;
    public UILabel m_ContentText;
    public UILabel m_RecvButtonText;
    public GameObject m_ItemObj;
    public GameObject m_CancelButton;

    // 消息数据
    private ulong m_message_idx = 0;
    /// <summary>
    /// Set by ShowUI; ConvertMailContent reads its race fields, while OnRecvClick works only from
    /// the id copied into m_message_idx.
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
        
        m_ContentText.text = ConvertMailContent();
        // The cancel button is hidden every time this window is shown.
        m_CancelButton.SetActive(false);
        // Slots are the children SpriteFrame1 to SpriteFrame4 of m_ItemObj; reward i fills slot
        // i+1, and a list longer than four shows only its first four.
        for (int index=0;index<4;++index)
        {
            Transform item_root_tran = OtherTool.GetChildWithName("SpriteFrame" + (index + 1).ToString(), m_ItemObj.transform);
            if (index < m_content_info.m_ListItem.Count)
            {
                item_root_tran.gameObject.SetActive(true);
                zenvodor.app.game_notice.EAwardType t = m_content_info.m_ListItem[index].mType;
                uint sprite_name = m_content_info.m_ListItem[index].mItemType;
                UITexture tex = OtherTool.GetChildWithName("ItemTexture", item_root_tran).gameObject.GetComponent<UITexture>();
                // Only item and currency rewards change the texture; for other types the slot
                // keeps the texture it had before but still shows the count.
                switch (t)
                {
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_ITEM:
                        ItemConfigInfo item_info = DataConfigItem.Singleton().getItemConfigInfo(sprite_name);
                        tex.mainTexture = item_info.mainTexture;
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_CURRENT:
                        uint hash = m_content_info.m_ListItem[index].mItemType;
                        // Currency icons are loaded by the numeric mItemType turned into a string.
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(hash.ToString(), true);
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_GRIL:
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_CAR:
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_FILL_MONEY_PERCENT:
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_FILL_VIP_CARD_PERCENT:
                        break;
                    default:
                        break;
                }
                tex.MakePixelPerfect();
                // The icon is sized pixel-perfect first and then scaled to 1.2, so the scale is
                // not undone by the resize.
                tex.transform.localScale = Vector3.one * 1.2f;
                // The count label reads "+" and the count, e.g. 500 shows "+500".
                OtherTool.GetChildWithName("Label", item_root_tran).gameObject.GetComponent<UILabel>().text = "+" + m_content_info.m_ListItem[index].mItemCount.ToString();
            }
            else
            {
                // Slots past the reward count are hidden; they are reactivated above when the
                // window is reused with more rewards.
                item_root_tran.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 排行奖励：你在 |ins| |rank|排行榜中获得第|rank|名
    /// 公会奖励：你在 |ins| 排行榜中获得第|rank|名
    /// 车队奖励：你在 |ins| 排行榜中获得第|rank|名
    /// </summary>
    /// <returns></returns>
    string ConvertMailContent()
    {
        // Starting from the raw body means unhandled award types return it unchanged and without
        // the two-space indent the handled types get.
        string Content = m_content_info.Content;
        switch(m_content_info.race_ins_type)
        {
            case zenvodor.app.mail.CharRankAwardType.CharRankAwardType_CarMaster:
                {
                    // Car config is looked up at 1001 plus race_idx; when none exists, |ins|
                    // becomes an empty colored span.
                    CarConfigInfo master = DataConfigCar.Singleton().getCarConfigInfo(1001 + m_content_info.race_idx);
                    if (master != null)
                    {
                        // The [FFFF00] and [-] tags are NGUI label color markup, so the inserted
                        // name shows in yellow.
                        Content = m_content_info.Content.Replace("|ins|", "[FFFF00]" + master.Name + "[-]");
                    }
                    else
                    {
                        Content = m_content_info.Content.Replace("|ins|", "[FFFF00][-][-]");
                    }
                    // Ranks above MasterRankMax are formatted into the UiMessageAwardsDetail1 text
                    // using the cap instead of the real rank; ranks within the cap use
                    // UiMessageAwardsDetail2 with the rank itself.
                    if (m_content_info.race_rank > DataConfigGame.MasterRankMax)
                    {
                        Content = "  " + Content.Replace("|rank|", string.Format(Localization.Get("UiMessageAwardsDetail1", true), DataConfigGame.MasterRankMax));
                    }
                    else
                    {
                        Content = "  " + Content.Replace("|rank|", string.Format(Localization.Get("UiMessageAwardsDetail2", true), m_content_info.race_rank));
                    }
                }
                break;
            case zenvodor.app.mail.CharRankAwardType.CharRankAwardType_CarTeam:
                {
                }
                break;
            case zenvodor.app.mail.CharRankAwardType.CharRankAwardType_BigAward:
                {
                    // Big-award mails take their instance name from NameTool by race_idx and cap
                    // ranks at GreatRankMax, following the same two-key scheme.
                    string instance = NameTool.GetInstanceName(zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION, (int)m_content_info.race_idx);
                    Content = m_content_info.Content.Replace("|ins|", "[FFFF00]" + instance + "[-]");
                    if (m_content_info.race_rank > DataConfigGame.GreatRankMax)
                    {
                        Content = "  " + Content.Replace("|rank|", string.Format(Localization.Get("UiMessageAwardsDetail1", true), DataConfigGame.GreatRankMax));
                    }
                    else
                    {
                        Content = "  " + Content.Replace("|rank|", string.Format(Localization.Get("UiMessageAwardsDetail2", true), m_content_info.race_rank));
                    }
                }
                break;
            case zenvodor.app.mail.CharRankAwardType.CharRankAwardType_PVP:
                break;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_TYPE_LEVEL:
                break;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_TYPE_VIP:
                break;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_TYPE_GIRL:
                break;
            case zenvodor.app.mail.CharRankAwardType.CHAR_RANK_AWARD_TYPE_PK:
                break;
        }
        return Content;
    }

    /// <summary>
    /// Click On The Close Button.
    /// </summary>
    public void OnClickClose()
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageAwardsDetail");
    }



    /// <summary>
    /// Click On The Receive button.
    /// </summary>
    public void OnRecvClick()
    {
        // The window hides before the lookup, so it closes even when the id is no longer in
        // m_DicAllMail.
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageAwardsDetail");
        RepRankAwardInfoListElem info;
        if (EmailAwardsDataManager.Singleton().m_DicAllMail.TryGetValue(m_message_idx, out info))
        {
            // The email config is chosen by mapping the award's instance_type through GetMailType.
            EamilConfigInfo config_info = DataConfigEmail.Singleton().GetInfo(EmailAwardsDataManager.Singleton().GetMailType(info.award_info.instance_type));
            // A follow-up tip appears only when Content_1 is non-empty and not "0"; its callback
            // is OnClickInfo, with the mail id as user object.
            if (config_info.Content_1.Length > 0 && config_info.Content_1 != "0")
            {
                Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), config_info.Content_1, new string[] { config_info.Button_1 }, null, OnClickInfo, m_message_idx, true));
            }

            // The take-mail message is sent whether or not the tip was shown.
            EmailAwardsDataManager.Singleton().SendTakeMailMsg(m_message_idx);

            //播放领取邮件中物品的声音
            for (int index = 0; index < info.award_info.award_count; ++index)
            {
                switch ((CharModType)info.award_info.award_item[index].template_idx)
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
    }

    /// <summary>
    /// Tip callback that does nothing for any button.
    /// </summary>
    private void OnClickInfo(int idx, object vObj)
    {
    }
}

/*
 * Shows a notice with up to four rewards and lets the player claim it. ShowUI copies the title,
 * button text and indented body from a ContentInfo, hides the cancel button and fills each reward
 * slot with an icon chosen by award type and a "+count" label. OnRecvClick closes the window and
 * asks NoticeDataManager for the award only when need_send_msg is set.
 */
using System;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UiMessageNoticeDetail : UIBase
{
    public UILabel m_TitleText;
    public UILabel m_ContentText;
    public UILabel m_RecvButtonText;
    public GameObject m_ItemObj;
    public GameObject m_CancelButton;

    // 消息数据
    private ulong m_message_idx = 0;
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
        // The body is shown as given apart from the two-space indent; no placeholders are replaced
        // here.
        m_ContentText.text = "  " + m_content_info.Content;
        m_CancelButton.SetActive(false);

        for (int index = 0; index < 4; ++index)
        {
            Transform item_root_tran = OtherTool.GetChildWithName("SpriteFrame" + (index + 1).ToString(), m_ItemObj.transform);
            if (index < m_content_info.m_ListItem.Count)
            {
                UIMessageItemBase.ItemInfo item = m_content_info.m_ListItem[index];
                zenvodor.app.game_notice.EAwardType t = item.mType;
                //item.mItemType;应该是物品的ID
                uint sprite_name = item.mItemType;
                // A zero id logs an error and skips the slot without hiding or filling it, so that
                // frame keeps whatever state it had from an earlier notice.
                if (sprite_name == 0)
                {
                    LogManager.LogError("物品id错误:" + sprite_name);
                    continue;
                }
                item_root_tran.gameObject.SetActive(true);
                UITexture tex = OtherTool.GetChildWithName("ItemTexture", item_root_tran).gameObject.GetComponent<UITexture>();
                // Each award type loads its own icon kind: item config texture for items, and
                // attribute, girl or car icons by the id as a string; unknown types keep the old
                // texture.
                switch (t)
                {
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_ITEM:
                        ItemConfigInfo item_info = DataConfigItem.Singleton().getItemConfigInfo(sprite_name);
                        tex.mainTexture = item_info.mainTexture;
                       break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_CURRENT:
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(sprite_name.ToString(), true);
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_GRIL:
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(sprite_name.ToString(), true);
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_CAR:
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconCarTexture(sprite_name.ToString(), true);
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_FILL_MONEY_PERCENT:
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(sprite_name.ToString(), true);
                        break;
                    case zenvodor.app.game_notice.EAwardType.AWARD_TYPE_FILL_VIP_CARD_PERCENT:
                        tex.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(sprite_name.ToString(), true);
                        break;
                    default:
                        break;
                }
                tex.MakePixelPerfect();
                // The icon is sized pixel-perfect first and then scaled to 1.2 so the resize does
                // not undo the scale.
                tex.transform.localScale = Vector3.one * 1.2f;
                OtherTool.GetChildWithName("Label", item_root_tran).gameObject.GetComponent<UILabel>().text = "+" + item.mItemCount.ToString();
            }
            else
            {
                // Slots beyond the reward count are hidden; filled slots are reactivated above.
                item_root_tran.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Click On The Close Button.
    /// </summary>
    public void OnClickClose()
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageNoticeDetail");
    }



    /// <summary>
    /// Click On The Receive button.
    /// </summary>
    public void OnRecvClick()
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UiMessageNoticeDetail");
        // The window closes either way; only notices flagged need_send_msg request their award, by
        // the id taken from ContentInfo.
        if (m_content_info.need_send_msg)
        {
            NoticeDataManager.Singleton().SendGetNoticeAward((uint)m_content_info.id);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.notice;

/// <summary>
/// Base of the rows of the message centre (mail, award mail and notice rows). A row opens its
/// detail window with a ContentInfo, which carries the texts, the attachment icons and the
/// values the detail window puts into the text placeholders.
/// </summary>
public class UIMessageItemBase : Controller
{
    /// <summary>
    /// One attachment icon: an award type, the id of the item (or attribute) and the amount.
    /// </summary>
    public class ItemInfo
    {
        public zenvodor.app.game_notice.EAwardType mType;
        public uint mItemType;
        public uint mItemCount;
    }

    public class ContentInfo
    {
        /// <summary>
        /// message_idx of the mail, award_idx of the award mail or msg_idx of the notice.
        /// </summary>
        public ulong id;
        public string Title = string.Empty;
        public string Content = string.Empty;
        public string Button = string.Empty;
        public List<ItemInfo> m_ListItem = new List<ItemInfo>();

        // 好友邮件 (|name|, |num|)
        public string frient_name = string.Empty;
        public uint frined_gold;
        // 公告邮件内容
        public NtcPveAllengeall npa = new NtcPveAllengeall();
        public NtcGroupSetMaster ngsm = new NtcGroupSetMaster();
        public NtcGroupChallPlayerBeAttack ngcpba = new NtcGroupChallPlayerBeAttack();
        public NtcGroupChallFundAward ngcfa = new NtcGroupChallFundAward();

        // 排行奖励邮件 (|ins|, |rank|)
        public zenvodor.app.mail.CharRankAwardType race_ins_type;
        public uint race_idx;
        public uint race_rank;

        /// <summary>
        /// Set on notices whose award is still to be taken: the receive button asks the server.
        /// </summary>
        public bool need_send_msg;
    }
}

using zenvodor.app.unit;

namespace zenvodor.app.user
{
    /// <summary>
    /// Month-card levels (DataUserInfo.vip_card_lv) whose card pays a daily reward the activity
    /// screen reminds of: the two lower cards (VipCardLevel 1 and 2).
    /// </summary>
    public enum VipCardLv
    {
        VC_LIGHT = (int)VipCardLevel.eVIP_CARD_COMMON_FOREVER,
        VC_MIDDLE = (int)VipCardLevel.eVIP_CARD_ONE_MONTH,
    }
}

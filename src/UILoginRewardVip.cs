using UnityEngine;

/// <summary>
/// VIP login reward the loading screen opens when only the VIP reward waits
/// (vip_online_awards 1), or UILoginReward opens after the daily one: the VIPLoginReward row of
/// the day signed today (last_enter_day_count), its rewards side by side in the lists RewardType
/// and RewardValue; its button claims it as the daily screen does, then the main interface follows.
/// </summary>
public class UILoginRewardVip : UILoginReward
{
    protected override string GetRewardButtonID()
    {
        return ButtonID.UILoginReward.VipRewardButton;
    }

    protected override void FillRewardList()
    {
        LoginRewardVipConfigInfo vConfig = DataConfigLoginRewardVip.Singleton().GetInfo(DataUserManager.Singleton().GetUserInfo().last_enter_day_count);
        if (vConfig != null)
        {
            m_DayLabel.text = vConfig.Date;
            for (int i = 0; i < vConfig.TypeArray.Length && i < vConfig.ValueArray.Length; i++)
            {
                m_RewardList.Add(new RewardElemInfo((uint)RewardElemInfo.Kind.Item, vConfig.TypeArray[i], vConfig.ValueArray[i]));
            }
        }
    }

    protected override void ShowNext()
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
    }
}

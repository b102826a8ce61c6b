/// <summary>
/// Answers questions about the player that several screens share: whether a VIP tier reward is
/// waiting and whether car upgrading is unlocked yet.
/// </summary>
public class GlobalDataManager : DataUserBase
{
    public static GlobalDataManager Singleton()
    {
        return DataUserManager.Singleton().GetGlobalDataManager();
    }

    /// <summary>
    /// True while a VIP tier from 1 up to the player's VIP level has not had its reward claimed;
    /// bit n of vip_forever_reward_flag marks tier n as claimed (as UIProfileNoble sets it).
    /// </summary>
    public bool IsHaveVipReward()
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        for (int lv = 1; lv <= userInfo.VipLevel; lv++)
        {
            if ((userInfo.vip_forever_reward_flag & (1ul << lv)) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Car upgrading opens once the career level Update[0] is cleared with Update[1] stars; a zero
    /// level id means no lock. Refused with the system-lock tip.
    /// </summary>
    public bool CanEnterCarUpdate(bool showWarn)
    {
        if (DataConfigGame.Update[0] == 0 || DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], DataConfigGame.Update[1]))
        {
            return true;
        }
        if (showWarn)
        {
            string tip = Localization.Get("UITIP_SYSTEMLOCK_CONDITION", true);
            tip = tip.Replace("{0}", DataConfigGame.Update[1].ToString());
            tip = tip.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true),
                tip,
                new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
        }
        return false;
    }
}

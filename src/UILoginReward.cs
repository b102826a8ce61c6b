using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.award;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Daily sign-in reward the loading screen opens in place of the main interface on the day's
/// first login (online_awards 1). It shows today's LoginReward row, the day after the last
/// signed one (last_enter_day_count, wrapping after the last row); its reward button claims it
/// through ActivityDataManager.ReqOnlineReceiveAwards. On the accepted claim the screen closes,
/// the VIP reward (vip_online_awards 1) or the main interface follows and the reward is shown
/// with UIGetReward.
/// </summary>
public class UILoginReward : UIBase
{
    public UILabel m_DayLabel;
    public UILabel m_RewardName;
    public UIAwardItem m_Award;

    protected List<RewardElemInfo> m_RewardList = new List<RewardElemInfo>();

    void Awake()
    {
        InitButtonMessage(this.transform);
    }

    void OnEnable()
    {
        RegistFunctionWithButtonID(GetRewardButtonID(), new RegistFunction(this.OnClickReward));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, new RegistFunction(this.OnHandleOnlineAwardsInfo));
    }

    void OnDisable()
    {
        UnRegistFunctionWithButtonID(GetRewardButtonID(), new RegistFunction(this.OnClickReward));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, new RegistFunction(this.OnHandleOnlineAwardsInfo));
    }

    protected virtual string GetRewardButtonID()
    {
        return ButtonID.UILoginReward.RewardButton;
    }

    /// <summary>
    /// The LoginReward day the claim gives, 1 to the row count.
    /// </summary>
    protected uint GetRewardDay()
    {
        int vCount = DataConfigLoginReward.Singleton().infoDic.Count;
        uint vLast = DataUserManager.Singleton().GetUserInfo().last_enter_day_count;
        return vCount == 0 ? vLast + 1 : (uint)(vLast % vCount + 1);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        m_RewardList.Clear();
        FillRewardList();
        if (m_RewardList.Count == 0)
        {
            m_RewardName.text = string.Empty;
            return;
        }
        m_Award.ShowInfo(m_RewardList[0]);
        RewardShowInfo vShowInfo = AwardHandle.GetRewardShowInfo(m_RewardList[0]);
        m_RewardName.text = vShowInfo != null ? vShowInfo.Name : string.Empty;
    }

    protected virtual void FillRewardList()
    {
        LoginRewardConfigInfo vConfig = DataConfigLoginReward.Singleton().GetInfo(GetRewardDay());
        if (vConfig != null)
        {
            m_DayLabel.text = vConfig.Date;
            m_RewardList.Add(vConfig.reward);
            // Twice from the row's VipRewardLv on, as the activity centre's sign-in shows (and the server pays) it.
            if (vConfig.VipRewardLv > 0 && DataUserManager.Singleton().GetUserInfo().VipLevel >= vConfig.VipRewardLv)
            {
                m_RewardList.Add(vConfig.reward);
            }
        }
    }
    private object OnClickReward(object pSender)
    {
        ActivityDataManager.Instance.ReqOnlineReceiveAwards();
        return null;
    }

    protected virtual void ShowNext()
    {
        if (DataUserManager.Singleton().GetUserInfo().vip_online_awards == 1)
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginRewardVip");
        }
        else
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        }
    }

    private object OnHandleOnlineAwardsInfo(object pSender)
    {
        RepOnlineAwardsData vResult = pSender as RepOnlineAwardsData;
        if (vResult == null || vResult.info.op_type != OpOnlineAwardsType.OP_TYPE_ONLINE_ACCEPT_AWARDS)
        {
            return null;
        }
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        ShowNext();
        if (m_RewardList.Count > 0)
        {
            ShowUIInfo vShowInfo = new ShowUIInfo();
            vShowInfo.UIName = "UIGetReward";
            vShowInfo.pSender = new List<RewardElemInfo>(m_RewardList);
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShowInfo);
        }
        return null;
    }
}

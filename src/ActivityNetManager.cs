/*
 * Builds the client request packets for the activity features and dispatches them as web events
 * through SendEvent. ActivityDataManager calls these methods after its own local checks. Replies
 * arrive separately as events handled elsewhere.
 */
using UnityEngine;

/// <summary>
/// 活动网络
/// </summary>
public class ActivityNetManager : DataUserBase
{
    public ActivityNetManager()
    {
        // Instance points at the most recently constructed object and stays null until one is
        // created.
        m_instance = this;
    }
    static ActivityNetManager m_instance = null;
    public static ActivityNetManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// 领取比赛余额奖励
    /// </summary>
    public void ReqAwardCostGift()
    {
        zenvodor.protocol.c2ss.ReqAwardCostGift webPacket = new zenvodor.protocol.c2ss.ReqAwardCostGift();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_AWACD_COST_GIFT, webPacket);
    }
    /// <summary>
    /// 领取vip卡奖励
    /// </summary>
    public void ReqReceiveVipCardReward()
    {
        zenvodor.protocol.c2ss.ReqReceiveVipCardReward webPacket = new zenvodor.protocol.c2ss.ReqReceiveVipCardReward();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_RECEIVE_VIP_CARD_REWARD, webPacket);
    }
    /// <summary>
    /// 在线领取活动奖励
    /// </summary>
    public void ReqOnlineReceiveAwards()
    {
        zenvodor.protocol.c2ss.ReqOnlineReceiveAwards webPacket = new zenvodor.protocol.c2ss.ReqOnlineReceiveAwards();
        // The everyday type matches the type that OnHandleOnlineAwardsInfo expects in the reply
        // before it clears the pending sign reward.
        webPacket.online_type = zenvodor.app.award.OnlineType.ONLINE_EVERYDAY_TYPE;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ONLINE_RECEIVE_AWARDS, webPacket);
    }
    /// <summary>
    /// 请求激活码奖励
    /// </summary>
    /// <param name="code"></param>
    public void ReqDrawCodeAward(string code)
    {
        zenvodor.protocol.c2ss.ReqActiveCodePrize webPacket = new zenvodor.protocol.c2ss.ReqActiveCodePrize();
        webPacket.code = code;
        // codeLen is taken from the game config rather than from the code string, so the packet
        // carries the configured limit.
        webPacket.codeLen = DataConfigGame.activationCodeLimit;//激活码限长
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ONLINE_RECEIVE_AWARDS, webPacket);
    }
}

/*
 * Builds lottery and treasure request messages and sends them as events. It is used by
 * LotteryDataManager only after that class's checks have passed.
 */
using UnityEngine;
using static zenvodor.protocol.c2ss;
using zenvodor.app.treasure;

public class LotteryNetManager : DataUserBase
{
    // Part.1 
    // for Singleton
    public LotteryNetManager()
    {
        // Set in the constructor, so the most recently built instance is the one returned by
        // instance.
        m_instance = this;
    }
    private static LotteryNetManager m_instance = null;
    public static LotteryNetManager instance
    {
        get
        {
            return m_instance;
        }

    }
    // Part 4
    // Method
    public void reqTreasure(TreasureModeType type)
    {
        ReqOpenIndiana req = new ReqOpenIndiana();
        req.type = type;
        SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REQ_GET_TREASURE, req);
    }
    /// <summary>
    /// Uses the same event id as reqTreasure; the two requests differ only in message type and
    /// payload.
    /// </summary>
    public void reqLottery(uint id)
    {
        ReqLotteryAward req = new ReqLotteryAward();
        req.rule_idx = id;
        SendEvent((uint)GameEvent.WebEvent.kMSGIDX_REQ_GET_TREASURE, req);
    }
}

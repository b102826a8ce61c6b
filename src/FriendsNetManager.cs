/*
 * Turns friend actions into request packets and sends them through SendEvent. Follow, unfollow and
 * the global player data query all go through ReqFriendOP and differ only in operator type and
 * finish flag. Gifting energy, player detail and search each build their own packet.
 */
using static zenvodor.protocol.c2ss;
using zenvodor.app.unit;

/// <summary>
/// Sends the friend requests that FriendsDataManager decides on; the replies go to
/// FriendsDataManager.
/// </summary>
public class FriendsNetManager : DataUserBase
{
    private static FriendsNetManager m_instance = null;
    public static FriendsNetManager Instance { get { return m_instance; } }

    public FriendsNetManager()
    {
        // Each new instance replaces the static one, so Instance is null until one is built and
        // then holds the latest.
        m_instance = this;
    }

    #region 请求相关
    //关注玩家
    public void ReqCarePlayer(uint char_id, int isFinish)
    {
        // isFinish is cast to a byte, so only its low eight bits are sent; for example, 256 goes
        // out as 0.
        ReqFriendOP(FriendOperatorType.eADD_FRIEND, new uint[] { char_id }, (byte)isFinish);
    }

    //取消关注
    public void ReqCancelCarePlayer(uint char_id)
    {
        ReqFriendOP(FriendOperatorType.eREMOVE_FRIEND, new uint[] { char_id }, 1);
    }

    //国服玩家数据(名字、头像、车队...)
    public void ReqPlayerGlobalData(uint[] id_list)
    {
        // The whole id list goes out in one packet, where the single-player requests wrap their
        // one id in an array.
        ReqFriendOP(FriendOperatorType.eREQ_ALL_PLAYER_LIST, id_list, 1);
    }

    //赠送体力
    public void ReqGivePowerToPlayer(uint char_id)
    {
        ReqPresentEnergy p = new ReqPresentEnergy();
        p.char_id = char_id;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PRESENT_ENERGY, p);
    }

    //玩家详情: the reply comes back with op_type 0
    public void ReqGetPlayerDetail(uint char_id)
    {
        ReqPlayerDetailInfo p = new ReqPlayerDetailInfo();
        p.char_id = char_id;
        p.op_type = 0;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PLAYER_DETAIL_INFO, p);
    }

    //搜索玩家: the reply comes back as a player detail with op_type 1
    public void ReqSearchPlayer(uint char_id)
    {
        ReqSearchPlayer p = new ReqSearchPlayer();
        p.char_id = char_id;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_SEARCH_PLAYER, p);
    }

    private void ReqFriendOP(FriendOperatorType op_type, uint[] char_id, byte is_finish)
    {
        ReqFriendOP p = new ReqFriendOP();
        p.is_finish = is_finish;
        p.op_type = (byte)op_type;
        p.char_id = char_id;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_FRIEND_OPERATOR, p);
    }
    #endregion
}

using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// What a friend's details request asks the Tencent portal for.
/// </summary>
public enum ReqFriendsInfoDetailType
{
    REQ_FRIEND_INFO_DETAIL_HEAD = 0,
    ReqFriendsInfoDetailType_Players = 1,
    kRFIDT_APPCUSTOM2 = 2,
}

/// <summary>
/// Nickname and picture of a Tencent friend, by game user id.
/// </summary>
public class TencentUserInfoDetail
{
    public uint m_UserId;
    public string m_NickName = string.Empty;
    public string m_PictrueUrl = string.Empty;
}

/// <summary>
/// The third-party (Tencent) portal: its address (set by GamePlatformManager.Init from the
/// "Tencent" AppPlat entry), the friends' details it answered and the requests to it.
/// </summary>
public class IxvoNoThirdParty : IxvoNo_Base
{
    private static IxvoNoThirdParty m_Instance = null;

    public static IxvoNoThirdParty Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = new IxvoNoThirdParty();
        }
        return m_Instance;
    }

    public string mPortalURL = string.Empty;

    /// <summary>
    /// Friends' details by game user id; FriendsDataManager holds this same dictionary.
    /// </summary>
    public Dictionary<uint, TencentUserInfoDetail> m_UserId2TencentFriendInfoDetail = new Dictionary<uint, TencentUserInfoDetail>();

    /// <summary>
    /// Called with the portal's answer to a role name change; UICreateCharacter clears it when it
    /// closes.
    /// </summary>
    public HttpRequest.GETCB m_RequestChangeOrAddRoleNameCallBack = null;

    /// <summary>
    /// UTF-8 text as Base64, the form of the portals' auth parameter.
    /// </summary>
    public static string EncodeToBase64(string vSrc)
    {
        return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(vSrc));
    }

    /// <summary>
    /// After a Tencent sign-in (vAutoLogin: it happened while the resources loaded) the portal's
    /// server list is asked for, as EVENT_WEB_REQUEST_SERVER_LIST does for every portal.
    /// </summary>
    public void RequestServerList(bool vAutoLogin)
    {
        LogManager.Log("RequestServerList auto=" + vAutoLogin);
        Facade.Dispatch(GameEvent.WebEvent.EVENT_WEB_REQUEST_SERVER_LIST, vAutoLogin);
    }

    public TencentUserInfoDetail GetFriendInfoDetail(uint vUserId)
    {
        TencentUserInfoDetail vInfo = null;
        m_UserId2TencentFriendInfoDetail.TryGetValue(vUserId, out vInfo);
        return vInfo;
    }

    /// <summary>
    /// Answers Event_Tencent_REP_FRIENDS_INFO_DETAIL with the details held for these user ids.
    /// The Tencent social service that fills them runs only on the phone.
    /// </summary>
    public void ReqFriendsInfoDetail(ReqFriendsInfoDetailType vType, uint[] vUserIds)
    {
        Dictionary<uint, TencentUserInfoDetail> vReply = new Dictionary<uint, TencentUserInfoDetail>();
        foreach (uint vUserId in vUserIds)
        {
            TencentUserInfoDetail vInfo = GetFriendInfoDetail(vUserId);
            if (vInfo != null)
            {
                vReply[vUserId] = vInfo;
            }
        }
        Facade.Dispatch(GameEvent.EventTencent.Event_Tencent_REP_FRIENDS_INFO_DETAIL, vReply);
    }

    /// <summary>
    /// By open id (TencentUserDataMgr): the game user ids behind open ids are known only to the
    /// Tencent portal, so nothing held here matches and the answer is empty.
    /// </summary>
    public void ReqFriendsInfoDetail(ReqFriendsInfoDetailType vType, string[] vOpenIds)
    {
        Facade.Dispatch(GameEvent.EventTencent.Event_Tencent_REP_FRIENDS_INFO_DETAIL, new Dictionary<uint, TencentUserInfoDetail>());
    }

    /// <summary>
    /// Asks the portal's bill service about a Tencent payment (vSaveNum: amount saved, vRecheck:
    /// a record left from an earlier run). The portal answers from its own records.
    /// </summary>
    public void ReqTencentPayNoticeServer(uint vSaveNum, bool vRecheck)
    {
        string vTime = GetTimeStamp();
        string vURL = string.Format("{0}/pp/billno?req=payNotice&gameName={1}&time={2}&hash={3}&userId={4}&saveNum={5}&recheck={6}",
            mPortalURL, GlobalConst.gameName, vTime, GetDeviceHash(), GlobalCacheValueManager.userId, vSaveNum, vRecheck ? 1 : 0);
        LogManager.Log("ReqTencentPayNoticeServer url=" + vURL);
        HttpRequest.Singleton().GET(vURL, null);
    }
}

/*
 * Test GUI for friend detail lookups through IxvoNoThirdParty. One button requests head details
 * for user ids 0 and 1, another reads user 0 from what is already held, and a label shows the
 * result. The reply event is registered only while enabled; its handler logs each returned entry
 * and refreshes the label when user 0 is included.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestPortal : Controller
{
    private string m_FriendInfoStr = string.Empty;
    // Use this for initialization
    void Start () { 
	
	}

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_FRIENDS_INFO_DETAIL, OnHandelTencentFriendsInfoDetail);
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_FRIENDS_INFO_DETAIL, OnHandelTencentFriendsInfoDetail);
    }
    void OnGUI()
    {
        if (GUILayout.Button("Request Batch"))
        {
            // The answer arrives later, through the reply event registered in OnEnable.
            IxvoNoThirdParty.Singleton().ReqFriendsInfoDetail(ReqFriendsInfoDetailType.REQ_FRIEND_INFO_DETAIL_HEAD,new uint[]{0,1} );
        }
        if (GUILayout.Button("Get One Friend UserId: 0"))
        {
            TencentUserInfoDetail info = IxvoNoThirdParty.Singleton().GetFriendInfoDetail(0);
            // A null result keeps the previous label text.
            if (info != null)
            {
                m_FriendInfoStr = desByTencentInfo(info);
            }
        }
        GUILayout.Label(m_FriendInfoStr);
    }
    object OnHandelTencentFriendsInfoDetail(object arg)
    {
        Dictionary<uint, TencentUserInfoDetail> dic = arg as Dictionary<uint, TencentUserInfoDetail>;
        foreach (TencentUserInfoDetail info in dic.Values)
        {
            Debug.Log(desByTencentInfo(info));
        }
        TencentUserInfoDetail tmpInfo = null;
        // TryGetValue leaves tmpInfo null when id 0 is absent, so the label keeps its text.
        dic.TryGetValue(0, out tmpInfo);
        if (tmpInfo != null)
        {
            m_FriendInfoStr = desByTencentInfo(tmpInfo);
        }
        return null;
    }
    /// <summary>
    /// Formats one friend as user id, nickname and picture URL for both the log and the label.
    /// </summary>
    private string desByTencentInfo(TencentUserInfoDetail vInfo)
    {
        return "userId:" + vInfo.m_UserId + " name:" + vInfo.m_NickName + " picUrl:" +
               vInfo.m_PictrueUrl;
    }
}

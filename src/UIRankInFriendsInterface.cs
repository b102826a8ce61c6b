using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends screen (UIMainInterface's friends button): the friends of FriendsDataManager, the
/// player among them, ranked by worth, one UIFriendPotRankItem row each (its buttons give stamina
/// and open the player's detail); a player is searched by id and shown in the player detail.
/// The list is rebuilt when a friend changes (EVENT_FRIEND_UPDATE) and on each follow/unfollow
/// and gift reply.
/// </summary>
public class UIRankInFriendsInterface : UIBase
{
    public UIFriendPotRankItem m_ItemPrefab;
    public UIGrid m_Grid;
    public UIInput m_SearchInput;
    public UILabel m_CountLabel;

    void Awake()
    {
        m_ItemPrefab.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventFriend.EVENT_FRIEND_UPDATE, OnHandleFriendUpdate);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT, OnHandleFriendUpdate);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_DETAIL_INFO, OnHandleFriendUpdate);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT, OnHandleFriendUpdate);
        RegistEvent(GameEvent.EventFriend.EVENT_SEARCH_PLAYER_INFO, OnHandleSearchPlayer);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_FRIEND_UPDATE, OnHandleFriendUpdate);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT, OnHandleFriendUpdate);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_DETAIL_INFO, OnHandleFriendUpdate);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT, OnHandleFriendUpdate);
        UnRegistEvent(GameEvent.EventFriend.EVENT_SEARCH_PLAYER_INFO, OnHandleSearchPlayer);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_SearchInput.value = string.Empty;
        ShowFriends();
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, GlobalConst.UIRankInFriendsInterface);
    }

    /// <summary>
    /// The id typed in the search field; anything but a number asks nothing.
    /// </summary>
    public void OnClickSearch()
    {
        uint vCharID;
        if (!uint.TryParse(m_SearchInput.value.Trim(), out vCharID))
        {
            return;
        }
        FriendsDataManager.Instance.ReqSearchPlayer(vCharID);
    }

    object OnHandleSearchPlayer(object pSender)
    {
        PlayerDetailInfo vInfo = pSender as PlayerDetailInfo;
        if (vInfo == null || IsHide)
        {
            return null;
        }
        ShowUIInfo vShow = new ShowUIInfo();
        vShow.UIName = "UIPlayerDetailInfo";
        vShow.pSender = vInfo.char_id;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShow);
        return null;
    }

    object OnHandleFriendUpdate(object pSender)
    {
        if (!IsHide)
        {
            ShowFriends();
        }
        return null;
    }

    void ShowFriends()
    {
        foreach (Transform vChild in new List<Transform>(m_Grid.GetChildList()))
        {
            vChild.parent = null;
            Destroy(vChild.gameObject);
        }
        List<FriendInfo> vFriends = new List<FriendInfo>(FriendsDataManager.Instance.GetFriends());
        vFriends.Sort((a, b) => b.worth.CompareTo(a.worth));
        for (int i = 0; i < vFriends.Count; i++)
        {
            vFriends[i].ranking = (uint)(i + 1);
            UIFriendPotRankItem vItem = (UIFriendPotRankItem)GameObject.Instantiate(m_ItemPrefab);
            vItem.name = "FriendItem" + i;
            NGUITools.SetLayerWithAttach(vItem.gameObject, m_Grid.gameObject, Vector3.zero);
            vItem.gameObject.SetActive(true);
            vItem.show(vFriends[i]);
        }
        m_CountLabel.text = FriendsDataManager.Instance.getFriendsCountNotContainSelf() + "/" + DataConfigGame.Friend_Limit;
        m_Grid.Reposition();
    }
}

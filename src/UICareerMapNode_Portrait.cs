/*
 * Shows one qualifying friend's portrait on a career map node, with a count badge when more than
 * one friend qualifies, and passes the whole friend list to a subscriber when the node's button is
 * clicked. SetShowPortiait picks the friends for a level and caches the first friend's ID. Two
 * event handlers, registered only while the object is enabled, reload the texture for that ID when
 * name data or a loaded portrait arrives, so a portrait that was not ready at setup can appear
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICareerMapNode_Portrait : Controller
{
    public GameObject openDetailButton;
    public UITexture portraitTexture;
    public GameObject tipSprite;
    public UILabel friendsCountLabel;

    /// <summary>
    /// ID of the friend whose portrait is shown. It stays 0 until a level with at least one
    /// matching friend is set, and OnHandleNameInfo does nothing while it is 0.
    /// </summary>
    private uint playerID;
    private List<FriendInfo> friendsInfo;

    public delegate void CallBackFunction(List<FriendInfo> pSender);
    /// <summary>
    /// Receives the full friend list when the node is clicked; if left null, clicks do nothing.
    /// </summary>
    public CallBackFunction showAllPlayers;

    /// <summary>
    /// Handlers are registered only while the object is active, so portrait updates that arrive
    /// while it is disabled are missed; OnDisable removes the same pair.
    /// </summary>
    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL,new RegistFunction(OnHandleNameInfo));
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL,new RegistFunction(OnHandleNameInfo));
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
    }
    public void SetShowPortiait(bool isShow,uint levelIndex)
    {
        // The list is fetched even when isShow is false, so ShowAllPlayersInfo always reports the
        // list for the last level set.
        friendsInfo = FriendsDataManager.Instance.GetSatisfyScenePlayer(levelIndex);
        if (isShow && friendsInfo.Count > 0)
        {
            openDetailButton.SetActive(true);
            portraitTexture.gameObject.SetActive(true);
            // Only the first friend's portrait is shown; with three friends, friend 0's picture
            // appears with a label of 3.
            playerID = friendsInfo[0].char_idx;
            Texture2D portrait = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(FriendsDataManager.Instance.GetPlayerPic(playerID));
            // The picture may not be available yet. On null the previous texture stays, and the
            // event handlers fill it in later.
            if (portrait != null)
            {
                portraitTexture.mainTextureUnconvertedMaterial = portrait;
            }
            // Assigning rather than adding keeps a single click handler however often this runs.
            UIEventListener.Get(openDetailButton).onClick = ShowAllPlayersInfo;
            if (friendsInfo.Count > 1)
            {
                friendsCountLabel.text = friendsInfo.Count.ToString();
            }
            else
            {
                tipSprite.SetActive(false);
                friendsCountLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            openDetailButton.SetActive(false);
            portraitTexture.gameObject.SetActive(false);
            tipSprite.SetActive(false);
            friendsCountLabel.gameObject.SetActive(false);
        }
    }
    private void ShowAllPlayersInfo(GameObject arg)
    {
        if (showAllPlayers != null)
        {
            showAllPlayers(friendsInfo);
        }
    }
    object OnHandleNameInfo(object pSender)
    {
        if (playerID == 0) return null;
        Texture2D portrait = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(FriendsDataManager.Instance.GetPlayerPic(playerID));
        if (portrait != null)
        {
            portraitTexture.mainTextureUnconvertedMaterial = portrait;
        }
        return null;
    }
    object OnHandleLoadedPortrait(object vArg)
    {
        // Unlike OnHandleNameInfo, this looks the texture up directly by player ID and does not
        // check for an ID of 0.
        Texture2D portrait = GetPortraitFile.Singleton().GetWithId(playerID);
        if (portrait != null)
        {
            portraitTexture.mainTextureUnconvertedMaterial = portrait;
        }
        return null;
    }
}

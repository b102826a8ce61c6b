/*
 * Shows one player in the world-league list: ShowPlayerInfo stores the player's char_id, loads the
 * icon texture by the Icon string, and shortens the name through GetNewString with 10. The name
 * gets one color tag when the id equals the local user's ID and another tag for everyone else.
 */
using UnityEngine;

public class UIWorldLeaguePlayerItem : Controller
{
    public UITexture iconTexture;
    public UILabel playerName;
    public UILabel signName;

    private uint playerIdx;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {    
    }

    void OnDisable()
    {
    }

    public void SetDownloadSuccess()
    {
    }

    public void ShowPlayerInfo(WorldLeagueItemInfo playerInfo)
    {
        playerIdx = playerInfo.char_id;
        iconTexture.mainTexture = ResourcesManager.Singleton().LoadTextureIconDriverTextureInResources(string.Empty + playerInfo.Icon);

        iconTexture.MakePixelPerfect();


        if (playerIdx == DataUserManager.Singleton().GetUserInfo().ID)
        {
            playerName.text = "[22b9ff]" + OtherTool.GetNewString(playerInfo.Name, 10) + "[-]";
        }
        else
        {
            playerName.text = "[eab672]" + OtherTool.GetNewString(playerInfo.Name, 10) + "[-]";
        }
        // A click on the item only logs a message.
        UIEventListener.Get(gameObject).onClick = ShowPlayerInfo;

    }

    void ShowPlayerInfo(GameObject arg)
    {
        LogManager.Log("显示玩家信息！");
    }

    /// <summary>
    /// Dialog callback: index 0 sends a care request for the stored playerIdx, so ShowPlayerInfo
    /// must run first.
    /// </summary>
    void AddFriend(int index, object vObj)
    {
        if (index == 0)
        {
           FriendsDataManager.Instance.ReqCarePlayer(playerIdx, 1, true);
        }
    }
}

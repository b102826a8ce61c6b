/*
 * Fills one player slot in an online race with portrait, car icon, car name and player name,
 * keeping the player's char_id for later. While the slot is enabled, it listens for
 * portrait-loaded and name-received events and uses the stored id to update the slot when that
 * data arrives. Clicking a slot that belongs to another player offers a friend request.
 */
using UnityEngine;


/// <summary>
/// 显示玩家的头像和车辆和车辆成绩
/// </summary>
public class UIShowOnlinePlayerInfo : Controller
{
    public UITexture iconTexture;
    public UITexture carTexture;
    public UILabel playerName;
    public UILabel scoreLabel;
    public UILabel carName;

    /// <summary>
    /// Char id of the shown player; the event handlers and AddFriend use it after ShowPlayerInfo
    /// returns.
    /// </summary>
    private uint playerIdx = 0;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // Registration here is paired with removal in OnDisable, so only enabled slots react to
        // these events.
        base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
    }

    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
    }

    public void ShowPlayerInfo(OnlinePlayerInfo playerInfo)
    {
        playerIdx = playerInfo.char_id; 

        //获得玩家头像
        Texture2D playerIconTexture = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(playerInfo.pictureId);
        // A null result keeps the current image; OnHandleLoadedPortrait sets it once the portrait
        // has loaded.
        if (playerIconTexture != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = playerIconTexture;
        }

        //获得玩家使用车辆
        CarConfigInfo carConfigInfo = DataConfigCar.Singleton().getCarConfigInfo(playerInfo.carID);
        if (carConfigInfo != null)
        {
            Texture carTex = ResourcesManager.Singleton().LoadCarTextureIconInResources(carConfigInfo.Icon);
            if (carTex != null)
            {
                carTexture.mainTexture = carTex;
                carTexture.MakePixelPerfect();
            }
            else
            {
               // When the car's own icon is missing, a "default" icon is used instead.
               carTex = ResourcesManager.Singleton().LoadCarTextureIconInResources("default");
                carTexture.mainTexture = carTex;
                carTexture.MakePixelPerfect();
            }
           
          
            carName.text = carConfigInfo.Name;
        }
        else
        {
            carName.text = "未知车辆";
        }

		// The local user's name is drawn in a different colour from other players. Both are
		// shortened through GetNewString with a limit of 10.
		if(playerIdx == DataUserManager.Singleton().GetUserInfo().ID)
        {
			playerName.text = "[22b9ff]" + OtherTool.GetNewString(playerInfo.Name,10) + "[-]";
		}
		else
		{
			playerName.text = "[eab672]" + OtherTool.GetNewString(playerInfo.Name,10) + "[-]";
		}

        // Clicking the slot calls the private overload below.
        UIEventListener.Get(this.gameObject).onClick = ShowPlayerInfo;

    }

    private void ShowPlayerInfo(GameObject arg)
    {
        LogManager.Log("显示玩家信息！");
        // For other players only, a two-button tip appears, and AddFriend receives the button
        // index.
        if (playerIdx != DataUserManager.Singleton().GetUserInfo().ID)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("CHAT_26", true), new string[] { Localization.Get("UITIP_SUBMIT", true), Localization.Get("UITIP_CANCEL", true) }, null, AddFriend, null, true, true));
        }
    }

    private void AddFriend(int index, object vObj)
    {
        // Index 0 is the first button of the tip.
        if (index == 0)
        {
            FriendsDataManager.Instance.ReqCarePlayer(playerIdx, 1,true);
        }
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        LogManager.Log("加载头像！");
        Texture2D texture_2D = GetPortraitFile.Singleton().GetWithId(playerIdx);

        LogManager.Log("OnHandleLoadedPortrait:" + texture_2D);

        if (texture_2D != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = texture_2D;
        }
        return null;
    }

    private object OnHandleNameInfo(object pSender)
    {
        // A late name arrival replaces the label text without the colour markup set in
        // ShowPlayerInfo.
        playerName.text = OtherTool.GetNewString(DataConfigPlayer.Singleton().GetPlayerName(playerIdx),10) ;
        return null;
    }
}

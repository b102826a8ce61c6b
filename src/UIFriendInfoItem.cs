/*
 * Shows one row of the friends ranking list. ShowRankInfo stores the player index, fills the rank
 * label, tries to set the portrait, hides the VIP widgets and makes the row open the player-detail
 * screen on click. While the row is enabled, name-received and portrait-loaded events retry the
 * portrait for the stored player index.
 */
using UnityEngine;
public class UIFriendInfoItem : Controller
{
    public UILabel rankLabel;
    public UITexture iconTexture;
    public UISprite vipSprite;
    public UILabel vipLabel;

    private uint playerIdx;
    private string playerName;

    private bool beSend;
	
    
    void Start()
    {

    }

	void Update ()
    {
	
	}

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    public void ShowRankInfo(RankItemInfo info,bool isShow)
    {
        if (info == null)
        {
            return;
        }

        playerIdx = info.char_idx;
        
        // The portrait may not be available yet; a null result keeps the current texture until one
        // of the events supplies it.
        Texture2D file = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(
            FriendsDataManager.Instance.GetPlayerPic(info.char_idx));

        if (file != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = file;
        }
        vipLabel.gameObject.SetActive(false);
        vipSprite.gameObject.SetActive(false);
        rankLabel.text = info.ranking.ToString();
        // Clicking anywhere on the row opens the detail screen for playerIdx.
        UIEventListener.Get(gameObject).onClick = ShowPlayerInfo;
    }

    public void ShowStateChange(bool isShow)
    {
        LogManager.Log("显示窗口大小改变！");
    }

    private void SendDiamondControl(GameObject arg)
    {
        // Returns without a request when the manager disallows giving to this player or when
        // beSend is set.
        if (!FriendsDataManager.Instance.CanGivePowerToPlayer(playerIdx)||beSend)
        {
            return;
        }
        FriendsDataManager.Instance.ReqGivePowerToPlayer(playerIdx, true);
    }

    private void ShowPlayerInfo(GameObject arg)
    {
        LogManager.Log("显示玩家信息！");
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIPlayerDetailInfo";
        // The stored player index is sent, boxed as a uint, to the detail screen.
        info.pSender = playerIdx;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    private object OnHandleNameInfo(object pSender)
    {
        Texture2D file = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(FriendsDataManager.Instance.GetPlayerPic(playerIdx));
        
        if (file != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = file;
        }
        return null;
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        // Looks the texture up directly by player index in the portrait cache, unlike the name
        // handler, which goes through the player's picture id.
        Texture2D file = GetPortraitFile.Singleton().GetWithId(playerIdx);

        if (file != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = file;
        }
        return null;
    }

}

/*
 * Fills one player entry from a FriendInfo: a friend marker, a name cut by OtherTool.GetNewString
 * to 10, and a portrait, then plays a scale tween on the icon. ShowRankInfo stores the player's
 * char_idx in playerIdx. The two event handlers registered while the entry is enabled use that
 * stored index to redraw the name and portrait when data arrives after the first draw. ClickButton
 * sends the same index to open the player detail UI.
 */
using static GameEvent;
using UnityEngine;

public class UICareerIconControl : Controller
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        // Handlers are added in OnEnable and removed in OnDisable, so a disabled entry stops
        // reacting to name and portrait events. Each pair must name the same event and handler.
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(OnHandleNameInfo));
        base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(this.OnHandleLoadedPortrait));
    }

    private void OnDisable()
    {
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(OnHandleNameInfo));
        base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(this.OnHandleLoadedPortrait));
    }

    public void ShowRankInfo(FriendInfo info, int index)
    {
        playerIdx = info.char_idx;
        if (FriendsDataManager.Instance.IsFriends(this.playerIdx))
        {
            this.isFriendTip.SetActive(true);
        }
        else
        {
            this.isFriendTip.SetActive(false);
        }
        string newstring = string.Empty;
        // A blank name in the FriendInfo falls back to the name DataConfigPlayer holds for this
        // index.
        if (string.IsNullOrEmpty(info.name))
        {
            newstring = DataConfigPlayer.Singleton().GetPlayerName(this.playerIdx);
        }
        else
        {
            newstring = info.name;
        }
        this.playerNameLabel.text = OtherTool.GetNewString(newstring, 10);
        Texture2D pic = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(FriendsDataManager.Instance.GetPlayerPic(this.playerIdx));
        // A null picture leaves the current texture in place, and OnHandleLoadedPortrait may fill
        // it in when the portrait event fires.
        if (pic != null)
        {
            this.iconTexture.mainTextureUnconvertedMaterial = pic;
        }
        // The TweenScale_Extern is looked up on every call, so the icon object must carry one.
        this.tweenScale = this.iconTexture.gameObject.GetComponent<TweenScale_Extern>();
        this.tweenScale.PlayForward();
    }

    private object OnHandleNameInfo(object pSender)
    {
        // The name is read from config by playerIdx, not from the FriendInfo given earlier, so
        // ShowRankInfo must have run first.
        string newString = DataConfigPlayer.Singleton().GetPlayerName(this.playerIdx);
        this.playerNameLabel.text = OtherTool.GetNewString(newString, 10);
        Texture2D pic = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(FriendsDataManager.Instance.GetPlayerPic(this.playerIdx));
        if (pic != null)
        {
            this.iconTexture.mainTextureUnconvertedMaterial = pic;
        }
        return null;
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        // This is keyed by playerIdx, so any portrait-loaded event redraws this entry once its own
        // texture is available.
        Texture2D tex = GetPortraitFile.Singleton().GetWithId(this.playerIdx);
        if (tex != null)
        {
            this.iconTexture.mainTextureUnconvertedMaterial = tex;
        }
        return null;
    }

    public void ClickButton()
    {
        LogManager.Log("显示玩家信息！");
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIPlayerDetailInfo";
        // pSender carries only the uint index, while UIShowCarChallengeItemInfo sends a
        // UIPlayerShowInfo for the same UI.
        showUIInfo.pSender = this.playerIdx;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    public UILabel playerNameLabel;

    public UITexture iconTexture;

    public GameObject isFriendTip;

    private TweenScale_Extern tweenScale;

    private uint playerIdx;
}

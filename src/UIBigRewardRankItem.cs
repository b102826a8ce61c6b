/*
 * Shows one leaderboard row: rank, score, cup sprite, alternating background, own-row marker, and
 * the player's name and portrait taken from friend data. ShowRankInfo can be called again on the
 * same object, so it sets each toggle in both branches. It stores the char and portrait IDs, which
 * the event handlers use to update the row when player data or a portrait arrives later. Clicking
 * the row opens the player detail screen for the stored char ID.
 */
using UnityEngine;

public class UIBigRewardRankItem : Controller
{
    public UILabel playerNameLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public GameObject rankSprite_1;
    public GameObject rankSprite_2;
    public GameObject rankSprite_3;
    public UITexture iconTexture;
    public GameObject bgSprite_1;
    public GameObject bgSprite_2;
    public GameObject mySprite;
    private string playerName;
    private uint charIDx = 0;
    private uint carID = 0;
    private uint poriraitID = 0;
    private uint teamID = 0;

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
        // Registered while enabled so hidden pooled rows do not react to player updates or
        // loaded portraits.
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    /// <summary>
    /// 注销监听事件
    /// </summary>
    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }


    public void ShowRankInfo(RankItemInfo info, int index, uint cupLevel)
    {
        if (info == null)
        {
            return;
        }
        charIDx = info.char_idx;
        // Kept so that OnHandleLoadedPortrait can retry this portrait later.
        poriraitID = info.poriraitID;
        if (info.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
        {
            mySprite.SetActive(true);
        }
        else
        {
            mySprite.SetActive(false);
        }
        // Cup values 76, 77 and 78 each turn on exactly one of the three sprites. Any other value,
        // including 0 from an unmatched ranking, hides all three.
        switch (cupLevel)
        {
            case 76:
                rankSprite_1.SetActive(true);
                rankSprite_2.SetActive(false);
                rankSprite_3.SetActive(false);
                break;
            case 77:
                rankSprite_1.SetActive(false);
                rankSprite_2.SetActive(true);
                rankSprite_3.SetActive(false);
                break;
            case 78:
                rankSprite_1.SetActive(false);
                rankSprite_2.SetActive(false);
                rankSprite_3.SetActive(true);
                break;
            default:
                rankSprite_1.SetActive(false);
                rankSprite_2.SetActive(false);
                rankSprite_3.SetActive(false);
                break;
        }
        rankLabel.text = info.ranking.ToString();

        // The score is divided by 100 and shown with two decimals, so 12345 becomes 123.45
        // followed by the unit text.
        scoreLabel.text = (info.score / 100f).ToString("F2") + Localization.Get("TXT_19", true);
        // Even indexes use the first background and odd indexes the second, which gives
        // alternating rows.
        if (index % 2 == 0)
        {
            bgSprite_1.SetActive(true);
            bgSprite_2.SetActive(false);
        }
        else
        {
            bgSprite_1.SetActive(false);
            bgSprite_2.SetActive(true);
        }

        // With no cached player data, the name, portrait and team keep whatever this object last
        // showed. OnHandlePlayerInfo fills them in when the data arrives.
        playerGlobalData vPlayerInfo = FriendsDataManager.Instance.GetPlayerGlobalData(charIDx);
        if (null != vPlayerInfo)
        {
            Texture2D m_tMainTex = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(vPlayerInfo.pic_id);
            if (m_tMainTex != null)
            {
                iconTexture.mainTextureUnconvertedMaterial = m_tMainTex;
            }
            playerNameLabel.text = vPlayerInfo.name;
            teamID = vPlayerInfo.group_idx;
        }
        // Assigns rather than adds the handler, so calling this again does not stack click
        // handlers.
        UIEventListener.Get(this.gameObject).onClick = ShowPlayerInfo;
    }

    private void ShowPlayerInfo(GameObject arg)
    {
        LogManager.Log("显示玩家信息！");
        UIPlayerShowInfo playerShowInfo = new UIPlayerShowInfo();
        playerShowInfo.car_id = carID;
        playerShowInfo.char_id = charIDx;
        ShowUIInfo showUI = new ShowUIInfo();
        showUI.UIName = "UIPlayerDetailInfo_1";
        showUI.pSender = playerShowInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUI);
    }

    private object OnHandlePlayerInfo(object pSender)
    {
        playerGlobalData vPlayerInfo = pSender as playerGlobalData;
        // Ignores updates for any player other than the one this row shows.
        if (null != vPlayerInfo && vPlayerInfo.char_id == charIDx)
        {
            Texture2D m_tMainTex = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(vPlayerInfo.pic_id);
            if (m_tMainTex != null)
            {
                iconTexture.mainTextureUnconvertedMaterial = m_tMainTex;
            }
            playerNameLabel.text = vPlayerInfo.name;
            teamID = vPlayerInfo.group_idx;
        }
        return null;
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        // The event argument is ignored, so every enabled row retries its own portrait ID on each
        // load event.
        Texture2D m_tMainTex = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(poriraitID);
        if (m_tMainTex != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = m_tMainTex;
        }
        return null;
    }

    private void OnClickOpenCarTeam(GameObject arg)
    {
        // A team ID of 0, meaning no group was received, opens nothing.
        if (teamID == 0)
        {
            return;
        }
        FleetBaseInfo fleetInfo = new FleetBaseInfo();
        fleetInfo.fleet_id = teamID;
        fleetInfo.uiName = "UIPlayerDetailInfo_1";
        ShowUIInfo pShow = new ShowUIInfo();
        pShow.UIName = "UIFleetInfo";
        pShow.pSender = fleetInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pShow);
    }
}

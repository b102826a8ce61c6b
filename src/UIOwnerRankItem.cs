/*
 * Renders one row of the owner-race ranking list. ShowRankInfo fills in the rank, score, own-row
 * highlight, badge and alternating background from a RankItemInfo and from any player profile
 * FriendsDataManager already holds, then makes the row clickable to open the player detail view.
 * While enabled, the row listens for player-update events and refreshes name, portrait and team
 * when data for the shown player arrives later. The stored char ID and team ID are the state
 * shared by the display, update and click handlers.
 */
using System;
using UnityEngine;

public class UIOwnerRankItem : Controller {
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
    //点击使玩家信息界面使用的数据
    private uint charIDx;
    private uint poriraitID;
    /// <summary>
    /// Team of the shown player, taken from profile data. Zero makes OnClickOpenCarTeam do nothing.
    /// </summary>
    private uint teamID;

    void Start() { }

    void Update() { }

    /// <summary>
    /// Registration is paired with OnDisable, so only active rows react to player updates.
    /// </summary>
    void OnEnable() {
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
    }

    void OnDisable() {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
    }

    /// <summary>
    /// A null info returns before touching any widget, so the row keeps whatever it showed last.
    /// index only picks the background stripe and cupLevel only picks the rank badge.
    /// </summary>
    public void ShowRankInfo(RankItemInfo info, int index, uint cupLevel) {
        if (info == null) {
            return;
        }

        charIDx = info.char_idx;
        poriraitID = info.poriraitID;

        //显示自己的背景
        if (info.char_idx == DataUserManager.Singleton().GetUserInfo().ID) {
            mySprite.SetActive(true);
        }
        else {
            mySprite.SetActive(false);
        }

        //排名标志
        switch (cupLevel) {
            // Only cupLevel 76, 77 and 78 show a badge, each its own sprite; any other value hides
            // all three.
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
        // The score is rounded to two decimals before the unit suffix is added, e.g. 123.456 shows
        // as 123.46米.
        scoreLabel.text = (float)Math.Round(info.score, 2) + "米";
        playerGlobalData data = FriendsDataManager.Instance.GetPlayerGlobalData(info.char_idx);

        // Profile data may not be cached yet. Then name and portrait stay unchanged here, and
        // OnHandlePlayerInfo fills them in when the update event arrives.
        if (data != null) {
            Texture2D loadTex = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(data.pic_id);
            // A failed portrait load keeps the current texture rather than clearing it.
            if (loadTex != null) {
                iconTexture.mainTextureUnconvertedMaterial = loadTex;
            }
            playerNameLabel.text = data.name;
            teamID = data.group_idx;
        }

        // Even indexes use bgSprite_1 and odd ones bgSprite_2, so rows 0, 1, 2 show stripes 1, 2,
        // 1.
        if (index % 2 == 0) {
            bgSprite_1.SetActive(true);
            bgSprite_2.SetActive(false);
        }
        else {
            bgSprite_1.SetActive(false);
            bgSprite_2.SetActive(true);
        }
        // Assignment rather than += leaves a single click handler when the row is reused for
        // another entry.
        UIEventListener.Get(gameObject).onClick = ShowPlayerInfo;
    }
    /// <summary>
    /// 显示玩家信息
    /// </summary>
    /// <param name="arg"></param>
    void ShowPlayerInfo(GameObject arg) {
        LogManager.Log("显示玩家信息！");
        ShowUIInfo showUiInfo = new ShowUIInfo();
        showUiInfo.UIName = "UIPlayerDetailInfo_Fleet_B";
        // Sends the char ID kept from the last ShowRankInfo call.
        showUiInfo.pSender = charIDx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUiInfo);
    }

    //显示玩家时更新数据
    object OnHandlePlayerInfo(object pSender) {
        playerGlobalData data = pSender as playerGlobalData;

        // Update events arrive for any player; only those for the player shown in this row are
        // applied.
        if (data == null || data.char_id != charIDx) {
            return null;
        }
        Texture2D loadTex = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(data.pic_id);
        if (loadTex != null) {
            iconTexture.mainTextureUnconvertedMaterial = loadTex;
        }
        playerNameLabel.text = data.name;
        teamID = data.group_idx;
        return null;
    }

    void OnClickOpenCarTeam(GameObject arg) {
        //判断是否有车车队
        if (teamID == 0) {
            return;
        }

        // The fleet view gets the player detail UI name in uiName along with the team ID.
        FleetBaseInfo showFleetInfo_B = new FleetBaseInfo();
        showFleetInfo_B.fleet_id = teamID;
        showFleetInfo_B.uiName = "UIPlayerDetailInfo_Fleet_B";
        ShowUIInfo showFleetUiInfo = new ShowUIInfo();
        showFleetUiInfo.UIName = "UIFleetInfo";
        showFleetUiInfo.pSender = showFleetInfo_B;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showFleetUiInfo);
    }
}

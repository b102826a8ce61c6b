/*
 * Shows one row of an instance ranking list from a TopRankInsInfo. It fills the rank, the star
 * count, the name of the level found by carrer_id, and the player's name and portrait. Player data
 * is used at once if FriendsDataManager returns it; otherwise the row fills it in from
 * player-update events received while enabled. Clicking sends an event to open UIPlayerDetailInfo
 * for the row's character.
 */
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UITopRankInstanceItem : Controller
{
    public UISprite spr_rank;
    public UISprite background;
    public UILabel txt_rank;
    public UILabel txt_name;
    public UILabel txt_star;
    public UILabel txt_ins;
    public UITexture m_playerIcon;

    private TopRankInsInfo m_info;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        // This registration is paired with OnDisable, so disabled rows stop reacting to player
        // updates.
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE,
            OnHandlePlayerInfo);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE,
            OnHandlePlayerInfo);
    }

    public void ShowInfo(TopRankInsInfo info)
    {
        m_info = info;
        // A null entry blanks the text labels and leaves m_info null, so later player updates and
        // clicks are ignored.
        if (m_info == null)
        {
            txt_rank.text = string.Empty;
            txt_name.text = string.Empty;
            txt_star.text = string.Empty;
            txt_ins.text = string.Empty;
            return;
        }

        // Rank 0 means unranked and shows the CAR_TEAM_44 text. Ranks 1 to 3 show RANK_ICON[rank -
        // 1], and higher ranks show their number.
        if (m_info.rank != 0 && m_info.rank <= 3)
        {
            spr_rank.gameObject.SetActive(true);
            txt_rank.gameObject.SetActive(false);
            spr_rank.spriteName = UITopRank.RANK_ICON[(int) Mathf.Max(0, m_info.rank - 1)];
        }
        else
        {
            txt_rank.gameObject.SetActive(true);
            spr_rank.gameObject.SetActive(false);
            txt_rank.text = m_info.rank == 0
                ? Localization.Get("CAR_TEAM_44")
                : m_info.rank.ToString();
        }

        txt_star.text = m_info.star.ToString();
        var levelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_info.carrer_id);
        // A level ID missing from the config is logged and shown as an empty label.
        if (levelInfo == null)
        {
            LogManager.LogError("LevelDataInfo = null, id = " + m_info.carrer_id);
            txt_ins.text = string.Empty;
        }
        else
        {
            txt_ins.text = levelInfo.Name;
        }

        FriendsDataManager.Instance.GetPlayerGlobalData(m_info.char_idx);
        // When this returns null, the name and portrait stay as they were until OnHandlePlayerInfo
        // receives a matching update.
        var playerGlobalData = FriendsDataManager.Instance.GetPlayerGlobalData(m_info.char_idx);
        if (playerGlobalData != null) SetPlayerInfo(playerGlobalData);
    }

    private void SetPlayerInfo(playerGlobalData data)
    {
        m_playerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(data.pic_id);
        txt_name.text = data.name;
    }

    private object OnHandlePlayerInfo(object pSender)
    {
        var playerInfo = pSender as playerGlobalData;
        // Updates arrive for any player, so only the one whose char_id matches this row's char_idx
        // is applied.
        if (m_info == null || playerInfo == null || playerInfo.char_id != m_info.char_idx)
            return null;

        SetPlayerInfo(playerInfo);
        return null;
    }

    public void OnClickItem()
    {
        if (m_info == null) return;

        var info = new ShowUIInfo();
        info.UIName = "UIPlayerDetailInfo";
        // The row's character index travels as the event's sender for the detail view.
        info.pSender = m_info.char_idx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}

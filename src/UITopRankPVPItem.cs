/*
 * Shows one PVP ranking row from a TopRankPVPInfo. It fills the rank, the PVP score, the win
 * count, and the player's name and portrait. The name and portrait come from FriendsDataManager
 * when it returns data; otherwise they come from matching player-update events handled while
 * enabled. Clicking raises an event to open UIPlayerDetailInfo for the row's character.
 */
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UITopRankPVPItem : Controller
{
    public UISprite spr_rank;
    public UISprite background;
    public UILabel txt_rank;
    public UILabel txt_name;
    public UILabel txt_score;
    public UILabel txt_win_time;
    public UITexture m_playerIcon;

    TopRankPVPInfo m_info;

    void Start()
    {
    }

    private void Update()
    {
    }

    void OnEnable()
    {
        // Registered only while enabled, paired with OnDisable, so hidden rows ignore player
        // updates.
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE,
            OnHandlePlayerInfo);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE,
            OnHandlePlayerInfo);
    }

    public void ShowInfo(TopRankPVPInfo info)
    {
        m_info = info;
        // A null entry blanks the text labels and keeps m_info null, which makes updates and
        // clicks no-ops.
        if (m_info == null)
        {
            txt_rank.text = string.Empty;
            txt_name.text = string.Empty;
            txt_score.text = string.Empty;
            txt_win_time.text = string.Empty;
            return;
        }

        // Ranks 1 to 3 show the medal sprite at RANK_ICON[rank - 1]. Rank 0 shows the CAR_TEAM_44
        // text, and any other rank shows its number.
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

        txt_score.text = m_info.pvp_score.ToString();
        // Only the win count is shown; total_times is carried in the entry but not displayed.
        txt_win_time.text = m_info.win_times.ToString();

        FriendsDataManager.Instance.GetPlayerGlobalData(m_info.char_idx);
        // If no data comes back, the name and portrait wait for OnHandlePlayerInfo.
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
        // Player updates for other characters are skipped by comparing char_id with this row's
        // char_idx.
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
        // The character index is the event's sender for the detail view.
        info.pSender = m_info.char_idx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}

/*
 * Shows one row of the morale ranking from a TopRankMoraleInfo. It fills the rank, the morale
 * value formatted by AwardTool.ChangeValue, the car name from the car config, and the player's
 * name and portrait. Player data is used at once when FriendsDataManager returns it; otherwise
 * matching player-update events fill it in while the row is enabled. Clicking asks for
 * UIPlayerDetailInfo to open for the row's character.
 */
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UITopRankMoraleItem : Controller
{
    public UISprite spr_rank;
    public UISprite background;
    public UILabel txt_rank;
    public UILabel txt_name;
    public UILabel txt_morale;
    public UILabel txt_car;
    public UITexture m_playerIcon;

    private TopRankMoraleInfo m_info;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        // Paired with the unregistration in OnDisable, so only enabled rows handle player updates.
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE,
            OnHandlePlayerInfo);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE,
            OnHandlePlayerInfo);
    }

    public void ShowInfo(TopRankMoraleInfo info)
    {
        m_info = info;
        // Null blanks the text labels and leaves m_info null, so later updates and clicks do
        // nothing.
        if (m_info == null)
        {
            txt_rank.text = string.Empty;
            txt_name.text = string.Empty;
            txt_morale.text = string.Empty;
            txt_car.text = string.Empty;
            return;
        }

        // Ranks 1 to 3 use the medal sprite RANK_ICON[rank - 1], rank 0 shows the CAR_TEAM_44
        // text, and other ranks show their number.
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

        txt_morale.text = AwardTool.ChangeValue(m_info.morale);


        var carConfig = DataConfigCar.Singleton().getCarConfigInfo(m_info.car_tid);
        // A car ID missing from the config is logged along with the character and shown as the
        // TXT_10 text instead of a name.
        if (carConfig == null)
        {
            LogManager.LogError("car_config is null, id = " + m_info.car_tid + ",char_id = " + m_info.char_idx);
            txt_car.text = Localization.Get("TXT_10");
        }
        else
        {
            txt_car.text = carConfig.Name;
        }

        FriendsDataManager.Instance.GetPlayerGlobalData(m_info.char_idx);
        // A null result leaves the name and portrait unchanged until a matching player-update
        // event arrives.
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
        // Only an update whose char_id equals this row's char_idx is applied.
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
        // The character index is passed as the event sender for the detail view to use.
        info.pSender = m_info.char_idx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
}

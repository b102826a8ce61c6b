/*
 * One row of the fleet ranking: ShowInfo writes rank, name, level and funds from a FleetLvInfo and
 * sets the leader's portrait when the leader's data is already available, otherwise waiting for a
 * player update event carrying that leader. Clicking the row requests that fleet's details, and
 * the fleet info reply opens the fleet info screen. Both events are handled only while the row is
 * enabled.
 */
using UnityEngine;

public class UITopRankFleetItem : Controller {

    public UISprite spr_rank;
    public UILabel txt_rank;
    public UILabel txt_name;
    public UILabel txt_lv;
    public UILabel txt_funds;
    public UITexture m_playerIcon;
    public UISprite background;

    private FleetLvInfo m_info;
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
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, OnFleetInfoBack);
    }


    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, OnHandlePlayerInfo);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, OnFleetInfoBack);
    }
    /// <summary>
    /// 显示舰队排行信息
    /// </summary>
	public void ShowInfo(FleetLvInfo info)
	{
		m_info = info;
		// A null entry clears the texts but leaves the rank sprite and portrait as they were.
		if (m_info == null)
		{
			txt_rank.text = string.Empty;
			txt_name.text = string.Empty;

			txt_lv.text = string.Empty;
			txt_funds.text = string.Empty;
			return;
		}

        // Ranks 1-3 show a medal sprite, e.g. rank 2 uses RANK_ICON[1], "UICommon_5"; rank 0 shows
        // the localized CAR_TEAM_44 text, and higher ranks show their number.
        if (m_info.rank != 0 && m_info.rank <= 3)
        {
            spr_rank.gameObject.SetActive(true);
            txt_rank.gameObject.SetActive(false);
            spr_rank.spriteName = UITopRank.RANK_ICON[(uint)Mathf.Max(0, m_info.rank-1)];
        }
        else
        {
            txt_rank.gameObject.SetActive(true);
            spr_rank.gameObject.SetActive(false);
            txt_rank.text = m_info.rank == 0 ? Localization.Get("CAR_TEAM_44") : m_info.rank.ToString();
        }

		txt_name.text = m_info.name.ToString();
		
		txt_lv.text = m_info.lv.ToString();
		txt_funds.text = m_info.funds.ToString();

		FriendsDataManager.Instance.GetPlayerGlobalData(m_info.leader_id);
	    playerGlobalData data = FriendsDataManager.Instance.GetPlayerGlobalData(m_info.leader_id);
		// Without data now, the portrait is set later by OnHandlePlayerInfo.
		if (data != null)
		{
			SetPlayerInfo(data);
		}
	}

    private void SetPlayerInfo(playerGlobalData data)
    {
        m_playerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(data.pic_id);
    }


    object OnHandlePlayerInfo(object pSender)
    {
        playerGlobalData data = pSender as playerGlobalData;
        // Ignores updates for any player other than this row's fleet leader.
        if (m_info == null || data == null || data.char_id != m_info.leader_id)
        {
            return null;
        }
        SetPlayerInfo(data);

        return null;
    }

    object OnFleetInfoBack(object pSender)
    {
        FleetInfo info = pSender as FleetInfo;
        if (info == null)
        {
            LogManager.LogError("FleetInfo = null"+ pSender );
            return null;
        }
        // The reply becomes the payload of the UIFleetInfo screen, with uiName set to
        // UIPlayerDetailInfo.
        info.uiName = "UIPlayerDetailInfo";
        var pUIData = new ShowUIInfo();
		pUIData.UIName = "UIFleetInfo";
		pUIData.pSender = info;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pUIData);

        return null;
    }

    public void OnClickItem()
    {
        if(m_info == null)
        {
            return;
        }
        // Only sends the request; OnFleetInfoBack handles the reply.
        FleetDataManager.Instance.ReqFleetInfo(m_info.fleet_id);
    }



}

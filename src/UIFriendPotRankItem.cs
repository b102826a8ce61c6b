/*
 * Fills one row of a friend ranking list from a FriendInfo and keeps that row's portrait and name
 * up to date. show stores the info, and every later handler reads it, so show must run before the
 * name and portrait handlers can do anything; until then they return early because m_info is null.
 * The send button's sprites come from the two present flags on the info. Clicking the row asks the
 * UI system to open the player detail panel for that character.
 */
using UnityEngine;
using zenvodor.app.unit;

public class UIFriendPotRankItem : Controller
{
    public UITexture RoleTexture;      //vip头像
    public UILabel PotLabel;            //体力值
    public UILabel RoleNameLabel;       //名字
    public UILabel GoldLabel;           //当前玩家对他赠送礼物时返金币数
    public UILabel RankLabel;           //排名
    public UISprite m_bg;
    public UIButton m_btnSend;          //赠送体力按钮
    public UISprite m_sendSpr;
    public UISprite m_sendFinishSpr;
    public UISprite m_noSendSpr;

    private FriendInfo m_info;
    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {

    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Handlers are registered while the row is enabled and removed in OnDisable, so a hidden
        // row ignores name and portrait updates.
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(OnHandleReceiveNameFromPortal));

        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, new RegistFunction(OnHandleReceiveNameFromPortal));

        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
    }

    public void show(FriendInfo info)
    {
        m_info = info;
        SetPortraitWithPic();

        RoleNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(m_info.char_idx);
        GoldLabel.text = string.Format(Localization.Get("UIProfile_20"), AwardTool.ChangeValue(m_info.worth));
        // Ranks 1 to 3 get the gold colour code and any other value, including 0, gets white; for
        // example, ranking 2 gives "[ffc341]2".
        if (m_info.ranking >= 1 && m_info.ranking <= 3)
        {
            RankLabel.text = "[ffc341]" + m_info.ranking;
        }
        else
        {
            RankLabel.text = "[ffffff]" + m_info.ranking;
        }
        DataUserInfo dataUserInfo = DataUserManager.Singleton().GetUserInfo();
        // On the local player's own row, the cup count comes from the live user info instead of
        // the friend entry.
        bool isSelf = m_info.char_idx == dataUserInfo.ID;
        PotLabel.text = isSelf ? dataUserInfo.cup.ToString() : m_info.cup.ToString();//奖杯数
        SetSendButton();
    }
    public void OnClickSendButton()
    {
        LogManager.Log("点击赠送体力按钮");
        // SetSendButton reads the present flags from m_info right after the request is sent, so
        // the sprites change only if those flags have already changed.
        FriendsDataManager.Instance.ReqGivePowerToPlayer(m_info.char_idx);
        SetSendButton();
    }
    void SetSendButton()
    {
        DataUserInfo dataUserInfo = DataUserManager.Singleton().GetUserInfo();
        bool isSelf = m_info.char_idx == dataUserInfo.ID;
        // The button is hidden on the player's own row, but the sprites below are set either way.
        m_btnSend.gameObject.SetActive(!isSelf);
        // be_present_isFull takes priority and shows only the no-send sprite, whatever be_present
        // says; otherwise exactly one of the send and sent sprites shows, chosen by be_present.
        if (m_info.be_present_isFull)
        {
            m_noSendSpr.gameObject.SetActive(true);
            m_sendSpr.gameObject.SetActive(false);
            m_sendFinishSpr.gameObject.SetActive(false);
        }
        else
        {
            m_noSendSpr.gameObject.SetActive(false);
            m_sendSpr.gameObject.SetActive(!m_info.be_present);
            m_sendFinishSpr.gameObject.SetActive(m_info.be_present);
        }
    }

    public void OnClickItem()
    {
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIPlayerDetailInfo";
        showInfo.pSender = m_info.char_idx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    object OnHandleReceiveNameFromPortal(object arg)
    {
        if (m_info == null)
            return null;
        RoleNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(m_info.char_idx);
        return null;
    }

    public void SetPortraitWithPic()
    {
        // The loader's return value is assigned directly; OnHandleLoadedPortrait replaces it when
        // a loaded-portrait event arrives.
        RoleTexture.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_info.char_idx);
    }

    object OnHandleLoadedPortrait(object vArg)
    {
        if (m_info == null)
            return null;
        // Every row receives the same event and looks up its own character id, and only a texture
        // that is found replaces the current one.
        Texture2D texture = GetPortraitFile.Singleton().GetWithId(m_info.char_idx);
        LogManager.Log("OnHandleLoadedPortrait:" + texture);
        if (null != texture)
            RoleTexture.mainTextureUnconvertedMaterial = texture;




        return null;
    }
}

/*
 * Shows one big-reward race track on a card. ShowRacingInfo fills the name, map image, lock state
 * and reward, and stores the card's track index. While the card is enabled it listens for the
 * first-clear rank list and for name arrivals. The list entry at that index gives the player ID
 * shown as the first clearer, and clicking that name opens the player's detail screen.
 */
using System;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UIShowBigRerwardItemInfo : Controller
{
    public UILabel m_CarNameLabel;
    public UILabel m_RewardLabel;
    public UILabel m_TheFirstNameLabel;
    public UILabel m_LockIntroLabel;

    public GameObject m_LockPanel;
    public UISprite m_BGSprite;
    public UITexture m_BgTexture;

    /// <summary>
    /// Track index set by ShowRacingInfo; it selects this card's entry in the rank list.
    /// </summary>
    private int m_Index;
    /// <summary>
    /// Player ID of the first clearer; 0 means none is known, and then the name handler and the
    /// click do nothing.
    /// </summary>
    private UInt32 m_CharIDx;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        // Handlers are registered while the card is enabled and removed on disable, so a hidden
        // card ignores rank and name events.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST, OnHandleRankFirstList);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST, OnHandleRankFirstList);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
    }

    /// <summary>
    /// 显示每日竞速界面的每条赛道的信息
    /// </summary>
    /// <param name="item">数据记录块</param>
    /// <param name="info">本地配置信息</param>
    /// <param name="hadPlayed">是否已经挑战</param>
    /// <param name="raceIndex">赛道的编号</param>
    public void ShowRacingInfo(ClientCompetitionEle item, LevelDataInfo info, bool hadPlayed, int raceIndex)
    {
        if (info == null)
        {
            LogManager.Log("本地的关卡数据为空！");
            return;
        }
        //用于得到当前第一次击败当前赛道的玩家信息
        m_Index = raceIndex;
        //设置赛道名称
        m_CarNameLabel.text = info.Name;
        //设置图片
        Texture bgTexture = ResourcesManager.Singleton().LoadSmallMapTextureIconInResources(info.MapPrefab);
        if (bgTexture != null)
        {
            m_BgTexture.mainTexture = bgTexture;
            m_BgTexture.MakePixelPerfect();
        }
        //设置是否锁定
        if (!hadPlayed && !GlobalConst.IsDebugResult)
        {
            m_LockPanel.SetActive(true);
            LevelDataInfo lockSceneInfo = DataConfigLevel.Singleton().GetLevelInfoByID(info.Unlock_CarsID);
            m_LockIntroLabel.text = string.Format(Localization.Get("UIDailyRewardRacing_6"), lockSceneInfo.ExType);

            // Dims the card background and the map to 100/255 ≈ 0.39 alpha.
            m_BGSprite.alpha = 100f / 255f;
            m_BgTexture.alpha = 100f / 255f;
        }
        else
        {
            m_LockPanel.SetActive(false);
        }
        //奖励
        if (info.RewardResource_Value[0] >= 100000)
        {
            m_RewardLabel.text = ((float)info.RewardResource_Value[0] / 10000f).ToString() + Localization.Get("TXT_24");//万
        }
        else
        {
            m_RewardLabel.text = info.RewardResource_Value[0].ToString();
        }
    }

    object OnHandleRankFirstList(object pSender)
    {
        RepBigAwardRankFristList listInfo = pSender as RepBigAwardRankFristList;
        // Only lists for the big-award competition type are used.
        if (listInfo.instance_type == CompetitionType.eBIG_AWARD_COMPETITION)//如果是每日竞速关卡的消息
        {
            // The index must fall inside the list and the entry must be non-zero; otherwise
            // placeholder text is shown.
            if (m_Index <= listInfo.elems.Length - 1 && listInfo.elems[m_Index] != 0)
            {
                m_CharIDx = listInfo.elems[m_Index];
                // OnHandleNameInfo repeats this lookup on the name event and updates the label
                // then.
                m_TheFirstNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(m_CharIDx);
                UIEventListener.Get(m_TheFirstNameLabel.gameObject).onClick = ShowPlayerInfo;
            }
            else
            {
                m_TheFirstNameLabel.text = Localization.Get("UIDailyRewardRacing_7");
            }
        }
        return null;
    }

    object OnHandleNameInfo(object pSender)
    {
        if (m_CharIDx == 0)
        {
            return null;
        }
        else
        {
            m_TheFirstNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(m_CharIDx);
        }
        return null;
    }

    void ShowPlayerInfo(GameObject arg)
    {
        if (m_CharIDx == 0)
        {
            return;
        }

        LogManager.Log("显示玩家信息！");

        UIPlayerShowInfo info = new UIPlayerShowInfo();
        info.char_id = m_CharIDx;

        ShowUIInfo peerInfo = new ShowUIInfo();
        peerInfo.UIName = "UIPlayerDetailInfo";
        peerInfo.pSender = info;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, peerInfo);
    }
}

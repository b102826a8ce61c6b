/*
 * Shows a player's profile, either another player's or the local user's, with their name, rank,
 * VIP, fleet, crowns, skills, companions and a 3D car carousel. ShowUI stores the target id,
 * clears m_info, asks FriendsDataManager for the details, schedules a 30-second timeout check and
 * loads the Scene_Player level. A matching EVENT_PLAYER_DETAIL_INFO fills m_info, picks the
 * starting car and redraws the labels. The car carousel needs both the details and the loaded
 * level, so whichever arrives last starts it. Return loads Scene_0_1 again and hides the panel.
 */
using UnityEngine;
using System.Collections;
using static zenvodor.protocol.ss2c;
using System.Collections.Generic;
using static GameEvent;

public partial class UIPlayerInfoPanel : UIBase
{
    /// <summary>
    /// 玩家ICON
    /// </summary>
    public UITexture m_playerIcon;
    //玩家称号Icon
    public UITexture m_titleIcon;
    //排位赛评级
    public UITexture tex_grade;
    /// <summary>
    /// Placed by ShowInfo so that it starts at an x equal to the player-name label's width.
    /// </summary>
    public GameObject gradeObj;
    /// <summary>
    /// 玩家名
    /// </summary>
    public UILabel m_playerName;

    /// <summary>
    /// 玩家VIP图片 VIPxx
    /// </summary>
    public UISprite m_playerVipIcon;
    /// <summary>
    /// 玩家VIP LV
    /// </summary>
    public UISprite m_playerVip;
    /// <summary>
    /// 玩家ID
    /// </summary>
    public UILabel m_playerID;
    /// <summary>
    /// 车队名
    /// </summary>
    public UILabel m_FleetName;
    /// <summary>
    /// PVP分数
    /// </summary>
    public UILabel m_pvpScore;
    /// <summary>
    /// PK胜率
    /// </summary>
    public UILabel m_PK_win_rate;
    /// <summary>
    /// 社交状态
    /// </summary>
    public UILabel m_social_status;

    /// <summary>
    /// 车辆的评分
    /// </summary>
    public UILabel m_carScore;
    /// <summary>
    /// 车辆的名字
    /// </summary>
    public UILabel m_carName;

    /// <summary>
    /// 改动赛车品质
    /// </summary>
    public List<GameObject> m_carQuality;
    /// <summary>
    /// Its child sprite is moved in ShowInfo to sit just past the end of the fleet-name text.
    /// </summary>
    public UIButton m_btnFleetName;

    /// <summary>
    /// Shown only when the player belongs to a fleet, meaning group_idx is nonzero.
    /// </summary>
    public UISprite m_fleetIcon;
    //反应力等级
    public UILabel txt_reaction_lv;
    public UILabel txt_control_lv;
    public UILabel txt_drift_lv;
    public UILabel txt_injection_two_lv;
    public UILabel txt_injection_ultimate_lv;
    /// <summary>
    /// 加为好友按钮
    /// </summary>
    public UIButton m_btnAddFriend;

    /// <summary>
    /// 美女容器
    /// </summary>
    public UIGrid m_girlGrid;

    /// <summary>
    /// The three crown counts show "0" while no details have arrived.
    /// </summary>
    public UILabel m_goldCrown;
    public UILabel m_silverCrown;
    public UILabel m_copperCrown;

    /// <summary>
    /// Page dots for the car carousel: PageCount is set to the car count in GetBestIndex, and
    /// CurrentPage follows the car port's position.
    /// </summary>
    public ShowCurrentPagePointsControl m_showPageScript;

    //签名
    public UILabel m_signLabel;
    public GameObject m_signObj;
    /// <summary>
    /// Speech bubble behind the signature; ShowInfo sizes its width from the signature text.
    /// </summary>
    public UISprite m_QiPao;
    /// <summary>
    /// Parent of title effect instances; each child is named after its effect so it can be found
    /// and reused.
    /// </summary>
    public GameObject titleEffect;

    /// <summary>
    /// Player whose profile is shown; incoming details and friend-operation results are matched
    /// against it.
    /// </summary>
    public uint m_char_id = 0;
    /// <summary>
    /// Fetched lazily from UIFriendCarPort.Singleton() once the level and details are both ready;
    /// while null, the left and right buttons log an error and do nothing.
    /// </summary>
    private UIFriendCarPort m_CarPort;
    /// <summary>
    /// Quality marker that is currently active, kept so the next ShowCarInfo can hide it before
    /// activating another one.
    /// </summary>
    private GameObject m_beforeQuality;
    /// <summary>
    /// Car id passed in through UIPlayerShowInfo; when it is 0, GetBestIndex picks the car with the
    /// highest Order.
    /// </summary>
    private uint m_select_car = 0u;
    /// <summary>
    /// Index into m_info.car_list (unsorted order) of the car the carousel starts on.
    /// </summary>
    private int bestIndex;
    /// <summary>
    /// Null until details for m_char_id arrive; most handlers return early while it is null.
    /// </summary>
    private PlayerDetailInfo m_info;
    //是否是自己
    private bool isSelf = false;
    private int girlCount;

    private static UIPlayerInfoPanel m_instance;

    /// <summary>
    /// Id of the last request; it is reported in the timeout tip.
    /// </summary>
    private uint RequestPlayerID = 0;
    /// <summary>
    /// Id of the last detail reply received for any player, matching or not, so the timeout tip can
    /// show which player actually answered.
    /// </summary>
    private uint ReceivePlayerID = 0;

    private void Awake()
    {
        // Skill labels start empty until ShowInfo writes placeholder or real values.
        txt_reaction_lv.text = string.Empty;
        txt_control_lv.text = string.Empty;
        txt_drift_lv.text = string.Empty;
        txt_injection_two_lv.text = string.Empty;
        txt_injection_ultimate_lv.text = string.Empty;
        m_instance = this;
        // Limited to the smaller of the companion config list and the grid's children, so
        // GetChild in ShowGirlList and HideGirlList and m_typeList[i] stay in range.
        girlCount = Mathf.Min(DataConfigModel.Singleton().m_typeList.Count, m_girlGrid.transform.childCount);
    }

    /// <summary>
    /// Sorts cars by car_cfg.Order, highest first: it returns 1 when y's Order is larger, so y goes
    /// ahead. For example, Orders 2 and 5 sort as 5, 2.
    /// </summary>
    public class PlayerCarInfoSortor : IComparer<PlayerCarInfo>
    {
        public int Compare(PlayerCarInfo x, PlayerCarInfo y)
        {
            if (y.car_cfg.Order > x.car_cfg.Order)
            {
                return 1;
            }
            else if (y.car_cfg.Order < x.car_cfg.Order)
            {
                return -1;
            }
            return 0;
        }
    }

    //初始化面板
    private void Start()
    {
        //排行榜标题
        SetTitle(Localization.Get("TITLE_4"));
        // Runs in Start, which comes after the ShowUI call that sets m_char_id. ShowUI also
        // recomputes isSelf when the panel is shown again for another player.
        isSelf = m_char_id == DataUserManager.Singleton().GetUserInfo().ID;

        //页码点
        m_showPageScript.toggleSpan = 100;
        m_showPageScript.ShowSwitchButton = true;
        // No page dots until GetBestIndex knows the car count.
        m_showPageScript.PageCount = 0;

        // Draws placeholders if no details have arrived yet; OnPlayerDetailInfo calls ShowInfo
        // again later.
        ShowInfo();
    }

    public static UIPlayerInfoPanel instance
    {
        get { return m_instance; }
    }



    /// <summary>
    /// Handlers are registered only while the panel is enabled; OnDisable removes the same five.
    /// </summary>
    private void OnEnable()
    {
        RegistEvent(WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT, new RegistFunction(OnFriendOPResult));
        RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_DETAIL_INFO, new RegistFunction(OnPlayerDetailInfo));
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
        RegistListen(FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(OnHandleListenInitLevelFinish));
        RegistListen(WebEvent.EVENT_WEB_RELOGIN_FINISH, new RegistFunction(OnHandleReloginFinish));
    }

    private void OnDisable()
    {
        UnRegistEvent(WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT, new RegistFunction(OnFriendOPResult));
        UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_DETAIL_INFO, new RegistFunction(OnPlayerDetailInfo));
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
        UnRegistListen(FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(OnHandleListenInitLevelFinish));
        UnRegistListen(WebEvent.EVENT_WEB_RELOGIN_FINISH, new RegistFunction(OnHandleReloginFinish));
    }

    /// <summary>
    /// After a reconnect, the detail request is sent again only if no reply had been received.
    /// </summary>
    private object OnHandleReloginFinish(object pSender)
    {
        if (m_info == null)
        {
            FriendsDataManager.Instance.ReqGetPlayerDetail(m_char_id, true);
        }
        return null;
    }

    /// <summary>
    /// pSender is either a bare uint char id or a UIPlayerShowInfo that also carries a car to
    /// focus. A null pSender returns right after base.ShowUI without sending any request.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        

        if (pSender == null) return;
        if (pSender is uint)
        {
            m_char_id = (uint)pSender;
        }
        else if (pSender is UIPlayerShowInfo)
        {
            m_char_id = (pSender as UIPlayerShowInfo).char_id;
            m_select_car = (pSender as UIPlayerShowInfo).car_id;
        }
        
        isSelf = m_char_id == DataUserManager.Singleton().GetUserInfo().ID;
        // Cleared so the previous player's data is not shown, and so later handlers wait for the
        // new reply.
        m_info = null;
        FriendsDataManager.Instance.ReqGetPlayerDetail(m_char_id, true);
        RequestPlayerID = m_char_id;
        // Checks after 30 seconds whether the reply ever arrived; see RefreshPlayerInfo.
        Invoke("RefreshPlayerInfo", 30);
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_BuyCar);
        // The level-finish event this triggers reaches OnHandleListenInitLevelFinish.
        LoadScene();
    }

    /// <summary>
    /// Sends the same ID and types as OnClickReturn, differing only in the prefab;
    /// OnPlayerDetailInfo later looks for a GameObject named Scene_Player to tell whether this
    /// level is loaded.
    /// </summary>
    private void LoadScene()
    {
        DataLevelSendInfo SendInfo = new DataLevelSendInfo();
        SendInfo.ID = 1001;
        SendInfo.MainType = 13;
        SendInfo.SubType = 0;
        SendInfo.MapPrefab = "Scene_Player";
        SendEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL, SendInfo);
    }

    private void ShowInfo()
    {
        // The add-friend button is hidden for the local user; UpdateRelation also returns early in
        // that case, so the button stays hidden.
        m_btnAddFriend.gameObject.SetActive(!isSelf);
        UpdateRelation();
        if (m_info != null)
        {
            SetPortraitWithPic();
            TitleConfigInfo tci = DataConfigTitle.Singleton().GetInfoByValue(m_info.pvp_score);

            m_playerName.text = m_info.name;

            WorldMatchCfg world_cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(m_info.world_grade_show);
            if (world_cfg == null)
            {
                LogManager.LogError("world_cfg is null, id = " + m_info.world_grade_show);
            }
            else
            {
                tex_grade.mainTexture = ResourcesManager.Singleton().LoadIconCupTexture(world_cfg.Icon);
                tex_grade.suitPic = true;
                tex_grade.MakePixelPerfect();
                // Moves the grade icon to the end of the name text, using the label width after
                // the name was set.
                gradeObj.transform.localPosition = new Vector3(m_playerName.width, gradeObj.transform.localPosition.y, 0);
            }
            m_playerID.text = string.Format(Localization.Get("PLAYER_1"), m_char_id);
            // group_idx 0 means no fleet, so the localized TXT_11 text is shown instead of a fleet
            // name.
            m_FleetName.text = string.Format(Localization.Get("PLAYER_2"), m_info.group_idx == 0 ? Localization.Get("TXT_11"): m_info.group_name);

            m_fleetIcon.gameObject.SetActive(m_info.group_idx == 0 ? false : true);

            if (m_info.group_idx != 0)
            {
                // Puts the button sprite 50 units past the right end of the fleet-name label.
                m_btnFleetName.GetComponentInChildren<UISprite>().transform.localPosition = new Vector3(m_FleetName.transform.localPosition.x + m_FleetName.width + 50, 0, 0);
            }

            m_pvpScore.text = m_info.pvp_score.ToString();
            m_social_status.text = AwardTool.ChangeValue(m_info.morale,0,false);
            // A win rate of 0 shows the localized PLAYER_3 text instead of a number; 55 shows as
            // "55%".
            m_PK_win_rate.text = m_info.win_rate == 0 ? Localization.Get("PLAYER_3") : m_info.win_rate.ToString() + "%";
            // An empty signature falls back to the localized SIGN_1 text.
            m_signLabel.text = m_info.sign_name != string.Empty ? m_info.sign_name : Localization.Get("SIGN_1");
            // The bubble grows with the text: 10 characters at font size 20 give 10*20+100 = 300.
            m_QiPao.width = m_signLabel.text.Length * m_signLabel.fontSize + 100;
            bool hasVip = m_info.vip_level > 0;
            m_playerVipIcon.gameObject.SetActive(hasVip);
            m_playerVip.gameObject.SetActive(hasVip);
            if (hasVip)
            {
                // Maps VIP levels to four badge tiers: 1–3 give "vip1", 4–6 "vip2", 7–9 "vip3",
                // and 10 and up "vip4". Level 5 therefore shows "vip2" next to a sprite named "5".
                m_playerVipIcon.spriteName = "vip" + (m_info.vip_level <= 3 ? "1" : m_info.vip_level <= 6 ? "2" : m_info.vip_level <= 9 ? "3" : "4");
                m_playerVip.spriteName = m_info.vip_level.ToString();
                m_playerVip.MakePixelPerfect();
            }

            m_copperCrown.text = m_info.copper_crown.ToString();
            m_silverCrown.text = m_info.silver_crown.ToString();
            m_goldCrown.text = m_info.gold_crown.ToString(); 

            ShowGirlList();

            txt_reaction_lv.text = Localization.Get("SKILL_NAME_1") + m_info.reaction_lv + Localization.Get("TXT_3");
            txt_control_lv.text = Localization.Get("SKILL_NAME_2") + m_info.control_lv + Localization.Get("TXT_3");
            txt_drift_lv.text = Localization.Get("SKILL_NAME_3") + m_info.drift_lv + Localization.Get("TXT_3");
            txt_injection_two_lv.text = Localization.Get("SKILL_NAME_4") + m_info.injection_two_lv + Localization.Get("TXT_3");
            txt_injection_ultimate_lv.text = Localization.Get("SKILL_NAME_5") + m_info.injection_ultimate_lv + Localization.Get("TXT_3");

            // The title effect comes from type and subType; ShowTitleEffect first hides any effect
            // already shown.
            ShowTitleEffect(m_info.type, m_info.subType);
            // Returning here skips the placeholder values below, which only apply while m_info is
            // null.
            return;
        }

        // Placeholder state while waiting for details: zero counts, zero skill levels and hidden
        // companion slots.
        m_playerName.text = string.Empty;
        m_playerID.text = string.Empty;
        m_social_status.text = "0";
        m_PK_win_rate.text = "0%";

        m_copperCrown.text = "0";
        m_silverCrown.text = "0";
        m_goldCrown.text = "0";

        txt_reaction_lv.text = Localization.Get("SKILL_NAME_1") + "0" + Localization.Get("TXT_3");
        txt_control_lv.text = Localization.Get("SKILL_NAME_2") + "0" + Localization.Get("TXT_3");
        txt_drift_lv.text = Localization.Get("SKILL_NAME_3") + "0" + Localization.Get("TXT_3");
        txt_injection_two_lv.text = Localization.Get("SKILL_NAME_4") + "0" + Localization.Get("TXT_3");
        txt_injection_ultimate_lv.text = Localization.Get("SKILL_NAME_5") + "0" + Localization.Get("TXT_3");

        HideGirlList();
    }

    /// <summary>
    /// Sorts a copy of car_list by Order, highest first, so car_list keeps the order the car port
    /// and pages use. A requested car id is looked up by position, and bestIndex stays 0 if it is
    /// not found. Otherwise the highest-Order car's position in car_list is used. With an empty
    /// list, sortedCarList[0] throws, the exception is caught, and bestIndex stays 0.
    /// </summary>
    private void GetBestIndex()
    {
        List<PlayerCarInfo> sortedCarList = new List<PlayerCarInfo>(m_info.car_list);
        sortedCarList.Sort(new PlayerCarInfoSortor());
        bestIndex = 0;

        try
        {
            if (m_select_car != 0)
            {
                for (int i = 0, max = m_info.car_list.Count; i < max; i++)
                {
                    if (m_info.car_list[i].car_id == m_select_car)
                    {
                        bestIndex = i;
                        break;
                    }
                }
            }
            else
            {
                bestIndex = m_info.car_list.IndexOf(sortedCarList[0]);
            }
        }
        catch (System.Exception)
        {
        }

        // One page dot per car, with the highlighted dot at the starting car.
        m_showPageScript.PageCount = m_info.car_list.Count;
        m_showPageScript.CurrentPage = bestIndex;
    }

    /// <summary>
    /// 显示美女列表
    /// </summary>
    private void ShowGirlList()
    {
        // Walks the first girlCount grid slots in config order. A slot counts as open when the
        // player's open_girlDic has the config's MainID. look_girl_info is read by slot position,
        // but girl_list is read in sequence through openIndex. For example, if configs 0 and 2 are
        // open, slot 0 gets girl_list[0] and slot 2 gets girl_list[1].
        UIPlayerGirlItem uigp = null;
        int openIndex = 0;
        for (int i = 0; i < girlCount; i++)
        {
            var child = m_girlGrid.transform.GetChild(i);
            if (child == null) break;
            uigp = child.GetComponent<UIPlayerGirlItem>();
            if (uigp == null) continue;
            uigp.name = "girl-" + i;
            if (i + 1 > girlCount)
            {
                uigp.gameObject.SetActive(false);
                continue;
            }
            uigp.gameObject.SetActive(true);
            ModelConfigInfo mci = DataConfigModel.Singleton().m_typeList[i];
            if (m_info.open_girlDic.ContainsKey(mci.MainID))
            {
                uigp.ShowInfo(m_info.car_girl_data.look_girl_info[i], m_info.girl_list[openIndex]);
                openIndex++;
            }
            else
            {
                // A locked slot gets no player data, only its config.
                uigp.ShowInfo(null, mci);
            }
        }
        // Lays the grid out again after slots were shown or hidden.
        m_girlGrid.Reposition();
    }

    /// <summary>
    /// Hides every companion slot while no details are loaded.
    /// </summary>
    private void HideGirlList()
    {
        UIPlayerGirlItem uigp = null;
        int openIndex = 0;
        for (int i = 0; i < girlCount; i++)
        {
            Transform child = m_girlGrid.transform.GetChild(i);
            if (child == null) continue;
            uigp = child.GetComponent<UIPlayerGirlItem>();
            if (uigp != null)
            {
                uigp.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 更新关系
    /// </summary>
    private void UpdateRelation()
    {
        if (isSelf) return;
        //检测是否在我的好友列表中
        bool isFriend = FriendsDataManager.Instance.IsFriends(m_char_id);
        if (isFriend)
        {
            // When the player is already a friend, the button is shown with the localized PLAYER_4
            // text only if Friend_CanDel allows removing friends; otherwise the button is hidden.
            if (DataConfigGame.Friend_CanDel)
            {
                m_btnAddFriend.gameObject.SetActive(true);
                m_btnAddFriend.GetComponentInChildren<UILabel>().text = Localization.Get("PLAYER_4");
            }
            else
                m_btnAddFriend.gameObject.SetActive(false);
        }
        else
        {
            m_btnAddFriend.gameObject.SetActive(true);
            // Not a friend yet, so the button offers to add them.
            m_btnAddFriend.GetComponentInChildren<UILabel>().text = Localization.Get("PLAYER_5");
        }
    }

    /// <summary>
    /// 显示车辆详情
    /// </summary>
    /// <param name="carInfo"></param>
    private void ShowCarInfo(PlayerCarInfo carInfo)
    {
        // Applies the car's paint to the model currently shown in the car port.
        m_CarPort.GetCurrentCar().mCarPlant.SetTattooWithPos(7, 0, carInfo.paint_id);
        m_carScore.text = carInfo.score.ToString();
        m_carName.text = carInfo.car_cfg.Name;

        if (m_beforeQuality != null)
            m_beforeQuality.SetActive(false);
        //保存赛车品质 动画
        m_beforeQuality = m_carQuality[carInfo.car_cfg.Quality - 1];
        m_beforeQuality.SetActive(true);

        // Resets the tween so the scale animation plays again on every switch, even when the same
        // marker is reused.
        TweenScale tw = m_beforeQuality.GetComponent<TweenScale>();
        if (tw != null)
        {
			tw.ResetToBeginning();
            tw.PlayForward();
        }
    }

    /// <summary>
    /// Loads the level again with Scene_0_1 and then hides this panel by its GameObject name.
    /// </summary>
    public void OnClickReturn()
    {
        DataLevelSendInfo SendInfo = new DataLevelSendInfo();
        SendInfo.ID = 1001;
        SendInfo.MainType = 13;
        SendInfo.SubType = 0;
        SendInfo.MapPrefab = "Scene_0_1";
        SendEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL, SendInfo);


        SendEvent(UIEvent.EVENT_UI_HIDE_UI, this.name);
    }

    /// <summary>
    /// 切换车辆
    /// </summary>
    public void OnClickLeft()
    {
        // All three checks are needed before moving, because the car port exists only after the
        // level and details are both ready.
        if(m_CarPort == null)
        {
            LogManager.LogError("m_CarPort is null!");
            return;
        }
        if(m_CarPort.GetCurrentCar() == null)
        {
            LogManager.LogError("m_CarPort.GetCurrentCar is null！");
            return;
        }
        if(m_CarPort.GetCurrentCar().m_CarConfig == null)
        {
            LogManager.LogError("m_CarPort.m_CarPort.GetCurrentCar().m_CarConfig is null！");
            return;
        }
        if (m_CarPort.GetIsMoveLeft())
        {
            m_CarPort.SetMoveLeft();
            //当前移动
            int pos = m_CarPort.GetCurrentPos();
            // The car port position is used directly as an index into m_info.car_list; this works
            // because DelayInitCar builds the port from that same list.
            ShowCarInfo(m_info.car_list[pos]);
			m_showPageScript.CurrentPage = m_CarPort.GetCurrentPos();

			//记录索引
			DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
    }

    public void OnClickRight()
    {
        // Same guards and steps as OnClickLeft, moving in the other direction.
        if(m_CarPort == null)
        {
            LogManager.LogError("m_CarPort is null!");
            return;
        }
        if(m_CarPort.GetCurrentCar() == null)
        {
            LogManager.LogError("m_CarPort.GetCurrentCar is null！");
            return;
        }
        if(m_CarPort.GetCurrentCar().m_CarConfig == null)
        {
            LogManager.LogError("m_CarPort.m_CarPort.GetCurrentCar().m_CarConfig is null！");
            return;
        }
        if (m_CarPort.GetIsMoveRight())
        {
            m_CarPort.SetMoveRight();
            int pos = m_CarPort.GetCurrentPos();
            ShowCarInfo(m_info.car_list[pos]);
			m_showPageScript.CurrentPage = m_CarPort.GetCurrentPos();

			//记录索引
			DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
    }

    /// <summary>
    /// 点击关注
    /// </summary>
    public void OnClickCare()
    {
        // A friend is unfollowed only when Friend_CanDel allows it; anyone else is followed. The
        // reply comes back through OnFriendOPResult, which refreshes the button.
        if (m_info == null)
            return;
        //判断是否在好友列表
        if (m_info != null && FriendsDataManager.Instance.IsFriends(m_char_id))
        {
            if (DataConfigGame.Friend_CanDel)
            {
                FriendsDataManager.Instance.ReqCancelCarePlayer(m_char_id, true);
            }
        }
        else
        {
            FriendsDataManager.Instance.ReqCarePlayer(m_char_id, 1, true);
        }
    }

    //ACHIEVEMENT点击记录，查看荣誉
    public void OnClickHonor()
    {
        if (m_info == null)
            return;

        ShowUIInfo SendInfo = new ShowUIInfo();
        SendInfo.UIName = "UIPlayerHonor";
        // Passes the shown player's achievement list to the honor panel.
        SendInfo.pSender = m_info.achievement_list;
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, SendInfo);
    }

    /// <summary>
    /// 点击车队名 查看车队信息(查询过程中显示跳闪 结果弹出车队面板)
    /// </summary>
    public void OnClickFleet()
    {
        if (m_info == null)
            return;

        // Players without a fleet (group_idx 0) have nothing to open.
        if (m_info.group_idx == 0)
            return;

        FleetBaseInfo Info = new FleetBaseInfo();
        Info.fleet_id = m_info.group_idx;
        // Passes this panel's name along with the fleet id to the fleet panel.
        Info.uiName = this.name;

        ShowUIInfo SendInfo = new ShowUIInfo();
        SendInfo.UIName = "UIFleetInfo";
        SendInfo.pSender = Info;
        SendEvent(UIEvent.EVENT_UI_SHOW_UI, SendInfo);

    }

    /// <summary>
    /// 点击皇冠 弹窗説明
    /// </summary>
    public void OnClickCrown()
    {
        LogManager.Log("click -> OnClickCrown");
        string tipInfo = Localization.Get("TIP_5");
        TipManager.Instance.ShowTip(tipInfo, null, null, null);
    }

    #region EventFunc


    /// <summary>
    /// 设置玩家头像   不对外开放 以免头像图片显示错误
    /// </summary>
    private void SetPortraitWithPic()
    {
        if (m_info == null)
            return;
        // Sets whatever LoadingPictureByUserIdWithReturn returns for pic_id; a portrait that is
        // still downloading arrives later through OnHandleLoadedPortrait.
        m_playerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_info.pic_id);
    }

    //处理加载头像
    private System.Object OnHandleLoadedPortrait(System.Object vArg)
    {
        if (m_info == null)
            return null;

        // Runs on every portrait-loaded event and looks up this player's pic_id; a null texture
        // keeps the current icon.
        Texture2D tex = GetPortraitFile.Singleton().GetWithId(m_info.pic_id);
        LogManager.Log("OnHandleLoadedPortrait:" + tex);
        if (tex != null)
        {
            m_playerIcon.mainTextureUnconvertedMaterial = tex;
        }

        return null;
    }

    private object OnHandleListenInitLevelFinish(object pSender)
    {
        // Does nothing without details or cars. If the level finishes before the details arrive,
        // OnPlayerDetailInfo calls this again when it finds Scene_Player.
        if (m_info == null || m_info.car_list.Count <= 0)
            return null;

        if(m_CarPort == null)
            m_CarPort = UIFriendCarPort.Singleton();

        // Starts the carousel after a short delay instead of at once.
        StartCoroutine(DelayInitCar());

        SoundManager.Singleton().m_SoundBackground.PlaySoundBackground(1000u);

        return null;
    }

    private IEnumerator DelayInitCar()
    {
        yield return new WaitForSeconds(0.05f);

        // Builds the carousel from car_list and starts it on bestIndex.
        m_CarPort.OnInitCarDataList(m_info.car_list, bestIndex);
        m_CarPort.EnableShow();

        // Finds the starting car by TypeId; -1 means it is not in the port, so the port does not
        // move and no car info is drawn.
        int pos = m_CarPort.GetPosByCarID(m_info.car_list[bestIndex].car_cfg.TypeId);
        if (pos != -1)
        {
            m_CarPort.SetMovePos(pos);
            ShowCarInfo(m_info.car_list[pos]);
        }
    }

    private System.Object OnFriendOPResult(System.Object pSender)
    {
        RepFriendOPResult res = pSender as RepFriendOPResult;
        // Ignores results about other players.
        if (res != null && res.info.char_idx == m_char_id)
        {
            UpdateRelation();
        }
        return null;
    }

    private System.Object OnPlayerDetailInfo(System.Object pSender)
    {
        PlayerDetailInfo info = pSender as PlayerDetailInfo;
        if (info != null)
        {
			// Recorded even for a reply about another player, for the timeout tip.
			ReceivePlayerID = info.char_id;
            if (info.char_id == m_char_id)
            {
                m_info = info;

                // Must run before OnHandleListenInitLevelFinish, which starts the carousel at
                // bestIndex.
                GetBestIndex();

                // A Scene_Player object means LoadScene's level is already loaded, so the carousel
                // is started from here.
                if (GameObject.Find("Scene_Player") != null)
                {
                    OnHandleListenInitLevelFinish(null);
                }
                ShowInfo();
            }
        }
        return null;
    }

    private void RefreshPlayerInfo()
    {
        // Runs 30 seconds after ShowUI. It shows a tip only if the details are still missing, no
        // relogin is in progress and the client is connected. If a reply came for another id,
        // PLAYER_6 shows both ids; otherwise PLAYER_7 shows the requested id.
        if (m_info == null && !NetReLoginFlow.Singleton().GetIsRelogin() && NetClient.Instance.NetState == NetClient.ENetState.ES_Connected)
        {
            if (ReceivePlayerID != 0)
                TipManager.Instance.ShowTip(string.Format(Localization.Get("PLAYER_6"),RequestPlayerID, ReceivePlayerID));
            else
                TipManager.Instance.ShowTip(string.Format(Localization.Get("PLAYER_7"), RequestPlayerID));
        }
    }

    #endregion

    void DestroyEffect()
    {
        // Only deactivates the children, so they stay under titleEffect and can be found again by
        // name.
        int max = titleEffect.transform.childCount;
        for (int i = 0; i < max; i++)
        {
            titleEffect.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    //显示称号特效
    void ShowTitleEffect(uint type, uint rank)
    {
        // DestroyEffect only hides the effects, so one already built under this name is shown
        // again instead of being loaded a second time.
        DestroyEffect();
        // A type or rank of 0 means no title, which leaves every effect hidden.
        if (type == 0 || rank == 0)
        {
            return;
        }
        // For example, type 2 and rank 3 give TITLE_NAME_1 followed by "2_03".
        string eff_name = UIDriverFile.TITLE_NAME_1 + type + "_0" + rank;
        Transform eff = titleEffect.transform.Find(eff_name);
        if (eff != null)
        {
            eff.gameObject.SetActive(true);
            return;
        }
        // First use of this effect: it is loaded, given the lookup name and attached under
        // titleEffect on the same layer so the panel can render it.
        GameObject effobj = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(eff_name)) as GameObject;
        effobj.name = eff_name;
        GameObjectTool.AttachToFatherWithRestore(effobj, titleEffect);
        NGUITools.SetLayer(effobj, titleEffect.layer);
    }
}

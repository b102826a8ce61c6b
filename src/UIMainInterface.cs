/*
 * Drives the main screen. It binds dozens of buttons to handlers that mostly just raise
 * EVENT_UI_SHOW_UI with a UI name or a ShowUIInfo. It also keeps a car carousel, a role card and
 * several reward badges in step with shared data managers. Awake caches tween components and hides
 * every badge, Start fills them from the managers, OnEnable registers button callbacks and game
 * events, and OnDisable removes each of those same registrations. The carousel state lives in
 * m_CarPort, m_AttributesPanel and showPage, which ShowUI or the level-finished handler fill
 * lazily, so the carousel handlers null-check them first; Update polls two badges each frame and
 * applies a car change deferred from the car-list listener.
 */
using System;
using UnityEngine;
using zenvodor.app.shop;

/// <summary>
/// 主界面
/// </summary>
public class UIMainInterface : UIBase
{
    /// <summary>
    /// 邮件图标精灵(云台上的那个)
    /// </summary>
    public UISprite m_TipSprite;

    public GameObject m_NewTipsSprite;

    /// <summary>
    /// Shows LotteryFreeCount; m_lotteryObj is hidden when that count is zero and pulses every 5
    /// seconds otherwise.
    /// </summary>
    public UILabel m_freeLotteryCount;
    public GameObject m_lotteryObj;

    public UISprite m_TipMessage;
    public UILabel m_MoreLabel;
    public Transform m_MoreArrow;
    public ChatMainButton chatButtonPane;
    /// <summary>
    /// buttonPanel slides between x 50 and x 800 through its TweenPosition_Extern, toggled by
    /// ShowOthersButton; arrowSprite holds the TweenRotation that is reset alongside it.
    /// </summary>
    public GameObject buttonPanel;
    public GameObject arrowSprite;
    /// <summary>
    /// m_taskEff's TweenAlpha_Extern is enabled only while tasks need attention; m_taskEff2 is an
    /// extra effect activated on each task pulse.
    /// </summary>
    public GameObject m_taskEff;
    public GameObject m_taskEff2;

    /// <summary>
    /// Re-laid out by InitRaceButton after the feature buttons below are shown or hidden from
    /// config flags.
    /// </summary>
    public UIGrid m_grid;
    public GameObject m_ActivityButton;
    public GameObject m_RewardRaceButton;
    public GameObject m_LeagueMatchOpenButton;
    /// <summary>
    /// Shows the cup icon for the user's world grade; it is refreshed only while the league button
    /// is active.
    /// </summary>
    public UITexture tex_grade;
    public GameObject m_RewardCarButton;
    public GameObject m_CrazyRaceButton;
    public GameObject m_TopRankButton;
    public GameObject m_BaoDianButton;

    /// <summary>
    /// Shown in Start only for users whose VipLevel is below 1.
    /// </summary>
    public GameObject m_shopTip;

    /// <summary>
    /// All four badges start hidden in Awake; tip_active and tip_achievement are set in Start,
    /// while tip_refit and tip_mystery_shop are re-evaluated every frame in Update.
    /// </summary>
    public GameObject tip_active;
    public GameObject tip_achievement;
    public GameObject tip_refit;
    public GameObject tip_mystery_shop;

    /// <summary>
    /// Role card filled by ShowRoleInfo; btn_upWorth is moved to sit just right of txt_roleWorth
    /// each time that text changes.
    /// </summary>
    public UITexture tex_role;
    public UILabel txt_roleName;
    public UILabel txt_roleLv;
    public UILabel txt_roleRank;
    public UILabel txt_roleWorth;
    public UIButton btn_upWorth;

    /// <summary>
    /// Records whether the TaskTween repeat is running, so ShowTaskEffect does not start a second
    /// InvokeRepeating on top of the first.
    /// </summary>
    public GameObject m_taskTip;
    private bool taskTipPlaying;

    /// <summary>
    /// actTipPlaying plays the same role for the ActTween repeat driven by ShowActEffect.
    /// </summary>
    public GameObject m_actTip;
    public GameObject m_actEff2;
    private bool actTipPlaying;

    /// <summary>
    /// Badge for the active tab of the activity data, set by ShowActiveEff.
    /// </summary>
    public GameObject activeTip;


    private bool m_HasNewNobility;
    private bool m_HasNewAward;
    private bool m_HasNewMassage;

    /// <summary>
    /// Cached from DataUserManager in Start; ShowRoleInfo and ShowRefitInfo read the user info
    /// fresh from the manager instead.
    /// </summary>
    private DataUserInfo userInfo;

    /// <summary>
    /// Both stay null until ShowUI receives a car ID or OnHandleListenInitLevelFinish runs; the
    /// arrow handlers and ChangeCar log an error and do nothing while they are null.
    /// </summary>
    private UICarPort m_CarPort;                        // 车辆端口信息
    private UIMainCarAttributesPanel m_AttributesPanel; // 车辆属性信息

    //洗点页眼
    private ShowCurrentPagePointsControl showPage;

    /// <summary>
    /// Found among the children in Awake and hidden there; only OnHandleListenInitLevelFinish turns
    /// it back on.
    /// </summary>
    private UIRecommondInfo recommondInfo;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject m_PreviousButton;

    #region UI界面

    public GameObject bottomPanel;

    #endregion

    /// <summary>
    /// 顶部状态条
    /// </summary>
    public TitlePanelControl titlePanel;


    /// <summary>
    /// Refit-buff banner. ShowRefitInfo shows refitBuffHave with a countdown while the buff lasts.
    /// Otherwise it shows refitBuffNoHave, unless the refit activity is finished, in which case
    /// both are hidden.
    /// </summary>
    public GameObject refitBuffHave;
    public GameObject refitBuffNoHave;
    public UILabel txt_refitBuffNoHave;
    public UILabel txt_refitBuffSale;
    public UILabel txt_refitBuffTime;

    /// <summary>
    /// Cached in Awake from arrowSprite and buttonPanel; ShowOthersButton rewrites the position
    /// tween's endpoints on every click.
    /// </summary>
    private TweenRotation tweenRotation;
    private TweenPosition_Extern buttonsPanelTweenPos;
    private Vector3 fromPos;
    private Vector3 toPos;

    private Vector3 fromRota;
    private Vector3 toRota;

    /// <summary>
    /// 展示进入非底部界面的方法
    /// </summary>
    /// <param name="showBottom"></param>
    public void SwitchInterface(bool showBottom)
    {
        // true slides the bottom panel in, passing UISlideIn a position 360 units lower on y;
        // false hides the panel at once with no animation.
        if (showBottom)
        {
            // 底部界面滑动显示
            UISlideIn(bottomPanel, new Vector3(bottomPanel.transform.localPosition.x, bottomPanel.transform.localPosition.y - 360, bottomPanel.transform.localPosition.z));
        }
        else
        {
            bottomPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Set by OnListenUpdateCarList and consumed by the next Update, which clears it and re-applies
    /// the current carousel position through ChangeCar.
    /// </summary>
    private bool mIsShowNewCar = false;

    void Awake()
    {
        InitButtonMessage(transform);
        tweenRotation = arrowSprite.GetComponent<TweenRotation>();
        buttonsPanelTweenPos = buttonPanel.GetComponent<TweenPosition_Extern>();
        // A UIRecommondInfo must exist among the children; it stays hidden until the
        // level-finished handler shows it.
        recommondInfo = GetComponentInChildren<UIRecommondInfo>();
        recommondInfo.gameObject.SetActive(false);

        // The label is localized only when the shop tip has a UILabel child; the tip itself is
        // then hidden until Start decides from the VIP level.
        if (m_shopTip.GetComponentInChildren<UILabel>() != null)
        {
            m_shopTip.GetComponentInChildren<UILabel>().text = Localization.Get("UI_SHOP_TIP");
            m_shopTip.SetActive(false);
        }
        // Badges start hidden so nothing shows stale state before Start queries the data managers.
        tip_active.SetActive(false);
        tip_achievement.SetActive(false);
        tip_refit.SetActive(false);
        tip_mystery_shop.SetActive(false);


    }
    //从车手界面打开
    //车库	车队	装备	技能	属性
    //主界面按钮车手具体界面对应关系
    public override void ShowUI(System.Object pSender)
    {
        // pSender, when given, must be a boxed uint car ID; unboxing any other type throws
        // InvalidCastException.
        base.ShowUI(pSender);
        if (pSender != null)
        {
            uint h = (uint)pSender;
            m_CarPort = UICarPort.Singleton();
            // Looks up the attributes panel under the child named "Alpha", whereas the
            // level-finished handler searches all children.
            m_AttributesPanel = transform.FindChild("Alpha").GetComponentInChildren<UIMainCarAttributesPanel>();
            showPage = OtherTool.GetChildWithName("ShowPagePanel", transform).GetComponent<ShowCurrentPagePointsControl>();
            // GetPosByCarID returns -1 for an unknown car. In that case the method returns with
            // the carousel and page dots left as they were, though the fields above are already
            // filled.
            int pos = m_CarPort.GetPosByCarID(h);
            if (pos == -1)
                return;
            m_CarPort.SetMovePos(pos);
            showPage.PageCount = m_CarPort.GetCarCount();
            showPage.CurrentPage = pos;
            // Uses a dot spacing of 100 here, against 90 in OnHandleListenInitLevelFinish.
            showPage.toggleSpan = 100;
            m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());

            // Pushes the selected car's TypeId to the user's car port, so the data side and the
            // carousel point at the same car.
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
    }


    /// <summary>
    /// Shared carousel setup. It runs as the listener for EVENT_FIGHT_INIT_LEVEL_FINISH, and
    /// directly from Start when a "Scene_0_1" object exists. Each field is filled only if still
    /// null, so running it after ShowUI keeps what ShowUI found. It then shows the current car's
    /// attributes, sizes the page dots to the car count with the switch buttons hidden, reveals the
    /// recommend panel and asks the chat manager to show its tip.
    /// </summary>
    private System.Object OnHandleListenInitLevelFinish(System.Object pSender)
    {
        if (m_CarPort == null)
        {
            m_CarPort = UICarPort.Singleton();
        }
        if (m_AttributesPanel == null)
        {
            m_AttributesPanel = this.gameObject.GetComponentInChildren<UIMainCarAttributesPanel>();
        }
        m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());

        if (showPage == null)
        {
            showPage = OtherTool.GetChildWithName("ShowPagePanel", transform).GetComponent<ShowCurrentPagePointsControl>();
        }
        if (showPage != null)
        {
            showPage.toggleSpan = 90;
            showPage.PageCount = m_CarPort.GetCarCount();
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
            showPage.ShowSwitchButton = false;
        }
        recommondInfo.gameObject.SetActive(true);
        ChatDataManager.Singleton().showChatTip();
        return null;
    }


    void Start()
    {
        // Requests the player's morale rank; OnHandleTopRankMorale redraws the role card when
        // EVENT_TOP_RANK_MORALE arrives.
        TopRankDataManager.Instance.ReqTopRankMorale(false);
        InitShowButtonEffect();

        userInfo = DataUserManager.Singleton().GetUserInfo();
        // The carousel is set up here only if the level is already loaded; otherwise the
        // level-finished listener registered in OnEnable does it.
        if (GameObject.Find("Scene_0_1") != null)
        {
            OnHandleListenInitLevelFinish(null);
        }

        tip_active.SetActive(ActivityDataManager.Instance.HasActiveReward());
        tip_achievement.SetActive(AchievementDataManager.Singleton().IsHaveReward());

        ShowRoleInfo();

        // The message tip always ends up hidden, since ChangeMessageTip passes false.
        ChangeMessageTip(null);
        ChangeTipSprite(null);
        ShowLotteryRemain();

        ShowTaskEffect();
        ShowActEffect();
        ShowActiveEff();

        HasNewTipsInPanel();

        InitShowMoreIconPanel();
        InitRaceButton();
        // A VipLevel of 0 shows the shop tip; 1 or more hides it.
        m_shopTip.SetActive(DataUserManager.Singleton().GetUserInfo().VipLevel < 1);

    }

    void Update()
    {
        // m_CarPort is null-checked because it is set only later, by ShowUI or the level handler.
        if (m_CarPort != null)
        {
            tip_refit.SetActive(m_CarPort.GetCurrentCar().m_CarParmmeter.CanUpMainUnit());
        }

        tip_mystery_shop.SetActive(ShopDataManager.Singleton().CanRefreshScretShopFree());
        // Recomputes the refit countdown text every frame from the server time.
        ShowRefitInfo();
        if (!mIsShowNewCar)
        {
            return;
        }

        // The flag is cleared before ChangeCar, so the switch runs once per car-list update.
        mIsShowNewCar = false;
        ChangeCar(UICarPort.Singleton().GetCurrentPos());
    }

    void OnEnable()
    {
        // Refreshes the league grade icon each time the panel is enabled, using the league
        // button's visibility from the last InitRaceButton.
        UpdateGradeTex();

        RegistFunctionWithButtonID(ButtonID.UIMainInterface.missionButton, OpenMissionButtonOnClick);

        //打开活跃界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ActiveButton, OnClickActiveButton);

        //打开背包界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenPackButton, OnClickPackButton);

        // 打开车队界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowFleetButton, OnClickFleetButton);

        // 打开好友界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.FriendsButton, OnClickFriendsButton);

        // 打开商店界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenShopButton, OpenShopButtonOnClick);

        //打开活动界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ActivityButton, OpenActivityButtonOnClick);

        //打开排行赛界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.DailyRewardRaceButton, OpenDailyRewardRaceInterface);

        //打开联赛按钮
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.LeagueMatchButton, OpenLeagueMatchButton);

        //开始游戏按钮
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.StartGameButton, StartGameButtonOnClick);

        // A second button ID, given as a literal string, is bound to the same start-game handler,
        // so both buttons open the race selection.
        RegistFunctionWithButtonID("UIMainInterface_StartGameButton_0", StartGameButtonOnClick);

        // 打开奖杯界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenCupsInterButton, OpenCupsInterButtonOnClick);

        // 打开神秘商店界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenSecretShopButton, OpenSecretShopButtonOnClick);

        // 打开身价界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.WorthUpButton, OnClickUpWorth);

        // 打开聊天界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ChatButton, OpenChatButtonOnClick);

        //打开宝箱界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenTreasureButton, OpenTreasureButtonOnClick);

        // 展示车辆详细
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowCarDetailButton, ShowCarDetailButtonOnClick);

        // 展示美女间
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowGirlButton, ShowGirlsButtonOnClick);

        //打开买车界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.BuyCarButton, OpenBuyCarInterface);

        //打开车手培训界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.DriverButton, OnClickDriverButton);

        //打开消息界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenMessageButton, OpenMessageButtonOnClick);

        //打开排行界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.TopRankButton, OpenTopRankButtonOnClick);

        // 展示更多按钮
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowButton, ShowOthersButton);

        // 展示车手名声排行界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.RankButton, OpenRankInFriendsInterface);

        // 邀请好友
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.InviteButton, OpenInviteFriendsInterface);

        //打开宝典界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.BaoDianButton, OpenBaoDianInterface);
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.RewardCarButton, OpenRewardCarInterface);
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.CrazyMenRaceButton, OpenCrazyMenRaceInterface);

        // 显示车队技能界面
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.SkillButton, OnClickSkillButton);

        //按下前一辆车的按钮
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.PrevoiusCarButton, PreviousCarButtonOnClick);

        //按下后一辆车的按钮
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.NextCarButton, NextCarButtonOnClick);


        // Every RegistEvent and RegistListen here is paired with an UnRegistEvent or
        // UnRegistListen in OnDisable; a handler added here needs its matching removal there.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE, OnHandleTaskUpdate);
        RegistEvent(GameEvent.EventActivity.ACT_UPDATE, OnHandleActUpdate);



        // The level-finished listener is the usual path that fills the carousel fields.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
        RegistListen(GameEvent.WebEvent.kMSGIDX_RACE_CAR_ADD, OnListenUpdateCarList);

        RegistListen(GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, ChangeTipSprite);

        RegistEvent(GameEvent.EventGuide.EVENT_GUIDE_OPEN_MENU_BAR, OnHandleOpenButtonBar);

        RegistListen(GameEvent.EventShop.CAR_SALE_CALL_BACK, OnHandleCarSale);

        RegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE, OnHandleTopRankMorale);

        // The event ID is the base change event plus a field number, so the one handler
        // OnChangeUserInfo receives both morale and master-exp changes and redraws the role card.
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER +
            (uint)DataUserInfo.ChangeFieldDefine.CHARINFO_MORALE, OnChangeUserInfo);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER +
            (uint)DataUserInfo.ChangeFieldDefine.CHARINFO_MASTEXP, OnChangeUserInfo);
    }

    void OnDisable()
    {
        // Removes every button callback and event registered in OnEnable, using the same IDs and
        // handlers.
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.StartGameButton, StartGameButtonOnClick);
        UnRegistFunctionWithButtonID("UIMainInterface_StartGameButton_0", StartGameButtonOnClick);
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenCupsInterButton, OpenCupsInterButtonOnClick);
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.missionButton, OpenMissionButtonOnClick);
        //打开活跃界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ActiveButton, OnClickActiveButton);
        //打开背包界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenPackButton, OnClickPackButton);

        // 打开车队界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowFleetButton, OnClickFleetButton);

        // 打开好友界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.FriendsButton, OnClickFriendsButton);

        // 打开商店界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenShopButton, OpenShopButtonOnClick);

        //打开活动界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ActivityButton, OpenActivityButtonOnClick);

        //打开排行赛界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.DailyRewardRaceButton, OpenDailyRewardRaceInterface);

        //打开联赛按钮
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.LeagueMatchButton, OpenLeagueMatchButton);

        // 按下前一辆车的按钮
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.PrevoiusCarButton, PreviousCarButtonOnClick);

        // 按下后一辆车的按钮
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.NextCarButton, NextCarButtonOnClick);

        // 打开神秘商店界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenSecretShopButton, OpenSecretShopButtonOnClick);

        // 打开身价界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.WorthUpButton, OnClickUpWorth);

        // 打开聊天界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ChatButton, OpenChatButtonOnClick);

        //打开宝箱界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenTreasureButton, OpenTreasureButtonOnClick);

        // 展示车辆详细
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowCarDetailButton, ShowCarDetailButtonOnClick);

        // 展示美女间
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowGirlButton, ShowGirlsButtonOnClick);

        //打开买车界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.BuyCarButton, OpenBuyCarInterface);

        //打开车手培训界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.DriverButton, OnClickDriverButton);

        //打开消息界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.OpenMessageButton, OpenMessageButtonOnClick);

        //打开排行界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.TopRankButton, OpenTopRankButtonOnClick);

        // 显示车手品行排行界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.RankButton, OpenRankInFriendsInterface);

        //打开宝典界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.BaoDianButton, OpenBaoDianInterface);
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.RewardCarButton, OpenRewardCarInterface);
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.CrazyMenRaceButton, OpenCrazyMenRaceInterface);
        // 邀请好友
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.InviteButton, OpenInviteFriendsInterface);

        // 显示更多按钮
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowButton, ShowOthersButton);

        // 显示车队技能界面
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.SkillButton, OnClickSkillButton);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE, OnHandleTaskUpdate);

        UnRegistEvent(GameEvent.EventActivity.ACT_UPDATE, OnHandleActUpdate);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_RACE_CAR_ADD, OnListenUpdateCarList);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_UPDATE_MAIL_SHOW, ChangeTipSprite);
        UnRegistEvent(GameEvent.EventGuide.EVENT_GUIDE_OPEN_MENU_BAR, OnHandleOpenButtonBar);

        UnRegistListen(GameEvent.EventShop.CAR_SALE_CALL_BACK, OnHandleCarSale);

        UnRegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE, OnHandleTopRankMorale);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER +
            (uint)DataUserInfo.ChangeFieldDefine.CHARINFO_MORALE, OnChangeUserInfo);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER +
            (uint)DataUserInfo.ChangeFieldDefine.CHARINFO_MASTEXP, OnChangeUserInfo);
    }

    //更新底部条
    System.Object OnHandleOpenButtonBar(System.Object pSender)
    {
        // Forces the flag to true, so the next ShowOthersButton click takes the first branch and
        // slides the buttons panel from x 50 to x 800.
        GlobalConst.isShowMoreIcon = true;
        InitShowMoreIconPanel();
        return null;
    }

    //打开及处理车出售游戏结束界面
    //购买车辆重置实时界面
    private System.Object OnHandleCarSale(System.Object pSender)
    {
        // Opens the car sale UI whenever the shop reports a car sale callback.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICarSale");
        return null;
    }

    private System.Object OnHandleTopRankMorale(System.Object pSender)
    {
        ShowRoleInfo();
        return null;
    }

    private System.Object OnChangeUserInfo(System.Object pSender)
    {
        ShowRoleInfo();
        return null;
    }

    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object StartGameButtonOnClick(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRacingSelectionInterface");
        return null;
    }

    //打开荣誉奖杯界面
    System.Object OpenCupsInterButtonOnClick(System.Object arg)
    {
        // 打开“介绍”界面，并指定选定tag为“名人堂”
        ShowUIInfo info = new ShowUIInfo();
        // Main_UIProfile is opened with a tab tag in pSender. This handler selects TAG_POT, while
        // the driver, skill and worth buttons pass their own tags.
        info.UIName = "Main_UIProfile";
        info.pSender = UIProfile.TAG_POT;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    /// <summary>
    /// Moves the carousel one car left. After null checks on every piece of carousel state, it
    /// switches only if GetIsMoveLeft allows. At the left end it offers the buy-car tip when more
    /// cars can be bought, and otherwise just re-syncs the page dots to the current position.
    /// </summary>
    public System.Object PreviousCarButtonOnClick(System.Object arg)
    {
        if (m_CarPort == null)
        {
            LogManager.LogError("m_CarPort is null!");
            return null;
        }
        if (m_AttributesPanel == null)
        {
            LogManager.LogError("m_AttributesPanel is null!");
            return null;
        }
        if (showPage == null)
        {
            LogManager.LogError("showPage is null!");
            return null;
        }
        if (m_CarPort.GetCurrentCar() == null)
        {
            LogManager.LogError("m_CarPort.GetCurrentCar is null！");
            return null;
        }
        if (m_CarPort.GetCurrentCar().m_CarConfig == null)
        {
            LogManager.LogError("m_CarPort.m_CarPort.GetCurrentCar().m_CarConfig is null！");
            return null;
        }

        // The attributes panel, the user's car port and the page dots are updated after
        // SetMoveLeft, so all three read the new current car.
        if (m_CarPort.GetIsMoveLeft())
        {
            m_CarPort.SetMoveLeft();
            m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
        }
        else if (DataUserManager.Singleton().GetUserCarPort().GetCouldBuyCarCount() > 0)
        {
            ShowBuyCarTip();
        }
        else
        {
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
        }
        return null;
    }

    /// <summary>
    /// Same flow as PreviousCarButtonOnClick, using GetIsMoveRight and SetMoveRight for the right
    /// end.
    /// </summary>
    public System.Object NextCarButtonOnClick(System.Object arg)
    {
        if (m_CarPort == null)
        {
            LogManager.LogError("m_CarPort is null!");
            return null;
        }
        if (m_AttributesPanel == null)
        {
            LogManager.LogError("m_AttributesPanel is null!");
            return null;
        }
        if (showPage == null)
        {
            LogManager.LogError("showPage is null!");
            return null;
        }
        if (m_CarPort.GetCurrentCar() == null)
        {
            LogManager.LogError("m_CarPort.GetCurrentCar is null！");
            return null;
        }
        if (m_CarPort.GetCurrentCar().m_CarConfig == null)
        {
            LogManager.LogError("m_CarPort.m_CarPort.GetCurrentCar().m_CarConfig is null！");
            return null;
        }

        if (m_CarPort.GetIsMoveRight())
        {
            m_CarPort.SetMoveRight();
            m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
        }
        else if (DataUserManager.Singleton().GetUserCarPort().GetCouldBuyCarCount() > 0)
        {
            ShowBuyCarTip();
        }
        else
        {
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
        }
        return null;
    }

    /// <summary>
    /// Shows a hint tip with a single buy button whose callback is GoToBuyCarInterface; the
    /// "UIBuyCarInterface" name is handed to the tip alongside it.
    /// </summary>
    private void ShowBuyCarTip()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
         new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_BUYCAR"),
               new string[] { Localization.Get("COMMON_TOBUY") }, null,
               new UITipShowInfo.TipButtonClickCallBack(GoToBuyCarInterface), "UIBuyCarInterface", true, true));
    }

    //打开宝箱界面
    System.Object OpenTreasureButtonOnClick(System.Object arg)
    {
        // The lottery UI opens only when CanOpenLottery(true) allows it.
        if (LotteryDataManager.instance.CanOpenLottery(true))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILottery2");
        }
        return null;
    }

    System.Object OpenMessageButtonOnClick(System.Object arg)
    {
        // Raises the web-view event with no payload.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UIWebView, null);
        return null;
    }

    //打开排行界面
    System.Object OpenTopRankButtonOnClick(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITopRank");
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Button_PowerSelect);
        return null;
    }

    //打开“邮件”界面
    public void OpenMailButtonOnClick()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMessageCenter");
    }

    //打开车辆信息展示界面
    System.Object ShowCarDetailButtonOnClick(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIShowCarDetailInterface");
        return null;
    }

    //打开美女间界面
    System.Object ShowGirlsButtonOnClick(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGirl");
        return null;
    }

    //打开买车界面
    System.Object OpenBuyCarInterface(System.Object arg)
    {
        // Covers three cases. With no cars at all it opens the no-car variant, with cars still
        // buyable it opens the normal buy screen, and otherwise a hint says no more cars are
        // available. The buy-car sound plays in every case.
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 0)
        {
            // Index 0 is passed so that GoToBuyCarInterface actually opens the named UI.
            GoToBuyCarInterface(0, "UIBuyCarInterface_NoCar");
        }
        else if (DataUserManager.Singleton().GetUserCarPort().GetCouldBuyCarCount() > 0)
        {
            GoToBuyCarInterface(0, "UIBuyCarInterface");
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
             new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_NOMORECAR"),
                   new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
        }
        SoundManager.Singleton().m_SoundEffect.Play("Button_BuyCar");
        return null;
    }


    //打开车手训练界面
    System.Object OnClickDriverButton(System.Object arg)
    {

        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "Main_UIProfile";
        info.pSender = UIProfile.TAG_TRAIN;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    /// <summary>
    /// 初始化展示按钮前面飘的ICON
    /// </summary>
    void InitShowButtonEffect()
    {
    }

    void InitShowMoreIconPanel()
    {
    }

    /// <summary>
    /// 展示更多的按钮
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object ShowOthersButton(System.Object arg)
    {
        // Both tweens are reset before the endpoints are rewritten, so each click starts the slide
        // from its beginning.
        tweenRotation.ResetToBeginning();
        buttonsPanelTweenPos.ResetToBeginning();

        // A true flag means the buttons are out. The panel slides to x 800, the flag flips to
        // false, the arrow faces 0 degrees and the label switches to UIMainInterface18. The
        // activity badges are refreshed in this branch only.
        if (GlobalConst.isShowMoreIcon)
        {
            buttonsPanelTweenPos.from = new Vector3(50f, 18f, 0f);
            buttonsPanelTweenPos.to = new Vector3(800f, 18f, 0f);
            buttonsPanelTweenPos.PlayForward();
            GlobalConst.isShowMoreIcon = false;

            m_MoreArrow.localEulerAngles = new Vector3(0, 0, 0);
            m_MoreLabel.text = Localization.Get("UIMainInterface18");
            ShowActEffect();
            ShowActiveEff();
            SoundManager.Singleton().m_SoundEffect.Play("UIMainInterface_HideMore");
        }
        else
        {
            // A false flag slides the panel back from x 800 to x 50, flips the flag to true and
            // turns the arrow to 180 degrees.
            buttonsPanelTweenPos.from = new Vector3(800f, 18f, 0f);
            buttonsPanelTweenPos.to = new Vector3(50f, 18f, 0f);
            buttonsPanelTweenPos.PlayForward();
            GlobalConst.isShowMoreIcon = true;

            m_MoreArrow.localEulerAngles = new Vector3(0, 0, 180);
            m_MoreLabel.text = Localization.Get("UIMainInterface17");
            SoundManager.Singleton().m_SoundEffect.Play("UIMainInterface_ShowMore");
        }
        return null;
    }

    #region 添加好友
    /// <summary>
    /// 打开车手名声排行界面
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    System.Object OpenRankInFriendsInterface(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRankInFriendsInterface");
        return null;
    }

    /// <summary>
    /// 打开“邀请”界面
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object OpenInviteFriendsInterface(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITencentInvite");

        return null;
    }

    System.Object OpenBaoDianInterface(System.Object arg)
    {
        // The URL comes from the platform config; InitRaceButton hides this button when that URL
        // is null or empty.
        Application.OpenURL(DataConfigAppMaster.Singleton().m_Info.GetPlatformBaoDianURL());
        return null;
    }

    System.Object OpenRewardCarInterface(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRewardCar");
        SoundManager.Singleton().m_SoundEffect.Play("Button_PowerSelect");
        return null;
    }

    /// <summary>
    /// 打开疯狂人赛界面
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object OpenCrazyMenRaceInterface(System.Object arg)
    {
        SoundManager.Singleton().m_SoundEffect.Play("Button_PowerSelect");
        // The rank UI opens only when the config value is exactly 1; any other value shows an
        // informational tip instead. The button sound plays first in both cases.
        if (DataConfigGame.LanbetecActivityOpen == 1)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILanbetecRankInterface");
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
                new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("LANBETEC_ACT_11"),
                new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
        }
        return null;
    }

    /// <summary>
    /// 打开“车队技能”界面
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object OnClickSkillButton(System.Object arg)
    {
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "Main_UIProfile";
        info.pSender = UIProfile.TAG_ABILITY;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    #endregion

    /// <summary>
    /// Callback for buy-car tips and OpenBuyCarInterface. vObj must be a string UI name, and it is
    /// opened only for button index 0; any other index does nothing.
    /// </summary>
    private void GoToBuyCarInterface(int index, object vObj)
    {
        string UIName = (string)vObj;
        if (index == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UIName);
        }
    }

    /// <summary>
    /// 打开神秘商店按钮
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object OpenSecretShopButtonOnClick(System.Object arg)
    {
        LogManager.Log("打开神秘商店界面！");
        // The secret shop is opened through a ShowUIInfo with no pSender.
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UISecretShop";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    /// <summary>
    /// 打开“身价”介绍界面
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object OnClickUpWorth(System.Object arg)
    {
        LogManager.Log("打开身价界面！");
        // 打开“介绍”界面，并指定选定tag为“经历”
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "Main_UIProfile";
        info.pSender = UIProfile.TAG_WORTH;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    /// <summary>
    /// 打开聊天界面
    /// </summary>
    /// <param name="arg">Argument.</param>
    System.Object OpenChatButtonOnClick(System.Object arg)
    {
        LogManager.Log("打开聊天界面！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIChat");
        return null;
    }

    /// <summary>
    /// Recomputes the mail badge from four unread counts: personal mail, friend mail, award mail
    /// and notices. The non-short-circuit | evaluates all four calls. When any count is above zero
    /// the sprite is activated and iTween scales it in over 0.5 seconds; otherwise it is hidden. It
    /// runs in Start and on each kMSGIDX_UPDATE_MAIL_SHOW.
    /// </summary>
    private System.Object ChangeTipSprite(System.Object arg)
    {

        bool isShow = EmailDataManager.Singleton().GetUnreadMailCount() > 0 |
                    EmailDataManager.Singleton().GetUnreadFriendMailCount() > 0 |
                    EmailAwardsDataManager.Singleton().GetUnreadMailCount() > 0 |
                    NoticeDataManager.Singleton().GetUnreadNoticeCount() > 0;

        if (isShow)
        {
            m_TipSprite.gameObject.SetActive(true);
            iTween.ScaleFrom(m_TipSprite.gameObject, Vector3.one, 0.5f);
        }
        else
        {
            m_TipSprite.gameObject.SetActive(false);
        }
        return null;
    }

    /// <summary>
    /// 有没有新消息：个人邮件，好友邮件，公告
    /// </summary>
    private bool HasNewTips()
    {
        // Unlike ChangeTipSprite, award mail is not counted here.
        if (EmailDataManager.Singleton().GetUnreadMailCount() > 0
            || EmailDataManager.Singleton().GetUnreadFriendMailCount() > 0
            || NoticeDataManager.Singleton().GetUnreadNoticeCount() > 0)
        {
            return true;
        }
        return false;
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        // Hides UIBuyCarInterface through the hide event rather than opening anything.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIBuyCarInterface");
    }

    public void OnClickPlayerName()
    {
        // Clicking the player name opens the profile on the training tab, the same as the driver
        // button.
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "Main_UIProfile";
        info.pSender = UIProfile.TAG_TRAIN;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    public void DoubleClickDebugButton()
    {
        LogManager.Log("返回！");
        // The debug UI opens when either the debug-result flag or logging is on.
        if (GlobalConst.IsDebugResult || LogManager.IsLog)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIDebug");
        }
    }

    /// <summary>
    /// 点击下方小点点
    /// </summary>
    /// <param name="Target"></param>
    public void OnToggleChanged(GameObject Target)
    {
        // Each page dot's GameObject name must be its carousel index as digits, so "2" selects the
        // third car. A non-numeric name makes int.Parse throw FormatException. m_CarPort and
        // showPage must already be set.
        m_CarPort.SetMovePos(int.Parse(Target.name));
        showPage.CurrentPage = int.Parse(Target.name);
        m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());
        DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
    }

    /// <summary>
    /// Moves the carousel to position currentCar after the same null checks as the arrow handlers.
    /// It then updates the page dots, the attributes panel and the user's car port together. Update
    /// calls it after a car-list change.
    /// </summary>
    private void ChangeCar(int currentCar)
    {
        if (m_CarPort == null)
        {
            LogManager.LogError("m_CarPort is null！");
            return;
        }
        if (showPage == null)
        {
            LogManager.LogError("showPage is null！");
            return;
        }
        if (m_AttributesPanel == null)
        {
            LogManager.LogError("m_AttributesPanel is null！");
            return;
        }
        if (m_CarPort.GetCurrentCar() == null)
        {
            LogManager.LogError("m_CarPort.GetCurrentCar is null！");
            return;
        }
        if (m_CarPort.GetCurrentCar().m_CarConfig == null)
        {
            LogManager.LogError("m_CarPort.m_CarPort.GetCurrentCar().m_CarConfig is null！");
            return;
        }

        m_CarPort.SetMovePos(currentCar);
        showPage.CurrentPage = currentCar;
        m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());
        DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
    }

    private System.Object OnListenUpdateCarList(System.Object pSender)
    {
        // During a relogin the car-list update is ignored, so no deferred switch is scheduled.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        // The actual switch is deferred to Update; here only the page count and current dot are
        // refreshed from the new car count.
        mIsShowNewCar = true;
        showPage.PageCount = DataUserManager.Singleton().GetUserCarPort().GetCarCount();
        showPage.CurrentPage = m_CarPort.GetCurrentPos();
        return null;
    }

    /// <summary>
    /// Only logs; the carousel refresh for a new car comes from OnListenUpdateCarList.
    /// </summary>
    System.Object OnHandleBuyCarResult(System.Object pSender)
    {
        // 购买车辆
        LogManager.Log("获得新车！");
        return null;
    }

    private System.Object OnHandleTaskUpdate(System.Object pSender)
    {
        ShowTaskEffect();
        return null;
    }

    private System.Object OnHandleActUpdate(System.Object pSender)
    {
        ShowActEffect();
        ShowActiveEff();
        tip_active.SetActive(ActivityDataManager.Instance.HasActiveReward());
        return null;
    }

    private void ShowRoleInfo()
    {
        DataUserInfo pInfo = DataUserManager.Singleton().GetUserInfo();

        // The portrait is loaded by the user's pic_id converted to a string.
        tex_role.mainTexture = ResourcesManager.Singleton().LoadDefaultPortraitTextureIconInResources(pInfo.pic_id.ToString());

        txt_roleName.text = pInfo.UserName;
        txt_roleLv.text = string.Format(Localization.Get("UIRole_3"), pInfo.driversLv);
        // The rank label is visible only when the rank is at most 999 and not 0.
        txt_roleRank.gameObject.SetActive(TopRankDataManager.Instance.selfTopMoraleRank <= 999 && TopRankDataManager.Instance.selfTopMoraleRank != 0);

        // 排名为0表示未上榜
        if (txt_roleRank.gameObject.activeSelf)
        {
            txt_roleRank.text = TopRankDataManager.Instance.selfTopMoraleRank == 0 ?
                Localization.Get("CAR_TEAM_44") : string.Format(Localization.Get("UIRole_1"), TopRankDataManager.Instance.selfTopMoraleRank);

        }
        // Morale goes through AwardTool.ChangeValue before formatting.
        txt_roleWorth.text = string.Format(Localization.Get("UIRole_2"), AwardTool.ChangeValue(pInfo.morale, 0, false));

        // Places the worth button right after the worth label: x = label x + label width + half
        // the button sprite width + 10. For a label x of 100, width 200 and sprite width 60, this
        // gives 100 + 200 + 30 + 10 = 340. The y stays unchanged and z is set to 0.
        btn_upWorth.transform.localPosition =
            new Vector3(txt_roleWorth.transform.localPosition.x + txt_roleWorth.width + btn_upWorth.GetComponent<UISprite>().width / 2 +
            10, btn_upWorth.transform.localPosition.y, 0);
    }

    private void ShowLotteryRemain()
    {
        // A free count of 0 hides the lottery badge; any other count is shown as its number.
        uint count = LotteryDataManager.instance.LotteryFreeCount;
        bool b = count != 0;
        m_lotteryObj.SetActive(b);
        m_freeLotteryCount.text = count.ToString();

        if (b)
        {
            // Runs LotteryAwoke at once and then every 5 seconds while free draws exist.
            InvokeRepeating("LotteryAwoke", 0, 5);
        }
    }

    private void LotteryAwoke()
    {
        // Restarts the scale tween from its start so each call gives one fresh pulse; without a
        // TweenScale_Extern nothing happens.
        var tween = m_lotteryObj.GetComponent<TweenScale_Extern>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.enabled = true;
            tween.PlayForward();
        }
    }

    /// <summary>
    /// 任务图标闪烁
    /// </summary>
    private void ShowTaskEffect()
    {
        // need comes from the task manager and drives both the alpha flicker and the repeating
        // pulse.
        bool need = TaskDataManager.Instance.NeedPlayEffect();

        var tween = m_taskEff.GetComponent<TweenAlpha_Extern>();
        // Alpha is forced back to 1, so the icon is fully visible even when the flicker tween is
        // switched off mid-fade.
        m_taskEff.GetComponent<UIWidget>().alpha = 1;
        if (tween != null)
        {
            tween.enabled = need;
        }

        int taskCount = TaskDataManager.Instance.taskList.Count;
        // GetComponentInChildren with true includes inactive children, so the count label is found
        // even while m_taskTip is hidden.
        m_taskTip.GetComponentInChildren<UILabel>(true).text = taskCount.ToString();
        m_taskTip.SetActive(taskCount > 0);

        if (need)
        {
            // The playing flag stops repeated calls from stacking extra TaskTween repeats; the
            // else branch clears it and cancels the repeat.
            if (!taskTipPlaying)
            {
                taskTipPlaying = true;
                InvokeRepeating("TaskTween", 0, 5);
            }
        }
        else
        {
            taskTipPlaying = false;
            CancelInvoke("TaskTween");
        }
    }

    private void TaskTween()
    {
        var tween = m_taskTip.GetComponent<TweenScale_Extern>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.enabled = true;
            tween.PlayForward();
        }

        if (m_taskEff2 != null)
        {
            m_taskEff2.SetActive(true);
            EffectHelper.play(m_taskEff2);
        }
    }

    /// <summary>
    /// 修改为不根据外网判断是否显示，
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public System.Object ChangeMessageTip(System.Object arg)
    {
        // Always passes false, so the message tip is hidden on every call.
        bool b = false;
        MessageTipController(b);
        return null;
    }
    /// <summary>
    /// Messages the tip controller.
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    private void MessageTipController(bool isShow)
    {
        if (m_TipMessage != null)
        {
            m_TipMessage.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// 初始化更多面板的提示
    /// </summary>
    private void HasNewTipsInPanel()
    {
        OnUpdateShow(null);
    }
    /// <summary>
    /// Ons the update show.
    /// </summary>
    /// <param name="arg">Argument.</param>
    private System.Object OnUpdateShow(System.Object arg)
    {
        if (GlobalConst.isShowMoreIcon)
        {
            return null;
        }

        if (HasNewTips())
        {
        }

        return null;
    }

    private void ShowRefitInfo()
    {
        DataUserInfo pInfo = DataUserManager.Singleton().GetUserInfo();
        // Remaining buff seconds are the buff end time minus the current server time, cast to int.
        // For an end of 5000 and a server time of 4400, rest is 600 and the countdown shows 600
        // seconds. At or past the end, rest is 0 or negative and the else branch runs.
        int rest = (int)(pInfo.item_equip_up_buff_time - TimeUtils.CurrentServerTime);
        if (rest > 0)
        {
            refitBuffHave.SetActive(true);
            refitBuffNoHave.SetActive(false);
            txt_refitBuffSale.text = Localization.Get("UIActivity_73");
            txt_refitBuffTime.text = TimeUtils.GetTimeToString((uint)rest);
        }
        else
        {
            // With no buff left, the no-buff banner is offered only while the refit activity is
            // not finished.
            if (ActivityDataManager.Instance.GetRefitFinished())
            {
                refitBuffHave.SetActive(false);
                refitBuffNoHave.SetActive(false);
            }
            else
            {
                refitBuffHave.SetActive(false);
                refitBuffNoHave.SetActive(true);
                txt_refitBuffNoHave.text = Localization.Get("UIActivity_74");
            }
        }
    }

    //重炼特惠
    public void OnClickRefitSale()
    {
        // Does nothing once the refit activity is finished, matching ShowRefitInfo, which hides
        // the banner in that state.
        if (ActivityDataManager.Instance.GetRefitFinished())
        {
            return;
        }

        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIActivity";
        // Opens the activity UI on its Refit tab by passing the tag as a uint.
        info.pSender = (uint)ActivityTag.Refit;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    private void ShowActEffect()
    {
        bool need = ActivityDataManager.Instance.HasReward();

        m_actTip.SetActive(need);
        // Deactivating and then reactivating the child sprite makes Unity run its OnDisable and
        // OnEnable again, restarting any effect it plays on enable. When need is false the sprite
        // ends inactive.
        UISprite tip = m_actTip.GetComponentInChildren<UISprite>();
        if (tip != null)
        {
            tip.gameObject.SetActive(false);
            tip.gameObject.SetActive(need);
        }

        // Uses the same guard as ShowTaskEffect: the ActTween repeat starts once and is cancelled
        // when no reward remains.
        if (need)
        {
            if (!actTipPlaying)
            {
                actTipPlaying = true;
                InvokeRepeating("ActTween", 0, 5);
            }
        }
        else
        {
            actTipPlaying = false;
            CancelInvoke("ActTween");
        }
    }

    private void ShowActiveEff()
    {
        // Checks rewards only for the ActiveTab ID, separately from the general HasReward that
        // ShowActEffect uses.
        bool need = ActivityDataManager.Instance.HasReward((uint)ActiveTabID.ActiveTab);
        activeTip.SetActive(need);
    }

    private void ActTween()
    {
        // Pulses the activity badge like TaskTween does, but deactivates m_actEff2 rather than
        // playing it.
        var tween = m_actTip.GetComponent<TweenScale_Extern>();
        if (tween != null)
        {
            tween.ResetToBeginning();
            tween.enabled = true;
            tween.PlayForward();
        }

        if (m_actEff2 != null)
        {
            m_actEff2.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化按钮显示
    /// </summary>
    void InitRaceButton()
    {
        // Each feature button shows only when its config flag equals exactly 1.
        m_ActivityButton.SetActive(DataConfigGame.HotActivity == 1);
        m_RewardRaceButton.SetActive(DataConfigGame.BigRewardOpen == 1);
        m_LeagueMatchOpenButton.SetActive(DataConfigGame.LeagueMatchOpen == 1);
        // UpdateGradeTex runs after the league button's visibility is set, so it sees the fresh
        // state.
        UpdateGradeTex();
        m_RewardCarButton.SetActive(DataConfigGame.BmwRace == 1);
        // This button depends on the server realm ID instead of a flag.
        m_CrazyRaceButton.SetActive(HasLanbetecServerID());
        // The button appears only when the configured URL is non-empty, and its label is localized
        // only when it is shown.
        m_BaoDianButton.SetActive(!string.IsNullOrEmpty(DataConfigAppMaster.Singleton().m_Info.GetPlatformBaoDianURL()));
        if (m_BaoDianButton.activeSelf)
        {
            m_BaoDianButton.GetComponentInChildren<UILabel>().text = Localization.Get("BAODIAN");
        }
        // Re-lays out the grid after the visibility changes above.
        m_grid.Reposition();
    }

    bool HasLanbetecServerID()
    {
        // Linear scan of the configured ID list. It returns true on the first entry equal to
        // GlobalCacheValueManager.serverRealmID, and false for an empty list.
        for (int i = 0; i < DataConfigGame.LanbetecResourceID.Length; i++)
        {
            if (DataConfigGame.LanbetecResourceID[i] == GlobalCacheValueManager.serverRealmID)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateGradeTex()
    {
        // Nothing is loaded while the league button is hidden.
        if (m_LeagueMatchOpenButton.activeSelf)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            // A missing config for world_grade_show logs that ID and leaves the current texture as
            // it was.
            WorldMatchCfg cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(info.world_grade_show);
            if (cfg == null)
            {
                LogManager.LogError("world_cfg is null, id = " + info.world_grade_show);
            }
            else
            {
                tex_grade.mainTexture = ResourcesManager.Singleton().LoadIconCupTexture(cfg.Icon, true);
                tex_grade.suitPic = true;
                // MakePixelPerfect then sizes the widget to the loaded texture.
                tex_grade.MakePixelPerfect();
            }
        }
    }


    //打开活动界面
    System.Object OpenActivityButtonOnClick(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIActivity");
        // Besides opening the activity UI, it asks the shop manager for car sale data, and it also
        // opens the invest UI when IsOverInvest is true.
        ShopDataManager.Singleton().GetCarSaleData();
        if (ActivityDataManager.Instance.IsOverInvest())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIInvest");
        }

        // arg must be the clicked GameObject; anything else makes the as-cast null, and reading
        // .name then throws. The button sound plays only for the one named "BigActivityButton".
        if ((arg as GameObject).name == "BigActivityButton")
        {
            SoundManager.Singleton().m_SoundEffect.Play("Button_PowerSelect");
        }

        return null;
    }

    //打开每日奖赛界面
    System.Object OpenDailyRewardRaceInterface(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeague");
        SoundManager.Singleton().m_SoundEffect.Play("Button_PowerSelect");
        return null;
    }

    //打开联赛
    System.Object OpenLeagueMatchButton(System.Object arg)
    {
        // The world match entry UI opens only when CanOpenWorldMatch(true) allows it;
        // OnClickWorldMatch below opens the same UI without this check.
        if (WorldMatchDataManager.Singleton().CanOpenWorldMatch(true))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchEnter");
        }
        return null;
    }

    System.Object OpenMissionButtonOnClick(System.Object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITask");
        return null;
    }
    //打开活跃界面
    System.Object OnClickActiveButton(System.Object arg)
    {
        LogManager.Log("打开活跃界面！");
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIActive";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    //打开背包界面
    System.Object OnClickPackButton(System.Object arg)
    {
        LogManager.Log("打开背包界面！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIPack");
        return null;
    }

    //打开车队界面
    System.Object OnClickFleetButton(System.Object arg)
    {
        LogManager.Log("打开车队界面！");
        // The fleet UI opens only when CanOpenFleet(true) allows it.
        if (FleetDataManager.Instance.CanOpenFleet(true))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");
        }
        return null;
    }

    //打开好友界面
    System.Object OnClickFriendsButton(System.Object arg)
    {
        LogManager.Log("打开好友界面！");
        // The friends button opens the same UI as the rank button.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRankInFriendsInterface");

        return null;
    }

    //打开商店界面
    System.Object OpenShopButtonOnClick(System.Object arg)
    {
        LogManager.Log("打开商城界面！");
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIShop";

        // The shop opens on the diamond tab; the ShopType value is passed boxed as a uint.
        info.pSender = Convert.ToUInt32(ShopType.Shop_Diamond);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }

    void OnGUI()
    {
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog)
        {
            return;
        }
    }


    /// <summary>
    /// 打开联赛
    /// </summary>
    private void OnClickWorldMatch()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIWorldMatchEnter");
    }
}

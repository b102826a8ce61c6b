/*
 * Drives a title bar that shows the player's energy, coins, diamonds, VIP icon and portrait, all
 * read from the user-info object cached in Awake. OnEnable subscribes to server field-change and
 * portrait events, draws the energy bars, seeds the labels and schedules RefreshUserData every 0.2
 * seconds. OnDisable unsubscribes and cancels that schedule. Each frame, Update advances the
 * partly filled energy bar, and LateUpdate clears the click latch that lets only one button
 * handler act per frame. Outside callers set how the coin and diamond labels follow the data
 * through SteUpdateMode, and the buttons open the shop, settings or profile screens by sending UI
 * events or messages to the parent.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.shop;

public class TitlePanelControl : Controller
{
    /// <summary>
    /// Modes read by RefreshUserData. In null mode the labels follow every change. In add mode only
    /// rises above the last recorded value are shown, and in minus mode only drops below it.
    /// </summary>
    public const string UPDATE_MODE_NULL = "null";
    public const string UPDATE_MODE_PLUS = "add";       // UserData count add mode
    public const string UPDATE_MODE_MINUS = "minus";    // UserData count minus mode

    /// <summary>
    /// Current label-follow mode. OnEnable resets it to null and SteUpdateMode changes it. The
    /// switch in RefreshUserData compares it by string value, so any other string leaves only the
    /// energy label updating.
    /// </summary>
    private string m_update_mode = UPDATE_MODE_NULL;
    /// <summary>
    /// VIP显示
    /// </summary>
    public UITexture m_vipIcon;
    //玩家信息数据
    DataUserInfo m_UserData;
    /// <summary>
    /// 体力值显示sprite
    /// </summary>
    public GameObject m_PhysicalSprites;
    /// <summary>
    /// 体力值显示Label
    /// </summary>
   
    public UILabel m_PhysicalCountLabel;
    /// <summary>
    /// 用户金币值
    /// </summary>
    public UILabel m_GoldCoinCount;
    /// <summary>
    /// 钻石值
    /// </summary>
    public UILabel m_DiamondsCount;
    public Transform m_AttributeRoot;

    /// <summary>
    /// 金币IconSprite
    /// </summary>
    public UISprite m_goldIcon;
    /// <summary>
    /// 替他用文本Label
    /// </summary>
    public UILabel textLabel;
    public TweenScale_Extern m_goldTween;
    /// <summary>
    /// Energy bar that ShowPhysicalSprites picked as the one now filling, and whose value
    /// ShowCurrentPhysical sets each frame. It keeps its last reference when no bar matches the
    /// current energy.
    /// </summary>
    private UIProgressBar currentBar;
    /// <summary>
    /// 钻石IconSprite
    /// </summary>
    public UISprite m_diamondIcon;
    public TweenScale_Extern m_diamondTween;
    /// <summary>
    /// vip按钮
    /// </summary>
    public GameObject vipButton;

    /// <summary>
    /// 体力值增加按钮
    /// </summary>
    public GameObject physicalButton;
    /// <summary>
    /// vip等级图片,当前为1
    /// </summary>
    public GameObject vipSprite_1;
    /// <summary>
    /// 金币增加按钮
    /// </summary>
    public GameObject addGoldButton;
    /// <summary>
    /// 钻石增加按钮
    /// </summary>
    public GameObject addDiamondButton;
    /// <summary>
    /// 设置按钮
    /// </summary>
    public GameObject settingButton;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject returnButton;

    /// <summary>
    /// Coin and diamond values the labels last fully reached in add or minus mode. RefreshUserData
    /// only moves a label while the live value is past this mark in the mode's direction.
    /// </summary>
    private ulong m_before_gold;
    private ulong m_before_diamond;

    private bool m_user_update_flag = true;

    public UITexture m_PortraitTexture;

    /// <summary>
    /// Caches the user info before OnEnable runs, because OnEnable and every handler read it.
    /// </summary>
    void Awake()
    {
        //玩家信息数据
        m_UserData = DataUserManager.Singleton().GetUserInfo();
    }

    // Use this for initialization
    void Start()
    {

        // Only the VIP button is optional; the other five buttons are wired without a null check.
        // Listeners are attached in Start, so they are set once rather than on each enable.
        if (vipButton != null)
        {
            UIEventListener.Get(vipButton).onClick = VipOnClick;
        }
       
        UIEventListener.Get(physicalButton).onClick = OnClickAddPhysical;
        UIEventListener.Get(addGoldButton).onClick = OnClickAddGold;
        UIEventListener.Get(addDiamondButton).onClick = OnClickAddDiamod;
        UIEventListener.Get(settingButton).onClick = OnClickSettingButton;
        UIEventListener.Get(returnButton).onClick = OnClickReturn;
    }

    void Update()
    {
        // Runs every frame, so the filling energy bar tracks the recovery percentage between the
        // 0.2-second label refreshes.
        ShowCurrentPhysical();
    }
    /// <summary>
    /// Click latch. Each button handler returns at once when it is set and sets it when done, and
    /// LateUpdate clears it, so at most one button acts per frame even if several click callbacks
    /// fire.
    /// </summary>
    bool m_HadClick = false;
    void LateUpdate()
    {
        m_HadClick = false;
    }

    void OnEnable()
    {
        // Server field-change event ids are formed by adding the field's enum value to a base id.
        // The energy field and its next-recovery field share one handler.
        RegistEvent((uint)zenvodor.protocol.ss2c.CharInfoField.FIELD_ENERGY + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandlePhysicalChange);
        RegistEvent((uint)zenvodor.protocol.ss2c.CharInfoField.FIELD_ENERGYNEXT + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandlePhysicalChange);
        RegistEvent((uint)zenvodor.protocol.ss2c.CharInfoField.FIELD_COIN + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandleProperty);
        RegistEvent((uint)zenvodor.protocol.ss2c.CharInfoField.FIELD_DIAMOND + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandleDiamondChange);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_PYHSICAL_OPT_RESULT, OnShopResultInfo);

        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_QUERY_USERINFO, OnHandleRepTencentUserInfo);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);

        RegistListen((uint)zenvodor.protocol.ss2c.CharInfoField.FIELD_VIP + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandleVipChange);

        // Draws the bars and writes the label text directly before the first refresh, then records
        // the starting values so that add and minus mode measure changes from here.
        ShowPhysicalSprites();

        m_update_mode = UPDATE_MODE_NULL;
        m_PhysicalCountLabel.text = ShowPhysical((int)m_UserData.PhysicalCount);
        m_GoldCoinCount.text = m_UserData.CoinCount.ToString();
        m_DiamondsCount.text = m_UserData.DiamondCount.ToString();
        m_before_gold = m_UserData.CoinCount;
        m_before_diamond = m_UserData.DiamondCount;
        if (m_vipIcon != null)
        {
            RefreshVipInfo(m_UserData.VipLevel);
        }
        // The first RefreshUserData runs right away (zero delay), then every 0.2 seconds until
        // OnDisable cancels it by the same method name.
        InvokeRepeating("RefreshUserData", 0f, 0.2f);
    }

    void OnDisable()
    {
        UnRegistEvent((uint)CharInfoField.FIELD_ENERGY + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandlePhysicalChange);
        UnRegistEvent((uint)CharInfoField.FIELD_ENERGYNEXT + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandlePhysicalChange);
        UnRegistEvent((uint)CharInfoField.FIELD_COIN + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandleProperty);
        UnRegistEvent((uint)CharInfoField.FIELD_DIAMOND + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandleDiamondChange);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnShopResultInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_PYHSICAL_OPT_RESULT, OnShopResultInfo);

        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_QUERY_USERINFO, OnHandleRepTencentUserInfo);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);

        UnRegistListen((uint)CharInfoField.FIELD_VIP + GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER, OnHandleVipChange);

        // CancelInvoke and InvokeRepeating find the method by this string, so renaming
        // RefreshUserData breaks both calls without a compile error.
        CancelInvoke("RefreshUserData");
    }

    /// <summary>
    /// Plays only a sound; RefreshUserData updates the diamond label itself.
    /// </summary>
    private object OnHandleDiamondChange(object pSender)
    {
        SoundManager.Singleton().m_SoundEffect.Play("Buy_Diamond");
        return null;
    }
    private object OnHandleVipChange(object pSender)
    {
        LogManager.Log("Change VIP Level!" + m_UserData.VipLevel);
        if (m_vipIcon != null)
        {
            RefreshVipInfo(m_UserData.VipLevel);
        }
        return null;
    }

    /// <summary>
    /// Redraws all bars, which also reselects the filling bar when energy changes.
    /// </summary>
    private object OnHandlePhysicalChange(object pSender)
    {
        LogManager.Log("更新标题栏体力状态：oldPhysicalValue = " + m_UserData.PhysicalCount);
        ShowPhysicalSprites();
        return null;
    }
    private object OnHandleProperty(object pSender)
    {
        // The sender carries the previous coin count as a boxed ulong, and the unboxing cast
        // throws for any other type. An increase plays the buy sound only in null mode, a decrease
        // always plays the cost sound, and equal values play nothing.
        ulong old_count = (ulong)pSender;

        ulong new_count = m_UserData.CoinCount;

        if (new_count > old_count)  // add
        {
            if (m_update_mode == UPDATE_MODE_NULL)
            {
                SoundManager.Singleton().m_SoundEffect.Play("Buy_Coin");
            }
        }
        else if (new_count < old_count) // sub
        {
            SoundManager.Singleton().m_SoundEffect.Play("Cost_Coin");
        }

        return null;
    }

    private object OnShopResultInfo( object pSender)
    {
        // Maps four result codes to localized text. Any other code still sends the tip event, with
        // an empty string.
        PyhiscalOptResult result = pSender as PyhiscalOptResult;
        string tip = string.Empty;
        switch (result.result)
        {
            case PyhiscalOptResultType.Pyhiscal_Opt_Buy_Too_Many:
                tip = Localization.Get("SHOP_18");
                break;
            case PyhiscalOptResultType.ERROR_BEMAX:
                tip = Localization.Get("SHOP_19");
                break;
            case PyhiscalOptResultType.Pyhiscal_Opt_Buy_Gold_Not_Enough:
                tip = Localization.Get("SHOP_16");
                break;
            case PyhiscalOptResultType.ERROR_GET_ALLREADY:
                tip = Localization.Get("SHOP_20");
                break;
            default:
                break;
        }

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(tip, 2));
        return null;
    }

    void RefreshVipInfo(int vip)
    {
        // The VIP level's decimal string is the texture key; for example, level 3 loads "3".
        m_vipIcon.mainTexture = ResourcesManager.Singleton().LoadIconVipTexture(vip.ToString(), true);
    }
    void RefreshUserData()
    {
        // Energy text is refreshed in every mode; only the coin and diamond labels depend on the
        // mode.
        m_PhysicalCountLabel.text = ShowPhysical((int)m_UserData.PhysicalCount);
        switch (m_update_mode)
        {
            case UPDATE_MODE_NULL:
                {
                    m_GoldCoinCount.SlideTo(m_UserData.CoinCount, 10);
                    m_DiamondsCount.SlideTo(m_UserData.DiamondCount, 10);
                }
                break;
            case UPDATE_MODE_PLUS:
                {
                    // Example: with the mark at 100 and the live value at 150, the label is sent
                    // toward 150. Once its text parses to 150, the mark becomes 150 and this
                    // branch stops. If the live value then falls to 120, the label stays until the
                    // mode changes. ulong.Parse throws if the label text is not a valid unsigned
                    // number.
                    if (m_before_gold < m_UserData.CoinCount)
                    {
                        m_GoldCoinCount.SlideTo(m_UserData.CoinCount, 10);

                        if (ulong.Parse(m_GoldCoinCount.text) == m_UserData.CoinCount)
                        {
                            m_before_gold = m_UserData.CoinCount;
                        }
                    }

                    if (m_before_diamond < m_UserData.DiamondCount)
                    {
                        m_DiamondsCount.SlideTo(m_UserData.DiamondCount, 10);

                        if (ulong.Parse(m_DiamondsCount.text) == m_UserData.DiamondCount)
                        {
                            m_before_diamond = m_UserData.DiamondCount;
                        }
                    }
                }
                break;
            case UPDATE_MODE_MINUS:
                {
                    // Mirror of add mode: only drops below the mark are shown, and the mark moves
                    // down once the label text equals the live value.
                    if (m_before_gold > m_UserData.CoinCount)
                    {
                        m_GoldCoinCount.SlideTo(m_UserData.CoinCount, 10);

                        if (ulong.Parse(m_GoldCoinCount.text) == m_UserData.CoinCount)
                        {
                            m_before_gold = m_UserData.CoinCount;
                        }
                    }

                    if (m_before_diamond > m_UserData.DiamondCount)
                    {
                        m_DiamondsCount.SlideTo(m_UserData.DiamondCount, 10);

                        if (ulong.Parse(m_DiamondsCount.text) == m_UserData.DiamondCount)
                        {
                            m_before_diamond = m_UserData.DiamondCount;
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// 显示体力值
    /// </summary>
    /// <param name="count">体力值</param>
    private string ShowPhysical(int count)
    {
        // Five is the regular cap. Below it the recovery countdown shows, at 5 the plain number,
        // and above it the surplus. Example: 7 gives "+2", 104 gives "+99", and 200 is also
        // clamped to "+99".
        string text = string.Empty;

        if (count < 5) // 体力值少于5
        {
            //恢复次数已满
            if (m_UserData.physicalAutoRecoverCount >= m_UserData.physicalMaxRecoveryCount)
            {
                text = string.Empty;
            }
            else
            {
                // Seconds are split into minutes and zero-padded seconds: 125 gives "2:05" and 60
                // gives "1:00". Minutes are not padded.
                int min = (int)(m_UserData.CurrentCountDownTime / 60);
                int second = (int)(m_UserData.CurrentCountDownTime % 60);
                string time = min + ":";

                if (second < 10)
                {
                    time += "0" + second;
                }
                else
                {
                    time += second;
                }
                text = time;
            }
        }
        else if (count == 5)
        {
            text = "5";
        }
        else if (count > 5 && count - 5 < 100)
        {
            text = "+" + (count - 5);
        }
        else
        {
            text = "+99";
        }
        return text;
    }

    /// <summary>
    /// 设置文本
    /// </summary>
    /// <param name="vText"></param>
    public void OnReceiveMsgSetText(string vText)
    {
        textLabel.text = vText;
    }

    /// <summary>
    /// 返回按钮点击
    /// </summary>
    /// <param name="arg"></param>
    public void OnClickReturn(GameObject arg)
    {
        // The parent receives the message, and DontRequireReceiver means nothing happens if it has
        // no OnClickReturn method.
        if (m_HadClick) { return; }
        transform.parent.SendMessage("OnClickReturn", null, SendMessageOptions.DontRequireReceiver);
        m_HadClick = true;
    }

    /// <summary>
    /// vip按钮点击
    /// </summary>
    /// <param name="arg"></param>
    public void VipOnClick(GameObject arg)
    {
        if (m_HadClick) { return; }
        LogManager.Log("打开成就界面！");
        ShowUIInfo showinfo = new ShowUIInfo();
        showinfo.UIName = "Main_UIProfile";
        showinfo.pSender = UIProfile.TAG_VIP;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
        m_HadClick = true;
    }
    /// <summary>
    /// 体力值增加按钮点击回调
    /// </summary>
    /// <param name="arg"></param>
    public void OnClickAddPhysical(GameObject arg)
    {
        if (m_HadClick) { return; }
        LogManager.Log("购买体力！");

        // A purchase happens only when the enclosing UIBase lists UIShop among its child UIs.
        // Otherwise the click only sets the latch.
        UIBase baseUI = OtherTool.GetComponentInParent("UIBase", transform) as UIBase;
        if (baseUI != null)
        {
            if (baseUI.m_Property.GetIsContainsChildUI("UIShop"))
            {
                SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
                // At or above the buying threshold the tip is shown and no request is sent.
                if (m_UserData.PhysicalCount >= DataConfigGame.EnergyBuying)
                {
                    this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_16"), new string[] { Localization.Get("COMMON_KNOW") }));
                    m_HadClick = true;
                    return;
                }
                // Requests the purchase, then tells the parent through a message it may ignore.
                ShopDataManager.Singleton().reqBuyPower(0);
                transform.parent.SendMessage("OnAddPhysical", null, SendMessageOptions.DontRequireReceiver);
            }
        }
        m_HadClick = true;
    }

    /// <summary>
    /// 金币增加按钮点击回调
    /// </summary>
    /// <param name="arg"></param>
    public void OnClickAddGold(GameObject arg)
    {
        if (m_HadClick) { return; }
        //判断当前在设置界面和角色信息界面不能跳到商城界面
        if (UIManager.Singleton().GetCurrentUI().gameObject.name == "UIGameSettingMainUI" || UIManager.Singleton().GetCurrentUI().gameObject.name == "UIPlayerDetailInfo")
        {
            m_HadClick = true;
            return;
        }

        LogManager.Log("购买金币！");
        UIBase baseUI = OtherTool.GetComponentInParent("UIBase", transform) as UIBase;
        if (baseUI != null)
        {
            if (baseUI.m_Property.GetIsContainsChildUI("UIShop"))
            {
                SoundManager.Singleton().m_SoundEffect.Play("ButtonOpenCoinInter");
                ShowUIInfo showinfo = new ShowUIInfo();
                showinfo.UIName = "UIShop";
                // The gold button passes MarketType.Etc as the shop's sender value, and the
                // diamond button passes MarketType.Diamond.
                showinfo.pSender = (uint)(DataConfigShop.MarketType.Etc);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);

                transform.parent.SendMessage("OnAddGold", null, SendMessageOptions.DontRequireReceiver);
            }
        }
        m_HadClick = true;
    }

    /// <summary>
    /// 设置按钮点击回调
    /// </summary>
    /// <param name="arg"></param>
    public void OnClickSettingButton(GameObject arg)
    {
        if (m_HadClick) { return; }
        LogManager.Log("打开设置界面！");
        UIBase baseUI = OtherTool.GetComponentInParent("UIBase", transform) as UIBase;
        if (baseUI != null)
        {
            if (baseUI.m_Property.GetIsContainsChildUI("UIGameSettingMainUI"))
            {
                SoundManager.Singleton().m_SoundEffect.Play("ButtonOpenSettingInter");
                ShowUIInfo showinfo = new ShowUIInfo();
                showinfo.UIName = "UIGameSettingMainUI";
                showinfo.pSender = UISetting.TAG_Sound;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
            }
        }
        m_HadClick = true;
    }

    /// <summary>
    /// 点击成就按钮
    /// </summary>
    public void OnClickEffort()
    {
        LogManager.Log("打开成就界面！");
        if (m_HadClick) { return; }
        m_HadClick = true;
        ShowUIInfo showinfo = new ShowUIInfo();
        showinfo.UIName = "Main_UIProfile";
        // Opens the same profile UI as VipOnClick, but with TAG_POT as the sender.
        showinfo.pSender = UIProfile.TAG_POT;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
    }
    /// <summary>
    /// 排行按钮点击回调
    /// </summary>
    public void OnClickRank()
    {
        LogManager.Log("打开排行界面！");
        if (m_HadClick) { return; }
        m_HadClick = true;
        // Passes the UI name string directly rather than a ShowUIInfo, unlike the other open-UI
        // calls.
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITopRank");
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Button_PowerSelect);
    }
    /// <summary>
    /// 钻石增加按钮点击
    /// </summary>
    /// <param name="arg"></param>
    public void OnClickAddDiamod(GameObject arg)
    {
        if (m_HadClick) { return; }
        //判断当前在设置界面和角色信息界面不能跳到商城界面
        if (UIManager.Singleton().GetCurrentUI().gameObject.name == "UIGameSettingMainUI" || UIManager.Singleton().GetCurrentUI().gameObject.name == "UIPlayerDetailInfo")
        {
            m_HadClick = true;
            return;
        }
        LogManager.Log("购买钻石！");

        UIBase baseUI = OtherTool.GetComponentInParent("UIBase", transform) as UIBase;
        if (baseUI != null)
        {
            if (baseUI.m_Property.GetIsContainsChildUI("UIShop"))
            {
                SoundManager.Singleton().m_SoundEffect.Play("ButtonOpenDiamondInter");
                ShowUIInfo showinfo = new ShowUIInfo();
                showinfo.UIName = "UIShop";
                showinfo.pSender = (uint)(DataConfigShop.MarketType.Diamond);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
                //点击了购买钻石按钮
                transform.parent.SendMessage("OnAddDiamod", null, SendMessageOptions.DontRequireReceiver);
            }
        }
        m_HadClick = true;
    }
    void OnSetRetunButtonVisible(bool vVisible)
    {

        // Hides or shows only the return button object.
        returnButton.gameObject.SetActive(vVisible);
    }

    void OnSetTitlePanelPosition(Vector2 offset_pos)
    {
        // Shifts the text label by the offset relative to its current position, so repeated calls
        // accumulate. The rest of the panel does not move.
        Vector3 local_pos = textLabel.transform.localPosition;
        local_pos.x += offset_pos.x;
        local_pos.y += offset_pos.y;
        textLabel.transform.localPosition = local_pos;
    }

    private void ShowPhysicalSprites()
    {
        // Example: with energy 3 and five child bars, bars 0 to 2 are full, bar 3 becomes the
        // filling bar at zero, and bar 4 is empty.
        for (int i = 0; i < m_PhysicalSprites.transform.childCount; i++)
        {
            UIProgressBar bar = m_PhysicalSprites.transform.GetChild(i).gameObject.GetComponent<UIProgressBar>();

            if (i + 1 <= m_UserData.PhysicalCount)
            {
                bar.value = 1.0f;
                // Transform.FindChild returns null for a missing child, which makes SetActive
                // throw. Each bar therefore needs a thumb with an "effect" child and its own
                // "Effect_Full" child.
                bar.thumb.FindChild("effect").gameObject.SetActive(false);
                bar.transform.FindChild("Effect_Full").gameObject.SetActive(false);
            }
            else if ((int)m_UserData.PhysicalCount == i)
            {
                bar.value = 0f;
                currentBar = bar;
                bar.transform.FindChild("Effect_Full").gameObject.SetActive(false);
                // The thumb effect is shown only while automatic recoveries remain.
                if (m_UserData.physicalAutoRecoverCount < m_UserData.physicalMaxRecoveryCount)
                {
                    bar.thumb.FindChild("effect").gameObject.SetActive(true);
                }
                else
                {
                    bar.thumb.FindChild("effect").gameObject.SetActive(false);
                }
            }
            else
            {
                bar.value = 0f;
                bar.thumb.FindChild("effect").gameObject.SetActive(false);
                bar.transform.FindChild("Effect_Full").gameObject.SetActive(false);
            }
        }
    }

    private void ShowCurrentPhysical()
    {
        // Skipped at five or more energy, so the bar last chosen by ShowPhysicalSprites keeps its
        // value.
        if (currentBar != null && m_UserData.PhysicalCount < 5)
        {
            currentBar.value = m_UserData.PhysicalPercent;
            // Values of 0.997 and above count as full: the thumb effect turns off and the full
            // effect turns on. Nothing here turns them back; ShowPhysicalSprites does that on the
            // next energy change.
            if (currentBar.value >= 0.997f)
            {
                currentBar.thumb.FindChild("effect").gameObject.SetActive(false);
                currentBar.transform.FindChild("Effect_Full").gameObject.SetActive(true);
            }
        }
    }

    public void SteUpdateMode(string mode, bool updateNow = false)
    {
        // With updateNow the labels react in the same call instead of on the next 0.2-second tick.
        m_update_mode = mode;
        if (updateNow)
            RefreshUserData();
    }

    public void PlayGoldScale(bool playSound = true)
    {
        if (m_goldTween != null)
        {
            // The tween is enabled and reset before PlayForward on each call. With no tween
            // assigned, no sound plays either.
            m_goldTween.enabled = true;
            m_goldTween.ResetToBeginning();
            m_goldTween.PlayForward();
            if (playSound)
            {
                SoundManager.Singleton().m_SoundEffect.Play("Buy_Coin");
            }
        }
    }

    public void PlayDiamondScale()
    {
        if (m_diamondTween != null)
        {
            // Unlike PlayGoldScale, this plays no sound.
            m_diamondTween.enabled = true;
            m_diamondTween.ResetToBeginning();
            m_diamondTween.PlayForward();
        }
    }

    /// <summary>
    /// Returns true only when the field was empty and a PortraitTexture object was found below this
    /// object. If the field was already set, it returns false.
    /// </summary>
    private bool _FindPortraitTexture()
    {
        if (m_PortraitTexture == null)
        {
            GameObject go_Portrait = GameObjectTool.FindClosestGameObjectBranchDown("PortraitTexture", gameObject);
            if (go_Portrait != null)
            {
                m_PortraitTexture = go_Portrait.GetComponent<UITexture>();
                return true;
            }
        }
        return false;
    }

    public void SetPortraitWithPic()
    {
        // The portrait request is therefore only made on the call that first locates the texture.
        if (_FindPortraitTexture())
        {
            string openId = TencentUserDataMgr.Singleton().m_TencentLoginResult.openId;
            // Without a login open id there is nothing to look up.
            if (string.IsNullOrEmpty(openId))
            {
                return;
            }
            LogManager.Log("SetPortraitWithPic:" + openId );
            PersonInfo per_inf = null;
            if (TencentUserDataMgr.Singleton().m_OpenId2PersonInfo.TryGetValue(openId, out per_inf))
            {
                //USER_MAXINDEX -> if user info --> user.ID
                SetTextureWithTencentUserInfoDetail(DataUserManager.Singleton().GetUserInfo().ID, per_inf.pictureSmall);
            }
        }
    }

    //加载腾讯的头像，默认使用小头像
    public void SetTextureWithTencentUserInfoDetail(uint userId, string picUrl)
    {
        // The load is keyed by the user ID; OnHandleLoadedPortrait later fetches the texture by
        // the same ID.
        PortraitData vPortrait = new PortraitData();
        vPortrait.m_iDataId = userId;
        vPortrait.m_sLoadURL = picUrl;
        LoadingPortraitToLocation.Singleton().LoadingPicture(vPortrait);
    }

    private object OnHandleRepTencentUserInfo(object vArg)
    {
        //USER_MAXINDEX -> if user info --> user.ID
        string openId = TencentUserDataMgr.Singleton().m_TencentLoginResult.openId;
        LogManager.Log("OnHandleRepTencentUserInfo:" + openId);
        PersonInfo per_inf = null;
        // Requests the load whenever the open id has an entry, whether or not the portrait texture
        // has been located.
        if (TencentUserDataMgr.Singleton().m_OpenId2PersonInfo.TryGetValue(openId, out per_inf))
        {
            SetTextureWithTencentUserInfoDetail(DataUserManager.Singleton().GetUserInfo().ID, per_inf.pictureSmall);
        }
        return null;
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        // Looks the texture up by user ID, the key used when the load was requested.
        Texture2D pPortrait = GetPortraitFile.Singleton().GetWithId(DataUserManager.Singleton().GetUserInfo().ID);
        if (pPortrait != null)
        {
            if (m_PortraitTexture != null)
            {

                m_PortraitTexture.mainTexture = pPortrait;
                // The portrait stays for five seconds, then PortraitTextureSetNull clears it. Each
                // load schedules another clear.
                Invoke("PortraitTextureSetNull", 5f);
            }
        }
        return null;
    }
    void PortraitTextureSetNull()
    {
        m_PortraitTexture.mainTexture = null;
    }
}

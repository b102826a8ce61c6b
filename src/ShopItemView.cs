/*
 * Shows one shop entry as a cell and routes its buy button. setInfo stores the entry, and fillInfo
 * draws the reward label and icon by Gain_Resource_Type, one or two price lines depending on
 * Change_ID, and an optional flag tip. BuyButtonOnClick picks a path by exchange and currency
 * type. It can open the quantity dialog, check honour or diamonds and show a tip whose button
 * callbacks carry the flow on, start a real-money payment, or send a purchase request through
 * ShopDataManager. ShopPageGrid creates these cells and sets callBackFun and the button enable
 * state.
 */
using UnityEngine;
using System.Collections;
using zenvodor.app.shop;

public class ShopItemView : UIBase
{
    public UILabel m_labelName;
    public UILabel m_labelPrice;
    public UIButton m_btnBuy;

    public bool m_ReqIAP = false;

    ShopConfigInfo m_info;

    /// <summary>
    /// Set by ShopPageGrid. It is called with ShopType.Shop_Diamond when the first button of the
    /// diamond tip is pressed.
    /// </summary>
    public RegistFunction callBackFun;

    public UITexture m_icon;

    public UnityEngine.GameObject m_lineObj;
    public UnityEngine.GameObject m_tipObj;
    public UILabel m_tipLabel;

    /// <summary>
    /// Maps a price value to its 1-based rank among the entries of shop list 5; filled by Init.
    /// </summary>
    public System.Collections.Generic.Dictionary<uint, byte> m_Num2GoldType = new System.Collections.Generic.Dictionary<uint, byte>();

	public void Init () 
	{
        m_ReqIAP = false;

        // Sorted with ShopInfoSorter so the ranks follow that order. Entries that share a
        // Buy_Resource_Value keep the rank of the later one; for example, two entries priced 60 at
        // positions 0 and 2 map 60 to 3.
        System.Collections.ArrayList list = DataConfigShop.Singleton().getShopInfoList(5);
        list.Sort(new DataConfigShop.ShopInfoSorter());
        for (int i = 0; i < list.Count; i++)
        {
            ShopConfigInfo info = list[i] as ShopConfigInfo;
            m_Num2GoldType[info.Buy_Resource_Value] = (byte)(i + 1);
        }

        // The line stays hidden until fillInfo finds a Change_ID.
        m_lineObj.SetActive(false);
	}
	
	void Start () 
	{
		Init();
	}
	
	void OnEnable()
    {
        InitButtonMessage(transform);
        RegistFunctionWithButtonID(ButtonID.UIShopBtnID.BuyBtn, BuyButtonOnClick);
    }
    void OnDisable()
    {
        UnRegistFunctionWithButtonID(ButtonID.UIShopBtnID.BuyBtn, BuyButtonOnClick);
    }
	
    /// <summary>
    /// 得到info
    /// </summary>
    /// <returns></returns>
    public ShopConfigInfo getInfo()
    {
        return m_info;
    }

    public void setInfo(ShopConfigInfo info)
    {
        // A null entry hides the whole cell; ShopPageGrid uses this for slots with no data.
        if (info == null)
        {
            gameObject.SetActive(false);
            return;
        }else
            gameObject.SetActive(true);

        m_info = info;
		fillInfo();
    }
	
	
	#region 设置信息
	private void fillInfo()
	{
        if (m_info == null)
        {
            return;
        }
        // Gain types 4 and 3 show the amount with a gold or diamond suffix and a shop icon. Types
        // of 10000 and up are items, shown as name x amount. Any other type shows the entry's own
        // name and graph icon.
        if (m_info.Gain_Resource_Type == 4)
        {
            m_labelPrice.text = AwardTool.ChangeValue(m_info.Gain_Resource_Value, 0, false) + Localization.Get("CURRENCY_GOLD");
            m_icon.mainTexture = ResourcesManager.Singleton().LoadShopIconTexture(m_info.Icon, true);
        }
        else if (m_info.Gain_Resource_Type == 3)
        {
            m_labelPrice.text = AwardTool.ChangeValue(m_info.Gain_Resource_Value, 0, false) + Localization.Get("CURRENCY_DIAMOND");
            m_icon.mainTexture = ResourcesManager.Singleton().LoadShopIconTexture(m_info.Icon, true);
        }
        else if (m_info.Gain_Resource_Type >= 10000)
        {
            ItemConfigInfo iinfo = DataConfigItem.Singleton().getItemConfigInfo((uint)m_info.Gain_Resource_Type);
            // If the item config is missing, the label and icon keep whatever the cell showed
            // before.
            if (iinfo != null)
            {
                m_labelPrice.text = iinfo.Name + "x" + AwardTool.ChangeValue(m_info.Gain_Resource_Value, 0, false);
                m_icon.mainTexture = iinfo.mainTexture;
            }
        }
        else
        {
            m_labelPrice.text = m_info.Name;
            m_icon.mainTexture = ResourcesManager.Singleton().LoadIconGraphTex(m_info.Icon);
        }
        // With a Change_ID, the cell shows the line object and two prices: the Change_ID entry's
        // price first, then this entry's price on the second line.
        if (m_info.Change_ID > 0)
        {
            m_lineObj.SetActive(true);
            ShopConfigInfo costShopInfo = DataConfigShop.Singleton().getShopConfigInfo((uint)m_info.Change_ID);
            string str = string.Empty;
            str += ShopDataManager.getCostString((ResourceType)(int)costShopInfo.Buy_Resource_Type, (int)costShopInfo.Buy_Resource_Value);
            str = str + "\n" + ShopDataManager.getCostString((ResourceType)(int)m_info.Buy_Resource_Type, (int)m_info.Buy_Resource_Value);
            
            m_labelName.text = str;
        }
        else
        {
            m_lineObj.SetActive(false);
            if (m_info.Buy_Resource_Type == 1)
            {
                m_labelName.text = ShopDataManager.getCostString((ResourceType)(int)m_info.Buy_Resource_Type, (int)m_info.Buy_Resource_Value);
            }
            else
            {
                m_labelName.text = ShopDataManager.getCostString((ResourceType)(int)m_info.Buy_Resource_Type, (int)m_info.Buy_Resource_Value);
            }
        }
        m_icon.MakePixelPerfect();

        // An empty or null Flag_Intro hides the tip object.
        if (m_info.Flag_Intro != null && m_info.Flag_Intro != string.Empty)
        {
            m_tipObj.SetActive(true);
            m_tipLabel.text = m_info.Flag_Intro;
        }
        else
        {
            m_tipObj.SetActive(false);
        }
	}
	#endregion
	//点击事件
    private object BuyButtonOnClick(object arg)
    {
        // Exchange type 7, and type 8 unless priced in honour, go straight to the quantity dialog
        // with this entry and skip every balance check here.
        if (m_info.Exchange_Type == 7 || (m_info.Exchange_Type == 8 && m_info.Buy_Resource_Type!=5))
        {
            ShowUIInfo showInfo = new ShowUIInfo();

            showInfo.UIName = "UIShopBuyMater";
            showInfo.pSender = m_info;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
            return null;
        }

        // Honour-priced entries are checked against the price of one unit before the dialog opens;
        // the dialog checks again against its full cost.
        if (m_info.Buy_Resource_Type == 5)
        {
            if (DataUserManager.Singleton().GetUserInfo().honor < m_info.Buy_Resource_Value)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_23"), new string[] { Localization.Get("UITIP_SUBMIT") }, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked4)));
            }
            else
            {
                ShowUIInfo showInfo = new ShowUIInfo();
                showInfo.UIName = "UIShopBuyMater";
                showInfo.pSender = m_info;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
            }
            return null;
        }

        uint buyRMBID = m_info.ID / 1000;
        string str = string.Empty;
        // Real-money entries (type 1) and IDs whose value divided by 1000 is 3 skip the diamond
        // check. Every other entry needs at least one unit's price in diamonds.
        if (buyRMBID != 3 && m_info.Buy_Resource_Type != 1 && DataUserManager.Singleton().GetUserInfo().DiamondCount < m_info.Buy_Resource_Value)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_0"), new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") }, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked2)));
            return null;
        }
        if (m_info.Buy_Resource_Type == 1)
        {
            // Type 1 entries are paid through PayDataManager by ID, after an event announces the
            // start of a real-money purchase.
            SendEvent(GameEvent.EventShop.BUY_RMB_START, null);
            PayDataManager.Instance.Pay(m_info.ID);
        }
        else
        {
            str = string.Format(Localization.Get("SHOP_46"), ShopDataManager.getCostString((ResourceType)(int)m_info.Buy_Resource_Type, (int)m_info.Buy_Resource_Value));
            
            // Exchange type 15 sends reqBuyPaint with 1 when priced in resource type 3, and with 2
            // otherwise. Every other entry buys one unit at once through OnUITipButtonClicked1
            // with index 0, with no confirmation tip.
            if (m_info.Exchange_Type == 15)
            {
                byte type = (uint)m_info.Buy_Resource_Type == 3 ? (byte)1 : (byte)2;
                ShopDataManager.Singleton().reqBuyPaint(m_info.ID, type);
            }
            else
            {
                OnUITipButtonClicked1(0, null);
            }
        }
        return null;
    }

    /// <summary>
    /// Only real-money entries follow b; every other entry's button stays enabled. ShopPageGrid
    /// passes the negation of its isBuyingRMB flag, so real-money buttons are disabled while that
    /// flag is set.
    /// </summary>
    public void setBtnGray(bool b=true)
    {
        if (m_info != null && m_info.Buy_Resource_Type == 1)
        {
            m_btnBuy.SetEnable(b);
        }
        else
        {
            m_btnBuy.SetEnable(true);
        }
    }

    void OnUITipButtonClicked4(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            // When IsRaceOpen(7) holds, the first button leaves for the online race model
            // selection. It first sets up a fixed level when in the shop or player scene and hides
            // the main interface. Otherwise a tip is shown.
            if (DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
                {
                    DataLevelSendInfo info = new DataLevelSendInfo();
                    info.ID = 1001;
                    info.MainType = 13;
                    info.SubType = 0;
                    info.MapPrefab = "Scene_0_1";
                    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info);
                }
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainInterface");
                ShowUIInfo showInfo = new ShowUIInfo();
                showInfo.UIName = "UIOnlineRaceModelSelection";
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
            }
            else
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_47"), new string[] { Localization.Get("RACE_RESULT_17") }));
            }
        }
    }

    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            // Unlike the quantity dialog, which raises a shop event, the cell switches to the
            // diamond shop through the callback set by ShopPageGrid. It does nothing when no
            // callback is set.
            if (callBackFun != null)
            {
                callBackFun(ShopType.Shop_Diamond);
            }
        }
        else if (index == 1)
        {
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }));
                return;
            }
            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo info = new DataLevelSendInfo();
                info.ID = 1001;
                info.MainType = 13;
                info.SubType = 0;
                info.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info);
            }

            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo race_info = new RaceInfo();
            race_info.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
            race_info.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            showInfo.pSender = race_info;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }

    void OnUITipButtonClicked1(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            uint buyRMBID = m_info.ID / 1000;
            // IDs whose value divided by 1000 is 3 send no request.
            if (buyRMBID != 3)
            {
                ShopDataManager.Singleton().reqBuy(m_info.ID, 1);
            }
        }
    }

    void OnUITipButtonClicked3(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            // Index 0 passes the whole entry, not just its ID, to reqBuyDiamond.
            ShopDataManager.Singleton().reqBuyDiamond(m_info);
        }
    }

    public void OnClickItem()
    {
        // Only entries with exchange type 15 open the preview UI when the cell is clicked; other
        // clicks are ignored.
        if (m_info != null && m_info.Exchange_Type == 15)
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIPreviewCar";
            showInfo.pSender = m_info;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }
}

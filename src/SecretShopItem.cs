/*
 * Displays one mystic-shop offer as a row and handles buying it. setInfo stores the offer and
 * looks up its item config. fillInfo then renders the price, name, icon, effect and buy-button
 * state from that data. A buy click compares the player's coin or diamond balance with buy_value.
 * It either sends a purchase request by rule_idx or shows a tip with routes to get more currency.
 * While the row is enabled it listens for MYSTIC_ITEM_BUY_SUCCESS, and when the index matches it
 * marks its own offer bought and re-renders.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.shop;


public class SecretShopItem : Controller
{
	public UILabel m_labelName;
	public UILabel m_labelPrice;
	public UIButton m_btnBuy;
	public UILabel m_btnLabel;
	public UITexture m_icon;
	public GameObject m_lineObj;
	
	public GameObject m_tipObj;
	
	public UILabel m_tipLabel;
	
	public GameObject effectObj;

	public MysticShopItemInfo m_Info;

	public ItemConfigInfo m_configInfo;

    public RegistFunction callBackFun;

	public void Init()
	{
		// The buy button starts disabled and only fillInfo re-enables it for an unbought offer, so
		// a row without info stays unclickable.
		m_btnBuy.SetEnable(false);
		m_lineObj.SetActive(false);
		m_tipObj.SetActive(false);
	}
	
	void Start ()
	{
		Init();
		// Init disables the button again here, so fillInfo must follow to restore the state of an
		// offer that setInfo may already have stored.
		fillInfo();
	}
	
	private void OnEnable()
	{
		// The listener is tied to enable/disable, so a hidden row does not react to purchases.
		RegistEvent(GameEvent.EventShop.MYSTIC_ITEM_BUY_SUCCESS, itemBuyed);
	}
	
	private void OnDisable()
	{
		UnRegistEvent(GameEvent.EventShop.MYSTIC_ITEM_BUY_SUCCESS, itemBuyed);
	}
	
	private object itemBuyed(object obj)
	{
		// The payload is cast straight to uint, so any other boxed type throws. Only the row whose
		// rule_idx equals it updates; payload 5 changes only the offer with rule_idx 5.
		uint idx = (uint)obj;
		if(m_Info != null && m_Info.rule_idx == idx)
		{
			// Marking the local copy lets the button switch to the bought label without a
			// refreshed offer list.
			m_Info.is_buy = 1;
			fillInfo();
		}
		return null;
	}

	
	public MysticShopItemInfo getInfo()
	{
		return m_Info;
	}
	
	public void setInfo(MysticShopItemInfo info)
	{
		// Resetting before the null check means a reused row never keeps its old button, line or
		// tip state.
		Init();
		
		if(info == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);
		
		m_Info = info;
		// The config may come back null; fillInfo then skips name and icon, and OnShowItemInfo
		// does nothing.
		m_configInfo = DataConfigItem.Singleton().getItemConfigInfo(m_Info.item_id);
		
		fillInfo();
	}
	
	private void fillInfo()
	{
		if(m_Info == null)
		{
			return;
		}
		
		// The effect object is shown only for offers from the special pool.
		effectObj.SetActive(m_Info.pool_type == zenvodor.app.shop.ShopPoolType.MYSTIC_SHOP_POOL_SPECIAL);
		
		// Copper offers are labelled with the CURRENCY_GOLD text and gold offers with
		// CURRENCY_DIAMOND; e.g. copper with buy_value 500 shows "500" plus the gold text. Any
		// other buy type leaves the price label unchanged.
		if(m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_COPPER)
		{
			m_labelPrice.text = m_Info.buy_value + Localization.Get("CURRENCY_GOLD");
		}
		else if(m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_GOLD)
		{
			m_labelPrice.text = m_Info.buy_value + Localization.Get("CURRENCY_DIAMOND");
		}
		
		if(m_configInfo != null)
		{
			// The name reads as config name, "x", then the count as formatted by
			// AwardTool.ChangeValue.
			m_labelName.text = m_configInfo.Name + "x" + AwardTool.ChangeValue(m_Info.item_count, 0);
			m_icon.mainTexture = m_configInfo.mainTexture;
		}
		
		// Runs after the texture is assigned, so the widget size follows the new icon.
		m_icon.MakePixelPerfect();

		// Only is_buy == 1 counts as bought; any other value leaves the button enabled.
		if(m_Info.is_buy == 1)
		{
			m_btnLabel.text = Localization.Get("SHOP_39");
			m_btnBuy.SetEnable(false);
		}
		else
		{
			m_btnLabel.text = Localization.Get("SHOP_40");
			m_btnBuy.SetEnable(true);
		}
	}

	public void OnShowItemInfo()
	{
        if (m_configInfo == null) return;
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIItemInfoBox";
        info.pSender = m_configInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
	}

	public void BuyButtonOnClick()
	{
		// Only copper and gold offers get a balance check; other buy types go straight to the
		// request.
		if(m_Info == null) return;
		if(m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_COPPER)
		{
			if(DataUserManager.Singleton().GetUserInfo().CoinCount < m_Info.buy_value)
			{
				// The coin tip has a single button (index 0), while the diamond tip adds a second
				// one (index 1) for the online race route.
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_21"),
								new string[] { Localization.Get("COMMON_BUY") },null, OnUITipButtonClicked2, null,true));
				return;
			}
		}
		else if(m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_GOLD)
		{
			if(DataUserManager.Singleton().GetUserInfo().DiamondCount < m_Info.buy_value)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_0"),
								new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") },null, OnUITipButtonClicked2, null,true));
				return;
			}
		}
		
		// The row does not change here; it updates only when the success event returns this
		// rule_idx.
		ShopDataManager.Singleton().reqMysticShopBuy(m_Info.rule_idx);
	}
	
	/// <summary>
	/// index is the position of the pressed button in the tip's button array.
	/// </summary>
	private void OnUITipButtonClicked2(int index, object obj = null)
	{
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ShowUIInfo showUIInfo = new ShowUIInfo();
            showUIInfo.UIName = "UIShop";
            // Button 0 opens the shop on the diamond tab for gold-priced offers and on the gold
            // tab otherwise.
            if (m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_GOLD)
            {
                showUIInfo.pSender = System.Convert.ToUInt32(ShopType.Shop_Diamond);
            }
            else
            {
                showUIInfo.pSender = System.Convert.ToUInt32(ShopType.Shop_Gold);

            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
        }
        else if (index == 1)
        {
            
            // If race 7 is not open, a closed notice is shown and nothing else happens.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }));
                return;
            }
            // Only from the shop or player scene is a level-init event sent first with fixed level
            // data, before the grade selection UI opens.
            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo mSendInfo = new DataLevelSendInfo();
                mSendInfo.ID = 1001;
                mSendInfo.MainType = (uint)zenvodor.app.scene.PlayType.RACE;
                mSendInfo.SubType = 0;
                mSendInfo.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mSendInfo);

            }
            // The grade selection UI is opened for an online competition in the diamond double
            // model.
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo tempRaceInfo = new RaceInfo();
            tempRaceInfo.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
            tempRaceInfo.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            info.pSender = tempRaceInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }
}

/*
 * Runs a quantity dialog for one shop entry. ShowUI receives the entry as pSender, stores it in
 * m_info and refreshes the view. The add and reduce buttons move m_num between 1 and 99 and redraw
 * it. showViewBynum works out the price for the current quantity into the shared field cost. The
 * buy handler then checks cost against the player's honour or diamonds and sends purchase requests
 * through ShopDataManager. When a purchase crosses the entry's base-price quota, it is split into
 * two requests, and the second is sent 0.6 seconds later by an Invoke of BuyItemExt, which then
 * closes the dialog.
 */
using UnityEngine;
using zenvodor.app.shop;
public class ShopBuyMaterView : UIBase
{
    public UILabel m_numLabel;
    public UILabel m_introLabel;

    public UILabel m_titleLable;
    public UILabel m_titleTipLable;
	public UILabel m_BtnLable;
    public UILabel m_numTipLable;
    public UILabel m_costTipLable;
	/// <summary>
	/// Entry being bought, set only by ShowUI from the pSender it receives.
	/// </summary>
	ShopConfigInfo m_info;
	/// <summary>
	/// Total price for m_num, written by showViewBynum and read by the buy handler's honour and
	/// diamond checks.
	/// </summary>
	int cost;
    /// <summary>
    /// Quantity to buy. It starts at 1 and the add and reduce handlers keep it within 1..99.
    /// BuyMaterButtonOnClick lowers it to the remainder when it splits a purchase.
    /// </summary>
    private int m_num = 1;
	// Use this for initialization
	void Start () {
		m_BtnLable.text = Localization.Get("SHOP_40");
        
        m_numTipLable.text = Localization.Get("SHOP_52");

        m_costTipLable.text = Localization.Get("SHOP_53");
		
		showViewBynum();
	}
	
	
	void OnEnable()
    {
        // Registration here is mirrored in OnDisable, so the four handlers are bound only while
        // the dialog is enabled.
        InitButtonMessage(transform);
        RegistFunctionWithButtonID(ButtonID.UIShopBtnID.AddBtn, AddButtonOnClick);
        RegistFunctionWithButtonID(ButtonID.UIShopBtnID.ReduceBtn, ReduceButtonOnClick);
        RegistFunctionWithButtonID(ButtonID.UIShopBtnID.BuyMaterBtn, BuyMaterButtonOnClick);
        RegistFunctionWithButtonID(ButtonID.UIShopBtnID.BuyMaterCloseBtn, CloseButtonOnClick);
    }
    void OnDisable()
    {
        UnRegistFunctionWithButtonID(ButtonID.UIShopBtnID.AddBtn, AddButtonOnClick);
        UnRegistFunctionWithButtonID(ButtonID.UIShopBtnID.ReduceBtn, ReduceButtonOnClick);
        UnRegistFunctionWithButtonID(ButtonID.UIShopBtnID.BuyMaterBtn, BuyMaterButtonOnClick);
        UnRegistFunctionWithButtonID(ButtonID.UIShopBtnID.BuyMaterCloseBtn, CloseButtonOnClick);
    }

    private void showViewBynum()
    {
        m_titleTipLable.text = Localization.Get("COMMON_BUY");
		m_numLabel.text = "" + m_num;
		string str = string.Empty;
		m_titleLable.text =  string.Empty;
        ShopConfigInfo costShopInfo;
        // Number already bought from this entry's slot. Together with Buy_Count it decides how
        // much of m_num still fits the base price.
        uint curBuyCount = ShopDataManager.Singleton().getShopBuyCount((uint)m_info.Slot);
        // Only item rewards (type 10000 and up) get a title and the tiered cost; other rewards
        // show base price times quantity, and cost is set to that total.
        if (m_info.Gain_Resource_Type >= 10000)
        {
            ItemConfigInfo iinfo = DataConfigItem.Singleton().getItemConfigInfo((uint)m_info.Gain_Resource_Type);
            // If the item config is missing, nothing below runs: the title and intro stay empty
            // and cost keeps its previous value.
            if (iinfo != null)
            {
                m_titleLable.text = iinfo.Name;
                if (m_info.Change_ID != 0u)
                {
                    // With the base quota used up, every unit is priced from the Change_ID entry;
                    // for example, m_num 3 at a Change_ID price of 20 gives 60. If that entry is
                    // missing, cost keeps its previous value.
                    if (curBuyCount >= m_info.Buy_Count)
                    {
                        costShopInfo = DataConfigShop.Singleton().getShopConfigInfo((uint)m_info.Change_ID);
                        if (costShopInfo != null)
                            cost = (int)(costShopInfo.Buy_Resource_Value * m_num);
                    }
                    else if ((curBuyCount + m_num) <= m_info.Buy_Count)//如果没有超出原价购买数量
                    {
                        cost = (int)(m_info.Buy_Resource_Value * m_num);
                    }
                    else // 超出数量
                    {
                        // Split price: the units left in the quota at the base price, plus the
                        // rest at the Change_ID price. With Buy_Count 5, 3 already bought, m_num
                        // 4, base 10 and Change_ID price 20, this gives 10*(5-3)=20 plus
                        // 20*(3+4-5)=40, so cost is 60.
                        cost = (int)(m_info.Buy_Resource_Value * (m_info.Buy_Count - curBuyCount));
                        costShopInfo = DataConfigShop.Singleton().getShopConfigInfo((uint)m_info.Change_ID);
                        if (costShopInfo != null)
                            cost += (int)costShopInfo.Buy_Resource_Value * (int)(curBuyCount + m_num - m_info.Buy_Count);
                    }
                }
                else 
                    cost = (int)(m_info.Buy_Resource_Value * m_num);
                str = ShopDataManager.getCostString((ResourceType)(int)m_info.Buy_Resource_Type, cost);
            }
        }
		else
		{
		cost = (int)m_info.Buy_Resource_Value*m_num;
		str = ShopDataManager.getCostString((ResourceType)(int)m_info.Buy_Resource_Type,cost);
		}
		m_introLabel.text = str;
    }

    private object AddButtonOnClick(object arg)
    {
        // Caps the quantity at 99; the view is redrawn even when the cap stops the increase.
        if (m_num<99)
        {
            ++m_num;
        }
        showViewBynum();
        return null;
    }

    private object ReduceButtonOnClick(object arg)
    {
        LogManager.Log("减！");
        // The quantity never drops below 1, and the view is redrawn only when it changed.
        if (m_num>1)
        {
            --m_num;
            showViewBynum();
        }
        return null;
    }
	
    private object BuyMaterButtonOnClick(object arg)
    {
		LogManager.Log("购买！");
        // While the delayed second request of a split purchase is pending, further clicks do
        // nothing.
        if (IsInvoking("BuyItemExt")) return null;
        // Entries whose ID divided by 1000 is 3 (for example ID 3005) skip the balance checks here
        // and send no request below; they only close the dialog.
        uint buyRMBID = m_info.ID / 1000;
        string str = string.Empty;
        if (buyRMBID != 3)
        {
            // Resource type 5 is paid in honour; gold-priced entries are left to the server, every
            // other type is checked against diamonds.
            if (m_info.Buy_Resource_Type == 5)
            {
                // Checked against cost from the last refresh.
                if ((int)DataUserManager.Singleton().GetUserInfo().honor < cost)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_25"), new string[] { Localization.Get("COMMON_BUY") }));
                    CloseButtonOnClick(null);
                    return null;
                }
            }
            else if (m_info.Buy_Resource_Type != (uint)ResourceType.Gold && (int)DataUserManager.Singleton().GetUserInfo().DiamondCount < cost)
            {
                // Too few diamonds shows a two-button tip handled by OnUITipButtonClicked2 and
                // closes the dialog.
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_0"), new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") }, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked2)));
                CloseButtonOnClick(null);
                return null;
            }
        }
        // Runs after the balance checks. When no usable inventory position remains, a tip is shown
        // and the dialog stays open.
        if (ItemDataManager.Instance.GetCanUsePos() <= 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_1"), new string[] { Localization.Get("COMMON_KNOW") }));
            return null;
        }
		
		bool flag = true;
		if (buyRMBID == 3)
        {
        }
        else
        {
            // A negative Slot skips the quota logic and buys the whole quantity from this entry.
            if (m_info.Slot >= 0)
            {
                uint curBuyCount = ShopDataManager.Singleton().getShopBuyCount((uint)m_info.Slot);

                // A Buy_Count above 0 turns the quota on. When the quota is already used up, the
                // whole quantity is bought from the Change_ID entry.
                if (curBuyCount >= m_info.Buy_Count && m_info.Buy_Count > 0)
                {
                    ShopDataManager.Singleton().reqBuy(m_info.Change_ID, (uint)m_num);
                }
                else if ((curBuyCount + m_num) > m_info.Buy_Count && m_info.Buy_Count > 0)
                {
                    // Split: buy the rest of the quota from this entry now, shrink m_num to the
                    // remainder, and leave the dialog open until BuyItemExt sends the rest. With
                    // Buy_Count 5, 3 bought and m_num 4, this requests 2 now and 2 after 0.6
                    // seconds.
                    m_num -= (int)(m_info.Buy_Count - curBuyCount);
                    ShopDataManager.Singleton().reqBuy(m_info.ID, m_info.Buy_Count - curBuyCount);
                    flag = false;
                    Invoke("BuyItemExt", 0.6f);
                }
                else
                {
                    ShopDataManager.Singleton().reqBuy(m_info.ID, (uint)m_num);
                }
            }
            else
            {
                ShopDataManager.Singleton().reqBuy(m_info.ID, (uint)m_num);
            }
        }
        if (flag)
        {
            CloseButtonOnClick(null);
        }
        return null;
    }

    /// <summary>
    /// Second half of a split purchase, called by Invoke. It sends the remaining m_num to the
    /// Change_ID entry and then closes the dialog.
    /// </summary>
    void BuyItemExt()
    {
        ShopDataManager.Singleton().reqBuy(m_info.Change_ID, (uint)m_num);
        CloseButtonOnClick(null);
    }

    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        // Index 0 raises an event to switch the shop to the diamond tab. Index 1 opens the online
        // race grade selection in the diamond double PvP model, unless IsRaceOpen(7) is false.
        if (index == 0)
        {
            SendEvent(GameEvent.EventShop.BUY_MATER_CHANGE_SHOP_TYPE, System.Convert.ToUInt32(ShopType.Shop_Diamond));
        }
        else if (index == 1)
        {
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }));
                return;
            }
            // From the shop or player scene, a fixed level is set up first, before the race UI is
            // shown.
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

    private object CloseButtonOnClick(object arg)
    {
        LogManager.Log("关闭！");
        // This name matches the one ShopItemView uses to open this dialog.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShopBuyMater");
        return null;
    }


    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
		// The as cast gives null for a pSender that is not a ShopConfigInfo.
		m_info = pSender as ShopConfigInfo;
		showViewBynum();
    }

    public override void HideUI(string Name)
    {
        base.HideUI(Name);
    }


}

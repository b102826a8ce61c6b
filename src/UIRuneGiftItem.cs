/*
 * Shows one shop entry as a gift offer and lets the player buy it. InitWithConfig looks up the
 * shop config, fills the text and sets the buy button from the current buy count and cost. While
 * the object is enabled, each market result message re-reads the buy count, so the button state
 * follows purchases. ClickBuy checks the balance through IsEnoughMoney, which either allows a
 * one-unit buy request or shows a tip whose submit button leads to the shop through GoToShop.
 */
using UnityEngine;
using System;
using static GameEvent;

public class UIRuneGiftItem : Controller
{
    public UILabel mGiftInfo;

    public UIRuneGiftButton mBuyButton;

    /// <summary>
    /// Null until InitWithConfig finds a config; OnListenBuySuccess skips its refresh while it is
    /// null.
    /// </summary>
    private ShopConfigInfo mConfigInfo;

    public void InitWithConfig(UInt32 ShopID, bool IsRuneGift=false)
    {
        mConfigInfo = DataConfigShop.Singleton().getShopConfigInfo(ShopID);
        // An unknown ID still initialises the button, with state 1 and zero cost type and value,
        // and clears the text.
        if (mConfigInfo == null)
        {
            Debug.LogError("Cant Find Shop Item ID:" + ShopID);
            mBuyButton.InitWithValue(1, 0, 0, this);
            mGiftInfo.text = string.Empty;
            return;
        }
        if (IsRuneGift)
        {
            mGiftInfo.text = mConfigInfo.Flag_Intro2;
        }
        else
        {
            mGiftInfo.text = mConfigInfo.Flag_Intro;
        }
        // Button state is 1 once the slot has been bought at least once and 0 otherwise; e.g. a
        // buy count of 2 gives 1.
        mBuyButton.InitWithValue(ShopDataManager.Singleton().getShopBuyCount((UInt32)mConfigInfo.Slot) > 0 ? 1 : 0,
                                 (UInt32)mConfigInfo.Buy_Resource_Type,
                                 (UInt32)mConfigInfo.Buy_Resource_Value,
                                 this);
    }

    /// <summary>
    /// Listening only while enabled means hidden items do not refresh; OnDisable removes the same
    /// handler.
    /// </summary>
    void OnEnable()
    {
        RegistListen(WebEvent.kMSGIDX_REP_MARKET_RESULT, OnListenBuySuccess);
    }

    void OnDisable()
    {
        UnRegistListen(WebEvent.kMSGIDX_REP_MARKET_RESULT, OnListenBuySuccess);
    }

    object OnListenBuySuccess(object pSender)
    {
        if (mConfigInfo == null)
        {
            return null;
        }
        mBuyButton.InitWithValue(ShopDataManager.Singleton().getShopBuyCount((UInt32)mConfigInfo.Slot) > 0 ? 1 : 0,
                                 (UInt32)mConfigInfo.Buy_Resource_Type,
                                 (UInt32)mConfigInfo.Buy_Resource_Value,
                                 this);
        return null;
    }

    /// <summary>
    /// Sends a request for one unit only when IsEnoughMoney passes; otherwise that method has
    /// already shown a tip.
    /// </summary>
    public void ClickBuy(int ButtonState)
    {
        if (IsEnoughMoney((UInt32)mConfigInfo.Buy_Resource_Type, (UInt32)mConfigInfo.Buy_Resource_Value))
        {
            ShopDataManager.Singleton().reqBuy(mConfigInfo.ID, 1);
        }
    }

    bool IsEnoughMoney(UInt32 CostType, UInt32 CostValue)
    {
        // Cost type 0 always passes, type 3 is compared with DiamondCount and type 4 with
        // CoinCount; e.g. type 4 with cost 500 and 480 coins fails.
        if (CostType == 0 ||
            (CostType == 3 && DataUserManager.Singleton().GetUserInfo().DiamondCount >= CostValue) ||
            (CostType == 4 && DataUserManager.Singleton().GetUserInfo().CoinCount >= CostValue))
        {
            return true;
        }
        // Type 3 shows RUNE_GIFT_4; every other failing type falls to the RUNE_GIFT_3 tip tagged
        // 4.
        if (CostType == 3)
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                                                     Localization.Get("RUNE_GIFT_4"),
                                                                                     new string[] { Localization.Get("UITIP_SUBMIT") },
                                                                                     null,
                                                                                     GoToShop,
                                                                                     3));
        }
        else 
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                                                     Localization.Get("RUNE_GIFT_3"),
                                                                                     new string[] { Localization.Get("UITIP_SUBMIT") },
                                                                                     null,
                                                                                     GoToShop,
                                                                                     4));
        }
        return false;
    }

    protected void GoToShop(int index, object vObj)
    {
        // Only button index 0, the single submit button, opens the shop; the int from vObj picks
        // sender 5 when it is 3 and 1 otherwise.
        if (index == 0)
        {
            LogManager.Log("进入商城！");
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIShop";
            showInfo.pSender = (uint)((int)vObj == 3 ? 5 : 1);
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }
}

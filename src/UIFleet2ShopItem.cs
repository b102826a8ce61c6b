/*
 * Displays one fleet shop entry and lets the player buy it. ShowInfo picks one of three states
 * from the shop level and today's buy count. While enabled, each item listens for the shop
 * buy-result event and redraws itself, so counts and buttons refresh after any purchase.
 */
using UnityEngine;

public class UIFleet2ShopItem : Controller
{
    public UITexture tex_Item;
    public UILabel txt_price;
    public UILabel txt_name;
    public UILabel txt_Limit;
    public UIButton btn_buy;
    public UILabel txt_btn_name;
    public UILabel txt_lv_intro;

    private FleetShopCfgInfo shop_cfg;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_SHOP_BUY_RESULT, OnShopBuyResult);
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_SHOP_BUY_RESULT, OnShopBuyResult);
    }

    public void ShowInfo(FleetShopCfgInfo vCfgInfo)
    {
        shop_cfg = vCfgInfo;

        // A null config leaves the item's widgets as they were.
        if (shop_cfg != null)
        {
            RewardShowInfo info = AwardHandle.GetRewardShowInfo(shop_cfg.ItemInfo);
            tex_Item.mainTexture = info.texture;
            txt_price.text = shop_cfg.CostInfo.value.ToString() + " " + AwardTool.GetTypeName(shop_cfg.CostInfo.id);
            txt_name.text = info.Name;

            // Locked state: the fleet's shop level is below what the entry requires, so only the
            // required-level text is shown.
            if (shop_cfg.ShopLevel > FleetMyData.Instance().shop_lv)
            {
                btn_buy.gameObject.SetActive(false);
                txt_Limit.gameObject.SetActive(false);
                txt_lv_intro.gameObject.SetActive(true);
                txt_lv_intro.text = string.Format(Localization.Get("FLEET_SHOP_2" ,true),shop_cfg.ShopLevel);
            }
            else
            {
                uint buyCount = ShopDataManager.Singleton().GetFleetShopBuyCount(shop_cfg.Key);
                // Sold-out state: for example, with DailyLimit 3, a buyCount of 3 hides the buy
                // button and shows FLEET_SHOP_4 instead.
                if (buyCount >= shop_cfg.DailyLimit)
                {
                    txt_Limit.gameObject.SetActive(false);
                    btn_buy.gameObject.SetActive(false);
                    txt_lv_intro.gameObject.SetActive(true);
                    txt_lv_intro.text = Localization.Get("FLEET_SHOP_4" ,true);
                }
                else
                {
                    txt_lv_intro.gameObject.SetActive(false);
                    btn_buy.gameObject.SetActive(true);
                    txt_Limit.gameObject.SetActive(true);
                    // Otherwise the limit label shows the number bought over the number allowed,
                    // for example 1 and 3, and the buy button is visible.
                    txt_Limit.text = string.Format(Localization.Get("FLEET_SHOP_1", true), buyCount, shop_cfg.DailyLimit);
                }
            }


        }
    }

    public void OnClickBuy()
    {
        LogManager.Log("OnClickBuy");
        // Sends the entry's Goods id. The displayed state only updates once the buy-result event
        // arrives.
        FleetDataManager.Instance.ReqBuyFleetShopItem(shop_cfg.Goods, true);
    }

    private object OnShopBuyResult(object pSender)
    {
        // Redraws with the stored config, which re-reads the buy count from ShopDataManager.
        ShowInfo(shop_cfg);
        return null;
    }
}

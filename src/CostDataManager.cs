using zenvodor.app.unit;

/// <summary>
/// Checks that the player can pay a cost before a request is sent. A cost is a currency (a unit
/// attribute id such as UMT_gold for diamonds, checked by DataUserInfo.GetIsEnough) or an item
/// (checked against the bag). With showWarn a shortage is told: diamonds with the shop's buy tip,
/// anything else with a short tip.
/// </summary>
public static class CostDataManager
{
    public static bool CheckCostEnough(long CostType, long CostValue, bool showWarn = false)
    {
        if (DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)CostType, (uint)CostValue))
        {
            return true;
        }
        if (showWarn)
        {
            ShowLackTip((uint)CostType == (uint)UnitModType.UMT_gold);
        }
        return false;
    }

    public static bool CheckCostEnough(RewardElemInfo Cost, bool showWarn = false)
    {
        if (Cost == null)
        {
            return false;
        }
        if (AwardHandle.IsEnough(Cost))
        {
            return true;
        }
        if (showWarn)
        {
            ShowLackTip(Cost.isAttr && Cost.id == (uint)UnitModType.UMT_gold);
        }
        return false;
    }

    public static bool CheckItemCost(long ItemID, long Count, bool showWarn = false)
    {
        if (ItemDataManager.Instance.GetHasItemCount((uint)ItemID) >= Count)
        {
            return true;
        }
        if (showWarn)
        {
            ShowLackTip(false);
        }
        return false;
    }

    static void ShowLackTip(bool IsDiamond)
    {
        if (IsDiamond)
        {
            TipManager.Instance.ShowTip(Localization.Get("SHOP_0", true), OnClickBuyDiamond, new string[] { Localization.Get("COMMON_BUY", true) }, null);
        }
        else
        {
            TipManager.Instance.ShowTipTxt(Localization.Get("ITEM_1", true));
        }
    }

    static void OnClickBuyDiamond(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIShop";
            showInfo.pSender = System.Convert.ToUInt32(ShopType.Shop_Diamond);
            Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }
}

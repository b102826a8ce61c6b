using System.Collections.Generic;
using zenvodor.app.item;
using static zenvodor.protocol.ss2c;

/// <summary>
/// One stack in the player's bag: the server's entry (slot, item id, amount, flags, exp) with the
/// item table row and what the bag may do with it, worked out from the row when the entry changes.
/// </summary>
public class DataItemInfo
{
    public NotifyItemListElem elem;
    public uint id;
    public ushort slot;
    public ItemConfigInfo itemConfig;

    /// <summary>
    /// Marked in the part upgrade screen's material lists.
    /// </summary>
    public bool isSelected;

    /// <summary>
    /// Has a sell price and no cannot-sell flag.
    /// </summary>
    public bool isSell;
    /// <summary>
    /// Has a separate (decompose) rule.
    /// </summary>
    public bool canSeparate;
    public bool isChest;
    /// <summary>
    /// A part a car can be fitted with.
    /// </summary>
    public bool isPart;
    /// <summary>
    /// Used on the character from the bag: items that give a car or a shop offer (keys, packs).
    /// </summary>
    public bool isUseToCharacter;
    /// <summary>
    /// Cannot be used from the bag at all.
    /// </summary>
    public bool isUseToInvalid;
    /// <summary>
    /// Used elsewhere (race props, chat horn), so the bag refuses to use it.
    /// </summary>
    public bool isBanInPack;
    /// <summary>
    /// A fragment or material that composes into another item.
    /// </summary>
    public bool CanMerge;
    /// <summary>
    /// Free bag slots needed to use it (a chest drops its contents into the bag); 0 = none.
    /// </summary>
    public int OpenNeedBox;

    public DataItemInfo(NotifyItemListElem Elem)
    {
        UpdateItemElem(Elem);
    }

    public void UpdateItemElem(NotifyItemListElem Elem)
    {
        elem = Elem;
        id = Elem.item_type_idx;
        slot = Elem.slot_idx;
        itemConfig = DataConfigItem.Singleton().getItemConfigInfo(id);
        UpdateFlags();
    }

    public void UpdateItemCount(uint Count)
    {
        elem.amount = Count;
    }

    void UpdateFlags()
    {
        isSell = false;
        canSeparate = false;
        isChest = false;
        isPart = false;
        isUseToCharacter = false;
        isBanInPack = false;
        CanMerge = false;
        OpenNeedBox = 0;
        isUseToInvalid = true;
        if (itemConfig == null)
        {
            return;
        }

        isSell = itemConfig.sell_value > 0 && (elem.item_flag & (uint)ItemFlags.ITEM_FLAG_CANTSELL) == 0;
        canSeparate = itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SEPARATE_RULE_ID) > 0;
        isPart = itemConfig.MainType == (uint)ItemMainType.ITEM_MAIN_TYPE_PARTS;

        switch ((ItemSubType)itemConfig.SubType)
        {
            case ItemSubType.ITEM_SUB_TYPE_CHEST:
                isChest = true;
                OpenNeedBox = 1;
                break;
            case ItemSubType.ITEM_SUB_TYPE_MISSILE:
            case ItemSubType.ITEM_SUB_TYPE_REPAIR:
            case ItemSubType.ITEM_SUB_TYPE_HORN:
                isBanInPack = true;
                break;
            case ItemSubType.ITEM_SUB_TYPE_MATERIAL_TURBINE:
            case ItemSubType.ITEM_SUB_TYPE_MATERIAL_GEARBOX:
            case ItemSubType.ITEM_SUB_TYPE_MATERIAL_CARBONFIBRE:
            case ItemSubType.ITEM_SUB_TYPE_MATERIAL_STABILIZER:
            case ItemSubType.ITEM_SUB_TYPE_MATERIAL_NITROGEN:
                CanMerge = !isPart;
                break;
        }

        if (!isPart)
        {
            isUseToCharacter = itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_CAR_ID) > 0
                || itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SHOP_ID) > 0;
        }
        isUseToInvalid = !(isChest || isUseToCharacter);
    }
}

/// <summary>
/// Bag order: by the table's sort class (ParamType), better quality first, then item id, then slot.
/// Entries without a table row go last.
/// </summary>
public class DataItemInfoSort : IComparer<DataItemInfo>
{
    public int Compare(DataItemInfo x, DataItemInfo y)
    {
        if (x.itemConfig == null || y.itemConfig == null)
        {
            return (x.itemConfig == null ? 1 : 0) - (y.itemConfig == null ? 1 : 0);
        }
        if (x.itemConfig.ParamType != y.itemConfig.ParamType)
        {
            return x.itemConfig.ParamType.CompareTo(y.itemConfig.ParamType);
        }
        if (x.itemConfig.Quality != y.itemConfig.Quality)
        {
            return y.itemConfig.Quality.CompareTo(x.itemConfig.Quality);
        }
        if (x.id != y.id)
        {
            return x.id.CompareTo(y.id);
        }
        return x.slot.CompareTo(y.slot);
    }
}

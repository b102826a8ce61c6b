/*
 * Builds the item protocol request messages for use, equip, sell and separate from plain
 * arguments, and hands each one to SendEvent under a web message ID. It keeps no item state.
 * Instance creates an ItemNetManager on first access if none has been constructed yet.
 */
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.item;

/// <summary>
/// 道具系统的网络数据管理器
/// </summary>
public class ItemNetManager : DataUserBase
{
    public ItemNetManager()
    {
        // Any later construction replaces the instance that Instance returns.
        m_instance = this;
    }
    private static ItemNetManager m_instance = null;
    public static ItemNetManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ItemNetManager();
            }
            return m_instance;
        }
    }

    public void ReqUseItem(byte group, ushort slot_id, zenvodor.app.item.UseDstObject use_obj, ushort num = 1)
    {
        zenvodor.protocol.c2ss.ItemUse recMsg = new zenvodor.protocol.c2ss.ItemUse();
        recMsg.group = group;
        // All arguments are copied into the ItemUse message as given; num defaults to one item.
        recMsg.slot_id = slot_id;
        recMsg.count = num;
        recMsg.dst_object = use_obj;

        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_USE, recMsg);
    }
    /// <summary>
    /// 请求装备道具
    /// </summary>
    public void ReqEquipItem(zenvodor.app.item.ItemGroupID scr_group, zenvodor.app.item.ItemGroupID tar_group, ushort scr_slot_id, ushort tar_slot_id, zenvodor.app.unit.UnitID scr_unit, zenvodor.app.unit.UnitID tar_unit)
    {
        ItemEquip itemEquip = new ItemEquip();

        itemEquip.src_unit_id = scr_unit;

        itemEquip.scr_group = scr_group;
        itemEquip.scr_index = scr_slot_id;

        itemEquip.dst_unit_id = tar_unit;
        itemEquip.dst_group = tar_group;
        itemEquip.dst_index = tar_slot_id;
        // ToBin is called on the equip message before it is sent.
        itemEquip.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_EQUIP, itemEquip);
    }

    /// <summary>
    /// 请求  item_id,是64位的，已经废弃了，item_count没有用的，为了兼容，仅提供了item_count.
    /// </summary>
    /// <param name="group"></param>
    /// <param name="slot"></param>
    public void ReqItemSell(byte group,ushort slot,uint item_id,ushort item_count)
    {
        ReqItemSell tt = new ReqItemSell();
        // The byte group is cast to ItemGroupID. Only group, slot, item ID and count travel in the
        // message.
        tt.group=(ItemGroupID)group;
        tt.index=slot;
        tt.item_idx=item_id;
        tt.item_count=item_count;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_SELL, tt);
    }
    public void ReqItemSeparate(uint rule,byte group, ushort slot)
    {
        ReqSeparate tt = new ReqSeparate();
        tt.rule_idx = rule;
        tt.group = (ItemGroupID)group;
        tt.index = slot;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_SELL, tt);
    }
}

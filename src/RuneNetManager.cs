/*
 * Builds each rune request packet from its arguments, serialises it with ToBin, and sends it as an
 * event keyed by the packet's own header. None of these methods does any validation.
 * RuneDataManager runs its Can* checks before calling them, and the replies come back through
 * RuneDataManager's handlers.
 */
using System.Collections.Generic;
using zenvodor.app.rune;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;


public class RuneNetManager : DataUserBase
{
    public RuneNetManager()
    {
        m_instance = this;
    }

    private static RuneNetManager m_instance = null;
    public static RuneNetManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    #region Socket

    public void ReqRuneList()
    {
        ReqRuneList req = new ReqRuneList();
        // ToBin is called after all fields are set and before sending, so a field assigned later
        // would not reach the packet.
        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }

    public void ReqRuneCell()
    {
        ReqRuneCell req = new ReqRuneCell();
        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }

    //解锁镶嵌槽
    public void ReqRuneCellDeblock(uint cell_idx, DeblockType deblock_type)
    {
        ReqRuneCellDeblock req = new ReqRuneCellDeblock();
        req.cell_idx = cell_idx;
        req.deblock_type = deblock_type;

        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }

    //镶嵌秘件
    public void ReqRuneFix(uint cell_idx, uint rune_idx)
    {
        ReqRuneFix req = new ReqRuneFix();
        req.cell_idx = cell_idx;
        req.rune_idx = rune_idx;

        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }

    //卸下秘件
    public void ReqRuneUnfix(uint cell_idx)
    {
        ReqRuneUnfix req = new ReqRuneUnfix();
        req.cell_idx = cell_idx;

        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }

    //秘件购买
    public void ReqRuneBuy(uint rule_idx, byte expend_type, uint count)
    {
        ReqRuneBuy req = new ReqRuneBuy();
        req.rule_idx = rule_idx;
        req.expend_type = expend_type;
        req.count = count;

        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }

    //秘件合成
    public void ReqRuneCompose(List<RuneInfo> elems)
    {
        ReqRuneComposeList req = new ReqRuneComposeList();
        // The count is cast to ushort, so a list longer than 65535 entries would wrap num while
        // items keeps its full length. Each entry sends its id and its current count.
        req.num = (ushort)elems.Count;
        ReqRuneComposeElem[] items = new ReqRuneComposeElem[elems.Count];
        for (int i = 0; i < elems.Count; i++)
        {
            items[i] = new ReqRuneComposeElem();
            items[i].rune_idx = elems[i].id;
            items[i].count = elems[i].count;
        }
        req.elems = items;

        req.ToBin();

        SendEvent((uint)((PacketBase)req).header, req);
    }
    #endregion
}

using zenvodor.app.girl;
using zenvodor.app.item;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;

/// <summary>
/// Sends the car girl requests; the replies are handled by CarGirlDataManager.
/// </summary>
public class CarGirlNetManaer : DataUserBase
{
    private static CarGirlNetManaer m_instance = null;

    public CarGirlNetManaer()
    {
        m_instance = this;
    }

    public static CarGirlNetManaer Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// girl_id is the model id of the girl's current level.
    /// </summary>
    public void ReqSelectCarGirl(uint GirlID)
    {
        ReqSelectCarGirl req = new ReqSelectCarGirl();
        req.girl_id = GirlID;
        req.ToBin();
        SendEvent(req.header, req);
    }

    /// <summary>
    /// Activation or level-up; a level-up paid with roses names the bag slot and how many.
    /// </summary>
    public void ReqOperatorCarGirl(OptType Type, uint GirlID, ItemGroupID Group, ushort Index, ushort RoseCount)
    {
        ReqOperatorCarGirl req = new ReqOperatorCarGirl();
        req.opt_type = (byte)Type;
        req.girl_id = GirlID;
        req.group = Group;
        req.index = Index;
        req.rose_count = RoseCount;
        req.ToBin();
        SendEvent(req.header, req);
    }

    public void ReqBuyCarGirl(uint GirlID, ushort Times)
    {
        ReqBuyCarGirl req = new ReqBuyCarGirl();
        req.girl_idx = GirlID;
        req.times = Times;
        req.ToBin();
        SendEvent(req.header, req);
    }
}

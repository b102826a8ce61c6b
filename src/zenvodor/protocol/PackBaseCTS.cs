namespace zenvodor.protocol
{
    /// <summary>
    /// Base of every client-to-server packet. Unlike PackBaseSTC it carries no ClientUID: on the
    /// wire it is only the 2-byte header of PacketBase. Subclasses set header in their
    /// constructor (or call SetHeader) and start their ToBin with bytes.Put(base.ToBin()).
    /// </summary>
    public class PackBaseCTS : PacketBase
    {
    }
}

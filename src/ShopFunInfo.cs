/// <summary>
/// One type and value pair from a shop entry's Function attribute.
/// </summary>
public class ShopFunInfo
{
    public uint type;
    public uint value;
}

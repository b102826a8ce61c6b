/*
 * A plain data pair holding a character id and a car id.
 */
using static zenvodor.protocol.c2ss;
public class UIPlayerShowInfo
{
    public uint char_id;
    public uint car_id;
}

/*
 * Reads one activity entry from a ByteArray: a type byte cast to ActiveType, then a uint value.
 */
using Net;

namespace zenvodor.app.activity
{
    public class BinActiveData2C
    {
        public ActiveType type;
        public uint value;

        public void FromBin(ByteArray bin)
        {
            byte byteHelper;
            bin.Get_(out byteHelper);
            type = (ActiveType)byteHelper;
            bin.Get_(out value);
        }
    }
}

/*
 * Holds a map position (two ints) and a direction (two floats), each read from and written to a
 * ByteArray; FromBin reads x then y, the same order ToBin writes them, so the two methods stay
 * matched.
 */
using zenvodor.app;
using zenvodor.app.unit;
using Net;

namespace zenvodor.app
{
    public class Position
    {
        public int x;
        public int y;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out x);
            bin.Get_(out y);
        }

        public byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put(x);
            bin.Put(y);
            return bin.GetData();
        }
    }

    public class Direction
    {
        public float x;
        public float y;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out x);
            bin.Get_(out y);
        }

        public byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put(x);
            bin.Put(y);
            return bin.GetData();
        }
    }
}

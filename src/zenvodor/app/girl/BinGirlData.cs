/*
 * Reads eight LookCarGirlInfo entries in sequence, each a level byte, a State byte and a ushort
 * exp; every call recreates all eight slots.
 */
using Net;

namespace zenvodor.app.girl
{
    public class LookCarGirlInfo
	{
		public byte level;
		public State isLock;
		public ushort exp;

        public void FromBin(ByteArray bin)
        {
			bin.Get_(out level);
			byte byteHelper;
			bin.Get_(out byteHelper);
			isLock = (State)byteHelper;
			bin.Get_(out exp);
        }
    }

    public class BinLookCarGirlData
	{
		public LookCarGirlInfo[] look_girl_info = new LookCarGirlInfo[8];

        public void FromBin(ByteArray bin)
        {
			for(int i=0; i<look_girl_info.Length; i++){
				look_girl_info[i] = new LookCarGirlInfo();
				look_girl_info[i].FromBin(bin);
			}
        }
    }
}

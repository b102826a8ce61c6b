/*
 * Readers for 24-entry race car tables: BinLookRaceCarData fills per-car uint scores in place, and
 * BinLookRaceCarColorInfo refills the color array it inherits from CachesBinLookRaceCarColorInfo.
 */
using Net;
using static zenvodor.protocol.ss2c;

namespace zenvodor.app.car
{
	public class BinLookRaceCarData
	{
		public uint[] race_car_score = new uint[24];

        public void FromBin(ByteArray bin)
		{
			for(int i=0; i<race_car_score.Length; i++)
            {
				bin.Get_(out race_car_score[i]);
			}
		}
	}

    public class CachesBinLookRaceCarColorInfo
    {
        public SRaceCarColorInfo[] color_info = new SRaceCarColorInfo[24];
    }

    public class BinLookRaceCarColorInfo : CachesBinLookRaceCarColorInfo
	{
		public void FromBin(ByteArray bin)
		{
			// Every call replaces all 24 slots with new SRaceCarColorInfo objects decoded by
			// FromBin2, so references to the previous objects do not see the new data.
			for(int i=0; i<color_info.Length; i++)
			{
				color_info[i] = new SRaceCarColorInfo();
                color_info[i].FromBin2(bin);
            }
		}
    }
}

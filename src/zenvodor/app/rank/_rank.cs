/*
 * Decodes ranking list entries from a ByteArray, each class reading its own fields in a fixed wire
 * order.
 */
using Net;

namespace zenvodor.app.rank
{
    /// <summary>
    /// Big award
    /// </summary>
    public class BigAwardDataEle
    {
        public uint char_idx;
        public byte is_global;
        public string name;
        public uint[] score = new uint[6];

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            // Only the id and six scores are read; is_global and name are not part of this layout.
            bin.GetIntergerArray_<uint>(ref score, 6);
        }
    }

	/// <summary>
	/// Madman rank
	/// </summary>
    public class MadManRankEle
    {
        public uint char_idx;
        public byte avatar_idx;
        public string name;
        public uint pvp_score;
        public uint car_tmp_id;
        public uint score;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out avatar_idx);
            // The name is a fixed 25-byte block between avatar_idx and pvp_score.
            name =name = bin.GetStringData(25);
            bin.Get_(out pvp_score);
            bin.Get_(out car_tmp_id);
            bin.Get_(out score);
        }
    }

    public class RepLanbetecTopRankItem
    {
        public uint char_idx;
        public uint distance;
        public uint time;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out distance);
            bin.Get_(out time);
        }
    }
}

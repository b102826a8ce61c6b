using zenvodor.app.rank;
using static GameEvent;

namespace zenvodor.protocol
{
    public partial class c2ss
    {
        /// <summary>
        /// 世界冠军赛排行榜: asks for the current or the last period's world-league ranking and the
        /// player's own place in it; the server answers with RepWorldLeagueRankBase and its list.
        /// The period goes out as one byte, as the reply carries it.
        /// </summary>
        public class ReqWorldLeagueRank : PackBaseCTS
        {
            public uint char_idx;
            public ERankPeriodType rank_type;

            public ReqWorldLeagueRank()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_WORLD_LEAGUE_RANK);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_idx);
                bytes.Put((byte)rank_type);
                return bytes.GetData();
            }
        }
    }
}

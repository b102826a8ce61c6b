/*
 * Parses server replies that carry two ranking lists: car-team level ranks and world league ranks.
 * Each reply reads the shared header and client identifiers first, then its own summary fields.
 * Next comes a 16-bit count, followed by that many fixed-layout items. Counts above the array
 * capacity are clamped, so any extra items are left unread in the buffer. Names are read as
 * fixed-length strings, and whitespace is stripped from player and leader names.
 */
using System;
using Net;
using zenvodor.app;
using zenvodor.app.rank;
using System.Text.RegularExpressions;

namespace zenvodor.protocol
{
    public class rl2c
    {
        public class RepCarTeamLevelRankListBase : PackBaseSTC
        {
            public byte is_finish;
            public uint begin_ranking;

            public RepCarTeamLevelRankListBase()
            {
                // The constructor stamps this reply's message id, and FromBin later overwrites the
                // header with the received value.
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_RANK);
            }

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);

                bin.Get_(out is_finish);
                bin.Get_(out begin_ranking);
            }
        }

        public class CarTeamLevelRankItem
        {
            public uint car_team_idx;
            public byte level;
            public uint funds;
            public string name;
            public uint leader_id;
            public string leader_name;

            public void FromBin(ByteArray bin)
            {
                bin.Get_(out car_team_idx);
                bin.Get_(out level);
                bin.Get_(out funds);
                // leader_id is read before both names, so the wire order differs from the order
                // the fields are declared in.
                bin.Get_(out leader_id);

                // Reads a name field of length 25, then removes every whitespace character,
                // including inner spaces.
                leader_name = bin.GetStringData(25);
                leader_name = Regex.Replace(leader_name, @"\s", string.Empty);

                // Unlike leader_name, the team name keeps its whitespace.
                name = bin.GetStringData(19);
            }
        }

        public class RepCarTeamLevelList : RepCarTeamLevelRankListBase
        {
            /// <summary>
            /// Capacity 20 caps how many items one reply holds, and slots past amount stay null.
            /// </summary>
            public CarTeamLevelRankItem[] elems = new CarTeamLevelRankItem[20];
            public ushort amount;

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);

                bin.Get_(out amount);
                // Example: a received amount of 25 becomes 20, only 20 items are parsed, and
                // amount then reports 20.
                if (amount > elems.Length)
                    amount = (ushort)elems.Length;

                for (uint i = 0; i < amount; i++)
                {
                    elems[i] = new CarTeamLevelRankItem();
                    elems[i].FromBin(bin);
                }
            }
        }

        public class RepWorldLeagueRankBase : PackBaseSTC
        {
            public byte is_over;
            public ERankPeriodType rankType;
            public byte self_grade;
            public uint self_ranking;
            public uint self_score;

            public RepWorldLeagueRankBase()
            {
                SetHeader(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_RANK);
            }

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out is_over);

                // The period type arrives as a single byte and is cast directly, so values outside
                // the enum pass through unchanged.
                byte type;
                bin.Get_(out type);
                rankType = (ERankPeriodType)type;
                bin.Get_(out self_grade);
                bin.Get_(out self_ranking);

                bin.Get_(out self_score);
            }
        }

        public class RepWorldLeagueRankList : RepWorldLeagueRankBase
        {
            /// <summary>
            /// Capacity 50 caps how many items one reply holds, and slots past amount stay null.
            /// </summary>
            public RepWorldLeagueRankItem[] elems = new RepWorldLeagueRankItem[50];
            public ushort amount;

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);

                bin.Get_(out amount);
                // This is the same clamp as in the team list, with 50 as the limit.
                if (amount > elems.Length)
                    amount = (ushort)elems.Length;

                for (uint i = 0; i < amount; i++)
                {
                    elems[i] = new RepWorldLeagueRankItem();
                    elems[i].FromBin(bin);
                }
            }
        }

        public class RepWorldLeagueRankItem
        {
            public uint char_idx;
            public uint score;
            public byte grade;
            public byte avatar_idx;
            public string char_name;

            public void FromBin(ByteArray bin)
            {
                bin.Get_(out char_idx);
                bin.Get_(out score);
                bin.Get_(out grade);
                bin.Get_(out avatar_idx);

                char_name = bin.GetStringData(25);
                // Removing all whitespace joins multi-word names, so "Ab Cd" becomes "AbCd".
                char_name = Regex.Replace(char_name, @"\s", string.Empty);
            }
        }
    }
}

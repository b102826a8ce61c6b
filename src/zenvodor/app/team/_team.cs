/*
 * Decodes team member records from a ByteArray. MemberData holds up to 100 of them, and each slot
 * is null until assigned.
 */
using System.Text.RegularExpressions;

using Net;

namespace zenvodor.app.team
{
	public class CarTeamMemberData
	{
        public PurviewType purview_type;
        public uint char_idx;         //Member idx
        public byte pos;                //Position
        public string name;
        public uint alms_funds;       // Allocation funds charity
        public byte char_count;       //Records
        public CarTeamAwardState award_state;
        public uint[] branch_integer = new uint[10];//Player score on each ranking
        public uint integer;            
        public byte avatar_idx;         //Avatar
        public uint pvp_score;          //Player combat scores
        public uint op_time;
        public byte honor_type;
        public uint honor_count;

		public CarTeamMemberData ()
		{
		}

        public void FromBin(ByteArray bin)
        {
            // Position comes first on the wire, before the permission byte.
            bin.Get_(out pos);

            byte m_purview_type;
            bin.Get_(out m_purview_type);
            purview_type = (PurviewType)m_purview_type;//Staff Authority

            bin.Get_(out char_idx);
            bin.Get_(out alms_funds);
            bin.Get_(out char_count);
            byte award_state_;
            bin.Get_(out award_state_);
            award_state = (CarTeamAwardState)award_state_;

            for (int i = 0; i < branch_integer.Length; i++)
            {
                bin.Get_(out branch_integer[i]);
                // integer is added to, not reset, so it equals the sum of the ten branch scores
                // only on a fresh instance. For example, scores 10, 20 and eight zeros give 30,
                // and parsing the same record again into that instance gives 60.
                integer += branch_integer[i];
            }

            name = bin.GetStringData (25);
            // All whitespace is stripped from the name, including inner spaces: "Ab c" becomes
            // "Abc".
            name = Regex.Replace(name, @"\s", string.Empty);
            bin.Get_(out op_time);
            bin.Get_(out avatar_idx);
            bin.Get_(out pvp_score);
            bin.Get_(out honor_type);
            bin.Get_(out honor_count);
        }
	}

    public class MemberData
    {
        public CarTeamMemberData[] data = new CarTeamMemberData[100];
    }
}

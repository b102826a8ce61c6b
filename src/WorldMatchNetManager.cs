/*
 * Builds world league requests and passes each to SendEvent, keyed by the message's own header:
 * one asks for the rank list of a given period, and one claims a grade reward.
 */
using static zenvodor.protocol.rl2c;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.rank;
using zenvodor.app.activity;

public class WorldMatchNetManager : DataUserBase
{
	public WorldMatchNetManager()
	{
		m_instance = this;
	}
	
	private static WorldMatchNetManager m_instance = null;
	/// <summary>
	/// Returns null until an instance is constructed, and a later construction replaces the earlier
	/// one.
	/// </summary>
	public static WorldMatchNetManager instance
	{
		get
		{
			return m_instance;
		}
	}

	public void ReqWorldMatchTop(ERankPeriodType rank_type)
	{
		ReqWorldLeagueRank msg = new ReqWorldLeagueRank();
		msg.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
		msg.rank_type = rank_type;

		SendEvent((uint)msg.header, msg);
	}

	public void ReqWorldAcceptAward(uint lv)
	{
		ReqWorldAcceptAward msg = new ReqWorldAcceptAward();
		// The level is sent as a byte, so values above 255 wrap.
		msg.lv = (byte)lv;
		
		SendEvent((uint)msg.header, msg);
	}
}

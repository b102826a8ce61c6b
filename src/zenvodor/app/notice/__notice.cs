using UnityEngine;
using Net;

namespace zenvodor.app.notice
{
    /// <summary>
    /// Charge success announcement
    /// </summary>
    public class NtcChargeSuccess
    {
        //Increase the amount of recharge
        public uint gold;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out gold);
        }
    }
	
	/// <summary>
	/// Friends physical announcement
	/// </summary>
    public class NtcRelationPhysical
    {
        //The send person reference ID
        public uint char_idx;
        //The send person reference name
        public string sender_name = string.Empty;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            // Sender name is a fixed 25-byte field.
            sender_name = bin.GetStringData(25);
        }
    }
	
	/// <summary>
	/// Increase the relationship of notice
	/// </summary>
    public class NtcAddRelation
    {
        //The send person reference ID
        public uint char_idx;
        //The send person reference name
        public string sender_name = string.Empty;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            sender_name = bin.GetStringData(25);
        }
    }
	
    /// <summary>
    /// PVE challenge rankings announcement
    /// </summary>
    public class NtcPveAllengeall
    {
        //The send person reference ID
        public uint char_idx;
        //Send the person playername
        public string name;
        //Racing time
        public uint time;
        //Model defines the list index model defines data tables rows corresponding to
        public uint car_idx;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            name = bin.GetStringData(25);
            bin.Get_(out time);
            bin.Get_(out car_idx);
        }
    }

    /// <summary>
    /// Group changes notice leader
    /// </summary>
    public class NtcGroupSetMaster
    {
        //Name of the group
        public string group_name;
        public void FromBin(ByteArray bin)
        {
            // Group name is 18 bytes here, but 19 in NtcGroupChallFundAward.
            group_name = bin.GetStringData(18);
        }
    }
    public class NtcGroupChallPlayerBeAttack
    {
        public uint char_idx;
        public string group_name;
        public string name;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            group_name = bin.GetStringData(18);
            name = bin.GetStringData(25);
        }
    }
    public class NtcGroupChallFundAward
    {
        public string group_name;
        public uint group_funds;
        public void FromBin(ByteArray bin)
        {
            group_name = bin.GetStringData(19);
            bin.Get_(out group_funds);
        }
    }
    public class NtcGroupChallOverTime
    {
        public uint char_idx;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx); 
        }
    }
	
    /// <summary>
	/// Open the structure of notice content
	/// </summary>
    public class NoticeContent
    {
        public NtcChargeSuccess ncs = new NtcChargeSuccess();
        public NtcRelationPhysical nrp = new NtcRelationPhysical();
        public NtcAddRelation nar = new NtcAddRelation();
        public NtcPveAllengeall npa = new NtcPveAllengeall();
        public NtcGroupSetMaster ngsm = new NtcGroupSetMaster();
        public NtcGroupChallPlayerBeAttack ngcpba = new NtcGroupChallPlayerBeAttack();
        public NtcGroupChallFundAward ngcfa = new NtcGroupChallFundAward();
        public NtcGroupChallOverTime ngcot = new NtcGroupChallOverTime();
    }
}

/*
 * Loads the big league record table, one BigLeagueRecordCfg per Round. The rows go into a
 * dictionary for lookup by round and into a list sorted by ascending Round for lookup by position.
 * OnReadNode fills both, so GetInfoByIndex depends on it having run first.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
public class BigLeagueRecordCfg
{
    public uint Round;
	public string First;
	public string Second;
	public string Third;

	public BigLeagueRecordCfg(XmlElement xe = null)
    {
		// Each attribute is read only when it is present, so a missing Round stays 0 and missing
		// names stay null.
		if (xe == null) return;
		if (xe.HasAttribute("Round"))Round = XmlConvert.ToUInt32(xe.GetAttribute ("Round"));
		if (xe.HasAttribute("First"))First = xe.GetAttribute ("First");
		if (xe.HasAttribute("Second"))Second = xe.GetAttribute ("Second");
		if (xe.HasAttribute("Third"))Third = xe.GetAttribute ("Third");
	}
}
public class DataConfigBigLeagueRecord : DataConfigBase{

    private static DataConfigBigLeagueRecord m_Instance;
    private Dictionary<uint, BigLeagueRecordCfg> infoDic = new Dictionary<uint, BigLeagueRecordCfg>();
    public List<BigLeagueRecordCfg>  m_InfoList;
    public static DataConfigBigLeagueRecord Singleton()
    {
        if (m_Instance == null) m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigBigLeagueRecord>();
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc) {
        XmlNodeList RoomItem = xmlDoc.SelectSingleNode("BigRewardRecord").ChildNodes;
        foreach (XmlElement e in RoomItem)
        {
            BigLeagueRecordCfg srcItem = new BigLeagueRecordCfg(e);
            // Add throws on a repeated Round, so every row needs a distinct Round, and this
            // includes rows whose Round defaulted to 0.
            infoDic.Add(srcItem.Round, srcItem);
        }

        m_InfoList = new List<BigLeagueRecordCfg>(infoDic.Values);
        m_InfoList.Sort(new BigLeagueRecordCfgSort());
    }

    public BigLeagueRecordCfg GetBigLeagueRecordCfg(uint ID)
    {
        BigLeagueRecordCfg cfg;
        if(infoDic.TryGetValue(ID,out cfg))
        {
            return cfg;
        }
        return null;
    }

    public BigLeagueRecordCfg GetInfoByIndex(int index)
    {
        // A negative index or one past the end returns null instead of throwing.
        if(index>=m_InfoList.Count||index<0)
        {
            return null;
        }
        return m_InfoList[index];
    }
	public override void Purge ()
	{
        infoDic.Clear();
        m_InfoList.Clear();
	}
}

public class BigLeagueRecordCfgSort : IComparer<BigLeagueRecordCfg>
{
    public int Compare(BigLeagueRecordCfg x, BigLeagueRecordCfg y)
    {
        // The unsigned subtraction wraps before the cast: Round 2 against Round 5 gives
        // 4294967293, which as an int is -3, so the lower round sorts first.
        return (int)(x.Round-y.Round);
    }
}

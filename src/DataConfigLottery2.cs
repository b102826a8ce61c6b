/*
 * Loads the Tiger reward table, in which one XML row can list several lottery slots, and expands
 * it into one record per slot keyed by "ActID-LotID". Each row's constructor only splits
 * comma-separated attributes into arrays. OnReadNode then walks the LotID array and builds the
 * normal and optional extra reward for each position. It snapshots the row into a new record
 * through Copy and stores the snapshot. The unexpanded rows are kept separately for listing an
 * activity's prizes, while the snapshots, sorted by ID, serve single-slot lookups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LotteryConfigInfo2
{
    public uint ActID;
    public uint ID;
    public uint[] LotID;
    public string Icon;
    /// <summary>
    /// Starts as an empty string rather than null, so the newline replacement below works when
    /// Title is absent.
    /// </summary>
    public string Title = string.Empty;
    public uint[] TypeArr;
    public uint[] IDArr;
    public uint[] ValueArr;
    public uint[] Ex_TypeArr;
    public uint[] Ex_IDArr;
    public uint[] Ex_ValueArr;
    public uint[] EX_newIDArr;
    public uint Ex_ID;

    public List<RewardElemInfo> RewardList = new List<RewardElemInfo>();
    public RewardElemInfo LotReward = new RewardElemInfo();
    public List<RewardElemInfo> ExRewardList = new List<RewardElemInfo>();
    public RewardElemInfo LotExReward = new RewardElemInfo();
    public LotteryConfigInfo2(XmlElement xe = null)
    {
        if (xe == null)
            return;

        if (xe.HasAttribute("ID"))
        {
            ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        }
        if (xe.HasAttribute("ActID"))
        {
            ActID = XmlConvert.ToUInt32(xe.GetAttribute("ActID"));
        }
        string st;
        if (xe.HasAttribute("LotID"))
        {
            st = xe.GetAttribute("LotID");
            LotID = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        if (xe.HasAttribute("Icon"))
        {
            Icon = xe.GetAttribute("Icon");
        }
        if (xe.HasAttribute("Title"))
        {
            Title = xe.GetAttribute("Title");
        }
        // Turns each two-character backslash-n sequence in the attribute into a real line break.
        Title = Title.Replace("\\n", "\n");
        if (xe.HasAttribute("Item_Type"))
        {
            st = xe.GetAttribute("Item_Type");
            TypeArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        if (xe.HasAttribute("Item_ID"))
        {
            st = xe.GetAttribute("Item_ID");
            IDArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        if (xe.HasAttribute("Item_Value"))
        {
            st = xe.GetAttribute("Item_Value");
            ValueArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        // The EX_ lists describe an optional extra reward per slot; EX_ID supplies the ID that
        // becomes Ex_ID for that slot.
        if (xe.HasAttribute("EX_Item_Type"))
        {
            st = xe.GetAttribute("EX_Item_Type");
            Ex_TypeArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        if (xe.HasAttribute("EX_Item_ID"))
        {
            st = xe.GetAttribute("EX_Item_ID");
            Ex_IDArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        if (xe.HasAttribute("EX_Item_Value"))
        {
            st = xe.GetAttribute("EX_Item_Value");
            Ex_ValueArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
        if (xe.HasAttribute("EX_ID"))
        {
            st = xe.GetAttribute("EX_ID");
            EX_newIDArr = CommonFunction.Split<uint>(st, ',').ToArray();
        }
    }

    /// <summary>
    /// Assigns fields by reference, so the copy shares the arrays and the RewardList and
    /// ExRewardList objects with its source.
    /// </summary>
    public void Copy(LotteryConfigInfo2 info)
    {
        if (info == null)
        {
            return;
        }
        ActID = info.ActID;
        ID = info.ID;
        LotID = info.LotID;
        Icon = info.Icon;
        Title = info.Title;
        TypeArr = info.TypeArr;
        IDArr = info.IDArr;
        ValueArr = info.ValueArr;
        Ex_TypeArr = info.Ex_TypeArr;
        Ex_IDArr = info.Ex_IDArr;
        Ex_ValueArr = info.Ex_ValueArr;
        EX_newIDArr = info.EX_newIDArr;
        RewardList = info.RewardList;
        LotReward = info.LotReward;
        ExRewardList = info.ExRewardList;
        LotExReward = info.LotExReward;
        Ex_ID = info.Ex_ID;
    }
}

public class DataConfigLottery2 : DataConfigBase
{
    static DataConfigLottery2 m_Instance = null;

    //Lottery唯一主键ID
    private Dictionary<string, LotteryConfigInfo2> infoDic = new Dictionary<string, LotteryConfigInfo2>();
    public List<LotteryConfigInfo2> m_InfoList = new List<LotteryConfigInfo2>();
    public List<LotteryConfigInfo2> m_showList = new List<LotteryConfigInfo2>();

    public DataConfigLottery2() : base() { }

    #region Interface

    public static DataConfigLottery2 Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLottery2>();
        }
        return m_Instance;
    }

    public override void OnReadNode(System.Xml.XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("Tiger").ChildNodes;
        foreach (XmlElement xe in list)
        {
            LotteryConfigInfo2 info = new LotteryConfigInfo2(xe);
            LotteryConfigInfo2 item;
            // Each row needs LotID, Item_Type, Item_ID, Item_Value and EX_Item_Type, with the item
            // arrays at least as long as LotID. EX_Item_ID, EX_Item_Value and EX_ID are read only
            // at positions where EX_Item_Type is nonzero.
            for (int i = 0; i < info.LotID.Length; i++)
            {
                // A missing or zero extra type at this position means no extra reward: Ex_ID
                // becomes 0 and LotExReward becomes an empty reward.
                if (info.Ex_TypeArr.Length > i && info.Ex_TypeArr[i] != 0)
                {
                    info.Ex_ID = info.EX_newIDArr[i];
                    RewardElemInfo reward1 = new RewardElemInfo(info.Ex_TypeArr[i], info.Ex_IDArr[i], info.Ex_ValueArr[i]);
                    info.ExRewardList.Add(reward1);
                    info.LotExReward = reward1;
                }
                else
                {
                    info.Ex_ID = 0;
                    info.LotExReward = new RewardElemInfo();
                }
                RewardElemInfo reward = new RewardElemInfo(info.TypeArr[i], info.IDArr[i], info.ValueArr[i]);
                info.RewardList.Add(reward);
                // LotReward and LotExReward hold this slot's rewards. Every snapshot shares the
                // row's lists, which keep growing for later slots, so only the Lot fields are per
                // slot.
                info.LotReward = info.RewardList[i];

                item = new LotteryConfigInfo2();
                item.Copy(info);
                // For example, ActID 2 with LotID {7, 8} stores the keys "2-7" and "2-8"; a
                // repeated key makes Dictionary.Add throw.
                string key = item.ActID.ToString() + "-" + item.LotID[i].ToString();
                infoDic.Add(key, item);

            }
            // The original row is added to m_showList once, after all its slots are processed.
            m_showList.Add(info);
        }
        m_InfoList = new List<LotteryConfigInfo2>(infoDic.Values);
        m_InfoList.Sort(new LotteryConfigInfoSort2());
    }

    public LotteryConfigInfo2 GetConfigInfo(uint LotID, uint actID = 0)
    {
        LotteryConfigInfo2 configInfo;
        // Builds the same key form as OnReadNode; the default actID of 0 matches rows that have no
        // ActID attribute.
        string key = actID + "-" + LotID;
        if (infoDic.TryGetValue(key, out configInfo))
        {
            return configInfo;
        }
        return null;
    }
    /// <summary>
    /// Returns the unexpanded rows of one activity, sorted by ID; GetAwardCount counts the same
    /// rows without building a list.
    /// </summary>
    public List<LotteryConfigInfo2> GetAwardList(uint actID = 0)
    {
        List<LotteryConfigInfo2> list = new List<LotteryConfigInfo2>();
        for (int i = 0; i < m_showList.Count; i++)
        {
            if (m_showList[i].ActID == actID)
            {
                list.Add(m_showList[i]);
            }
        }
        list.Sort(new LotteryConfigInfoSort2());
        return list;
    }
    public uint GetAwardCount(uint actID = 0)
    {
        uint count = 0;
        for (int i = 0; i < m_showList.Count; i++)
        {
            if (m_showList[i].ActID == actID)
            {
                count++;
            }
        }
        return count;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
        m_showList.Clear();
    }
    #endregion
}

public class LotteryConfigInfoSort2 : IComparer<LotteryConfigInfo2>
{
    public int Compare(LotteryConfigInfo2 x, LotteryConfigInfo2 y)
    {
        return (int)(x.ID - y.ID);
    }
}

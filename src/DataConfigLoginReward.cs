/*
 * Turns login reward XML rows into records kept in two ID-keyed tables: plain rewards from the
 * LoginReward element and VIP rewards from VIPLoginReward. Each table class is a lazily created
 * component on the UserDataConfigInfo object. OnReadNode builds one record per child element and
 * adds it by ID, GetInfo returns the record or null, and Purge clears the table. A plain row
 * carries one reward plus an optional change reward. A VIP row carries comma-separated type and
 * value lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LoginRewardConfigInfo
{
    public uint ID;
    public uint MainType;
    public uint TypeArray;
    public string ValueArray;
    public string Date;
    public uint ChangeID;
    public RewardElemInfo reward;

    public uint typeChange;
    public uint idChange;
    public uint valueChange;
    public RewardElemInfo rewardChange;
    public uint VipRewardLv;   //登录奖励VIP领取等级

    public LoginRewardConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;
        // ID, MainType, RewardType and ChangeID are required unsigned integers;
        // XmlConvert.ToUInt32 throws if any of them is missing or malformed.
        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
        TypeArray = XmlConvert.ToUInt32(xe.GetAttribute("RewardType"));
        ValueArray = xe.GetAttribute("RewardValue");
        Date = xe.GetAttribute("Date");
        ChangeID = XmlConvert.ToUInt32(xe.GetAttribute("ChangeID"));
        // RewardValue is stored as a string but must hold a single unsigned integer, because
        // uint.Parse reads the whole value. For example, RewardValue="500" gives a reward of value
        // 500, with MainType and RewardType as its type pair.
        reward = new RewardElemInfo(MainType, TypeArray, uint.Parse(ValueArray));

        // The change attributes are optional and stay 0 when absent, so rewardChange is always
        // built. A row without them gets a (0, 0, 0) reward.
        if (xe.HasAttribute("TypeChange"))
        {
            typeChange = XmlConvert.ToUInt32(xe.GetAttribute("TypeChange"));
        }
        if (xe.HasAttribute("IdChange"))
        {
            idChange = XmlConvert.ToUInt32(xe.GetAttribute("IdChange"));
        }
        if (xe.HasAttribute("ValueChange"))
        {
            valueChange = XmlConvert.ToUInt32(xe.GetAttribute("ValueChange"));
        }
        if (xe.HasAttribute("VipRewardLv"))
        {
            VipRewardLv = XmlConvert.ToUInt32(xe.GetAttribute("VipRewardLv"));
        }
        rewardChange = new RewardElemInfo(typeChange, idChange, valueChange);
    }

    /// <summary>
    /// Copies only the raw config fields; ID, reward, the change fields and VipRewardLv keep the
    /// target's own values.
    /// </summary>
    public void Copy(LoginRewardConfigInfo info)
    {
        MainType = info.MainType;
        TypeArray = info.TypeArray;
        ValueArray = info.ValueArray;
        Date = info.Date;
        ChangeID = info.ChangeID;
    }
}

public class DataConfigLoginReward : DataConfigBase
{
    static DataConfigLoginReward m_Instance = null;

    //LoginReward唯一主键ID
    public Dictionary<uint, LoginRewardConfigInfo> infoDic = new Dictionary<uint, LoginRewardConfigInfo>();

    public DataConfigLoginReward() : base() { }

    #region Interface

    public static DataConfigLoginReward Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLoginReward>();
        }
        return m_Instance;
    }

    public override void OnReadNode(System.Xml.XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("LoginReward").ChildNodes;
        foreach (XmlElement xe in list)
        {
            LoginRewardConfigInfo info = new LoginRewardConfigInfo(xe);
            infoDic.Add(info.ID, info);
        }
    }

    public LoginRewardConfigInfo GetInfo(uint ID)
    {
        LoginRewardConfigInfo configInfo;
        if (infoDic.TryGetValue(ID, out configInfo))
        {
            return configInfo;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
    #endregion
}

//VIP登录奖励
public class LoginRewardVipConfigInfo
{
    public uint ID;
    public uint[] TypeArray;
    public uint[] ValueArray;
    public string Date;

    public LoginRewardVipConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;
        // The key comes from the attribute spelled MainTyoe, so VIP rows are looked up by that
        // value and must be unique on it.
        ID = XmlConvert.ToUInt32(xe.GetAttribute("MainTyoe"));
        Date = xe.GetAttribute("Date");

        string stringArray;
        stringArray = xe.GetAttribute("RewardType");
        // RewardType and RewardValue are comma-separated lists; for example "1,2" and "100,5" give
        // TypeArray {1, 2} and ValueArray {100, 5}.
        TypeArray = CommonFunction.Split<uint>(stringArray, ',').ToArray();

        stringArray = xe.GetAttribute("RewardValue");
        ValueArray = CommonFunction.Split<uint>(stringArray, ',').ToArray();

    }
}

public class DataConfigLoginRewardVip : DataConfigBase
{
    static DataConfigLoginRewardVip m_Instance = null;

    //LoginReward唯一主键ID
    private Dictionary<uint, LoginRewardVipConfigInfo> infoDic = new Dictionary<uint, LoginRewardVipConfigInfo>();

    public DataConfigLoginRewardVip() : base() { }

    #region Interface

    public static DataConfigLoginRewardVip Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLoginRewardVip>();
        }
        return m_Instance;
    }

    public override void OnReadNode(System.Xml.XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("VIPLoginReward").ChildNodes;
        foreach (XmlElement xe in list)
        {
            LoginRewardVipConfigInfo info = new LoginRewardVipConfigInfo(xe);
            // Dictionary.Add throws on a repeated key.
            infoDic.Add(info.ID, info);
        }
    }

    public LoginRewardVipConfigInfo GetInfo(uint ID)
    {
        LoginRewardVipConfigInfo configInfo;
        if (infoDic.TryGetValue(ID, out configInfo))
        {
            return configInfo;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
    #endregion
}

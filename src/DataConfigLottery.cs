/*
 * Loads lottery prize rows into a dictionary keyed by ID plus a list sorted by ascending ID. Rows
 * come either from the Indiana element of an XML document or from a streamed loader's line
 * elements. Each row records a prize type, item ID and amount, and its reward type is derived from
 * the prize type at load time. Callers look rows up by ID, by girl item ID or by position in the
 * sorted list. getBaseItemConfig turns a row into a display name, icon and texture by asking the
 * car, model, item or attribute config that matches the prize type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LotteryConfigInfo
{
    public uint ID;
    public uint Background;
    /// <summary>
    /// 如果要读出所有的道具配置，就把这个变量放在道具类型之前。
    /// 然后排除HaveItem为false的配置
    /// </summary>
    public bool HaveItem;
    public uint Item_Type;
    public uint Item_ID;
    public uint Item_Value;
    
    public RewardType effType;
    public uint PathID;

    

    public LotteryConfigInfo(XmlElement xe=null)
    {
        if (xe == null)
            return;

        // Every attribute is optional in this constructor; a missing one leaves its field at 0 or
        // false.
        if (xe.HasAttribute("ID"))
        {
            ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        }
        if (xe.HasAttribute("Background"))
        {
            Background = XmlConvert.ToUInt32(xe.GetAttribute("Background"));
        }
        if (xe.HasAttribute("HaveItem"))
        {
            // Any nonzero value counts as true; for example HaveItem="2" gives true.
            HaveItem = (XmlConvert.ToUInt32(xe.GetAttribute("HaveItem")) != 0);
        }
        if (xe.HasAttribute("Item_Type"))
        {
            Item_Type = XmlConvert.ToUInt32(xe.GetAttribute("Item_Type"));
        }
        if (xe.HasAttribute("Item_ID"))
        {
            Item_ID = XmlConvert.ToUInt32(xe.GetAttribute("Item_ID"));
        }
        if (xe.HasAttribute("Item_Value"))
        {
            Item_Value = XmlConvert.ToUInt32(xe.GetAttribute("Item_Value"));
        }
        if (xe.HasAttribute("PathID"))
        {
            PathID = XmlConvert.ToUInt32(xe.GetAttribute("PathID"));
        }

        // effType is set after Item_Type is parsed, so it reflects that value, or type 0 when the
        // attribute is absent.
        effType = AwardHandle.GetRewardType(Item_Type);
    }
           
    #region 脚本读表

    /// <summary>
    /// The script loader path: every attribute is required here, and uint.Parse throws on a missing
    /// one.
    /// </summary>
    public LotteryConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        ID = uint.Parse(xe.GetAttribute("ID"));
        Background = uint.Parse(xe.GetAttribute("Background"));
        HaveItem = (uint.Parse(xe.GetAttribute("HaveItem")) != 0);
        Item_Type = uint.Parse(xe.GetAttribute("Item_Type"));
        Item_ID = uint.Parse(xe.GetAttribute("Item_ID"));
        Item_Value = uint.Parse(xe.GetAttribute("Item_Value"));
        PathID = uint.Parse(xe.GetAttribute("PathID"));

        effType = AwardHandle.GetRewardType(Item_Type);
    }
    #endregion

    /// <summary>
    /// Item_Type codes are 1 coin, 2 item, 3 car and 4 girl; any other value matches none of these
    /// properties.
    /// </summary>
    public bool isCoin
    {
        get
        {
            return Item_Type == 1;
        }
    }
    public bool isItem
    {
        get
        {
            return Item_Type == 2;
        }
    }
    public bool isCar
    {
        get
        {
            return Item_Type == 3;
        }
    }
    public bool isGirl
    {
        get
        {
            return Item_Type == 4;
        }
    }



}

public class DataConfigLottery : DataConfigBase
{
    static DataConfigLottery m_Instance = null;
    //Lottery唯一主键ID
    private Dictionary<uint, LotteryConfigInfo> infoDic = new Dictionary<uint, LotteryConfigInfo>();
    /// <summary>
    /// Rebuilt after each read as the dictionary values sorted by ascending ID; GetConfigByIndex
    /// indexes into it.
    /// </summary>
    public List<LotteryConfigInfo> m_InfoList;
    

    public DataConfigLottery() : base() { }

    #region Interface

    public static DataConfigLottery Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLottery>();
        }
        return m_Instance;
    }

    public override void OnReadNode(System.Xml.XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("Indiana").ChildNodes;
        foreach (XmlElement xe in list)
        {
            LotteryConfigInfo info = new LotteryConfigInfo(xe);
            infoDic.Add(info.ID, info);
        }

        #region 排序

        // Sorting runs after all rows are added, so index positions follow ID order. For example,
        // IDs 7, 3 and 5 end up at indexes 0, 1 and 2 as 3, 5 and 7.
        m_InfoList = new List<LotteryConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new LotteryConfigInfoSort());

        #endregion
    }
    
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            // Only elements named line become rows; every other node the loader reports is
            // skipped.
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                LotteryConfigInfo info = new LotteryConfigInfo(reader);
                infoDic.Add(info.ID, info);
            }
        }

        #region 排序

        m_InfoList = new List<LotteryConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new LotteryConfigInfoSort());

        #endregion
    }

    public LotteryConfigInfo GetLotteryConfigInfo(uint ID)
    {
        LotteryConfigInfo configInfo;
        if (infoDic.TryGetValue(ID, out configInfo))
        {
            return configInfo;
        }
        return null;
    }

    public LotteryConfigInfo GetConfigByGirlID(uint girl_id)
    {
        // Scans linearly and returns the first girl row whose Item_ID matches, in dictionary
        // enumeration order, or null if none matches.
        foreach (uint item in infoDic.Keys)
        {
            if (infoDic[item].isGirl && infoDic[item].Item_ID == girl_id)
            {
                return infoDic[item];
            }
        }
        return null;
    }

    public LotteryConfigInfo GetConfigByIndex(int index)
    {
        if (index >= m_InfoList.Count || index < 0)
        {
            return null;
        }
        return m_InfoList[index];
    }

    public BaseItemConfigInfo getBaseItemConfig(LotteryConfigInfo config)
    {
        if (config == null)
            return null;

        BaseItemConfigInfo info = new BaseItemConfigInfo();

        // Car, girl and coin are tested first. Every other Item_Type, including 2, falls to the
        // item branch, which leaves Icon unset.
        if (config.isCar)   //购买车
        {
            CarConfigInfo carConfig = DataConfigCar.Singleton().getCarConfigInfo(config.Item_ID);
            info.Name = carConfig.Name;
            info.Icon = carConfig.Icon;
            info.texture = ResourcesManager.Singleton().LoadIconCarTexture(carConfig.Icon, true);
        }
        else if (config.isGirl)  //购买妹子
        {
            ModelConfigInfo girlConfig = DataConfigModel.Singleton().GetModelConfigInfo(config.Item_ID);
            info.Name = girlConfig.Name;
            info.Icon = girlConfig.Icon;
            info.texture = ResourcesManager.Singleton().LoadIconGirlTexture(girlConfig.Icon, true);
        }
        else if (config.isCoin)  //购买金币
        {     
            // For a coin, the name is the formatted amount followed by the type name of Item_ID.
            // The icon key is Item_ID as text; for example Item_ID 5 gives Icon "5".
            info.Name = AwardTool.ChangeValue(config.Item_Value, 0, false) + AwardTool.GetTypeName(config.Item_ID);
            info.Icon = config.Item_ID.ToString();
            info.texture = ResourcesManager.Singleton().LoadIconAttrTexture(info.Icon, true);
        }
        else     //购买其他物品
        {
            ItemConfigInfo item = DataConfigItem.Singleton().getItemConfigInfo(config.Item_ID);
            info.Name = item.colorName;
            info.texture = item.mainTexture;
        }
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
    #endregion
}

public class LotteryConfigInfoSort : IComparer<LotteryConfigInfo>
{
    public int Compare(LotteryConfigInfo x, LotteryConfigInfo y)
    {
        // The unsigned difference is cast back to int to get the sign. For example, x.ID 3 and
        // y.ID 5 give 4294967294, which casts to -2, so x sorts first.
        return (int)(x.ID - y.ID);
    }
}

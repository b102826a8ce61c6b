/*
 * Loads model rows from XML, derives each row's model number from its ID, and builds several views
 * over them in one pass of OnReadNode. The views are a dictionary by ID, a dictionary holding the
 * first row per model number, a full list sorted by ID, a sorted list without ID 0, and one row
 * per model number in file order. ModelConfigInfo parses a row either from a DOM element, where
 * most attributes are optional, or from an XmlTextLoader, where all of them are read.
 * ModelConfigInfoSort supplies the ID ordering for both sorted lists, and Purge clears every view
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

/// <summary>
/// 模型配置信息
/// </summary>
public class ModelConfigInfo
{
    /// <summary>
    /// 四位id表示模型
    /// 六位id表示模型等级
    /// </summary>
    public uint ID;

    /// <summary>
    /// This is the model number shared by every level row of one model, derived from ID in both
    /// constructors.
    /// </summary>
    public uint MainID;
    public uint MainType;
    public uint SubType;
    public uint Level;
    public string Name;       //名称
    public string Intro;      //简介
    public string Intro2;      //简介2
    public string Icon;       //资源名称
    /// <summary>
    /// 模型名_等级  1002_2
    /// </summary>
    public string Prefab;     //prefab名称
    public CodeStage.ObscuredInt skill_Type;     //技能类型
    public CodeStage.ObscuredFloat skill_Value;     //技能加成
    public uint ShopID;       //商店ID
    /// <summary>
    /// Built at the end of each constructor from the Levelup triple; activeInfo below is built the
    /// same way from the Active triple.
    /// </summary>
    public RewardElemInfo upInfo;

    public RewardElemInfo activeInfo;

    public uint LevelupType;
    public uint LevelupID;
    public uint LevelupValue;
    public uint ActiveType;
    public uint ActiveID;
    public uint ActiveValue;
    public uint BuyCostTimes;
    public uint BuyCostType;
    /// <summary>
    /// The second cost type and value stay 0 unless the cost strings hold exactly two values.
    /// </summary>
    public uint BuyCostType2;
    	
    public uint BuyCostValue;
    public uint BuyCostValue2;

    public uint NextModelID;
    public uint UnlockModelID;
    public uint UnlockCopyID;
    public uint UnlockCopyIDStar;

    /// <summary>
    /// Each attribute is read only when present, so a missing one leaves its field at 0 or null. A
    /// null element leaves the whole object at defaults.
    /// </summary>
    public ModelConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        if (xe.HasAttribute("Id"))
            ID = XmlConvert.ToUInt32(xe.GetAttribute("Id"));

        // A six-digit ID gives its first four digits as MainID: 100203 becomes "100203", then
        // "1002", then 1002. An ID of any other length, such as 1002, is used as is, and a row
        // without "Id" gets 0 for both.
        string _id = ID.ToString();
        if (_id.Length == 6)
        {
            MainID = uint.Parse(ID.ToString().Substring(0, 4));
        }
        else
        {
            MainID = ID;
        }

        if (xe.HasAttribute("Level"))
            Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
        if (xe.HasAttribute("Name"))
            Name = xe.GetAttribute("Name");
        if (xe.HasAttribute("MainType"))
            MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
        if (xe.HasAttribute("SubType"))
            SubType = XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
        if (xe.HasAttribute("skill_Type"))
            skill_Type = XmlConvert.ToInt32(xe.GetAttribute("skill_Type"));
        if (xe.HasAttribute("skill_Value"))
            skill_Value = float.Parse(xe.GetAttribute("skill_Value"), CultureInfo.InvariantCulture);
        if (xe.HasAttribute("Icon"))
            Icon = xe.GetAttribute("Icon");
        if (xe.HasAttribute("Prefab"))
            Prefab = xe.GetAttribute("Prefab");

        if (xe.HasAttribute("LevelupType"))
            LevelupType = XmlConvert.ToUInt32(xe.GetAttribute("LevelupType"));
        if (xe.HasAttribute("LevelupID"))
            LevelupID = XmlConvert.ToUInt32(xe.GetAttribute("LevelupID"));
        if (xe.HasAttribute("LevelupValue"))
            LevelupValue = XmlConvert.ToUInt32(xe.GetAttribute("LevelupValue"));
        if (xe.HasAttribute("ActiveType"))
            ActiveType = XmlConvert.ToUInt32(xe.GetAttribute("ActiveType"));
        if (xe.HasAttribute("ActiveID"))
            ActiveID = XmlConvert.ToUInt32(xe.GetAttribute("ActiveID"));
        if (xe.HasAttribute("ActiveValue"))
            ActiveValue = XmlConvert.ToUInt32(xe.GetAttribute("ActiveValue"));
        if (xe.HasAttribute("Cost_Times"))
            BuyCostTimes = XmlConvert.ToUInt32(xe.GetAttribute("Cost_Times"));
        if (xe.HasAttribute("Cost_Type"))
        {
            string _str = xe.GetAttribute("Cost_Type");
            // Splits on commas through the helper and uses the result only when it holds exactly
            // two numbers. For example "1,2" sets BuyCostType to 1 and BuyCostType2 to 2, while a
            // single value leaves both at 0.
            uint[] _cost = CommonFunction.Split<uint>(_str, ',').ToArray();
            if (_cost != null && _cost.Length == 2)
            {
                BuyCostType = _cost[0];
                BuyCostType2 = _cost[1];
            }
        }
        if (xe.HasAttribute("Cost_Value"))
        {
            string _str = xe.GetAttribute("Cost_Value");
            uint[] _cost = CommonFunction.Split<uint>(_str, ',').ToArray();
            if (_cost != null && _cost.Length == 2)
            {
                BuyCostValue = _cost[0];
                BuyCostValue2 = _cost[1];
            }
        }
        
        if (xe.HasAttribute("NextModelID"))
            NextModelID = XmlConvert.ToUInt32(xe.GetAttribute("NextModelID"));
        if (xe.HasAttribute("UnlockModelID"))
            UnlockModelID = XmlConvert.ToUInt32(xe.GetAttribute("UnlockModelID"));
        // The attributes UnlockInsID and UnlockStar fill the UnlockCopy fields.
        if (xe.HasAttribute("UnlockInsID"))
            UnlockCopyID = XmlConvert.ToUInt32(xe.GetAttribute("UnlockInsID"));
        if (xe.HasAttribute("UnlockStar"))
            UnlockCopyIDStar = XmlConvert.ToUInt32(xe.GetAttribute("UnlockStar"));

        if (xe.HasAttribute("ShopID"))
            ShopID = XmlConvert.ToUInt32(xe.GetAttribute("ShopID"));

        if (xe.HasAttribute("Intro"))
            Intro = xe.GetAttribute("Intro");
        if(xe.HasAttribute("Intro_2"))
            Intro2 = xe.GetAttribute("Intro_2");
        // These are built after every attribute read so they capture the parsed Levelup and Active
        // values; built any earlier, they would get zeros.
        upInfo = new RewardElemInfo(LevelupType, LevelupID, LevelupValue);
        activeInfo = new RewardElemInfo(ActiveType, ActiveID, ActiveValue);
    }

    /// <summary>
    /// No presence checks here: every attribute must parse with uint.Parse, int.Parse or
    /// float.Parse, or the constructor throws.
    /// </summary>
    public ModelConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        ID = uint.Parse(xe.GetAttribute("Id"));

        string _id = ID.ToString();
        if (_id.Length == 6)
        {
            MainID = uint.Parse(ID.ToString().Substring(0, 4));
        }
        else
        {
            MainID = ID;
        }
        Level = uint.Parse(xe.GetAttribute("Level"));
        Name = xe.GetAttribute("Name");
        MainType = uint.Parse(xe.GetAttribute("MainType"));
        SubType = uint.Parse(xe.GetAttribute("SubType"));
        skill_Type = int.Parse(xe.GetAttribute("skill_Type"));
        skill_Value = float.Parse(xe.GetAttribute("skill_Value"), CultureInfo.InvariantCulture);
        Icon = xe.GetAttribute("Icon");
        Prefab = xe.GetAttribute("Prefab");
        LevelupType = uint.Parse(xe.GetAttribute("LevelupType"));
        LevelupID = uint.Parse(xe.GetAttribute("LevelupID"));
        LevelupValue = uint.Parse(xe.GetAttribute("LevelupValue"));
        ActiveType = uint.Parse(xe.GetAttribute("ActiveType"));
        ActiveID = uint.Parse(xe.GetAttribute("ActiveID"));
        ActiveValue = uint.Parse(xe.GetAttribute("ActiveValue"));
        BuyCostTimes = uint.Parse(xe.GetAttribute("Cost_Times"));

        // Applies the same exactly-two rule as the DOM path to Cost_Type and Cost_Value.
        string _str = xe.GetAttribute("Cost_Type");
        uint[] _cost = CommonFunction.Split<uint>(_str, ',').ToArray();
        if (_cost != null && _cost.Length == 2)
        {
            BuyCostType = _cost[0];
            BuyCostType2 = _cost[1];
        }

        _str = xe.GetAttribute("Cost_Value");
        _cost = CommonFunction.Split<uint>(_str, ',').ToArray();
        if (_cost != null && _cost.Length == 2)
        {
            BuyCostValue = _cost[0];
            BuyCostValue2 = _cost[1];
        }
        
        NextModelID = uint.Parse(xe.GetAttribute("NextModelID"));
        UnlockModelID = uint.Parse(xe.GetAttribute("UnlockModelID"));
        UnlockCopyID = uint.Parse(xe.GetAttribute("UnlockInsID"));
        UnlockCopyIDStar = uint.Parse(xe.GetAttribute("UnlockStar"));

        ShopID = uint.Parse(xe.GetAttribute("ShopID"));
        Intro = xe.GetAttribute("Intro");
        Intro2 = xe.GetAttribute("Intro_2");
        upInfo = new RewardElemInfo(LevelupType, LevelupID, LevelupValue);
        activeInfo = new RewardElemInfo(ActiveType, ActiveID, ActiveValue);
    }

}
/// <summary>
/// 模型列表
/// </summary>
public class DataConfigModel : DataConfigBase
{
    static private DataConfigModel m_Instance;
    Dictionary<uint, ModelConfigInfo> infoDic = new Dictionary<uint, ModelConfigInfo>();
    /// <summary>
    /// Holds the first row seen for each MainID; later level rows of the same model are not stored
    /// here.
    /// </summary>
    Dictionary<uint, ModelConfigInfo> info2Dic = new Dictionary<uint, ModelConfigInfo>();
    /// <summary>
    /// Every row sorted by ID; null until OnReadNode has run.
    /// </summary>
    public List<ModelConfigInfo> m_InfoList;
    public List<ModelConfigInfo> m_AvailableList = new List<ModelConfigInfo>();
    /// <summary>
    /// Holds the first row seen for each MainID, added only if that row's ID is nonzero, and kept
    /// in file order without sorting.
    /// </summary>
    public List<ModelConfigInfo> m_typeList = new List<ModelConfigInfo>();
	
    public static DataConfigModel Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigModel>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Model").ChildNodes;
        foreach (XmlElement ele in nodelist)
        {
            ModelConfigInfo info = new ModelConfigInfo(ele);
            // Add throws ArgumentException on a repeated ID, so IDs must be unique in the file and
            // the table must be purged before it is read again.
            infoDic.Add(info.ID, info);

            if (info.ID != 0)
                m_AvailableList.Add(info);

            ModelConfigInfo tinfo = null;
            // Only the first row of a model is recorded. For example, rows 1002, 100201 and 100202
            // all have MainID 1002, so only 1002 enters info2Dic and m_typeList.
            if (info2Dic.TryGetValue(info.MainID, out tinfo) == false)
            {
                info2Dic[info.MainID] = info;
                if (info.ID != 0)
                    m_typeList.Add(info);               
            }
        }

        // Rebuilt from the dictionary and sorted after the loop, so GetModelConfig indexes follow
        // ID order, not file order.
        m_InfoList = new List<ModelConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new ModelConfigInfoSort());
        m_AvailableList.Sort(new ModelConfigInfoSort());
    }
    /// <summary>
    /// Runs the same steps as the DOM version for every "line" element the reader yields.
    /// </summary>
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                ModelConfigInfo info = new ModelConfigInfo(reader);
                infoDic.Add(info.ID, info);

                if (info.ID != 0)
                    m_AvailableList.Add(info);

                ModelConfigInfo tinfo = null;
                if (info2Dic.TryGetValue(info.MainID, out tinfo) == false)
                {
                    info2Dic[info.MainID] = info;
                    if (info.ID != 0)
                        m_typeList.Add(info);
                }
            }
        }

        m_InfoList = new List<ModelConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new ModelConfigInfoSort());
        m_AvailableList.Sort(new ModelConfigInfoSort());
    }
    /// <summary>
    /// 根据id获取配置信息
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public ModelConfigInfo GetModelConfigInfo(uint ID)
    {
        ModelConfigInfo info = null;
        if (infoDic.TryGetValue(ID, out info))
            return info;
        else
            return null;
    }

    /// <summary>
    /// Indexes the ID-sorted m_InfoList and returns null for any index outside 0 to Count - 1.
    /// </summary>
    public ModelConfigInfo GetModelConfig(int index)
    {
        if (index >= m_InfoList.Count || index < 0)
            return null;

        return m_InfoList[index];
    }
    /// <summary>
    /// Clears all five views together so they stay consistent for the next read.
    /// </summary>
    public override void Purge()
    {
        infoDic.Clear();
        info2Dic.Clear();
        m_InfoList.Clear();
        m_AvailableList.Clear();
        m_typeList.Clear();
    }
}
public class ModelConfigInfoSort : IComparer<ModelConfigInfo>
{
    public int Compare(ModelConfigInfo x, ModelConfigInfo y)
    {
        // The uint subtraction wraps and the int cast gives back a signed result. For example,
        // 1002 - 1005 wraps to 4294967293, which casts to -3, so 1002 sorts first.
        return (int)(x.ID - y.ID);
    }
}

/*
 * Loads item rows from the Item table, read from either an XmlDocument or the streaming reader,
 * and serves them by ID or by main and sub type. Each row carries parallel function kind and value
 * arrays that FunctionValue searches. Helpers wrap the name in an NGUI colour tag by quality and
 * load the icon texture. AddInfo keeps every row in a dictionary keyed by ID and in a list in file
 * order; Purge clears both.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Function kinds of an item row (column Function_Type).
/// </summary>
public enum ItemFunctionType
{
    /// <summary>
    /// Values match the numbers stored in Function_Type; FunctionValue compares them after a cast
    /// to uint.
    /// </summary>
    ITEM_FUN_TYPE_CAR_ID = 1,           //对应车辆
    ITEM_FUN_TYPE_SHOP_ID = 2,          //对应商品
    ITEM_FUN_TYPE_SWALLOW_UP_EXP = 3,   //被吞噬时提供的经验
    ITEM_FUN_TYPE_SEPARATE_RULE_ID = 4, //分解规则
}

/// <summary>
/// 物品配置 (table Item)
/// </summary>
public class ItemConfigInfo
{
    public uint ID;
    public string Name;
    public string Icon;
    public string Intro;
    public string sourceIntro;      //获取途径
    public uint MainType;
    public uint SubType;
    public uint ParamType;          //背包排序分类
    public int Level;
    public uint Stars;
    public int Quality;
    public int AddNum;              //叠加上限
    public uint sell_value;
    public uint[] Function_Type;
    public uint[] Function_Value;

    public ItemConfigInfo(XmlElement xe)
    {
        Read(xe.GetAttribute);
    }

    public ItemConfigInfo(XmlTextLoader reader)
    {
        Read(reader.GetAttribute);
    }

    void Read(System.Func<string, string> attr)
    {
        ID = uint.Parse(attr("ID"));
        Name = attr("Name");
        Icon = attr("Icon");
        Intro = attr("Intro");
        sourceIntro = attr("SourceIntro");
        MainType = uint.Parse(attr("MainType"));
        SubType = uint.Parse(attr("SubType"));
        ParamType = uint.Parse(attr("ParamType"));
        Level = int.Parse(attr("Level"));
        Stars = uint.Parse(attr("Stars"));
        Quality = int.Parse(attr("Quality"));
        AddNum = int.Parse(attr("AddNum"));
        sell_value = uint.Parse(attr("Sell_Value"));
        // Function_Type and Function_Value are split independently; FunctionValue pairs them by
        // position and stops at the shorter.
        Function_Type = ConfigValueReader.SplitList<uint>(attr("Function_Type")).ToArray();
        Function_Value = ConfigValueReader.SplitList<uint>(attr("Function_Value")).ToArray();
    }

    /// <summary>
    /// The value of the first function of that kind, or 0.
    /// </summary>
    public uint FunctionValue(ItemFunctionType type)
    {
        // With Function_Type [1, 3] and Function_Value [2001, 50], asking for SWALLOW_UP_EXP
        // returns 50 and asking for SHOP_ID returns 0.
        for (int i = 0; i < Function_Type.Length && i < Function_Value.Length; i++)
        {
            if (Function_Type[i] == (uint)type)
                return Function_Value[i];
        }
        // 0 also comes back when the kind is present with value 0, so callers cannot tell the two
        // cases apart.
        return 0;
    }

    /// <summary>
    /// NGUI colour tag of the quality: 1 white, 2 green, 3 blue, 4 purple, 5 orange.
    /// </summary>
    public string getColorByQuality()
    {
        switch (Quality)
        {
            case 2:
                return "[00ff00]";
            case 3:
                return "[00a2ff]";
            case 4:
                return "[c000ff]";
            case 5:
                return "[ff8a00]";
            // Quality 1 and every value outside 2..5, including 0 or negatives, gives white.
            default:
                return "[ffffff]";
        }
    }

    public string colorName
    {
        // "[-]" closes the colour tag, so text after the name keeps its own colour.
        get { return getColorByQuality() + Name + "[-]"; }
    }

    public Texture mainTexture
    {
        // The loader is called on every read; nothing is cached in this class.
        get { return ResourcesManager.Singleton().LoadIconItemTexture(Icon, true); }
    }
}

public class DataConfigItem : DataConfigBase
{
    static private DataConfigItem m_Instance;
    Dictionary<uint, ItemConfigInfo> infoDic = new Dictionary<uint, ItemConfigInfo>();
    List<ItemConfigInfo> m_InfoList = new List<ItemConfigInfo>();

    public static DataConfigItem Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigItem>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Item").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            AddInfo(new ItemConfigInfo(xe));
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                AddInfo(new ItemConfigInfo(reader));
            }
        }
    }

    void AddInfo(ItemConfigInfo info)
    {
        // A repeated ID replaces the dictionary entry while the list keeps both rows.
        infoDic[info.ID] = info;
        m_InfoList.Add(info);
    }

    public ItemConfigInfo getItemConfigInfo(uint ID)
    {
        ItemConfigInfo info = null;
        infoDic.TryGetValue(ID, out info);
        return info;
    }

    public List<ItemConfigInfo> getItemConfigInfoByType(uint mainType, uint subType)
    {
        // Builds a new list on each call, in file order, empty when nothing matches.
        List<ItemConfigInfo> list = new List<ItemConfigInfo>();
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].MainType == mainType && m_InfoList[i].SubType == subType)
                list.Add(m_InfoList[i]);
        }
        return list;
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
}

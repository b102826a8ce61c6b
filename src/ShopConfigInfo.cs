/*
 * Holds one shop entry, parsed either from an XML element or from an XmlTextLoader positioned on a
 * line element. The XmlElement constructor reads most attributes only when they are present, and
 * it fills the price lists, the regional lists and the function map. The XmlTextLoader constructor
 * parses a smaller fixed set without presence checks and leaves those lists and the map empty. The
 * Buy_Resource_Value getter picks a regional price by MycardUtil.PriceLocale.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class ShopConfigInfo
{
	public uint ID;
	
	public uint Exchange_Type;  //商城ID
	
	public string Icon;  //道具图标
	
	public uint Flag;  //是否今日推荐
	
	// 所需资源类型
	public List<uint> Buy_Type = new List<uint>();
	/// <summary>
	/// Buy_Type above holds the whole split list; this field is its first element, or 0 when the
	/// attribute is absent.
	/// </summary>
	public uint Buy_Resource_Type;
	
	// 所需资源个数
	public List<uint> Buy_Value = new List<uint>();
	
	public double Buy_Resource_Ralvilor_Value;
	
	/// <summary>
	/// Set once in the XmlElement constructor from the price getter; it does not change when the
	/// locale or the price changes later.
	/// </summary>
	public double Buy_Resource_V;
	
	public string Buy_Resource_Ralvilor_ID;
	
    /// <summary>
    /// The split list of regional IDs; the unsplit attribute text goes to ItemID_iOSHongKong.
    /// </summary>
    public List<string> Buy_Resource_HKTW_ID = new List<string>();
	
	/// <summary>
	/// Regional prices, indexed by MycardUtil.PriceLocale minus one in the Buy_Resource_Value
	/// getter.
	/// </summary>
	public List<uint> Buy_Resource_HKTW_Value = new List<uint>();
			
	// 获得资源类型
	public uint Gain_Resource_Type;
	// 获得资源个数
	public uint Gain_Resource_Value;
	
	// 获得物品类型
	public uint Gain_Type;
	// 商品个数
	public uint Gain_Value;
	
	public string ShopName;
	
	// 计费点
	public int PlatID;
	public int PlatID_Baidu;
	public string PlatID_iOS;
    public string ItemID_iOSHongKong;
    public string ItemID_GoogleHK;
	
	public string Flag_Intro; 

    public string Flag_Intro2; 

	public string AgentID_Unicom = string.Empty;
	public string AgentID_Mobile = string.Empty;
	public string AgentID_Telecom = string.Empty;
	/// <summary>
	/// Returns the Unicom ID whatever the Mobile and Telecom fields hold.
	/// </summary>
	public string AgentID{ get{ return AgentID_Unicom;}}
	
	public uint Change_ID; 

    public uint Buy_Count;  

    /// <summary>
    /// Read from the Index_ID attribute and returned by DataConfigShop.getShopConfigInfoIndex.
    /// </summary>
    public int Slot;

    public string Name;

    /// <summary>
    /// Function entries keyed by type; only the XmlElement constructor fills this map.
    /// </summary>
    private Dictionary<uint, ShopFunInfo> m_funDic = new Dictionary<uint, ShopFunInfo>();

    public ShopConfigInfo (XmlElement xe = null)
    {
		// A null element leaves every field at its default: empty lists, empty agent IDs, zeros
		// and nulls.
		if (xe == null)
        {
            return;
        }
        else
        {
            ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
            Exchange_Type = XmlConvert.ToUInt32(xe.GetAttribute("Exchange_Type"));
            Icon = xe.GetAttribute("Icon");
            if (xe.HasAttribute("Flag"))
            {
                Flag = XmlConvert.ToUInt32(xe.GetAttribute("Flag"));
            }
            if (xe.HasAttribute("Buy_Resource_Type"))
            {
                string attr = xe.GetAttribute("Buy_Resource_Type");
                Buy_Type = CommonFunction.Split<uint>(attr, ',');
                // With a split of [3, 5], Buy_Type is [3, 5] and Buy_Resource_Type is 3.
                if (Buy_Type != null && Buy_Type.Count >= 1)
                {
                    Buy_Resource_Type = Buy_Type[0];
                }
            }

            if (xe.HasAttribute("Buy_Resource_Value"))
            {
                string attr = xe.GetAttribute("Buy_Resource_Value");
                Buy_Value = CommonFunction.Split<uint>(attr, ',');
                if (Buy_Value != null && Buy_Value.Count >= 1)
                {
                    // Assigns through the property setter, so this stores the base price, not a
                    // regional one.
                    Buy_Resource_Value = Buy_Value[0];
                }
            }
            // One attribute packs two fields: a split of [2, 7] gives Gain_Resource_Type 2 and
            // Gain_Type 7, and a one-element list leaves Gain_Type at 0. Gain_Resource_Value below
            // pairs with Gain_Value the same way.
            if (xe.HasAttribute("Gain_Resource_Type"))
            {
                List<uint> list = CommonFunction.Split<uint>(xe.GetAttribute("Gain_Resource_Type"), ',');
                if (list != null)
                {
                    if (list.Count >= 1)
                    {
                        Gain_Resource_Type = list[0];
                    }
                    if (list.Count >= 2)
                    {
                        Gain_Type = list[1];
                    }
                }
            }
            if (xe.HasAttribute("Gain_Resource_Value"))
            {
                List<uint> list = CommonFunction.Split<uint>(xe.GetAttribute("Gain_Resource_Value"), ',');
                if (list != null)
                {
                    if (list.Count >= 1)
                    {
                        Gain_Resource_Value = list[0];
                    }
                    if (list.Count >= 2)
                    {
                        Gain_Value = list[1];
                    }
                }
            }
            if (xe.HasAttribute("Buy_Resource_Ralvilor_Value"))
            {
                Buy_Resource_Ralvilor_Value = XmlConvert.ToDouble(xe.GetAttribute("Buy_Resource_Ralvilor_Value"));
            }
            // Reads the price getter before Buy_Resource_HKTW_Value is filled further down. That
            // list is still empty here, so the getter returns the base price whatever the locale.
            // Moving this line below the regional parse would change the result.
            Buy_Resource_V = double.Parse(Buy_Resource_Value.ToString());

            if (xe.HasAttribute("Buy_Resource_Ralvilor_ID"))
            {
                Buy_Resource_Ralvilor_ID = xe.GetAttribute("Buy_Resource_Ralvilor_ID");
            }
             if (xe.HasAttribute("Buy_Resource_HKTW_ID"))
            {
                Buy_Resource_HKTW_ID = CommonFunction.Split<string>(xe.GetAttribute("Buy_Resource_HKTW_ID"), ',');
            }
            if (xe.HasAttribute("Buy_Resource_HKTW_Value"))
            {
                Buy_Resource_HKTW_Value = CommonFunction.Split<uint>(xe.GetAttribute("Buy_Resource_HKTW_Value"), ',');
            }

            ShopName = xe.GetAttribute("Name");
            if (xe.HasAttribute("PlatID"))
            {
                PlatID = int.Parse(xe.GetAttribute("PlatID"));
            }
            if (xe.HasAttribute("PlatID_Baidu"))
            {
                PlatID_Baidu = int.Parse(xe.GetAttribute("PlatID_Baidu"));
            }
            if (xe.HasAttribute("AgentID_IOS"))
            {
                PlatID_iOS = xe.GetAttribute("AgentID_IOS");
            }
            // Stores the raw attribute text with its commas, unlike the split list above.
            if (xe.HasAttribute("Buy_Resource_HKTW_ID"))
            {
                ItemID_iOSHongKong = xe.GetAttribute("Buy_Resource_HKTW_ID");
            }
    		// Two-character backslash-n sequences become real newlines, so a\nb in the attribute
    		// shows as two lines.
    		Flag_Intro = xe.GetAttribute("Flag_Intro");
			if(!string.IsNullOrEmpty(Flag_Intro))
			{
				Flag_Intro = Flag_Intro.Replace("\\n","\n");
			}
            Flag_Intro2 = xe.GetAttribute("Flag_Intro2");
            if(!string.IsNullOrEmpty(Flag_Intro2))
            {
                Flag_Intro2 = Flag_Intro2.Replace("\\n", "\n");
            }
            if (xe.HasAttribute("Change_ID"))
            {
                Change_ID = uint.Parse(xe.GetAttribute("Change_ID"));
            }

            if (xe.HasAttribute("Buy_Count"))
            {
                Buy_Count = uint.Parse(xe.GetAttribute("Buy_Count"));
            }
            if (xe.HasAttribute("Index_ID"))
            {
                Slot = int.Parse(xe.GetAttribute("Index_ID"));
            }

            if (xe.HasAttribute("AgentID_Unicom"))
            {
                AgentID_Unicom = xe.GetAttribute("AgentID_Unicom");
            }
            if (xe.HasAttribute("AgentID_Mobile"))
            {
                AgentID_Mobile = xe.GetAttribute("AgentID_Mobile");
            }
            if (xe.HasAttribute("AgentID_Telecom"))
            {
                AgentID_Telecom = xe.GetAttribute("AgentID_Telecom");
            }

            // Function holds comma-separated type_value pairs: 1_1001,3_5 maps type 1 to 1001 and
            // type 3 to 5. A piece that does not split into exactly two numbers is skipped. A type
            // repeated within the attribute makes Dictionary.Add throw.
            if (xe.HasAttribute("Function"))
            {
                string functionStr = xe.GetAttribute("Function");
                string[] fList = OtherTool.SplitToString(functionStr, ',');
                for (int i = 0; i < fList.Length; i++)
                {
                    uint[] list2 = OtherTool.SplitToUInt(fList[i], '_');

                    if (list2.Length != 2)
                        continue;

                    ShopFunInfo info = new ShopFunInfo();
                    info.type = list2[0];
                    info.value = list2[1];
                    m_funDic.Add(info.type, info);
                }
            }
            // Name repeats ShopName; both come from the same Name attribute.
            Name = xe.GetAttribute("Name");
        }
    }

	/// <summary>
	/// Parses each numeric attribute with uint.Parse, int.Parse or double.Parse, with no presence
	/// check, and these throw on null or on text they cannot parse. Function, Flag_Intro2 and the
	/// list forms are never read here. Entries built this way therefore get 0 from FunValue and
	/// keep escaped newlines in Flag_Intro as written.
	/// </summary>
	public ShopConfigInfo (XmlTextLoader xe = null)
    {
		if (xe == null)
        {
            return;
        }
        else
        {
            ID = uint.Parse(xe.GetAttribute("ID"));
            Exchange_Type = uint.Parse(xe.GetAttribute("Exchange_Type"));
            Icon = xe.GetAttribute("Icon");
            Flag = uint.Parse(xe.GetAttribute("Flag"));
            Buy_Resource_Type = uint.Parse(xe.GetAttribute("Buy_Resource_Type"));
            Buy_Resource_Value = uint.Parse(xe.GetAttribute("Buy_Resource_Value"));
            List<uint> list = CommonFunction.Split<uint>(xe.GetAttribute("Gain_Resource_Type"), ',');
            if (list != null)
            {
                if (list.Count >= 1)
                {
                    Gain_Resource_Type = list[0];
                }
                if (list.Count >= 2)
                {
                    Gain_Type = list[1];
                }
                
            }
            list = CommonFunction.Split<uint>(xe.GetAttribute("Gain_Resource_Value"), ',');
            if (list != null)
            {
                if (list.Count >= 1)
                {
                    Gain_Resource_Value = list[0];
                }
                if (list.Count >= 2)
                {
                    Gain_Value = list[1];
                }
            }
            Buy_Resource_Ralvilor_Value = double.Parse(xe.GetAttribute("Buy_Resource_Ralvilor_Value"));
            Buy_Resource_Ralvilor_ID = xe.GetAttribute("Buy_Resource_Ralvilor_ID");  

            ShopName = xe.GetAttribute("Name");
            PlatID = int.Parse(xe.GetAttribute("PlatID"));
            PlatID_Baidu = int.Parse(xe.GetAttribute("PlatID_Baidu"));
            PlatID_iOS = xe.GetAttribute("AgentID_IOS");

            Flag_Intro = xe.GetAttribute("Flag_Intro");

            Change_ID = uint.Parse(xe.GetAttribute("Change_ID"));

            Buy_Count = uint.Parse(xe.GetAttribute("Buy_Count"));

            Slot = int.Parse(xe.GetAttribute("Index_ID"));
            AgentID_Unicom = xe.GetAttribute("AgentID_Unicom");
            AgentID_Mobile = xe.GetAttribute("AgentID_Mobile");
            AgentID_Telecom = xe.GetAttribute("AgentID_Telecom");
            Name = xe.GetAttribute("Name");
        }
    }

    /// <summary>
    /// Returns the value stored for that function type, or 0 when the entry has none, so a stored 0
    /// cannot be told apart from a missing entry.
    /// </summary>
    public uint FunValue(ShopFunType type)
    {
        ShopFunInfo info = null;
        if (m_funDic.TryGetValue((uint)type, out info))
            return info.value;
        return 0;
    }

    private uint mBuy_Resource_Value;

    public uint Buy_Resource_Value{
        get
        {
            // A PriceLocale of 0 or below selects the base price. A positive locale n selects
            // Buy_Resource_HKTW_Value[n - 1] if that index exists. With the list [30, 150], locale
            // 2 returns 150, and locale 3 falls back to the base price.
            int index = MycardUtil.PriceLocale;
            if (index <= 0)
            {
                return mBuy_Resource_Value;
            }
            index--;
            if (index >= Buy_Resource_HKTW_Value.Count)
            {
                return mBuy_Resource_Value;
            }
            return Buy_Resource_HKTW_Value[index];
        }
        set
        {
            mBuy_Resource_Value = value;
        }
    }
}

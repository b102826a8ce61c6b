/*
 * Holds one car's configuration row and fills it from either an XmlElement or an XmlTextLoader;
 * both constructors read the same column names into the same fields in almost the same order.
 * Scalar columns are parsed one at a time, and list columns are split on commas by OtherTool
 * helpers. SubUnit_Path_Unlock is split twice, first on commas and then on '|', to build two
 * unlock lists side by side. Eleven stats go through float properties backed by ObscuredFloat
 * fields. Either constructor given null returns at once, so only the field initializers' values
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using CodeStage;


/// <summary>
/// One car's stats, costs, looks and unlock rules, built from one table row. The cached stats are
/// held as ObscuredFloat, so their in-memory bytes differ from the plain value.
/// </summary>
public class CarConfigInfo
{
	/// <summary>
	/// Default used when a row omits DriftCheckValue. Only the XmlElement constructor lets it
	/// survive.
	/// </summary>
	public float DriftCheckValue = 200;


	/// <summary>
	/// Every comma-separated entry of SubUnit_Path_Unlock, split on '|', kept whole and in its
	/// original order.
	/// </summary>
	public List<string[]> SubUnit_Path_Unlock_List = new List<string[]>();
	/// <summary>
	/// Only entries with at least three '|' parts, reordered as [1],[0],[2]. For example, "a|b|c"
	/// becomes ["b","a","c"]; any parts after the third are dropped.
	/// </summary>
	public List<List<string>> MainUnit_SubUnit_Path_Unlock_List = new List<List<string>> ();
	/// <summary>
	/// The initial 1 survives only on an instance whose constructor received null and returned
	/// early.
	/// </summary>
	public float X_Swing = 1;	//表现精细程度(X方向)
	public float Y_Swing = 1;	//表现精细程度(Y方向)
	/// <summary>
	/// Parsed as an unsigned 32-bit value in both constructors, so a negative Id or one above
	/// 4294967295 throws an OverflowException instead of wrapping.
	/// </summary>
	public uint TypeId;
	public uint MainType;
	public uint SubType;
	public string Name;
	public string Icon;
	public string Intro;
	/// <summary>
	/// PrefabLow, PrefabMiddle and PrefabHigh are each split on ',' from their own column, so each
	/// may hold several names, and nothing compares their lengths.
	/// </summary>
	public string[] PrefabLow;  //车辆模型预制物体名称   特殊
	public string[] PrefabMiddle;
	public string[] PrefabHigh;
	public bool IsLocalPath;	//车辆Icon和预制物是否来自本地资源文件夹
	public uint IsShare;		//能否分享
	
	/// <summary>
	/// These backing fields are touched only by the matching float properties, and the constructors
	/// set them only through those properties.
	/// </summary>
	private ObscuredFloat CacheAcceleration;
	private ObscuredFloat CacheAccelerationDecay;
	private ObscuredFloat CacheN2OAccelerationUp;
	private ObscuredFloat CacheN2OMaxSpeedUp;
	private ObscuredFloat CacheHp;
	private ObscuredFloat CacheN2O;
	private ObscuredFloat CacheN2O_OPCarry;
	private ObscuredFloat CacheN2O_Recover;
	/// <summary>
	/// From N2O_Time down to MaxN2O the stats are ordinary public floats that the constructors
	/// assign directly, with no obscured backing field.
	/// </summary>
	public float N2O_Time;
	public float N2O_Wastage;
	public float Maxspeed;
	public float MaxAcc;
	public float MaxHP;
	public float MaxN2OAcc;
	public float MaxN2OMaxSpeedUp;
	public float MaxN2O;  // 氮气总容量

	public float AccRatio_1;
	public float AccRatio_2;
	/// <summary>
	/// CostType and CostValue are split from separate columns and pair only by index; the code
	/// never compares their lengths.
	/// </summary>
	public int[] CostType;
	public int[] CostValue;
	/// <summary>
	/// Gear_Num is parsed on its own and is never checked against the lengths of Gear,
	/// Gear_LowRadio or Gear_HighRadio.
	/// </summary>
	public int Gear_Num;
	public string EngineSound; //声音标识ID
	public float[] Gear_LowRadio;
	public float[] Gear_HighRadio;
	public float[] Gear;
	public uint[] mShopID;
	public int Quality;
	public uint Order;
	public uint UnlockType;
	public uint UnlockValue;
	public uint AppearValue; //代理、赞助类车辆  收车时的欣喜值
	
	/// <summary>
	/// The four colour arrays come from four separate columns, so entry i lines up across them only
	/// if the table gives each column the same count.
	/// </summary>
	public string[] Colour_ID;
	public string[] Colour_Low_ID;
	public string[] Car_FLight;//车辆聚光灯材质及颜色、尾灯颜色
	public uint[] Colour_Cost_Type;
	public uint[] Colour_Cost_Value;
	public string Audio_ID;//声音配置ID
	public string BottonLight;//尾灯ID

	public uint[] AI_Attribute;
	public uint[] MainUnit;//主改装部件ID
	/// <summary>
	/// MainUnit and SubUnit are split independently, and no length check ties the two arrays
	/// together here.
	/// </summary>
	public uint[] SubUnit;//主改装部件对应次改装部件ID数组
	public string[] No2Effect;//氮气喷射照片路径
	public float Height;// 地面到车身顶部的高度
	public float Overtake_Reward;//赛间相超越奖励
	
	public int Morale;//车辆士气初始参数
	public float Morale_Ratio;//士气消耗系数
	public int MainUnit_Level_Rang;
	public uint SubUnit_Unlock;//次改装配件未解禁时的替代ID
	public string[] SubUnit_OpenArr;//主改装对应的次改装的解禁形式
	public uint GreenHand_Cost_Type;//新手教学向商店购买车性能提升时资源类型
	public uint GreenHand_Cost_Value;//新手教学向商店购买车性能提升时资源消耗
	public uint Honor_Shop_ID;
	public float N2O_Recover_Rang;
	/// <summary>
	/// Ex_N2O_MaxSp and Ex_N2O_MaxSp_Rang are split from separate columns and pair only by index.
	/// </summary>
	public float[] Ex_N2O_MaxSp;
	public float[] Ex_N2O_MaxSp_Rang;
	public float[] Ope_Param;
	public float Ope_Param_Rang;

	private ObscuredFloat CacheBreak;
	
	private ObscuredFloat CacheBase_SpeedTime;
	
	/// <summary>
	/// Unlike the other brake values, this is an array, because the Break3 column is split on
	/// commas into floats.
	/// </summary>
	public float[] Break_3DTouch;
	private ObscuredFloat CacheExtern_BreakValue;    //刹车参数补偿值
	
	/// <summary>
	/// CarParam, TimeParam and DistanParam are required and parsed with the invariant culture, so
	/// '.' is the decimal point whatever the device locale.
	/// </summary>
	public float CarParam;
	public float TimeParam;
	public float DistanParam;
	
	/// <summary>
	/// All three discount columns are required and parsed as unsigned values.
	/// </summary>
	public uint DiscountType;
	public uint DiscountValue;
	public uint DiscountShopID;
	
	/// <summary>
	/// The public float properties convert to and from the obscured backing fields on every get and
	/// set. Callers only ever see plain floats.
	/// </summary>
	public float Acceleration
	{
		get { return CacheAcceleration; }
		set { CacheAcceleration = value; }
	}
	public float AccelerationDecay
	{
		get { return CacheAccelerationDecay; }
		set { CacheAccelerationDecay = value; }
	}
	public float N2OAccelerationUp
	{
		get { return CacheN2OAccelerationUp; }
		set { CacheN2OAccelerationUp = value; }
	}
	public float N2OMaxSpeedUp
	{
		get { return CacheN2OMaxSpeedUp; }
		set { CacheN2OMaxSpeedUp = value; }
	}
	public float Hp
	{
		get { return CacheHp; }
		set { CacheHp = value; }
	}
	public float N2O
	{
		get { return CacheN2O; }
		set {  CacheN2O = value ;}
	}
	public float N2O_OPCarry
	{
		get { return CacheN2O_OPCarry; }
		set {  CacheN2O_OPCarry = value ;}
	}
	public float N2O_Recover
	{
		get { return CacheN2O_Recover; }
		set {  CacheN2O_Recover = value ;}
	}
	
	public float Break
	{
		get { return CacheBreak; }
		set {  CacheBreak = value ;}
	}
	
	public float Base_SpeedTime
	{
		get { return CacheBase_SpeedTime; }
		set {  CacheBase_SpeedTime = value ;}
	}

	public float Extern_BreakValue
	{
		get { return CacheExtern_BreakValue; }
		set {  CacheExtern_BreakValue = value ;}
	}
	
	/// <summary>
	/// Reads a DOM element. Almost every column is required: a missing attribute makes the parse or
	/// conversion throw, and the constructor stops partway.
	/// </summary>
	public CarConfigInfo(XmlElement xe = null)
	{
		// Returning here leaves the plain numeric fields at 0, every array null, both unlock lists
		// empty, DriftCheckValue at 200 and both swings at 1.
		if (xe == null)
			return;
		// Column names do not always match field names: Id→TypeId, Share→IsShare, ShopID→mShopID,
		// MaxHP_Range→MaxHP.
		TypeId = XmlConvert.ToUInt32(xe.GetAttribute("Id"));
		MainType =  XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
		Intro = xe.GetAttribute("Intro");
		SubType = XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
		IsShare = XmlConvert.ToUInt32(xe.GetAttribute("Share"));
		Name = xe.GetAttribute("Name");
		Icon = xe.GetAttribute("Icon");
		// int.Parse without a culture uses the current thread culture, while every float.Parse in
		// this constructor passes InvariantCulture.
		Morale = int.Parse(xe.GetAttribute("Morale"));
		Morale_Ratio = float.Parse(xe.GetAttribute("Morale_Ratio"), CultureInfo.InvariantCulture);
		PrefabLow = OtherTool.SplitToString(xe.GetAttribute("PrefabLow"),',');
		PrefabMiddle = OtherTool.SplitToString(xe.GetAttribute("PrefabMiddle"),',');
		PrefabHigh = OtherTool.SplitToString(xe.GetAttribute("PrefabHigh"),',');
		// XmlConvert.ToBoolean is case-sensitive, so a cell holding "True" throws here even though
		// the loader constructor would accept it.
		IsLocalPath = XmlConvert.ToBoolean(xe.GetAttribute("IsLocalPath"));
		// Each obscured stat is assigned through its property setter, which converts the parsed
		// float into the ObscuredFloat backing field.
		Acceleration = float.Parse(xe.GetAttribute("Acceleration"), CultureInfo.InvariantCulture);
		AccelerationDecay = float.Parse(xe.GetAttribute("AccelerationDecay"), CultureInfo.InvariantCulture);
		N2OAccelerationUp = float.Parse(xe.GetAttribute("N2OAccelerationUp"), CultureInfo.InvariantCulture);
		N2OMaxSpeedUp = float.Parse(xe.GetAttribute("N2OMaxSpeedUp"), CultureInfo.InvariantCulture);
		// Optional column: without it, DriftCheckValue keeps its default of 200.
		if(xe.HasAttribute("DriftCheckValue")) DriftCheckValue = float.Parse(xe.GetAttribute("DriftCheckValue"), CultureInfo.InvariantCulture);
		Hp = float.Parse(xe.GetAttribute("Hp"), CultureInfo.InvariantCulture);
		N2O = float.Parse(xe.GetAttribute("N2O"), CultureInfo.InvariantCulture);
		N2O_OPCarry = float.Parse(xe.GetAttribute("N2O_OPCarry"), CultureInfo.InvariantCulture);
		N2O_Recover = float.Parse(xe.GetAttribute("N2O_Recover"), CultureInfo.InvariantCulture);
		N2O_Time = float.Parse(xe.GetAttribute("N2O_Time"), CultureInfo.InvariantCulture);
		N2O_Wastage = float.Parse(xe.GetAttribute("N2O_Wastage"), CultureInfo.InvariantCulture);
		Maxspeed = float.Parse(xe.GetAttribute("Maxspeed"), CultureInfo.InvariantCulture);
		MaxAcc = float.Parse(xe.GetAttribute("MaxAcc"), CultureInfo.InvariantCulture);
		MaxHP = float.Parse(xe.GetAttribute("MaxHP_Range"), CultureInfo.InvariantCulture);
		MaxN2OAcc = float.Parse(xe.GetAttribute("MaxN2OAcc"), CultureInfo.InvariantCulture);
		MaxN2OMaxSpeedUp = float.Parse(xe.GetAttribute("MaxN2OMaxSpeedUp"), CultureInfo.InvariantCulture);
		MaxN2O = float.Parse(xe.GetAttribute("MaxN2O"), CultureInfo.InvariantCulture);
		AccRatio_1 = float.Parse(xe.GetAttribute("AccRatio_1"), CultureInfo.InvariantCulture);
		AccRatio_2 = float.Parse(xe.GetAttribute("AccRatio_2"), CultureInfo.InvariantCulture);
		CostType = OtherTool.SplitToInt(xe.GetAttribute("CostType"),',');
		CostValue = OtherTool.SplitToInt(xe.GetAttribute("CostValue"),',');
		Gear_Num = int.Parse(xe.GetAttribute("Gear_Num"));
		mShopID = OtherTool.SplitToUInt(xe.GetAttribute("ShopID"),',');
		EngineSound = xe.GetAttribute("EngineSound");
		Quality = int.Parse(xe.GetAttribute("Quality"));
		// XmlConvert.ToUInt32 always parses with invariant number formatting, unlike the int.Parse
		// calls for Morale, Gear_Num and Quality.
		Order = XmlConvert.ToUInt32(xe.GetAttribute("Order"));
		Gear = OtherTool.SplitToFloat(xe.GetAttribute("Gear"),',');
		Gear_LowRadio = OtherTool.SplitToFloat(xe.GetAttribute("Gear_LowRadio"),',');
		Gear_HighRadio = OtherTool.SplitToFloat(xe.GetAttribute("Gear_HighRadio"),',');
		UnlockType = XmlConvert.ToUInt32(xe.GetAttribute("UnlockType"));
		UnlockValue = XmlConvert.ToUInt32(xe.GetAttribute("UnlockValue"));
		Colour_ID = OtherTool.SplitToString(xe.GetAttribute("Colour_ID"),',');
		Colour_Low_ID = OtherTool.SplitToString(xe.GetAttribute("Colour_Low_ID"),',');
		Colour_Cost_Type = OtherTool.SplitToUInt(xe.GetAttribute("Colour_Cost_Type"),',');
		Colour_Cost_Value = OtherTool.SplitToUInt(xe.GetAttribute("Colour_Cost_Value"),',');
		Car_FLight = OtherTool.SplitToString(xe.GetAttribute("Car_FLight"),',');
		Audio_ID = xe.GetAttribute("Audio_ID");
		BottonLight = xe.GetAttribute("BottonLight");
		AI_Attribute = OtherTool.SplitToUInt(xe.GetAttribute("AI_Attribute"),',');
		MainUnit = OtherTool.SplitToUInt(xe.GetAttribute("MainUnit"),',');
		SubUnit = OtherTool.SplitToUInt(xe.GetAttribute("SubUnit"),',');
		No2Effect = OtherTool.SplitToString(xe.GetAttribute("No2Effect"),',');
		MainUnit_Level_Rang = int.Parse(xe.GetAttribute("MainUnit_Level_Rang"));

		Height = float.Parse (xe.GetAttribute ("Height"), CultureInfo.InvariantCulture);
		Overtake_Reward = float.Parse (xe.GetAttribute ("Overtake_Reward"), CultureInfo.InvariantCulture);
		SubUnit_Unlock = XmlConvert.ToUInt32(xe.GetAttribute ("SubUnit_Unlock"));
		AppearValue = XmlConvert.ToUInt32(xe.GetAttribute ("AppearValue"));
		CarParam = float.Parse (xe.GetAttribute ("CarParam"), CultureInfo.InvariantCulture);
		TimeParam = float.Parse (xe.GetAttribute ("TimeParam"), CultureInfo.InvariantCulture);
		DistanParam = float.Parse (xe.GetAttribute ("DistanParam"), CultureInfo.InvariantCulture);

		// The loop appends to lists created by the field initializers, so each entry adds exactly
		// one item to SubUnit_Path_Unlock_List, and at most one to the reordered list.
		string[] SubUnit_Path_Unlock_Arr = xe.GetAttribute ("SubUnit_Path_Unlock").Split(',');
		// For "a|b|c,d|e" the loop runs twice: "a|b|c" adds [a,b,c] to the first list and [b,a,c]
		// to the second, while "d|e" adds [d,e] to the first list only.
		for (int i=0, length=SubUnit_Path_Unlock_Arr.Length; i<length; ++i) {
			// An empty column still runs the loop once: "" splits to [""], so the first list gains
			// a one-part entry and the reordered list gains nothing.
			string[] temp_Arr = SubUnit_Path_Unlock_Arr[i].Split('|');
			// The array returned by Split is stored as is, so empty parts stay; "a||b" is kept as
			// [a,"",b].
			SubUnit_Path_Unlock_List.Add(temp_Arr);

			// Entries with fewer than three parts stay only in SubUnit_Path_Unlock_List.
			if(temp_Arr.Length>=3)
			{
				List<string> temp_list = new List<string>();
				temp_list.Add(temp_Arr[1]);
				temp_list.Add(temp_Arr[0]);
				temp_list.Add(temp_Arr[2]);
				MainUnit_SubUnit_Path_Unlock_List.Add(temp_list);
			}
		}

		// This is a plain string.Split, not an OtherTool helper, so an empty SubUnit_Open column
		// gives a one-element array holding "", and entries are not trimmed.
		SubUnit_OpenArr = xe.GetAttribute ("SubUnit_Open").Split(',');
		GreenHand_Cost_Type = XmlConvert.ToUInt32(xe.GetAttribute ("GreenHand_Cost_Type"));
		GreenHand_Cost_Value = XmlConvert.ToUInt32(xe.GetAttribute ("GreenHand_Cost_Value"));
		Honor_Shop_ID = XmlConvert.ToUInt32(xe.GetAttribute ("Honor_Shop_ID"));
		N2O_Recover_Rang = float.Parse (xe.GetAttribute ("N2O_Recover_Rang"), CultureInfo.InvariantCulture);
		Ex_N2O_MaxSp = OtherTool.SplitToFloat(xe.GetAttribute ("Ex_N2O_MaxSp"),',');
		Ex_N2O_MaxSp_Rang = OtherTool.SplitToFloat(xe.GetAttribute ("Ex_N2O_MaxSp_Rang"),',');
		Ope_Param = OtherTool.SplitToFloat(xe.GetAttribute ("Ope_Param"),',');
		Ope_Param_Rang = float.Parse (xe.GetAttribute("Ope_Param_Rang"), CultureInfo.InvariantCulture);

		// Break, Extern_BreakValue and Base_SpeedTime go through obscured properties, while
		// Break_3DTouch stays a plain float array.
		Break = float.Parse (xe.GetAttribute("Break"), CultureInfo.InvariantCulture);
		// Break2 feeds Extern_BreakValue, Break3 feeds Break_3DTouch, and Speed_Time feeds
		// Base_SpeedTime.
		Extern_BreakValue = float.Parse (xe.GetAttribute("Break2"), CultureInfo.InvariantCulture);
		Break_3DTouch = OtherTool.SplitToFloat(xe.GetAttribute ("Break3"),',');
		Base_SpeedTime = float.Parse (xe.GetAttribute("Speed_Time"), CultureInfo.InvariantCulture);
		
		// X_Swing and Y_Swing overwrite their initial value of 1, so both columns are required
		// here.
		X_Swing = float.Parse (xe.GetAttribute ("X_Swing"), CultureInfo.InvariantCulture);
		Y_Swing = float.Parse (xe.GetAttribute ("Y_Swing"), CultureInfo.InvariantCulture);

		// The discount columns are read last, so a row missing one of them throws only after every
		// other field has been set.
		DiscountType = XmlConvert.ToUInt32(xe.GetAttribute ("DiscountType"));
		DiscountValue = XmlConvert.ToUInt32(xe.GetAttribute ("DiscountValue"));
		DiscountShopID = XmlConvert.ToUInt32(xe.GetAttribute ("DiscountShopID"));
	}	
	/// <summary>
	/// Reads the same columns from the streaming loader, using Parse calls instead of XmlConvert;
	/// the float ones pass the invariant culture.
	/// </summary>
	public CarConfigInfo(XmlTextLoader xe = null){
		if (xe == null) 
			return;

		// uint.Parse throws an OverflowException on a negative value such as "-1", as
		// XmlConvert.ToUInt32 does in the other constructor.
		TypeId = uint.Parse(xe.GetAttribute ("Id")); 
		MainType =  uint.Parse(xe.GetAttribute ("MainType"));
		Intro = xe.GetAttribute ("Intro");
		SubType = uint.Parse(xe.GetAttribute ("SubType"));
		IsShare = uint.Parse(xe.GetAttribute ("Share")); 
		Name = xe.GetAttribute ("Name"); 
		Icon = xe.GetAttribute ("Icon");
		Morale = int.Parse(xe.GetAttribute ("Morale")); 
		Morale_Ratio = float.Parse(xe.GetAttribute ("Morale_Ratio"), CultureInfo.InvariantCulture); 
		PrefabLow = OtherTool.SplitToString(xe.GetAttribute ("PrefabLow"),','); 
		PrefabMiddle = OtherTool.SplitToString(xe.GetAttribute ("PrefabMiddle"),','); 
		PrefabHigh  = OtherTool.SplitToString(xe.GetAttribute ("PrefabHigh"),','); 
		// bool.Parse accepts only "True" or "False" (any case), whereas XmlConvert.ToBoolean in
		// the other constructor accepts "true", "false", "1" and "0".
		IsLocalPath  = bool.Parse(xe.GetAttribute ("IsLocalPath"));
		Acceleration  = float.Parse(xe.GetAttribute ("Acceleration"), CultureInfo.InvariantCulture); 
		AccelerationDecay  = float.Parse(xe.GetAttribute ("AccelerationDecay"), CultureInfo.InvariantCulture); 
		N2OAccelerationUp  = float.Parse(xe.GetAttribute ("N2OAccelerationUp"), CultureInfo.InvariantCulture);
		N2OMaxSpeedUp = float.Parse(xe.GetAttribute ("N2OMaxSpeedUp"), CultureInfo.InvariantCulture); 
		// Here DriftCheckValue is parsed without a HasAttribute check, so the row must supply it.
		DriftCheckValue  = float.Parse(xe.GetAttribute ("DriftCheckValue"), CultureInfo.InvariantCulture);
		Hp  = float.Parse(xe.GetAttribute ("Hp"), CultureInfo.InvariantCulture); 
		N2O  = float.Parse(xe.GetAttribute ("N2O"), CultureInfo.InvariantCulture); 
		N2O_OPCarry = float.Parse(xe.GetAttribute ("N2O_OPCarry"), CultureInfo.InvariantCulture); 
		N2O_Recover  = float.Parse(xe.GetAttribute ("N2O_Recover"), CultureInfo.InvariantCulture); 
		N2O_Time  = float.Parse(xe.GetAttribute ("N2O_Time"), CultureInfo.InvariantCulture); 
		N2O_Wastage = float.Parse(xe.GetAttribute ("N2O_Wastage"), CultureInfo.InvariantCulture); 
		Maxspeed  = float.Parse(xe.GetAttribute ("Maxspeed"), CultureInfo.InvariantCulture); 
		MaxAcc  = float.Parse(xe.GetAttribute ("MaxAcc"), CultureInfo.InvariantCulture); 
		MaxHP  = float.Parse(xe.GetAttribute ("MaxHP_Range"), CultureInfo.InvariantCulture); 
		MaxN2OAcc  = float.Parse(xe.GetAttribute ("MaxN2OAcc"), CultureInfo.InvariantCulture); 
		MaxN2OMaxSpeedUp  = float.Parse(xe.GetAttribute ("MaxN2OMaxSpeedUp"), CultureInfo.InvariantCulture); 
		MaxN2O  = float.Parse(xe.GetAttribute ("MaxN2O"), CultureInfo.InvariantCulture); 
		AccRatio_1  = float.Parse(xe.GetAttribute ("AccRatio_1"), CultureInfo.InvariantCulture); 
		AccRatio_2   = float.Parse(xe.GetAttribute ("AccRatio_2"), CultureInfo.InvariantCulture); 
		CostType   = OtherTool.SplitToInt(xe.GetAttribute ("CostType"),','); 
		CostValue   = OtherTool.SplitToInt(xe.GetAttribute ("CostValue"),','); 
		Gear_Num   = int.Parse(xe.GetAttribute ("Gear_Num"));
		mShopID   = OtherTool.SplitToUInt(xe.GetAttribute ("ShopID"),','); 
		EngineSound  = xe.GetAttribute ("EngineSound"); 
		Quality  = int.Parse(xe.GetAttribute ("Quality")); 
		// Order uses uint.Parse here and XmlConvert.ToUInt32 above; both give the same value for a
		// plain digit string.
		Order  = uint.Parse(xe.GetAttribute ("Order")); 
		Gear = OtherTool.SplitToFloat(xe.GetAttribute ("Gear"),','); 
		Gear_LowRadio = OtherTool.SplitToFloat(xe.GetAttribute ("Gear_LowRadio"),','); 
		Gear_HighRadio = OtherTool.SplitToFloat(xe.GetAttribute ("Gear_HighRadio"),',');
		UnlockType  = uint.Parse(xe.GetAttribute ("UnlockType")); 
		UnlockValue  = uint.Parse(xe.GetAttribute ("UnlockValue")); 
		Colour_ID  = OtherTool.SplitToString(xe.GetAttribute ("Colour_ID"),','); 
		Colour_Low_ID  = OtherTool.SplitToString(xe.GetAttribute ("Colour_Low_ID"),','); 
		Colour_Cost_Type  = OtherTool.SplitToUInt(xe.GetAttribute ("Colour_Cost_Type"),','); 
		Colour_Cost_Value  = OtherTool.SplitToUInt(xe.GetAttribute ("Colour_Cost_Value"),','); 
		Car_FLight  = OtherTool.SplitToString(xe.GetAttribute ("Car_FLight"),',');
		Audio_ID   = xe.GetAttribute ("Audio_ID"); 
		BottonLight   = xe.GetAttribute ("BottonLight"); 
		AI_Attribute  = OtherTool.SplitToUInt(xe.GetAttribute ("AI_Attribute"),',');
		MainUnit  = OtherTool.SplitToUInt(xe.GetAttribute ("MainUnit"),',');
		SubUnit  = OtherTool.SplitToUInt(xe.GetAttribute ("SubUnit"),',');
		No2Effect  = OtherTool.SplitToString(xe.GetAttribute ("No2Effect"),',');
		MainUnit_Level_Rang  = int.Parse(xe.GetAttribute ("MainUnit_Level_Rang")); 
		Height  = float.Parse(xe.GetAttribute ("Height"), CultureInfo.InvariantCulture); 
		Overtake_Reward  = float.Parse(xe.GetAttribute ("Overtake_Reward"), CultureInfo.InvariantCulture); 
		SubUnit_Unlock  = uint.Parse(xe.GetAttribute ("SubUnit_Unlock")); 
		AppearValue  = uint.Parse(xe.GetAttribute ("AppearValue"));
		CarParam  = float.Parse(xe.GetAttribute ("CarParam"), CultureInfo.InvariantCulture);
		TimeParam  = float.Parse(xe.GetAttribute ("TimeParam"), CultureInfo.InvariantCulture);
		DistanParam  = float.Parse(xe.GetAttribute ("DistanParam"), CultureInfo.InvariantCulture); 
		
		// Builds the same two unlock lists as the XmlElement constructor, with the same
		// [1],[0],[2] reordering for entries of three or more parts.
		string[] SubUnit_Path_Unlock_Arr = xe.GetAttribute ("SubUnit_Path_Unlock").Split(',');
		for (int i=0, length=SubUnit_Path_Unlock_Arr.Length; i<length; ++i) {
			string[] temp_Arr = SubUnit_Path_Unlock_Arr[i].Split('|');
			SubUnit_Path_Unlock_List.Add(temp_Arr);
			
			if(temp_Arr.Length>=3)
			{
				List<string> temp_list = new List<string>();
				temp_list.Add(temp_Arr[1]);
				temp_list.Add(temp_Arr[0]);
				temp_list.Add(temp_Arr[2]);
				MainUnit_SubUnit_Path_Unlock_List.Add(temp_list);
			}
		}
		
		// As in the other constructor, the entries are not trimmed, so "1, 2" keeps a leading
		// space in the second entry.
		SubUnit_OpenArr = xe.GetAttribute ("SubUnit_Open").Split(',');
		GreenHand_Cost_Type  = uint.Parse(xe.GetAttribute ("GreenHand_Cost_Type")); 
		GreenHand_Cost_Value  = uint.Parse(xe.GetAttribute ("GreenHand_Cost_Value")); 
		Honor_Shop_ID  = uint.Parse(xe.GetAttribute ("Honor_Shop_ID")); 
		N2O_Recover_Rang  =	float.Parse(xe.GetAttribute ("N2O_Recover_Rang"), CultureInfo.InvariantCulture); 
		Ex_N2O_MaxSp  = OtherTool.SplitToFloat(xe.GetAttribute ("Ex_N2O_MaxSp"),','); 
		Ex_N2O_MaxSp_Rang  = OtherTool.SplitToFloat(xe.GetAttribute ("Ex_N2O_MaxSp_Rang"),','); 
		Ope_Param  = OtherTool.SplitToFloat(xe.GetAttribute ("Ope_Param"),',');
		Ope_Param_Rang  = float.Parse (xe.GetAttribute("Ope_Param_Rang"), CultureInfo.InvariantCulture);  
		Break  = float.Parse (xe.GetAttribute("Break"), CultureInfo.InvariantCulture);
		// Same column-to-field mapping as above: Break2, Break3 and Speed_Time.
		Extern_BreakValue  = float.Parse (xe.GetAttribute("Break2"), CultureInfo.InvariantCulture);
		Break_3DTouch  = OtherTool.SplitToFloat(xe.GetAttribute ("Break3"),','); 
		Base_SpeedTime  = float.Parse (xe.GetAttribute("Speed_Time"), CultureInfo.InvariantCulture);
		
		X_Swing   = float.Parse (xe.GetAttribute ("X_Swing"), CultureInfo.InvariantCulture);
		Y_Swing   = float.Parse (xe.GetAttribute ("Y_Swing"), CultureInfo.InvariantCulture);
		
		// Here too the discount columns come last and are required, so a missing one throws after
		// all other fields have been filled.
		DiscountType  = uint.Parse(xe.GetAttribute ("DiscountType")); 
		DiscountValue  = uint.Parse(xe.GetAttribute ("DiscountValue")); 
		DiscountShopID  = uint.Parse(xe.GetAttribute ("DiscountShopID"));

	}
}

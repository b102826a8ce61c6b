/*
 * Turns one level element of configuration data into public fields that DataConfigLevel and other
 * callers read. Two constructors fill the same fields from the same attribute names: one from an
 * XmlElement, one from an XmlTextLoader positioned on a line element. The first throws on most
 * missing numeric attributes, because XmlConvert rejects empty text. The second converts through
 * the loader's helpers and tests optional values for emptiness. Comma and pipe separated
 * attributes become arrays, and the Accounts attribute becomes a list of nested Accounts entries.
 * PathDirector lets a debug auto-drive switch override the data, and WantedLevelByExtype picks a
 * localized label from ExType.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using zenvodor.app.scene;

public class LevelDataInfo
{
    public uint ID;
#pragma warning disable
    public CompetitionType MainType;
#pragma warning restore
    public uint ExType;
    public uint SubType;
    public string Name;
    public string Intro;
    public string RuleIntro;
    public string[] StarsRule;
    public uint[] StarsContent;
    public uint[] StarsContent_Value;
    public string MapPrefab;
    public uint Unlock_Stars;
    public uint Stars;
    public uint Unlock_CarsID;
    public uint Reward_Type;
    public uint[] RewardResource_Type;
    public uint[] RewardResource_Value;
    /// <summary>
    /// Both RewardParam arrays stay null when their attribute is empty or absent, so readers have
    /// to test for null before indexing.
    /// </summary>
    public uint[] RewardParam_Type;
    public uint[] RewardParam_Value;
    /// <summary>
    /// Both constructors fill this from the UnlockTiTle_0 attribute.
    /// </summary>
    public string RewardParam_Info;
    public uint[] EntryFee_Type;
    public uint[] EntryFee_Value;
	public uint[] EntryFee_Type2;
	public uint[] EntryFee_Value2;
    public uint[] MatchParam_Type;
    public uint[] MatchParam_Value;
    public uint NPC_Count;
    public float NPC_Acceleration;
    public float NPC_AccelerationDecay;
    public float NPC_N2OAccelerationUp;
    public float NPC_N2OMaxSpeedUp;
    public float NPC_Hp;
    public float NPC_N2O;
    public float NPC_Decay;
	public uint[] NPC_Model;
    public uint NPC_React;
    public uint NPC_DriveTec;
    public uint NPC_DriftTec;
    public uint NextID;
    public uint Require_Type;
    /// <summary>
    /// True when the first value of the PathDirector attribute exceeds 0.5; read it through the
    /// PathDirector property, which can override it. PathDirectorFix takes the second value of the
    /// same attribute.
    /// </summary>
    public bool _PathDirector;
    public float PathDirectorFix;
    public float Require_Value;
    public Vector3 position;
    public uint[] Reward_Intro;
    public string[] Unlock_Intro;
    public float[] NPC_AI;
    public int AI_Mode;
    public bool IsCarrerBoos;
    public float[] AI_Mode_Value;
	// 开服活动依据关卡的额外奖励
	public uint ExRW_Type;
	/// <summary>
	/// Like ExRW_Type and ExRW_Value, this stays 0 when the element has no such attribute.
	/// </summary>
	public uint ExRW_ID;
	public uint ExRW_Value;
	// 主标题数组
	public string[ ] UnlockTiTle_1;
	// 说明数组
	public string[ ] UnlockIntro;
	// 指引数组
	public uint[ ] UnlockGuide;
    /// <summary>
    /// CarLimit, UnlockTiTle_1, UnlockIntro and UnlockGuide stay null when their attribute is
    /// absent, or, with the loader constructor, also when it is empty.
    /// </summary>
    public uint[ ] CarLimit;
    // boss攻击间隔
    public float BossAttackTimer = 4f;

    /// <summary>
    /// Filled from the Accounts attribute; it stays empty when that attribute has no well-formed
    /// entries.
    /// </summary>
    public List<Accounts> m_AccoutList = new List<Accounts>();

    /// <summary>
    /// A null element leaves every field at its default and the account list empty. Otherwise
    /// MainType must be a CompetitionType name or number, since Enum.Parse throws on anything else.
    /// Every attribute read through XmlConvert or GetTargetIntData must also be present and
    /// non-empty.
    /// </summary>
    public LevelDataInfo(XmlElement xe)
    {
		if (xe == null)
		{
			return;
		}

        this.ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        this.MainType = (CompetitionType)System.Enum.Parse(typeof(CompetitionType), xe.GetAttribute("MainType"));
        this.ExType = XmlConvert.ToUInt32(xe.GetAttribute("ExType"));
        this.SubType = XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
        this.Name = xe.GetAttribute("Name");
        this.Intro = xe.GetAttribute("Intro");
        this.RuleIntro = xe.GetAttribute("RuleIntro");
        this.StarsRule = GetTargetStringData(xe.GetAttribute("StarsRule"), '|');
        this.StarsContent = OtherTool.SplitToUInt(xe.GetAttribute("StarsContent"), ',');
        this.StarsContent_Value = OtherTool.SplitToUInt(xe.GetAttribute("StarsContent_Value"), ',');
        this.MapPrefab = xe.GetAttribute("MapPrefab");
        this.Unlock_Stars = XmlConvert.ToUInt32(xe.GetAttribute("Unlock_Stars"));
        // Stars is optional and stays 0 when the attribute is missing or empty.
        string star = xe.GetAttribute("Stars");
        if(!string.IsNullOrEmpty(star))
        {
            this.Stars = XmlConvert.ToUInt32(star);
        }
        this.Unlock_CarsID = XmlConvert.ToUInt32(xe.GetAttribute("Unlock_CarsID"));
        this.Reward_Type = XmlConvert.ToUInt32(xe.GetAttribute("Reward_Type"));
        this.RewardResource_Type = GetTargetIntData(xe.GetAttribute("RewardResource_Type"));
        this.RewardResource_Value = GetTargetIntData(xe.GetAttribute("RewardResource_Value"));
        if (!string.IsNullOrEmpty(xe.GetAttribute("RewardParam_Type")))
        {
            this.RewardParam_Type = OtherTool.SplitToUInt(xe.GetAttribute("RewardParam_Type"), ',');
        }
        if (!string.IsNullOrEmpty(xe.GetAttribute("RewardParam_Value")))
        {
            this.RewardParam_Value = OtherTool.SplitToUInt(xe.GetAttribute("RewardParam_Value"), ',');
        }
        this.RewardParam_Info = xe.GetAttribute("UnlockTiTle_0");
        this.EntryFee_Type = GetTargetIntData(xe.GetAttribute("EntryFee_Type"));
        this.EntryFee_Value = GetTargetIntData(xe.GetAttribute("EntryFee_Value"));
        this.EntryFee_Type2 = GetTargetIntData(xe.GetAttribute("EntryFee_Type2"));
        this.EntryFee_Value2 = GetTargetIntData(xe.GetAttribute("EntryFee_Value2"));
        this.MatchParam_Type = GetTargetIntData(xe.GetAttribute("MatchParam_Type"));
        this.MatchParam_Value = GetTargetIntData(xe.GetAttribute("MatchParam_Value"));
        this.NPC_Count = XmlConvert.ToUInt32(xe.GetAttribute("NPC_Count"));
        this.NPC_Acceleration = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_Acceleration"));
        this.NPC_AccelerationDecay = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_AccelerationDecay"));
        this.NPC_N2OAccelerationUp = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_N2OAccelerationUp"));
        this.NPC_N2OMaxSpeedUp = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_N2OMaxSpeedUp"));
        this.NPC_Hp = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_Hp"));
        this.NPC_N2O = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_N2O"));
        this.NPC_Decay = (float)XmlConvert.ToDouble(xe.GetAttribute("NPC_Decay"));
		this.NPC_Model = GetTargetIntData(xe.GetAttribute("NPC_Model"));
        this.NPC_React = XmlConvert.ToUInt32(xe.GetAttribute("NPC_React"));
        this.NPC_DriveTec = XmlConvert.ToUInt32(xe.GetAttribute("NPC_DriveTec"));
        this.NPC_DriftTec = XmlConvert.ToUInt32(xe.GetAttribute("NPC_DriftTec"));
        this.NextID = XmlConvert.ToUInt32(xe.GetAttribute("NextID"));
        this.Require_Type = XmlConvert.ToUInt32(xe.GetAttribute("Require_Type"));
        this.Require_Value = (float)XmlConvert.ToDouble(xe.GetAttribute("Require_Value"));
        // The PathDirector attribute is split once for each value: entry 0 becomes the flag and
        // entry 1 the fix value.
        this._PathDirector = OtherTool.SplitToFloat(xe.GetAttribute("PathDirector"), ',')[0] > 0.5f ;
        this.PathDirectorFix = OtherTool.SplitToFloat(xe.GetAttribute("PathDirector"), ',')[1] ;
        this.Unlock_Intro = GetTargetStringData(xe.GetAttribute("Unlock_Intro"), '|');
        // Accounts is a comma separated list of entries, each with four pipe separated parts:
        // description, max, direct ratio and type. For example "Win|3|1|2" adds an entry with
        // m_Max 3, _DirectRatio 1 and m_Type 2. Empty entries, such as one after a trailing comma,
        // and entries without exactly four parts are skipped. Non-integer numeric parts make
        // int.Parse throw.
        string[] AccountsList = xe.GetAttribute("Accounts").Split(new char[1] { ',' });
        foreach (string str in AccountsList)
        {
            if(string.IsNullOrEmpty(str))
            {
                continue;
            }
            string[] AccoutStr = str.Split(new char[1] { '|' });
            if (AccountsList.Length > 0 && AccoutStr.Length==4)
            {
                m_AccoutList.Add(new Accounts(AccoutStr[0], AccoutStr[1], AccoutStr[2], AccoutStr[3]));
            }          
        }
        position = OtherTool.SplitToVector3(xe.GetAttribute("Position"), ',');
        this.Reward_Intro = OtherTool.SplitToUInt(xe.GetAttribute("Reward_Intro"), '|');
        this.NPC_AI = OtherTool.SplitToFloat(xe.GetAttribute("NPC_AI"), ',');
        this.AI_Mode = XmlConvert.ToInt32(xe.GetAttribute("AI_Mode"));
        this.AI_Mode_Value = OtherTool.SplitToFloat(xe.GetAttribute("AI_Mode_Value"), ',');
        // These blocks test only presence. An attribute that is present but empty still reaches
        // XmlConvert, which rejects it, while an absent one leaves the field at its default.
        if (xe.HasAttribute("ExRW_Type"))
        {
			this.ExRW_Type = XmlConvert.ToUInt32(xe.GetAttribute("ExRW_Type"));
        }

        if (xe.HasAttribute("ExRW_ID"))
        {
			this.ExRW_ID = XmlConvert.ToUInt32(xe.GetAttribute("ExRW_ID"));
        }

        if (xe.HasAttribute("ExRW_Value"))
        {
			this.ExRW_Value = XmlConvert.ToUInt32(xe.GetAttribute("ExRW_Value"));
        }
        if (xe.HasAttribute("UnlockTiTle_1"))
        {
            this.UnlockTiTle_1 = OtherTool.SplitToString(xe.GetAttribute("UnlockTiTle_1"), ',');
        }
        if (xe.HasAttribute("UnlockIntro"))
        {
            this.UnlockIntro = OtherTool.SplitToString(xe.GetAttribute("UnlockIntro"), ',');
        }
        if (xe.HasAttribute("UnlockGuide"))
        {
            this.UnlockGuide = OtherTool.SplitToUInt(xe.GetAttribute("UnlockGuide"), ',');
        }

        if (xe.HasAttribute("CarLimit"))
        {
            this.CarLimit = OtherTool.SplitToUInt(xe.GetAttribute("CarLimit"), ',');
        }

        // Boss holds a flag and an optional attack interval. "1,2.5" sets IsCarrerBoos and makes
        // BossAttackTimer 2.5, while "0" leaves the flag false and keeps the default of 4.
        if(xe.HasAttribute("Boss") && !string.IsNullOrEmpty(xe.GetAttribute("Boss")))
        {
            string[] temp22 = OtherTool.SplitToString(xe.GetAttribute("Boss"), ',');
            IsCarrerBoos = temp22[0] == "1";
            if(temp22.Length>=2)
            {
                // float.Parse uses the invariant culture, so the data must use a dot as the
                // decimal separator.
                BossAttackTimer = float.Parse(temp22[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    // 用XmlTextLoader来读取XML文件 
    public LevelDataInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
        {
            return;
        }

        this.ID = xe.ToUInt32(xe.GetAttribute("ID"), 1);
        this.MainType = (CompetitionType)System.Enum.Parse(typeof(CompetitionType), xe.GetAttribute("MainType"));
        this.ExType = xe.ToUInt32(xe.GetAttribute("ExType"), 0);
        this.SubType = xe.ToUInt32(xe.GetAttribute("SubType"), 1);
        this.Name = xe.GetAttribute("Name");
        this.Intro = xe.GetAttribute("Intro");
        this.RuleIntro = xe.GetAttribute("RuleIntro");
        // Splitting here gives the same result as GetTargetStringData in the other constructor.
        this.StarsRule = xe.GetAttribute("StarsRule").Split('|');

        this.StarsContent = OtherTool.SplitToUInt(xe.GetAttribute("StarsContent"), ',');
        this.StarsContent_Value = OtherTool.SplitToUInt(xe.GetAttribute("StarsContent_Value"), ',');
        this.MapPrefab = xe.GetAttribute("MapPrefab");
        this.Unlock_Stars = xe.ToUInt32(xe.GetAttribute("Unlock_Stars"), 0);

        string star = xe.GetAttribute("Stars");
        if (!string.IsNullOrEmpty(star))
        {
            this.Stars = xe.ToUInt32(star);
        }

        this.Unlock_CarsID = xe.ToUInt32(xe.GetAttribute("Unlock_CarsID"), 1);
        this.Reward_Type = xe.ToUInt32(xe.GetAttribute("Reward_Type"), 0);
        this.RewardResource_Type = GetTargetIntData(xe.GetAttribute("RewardResource_Type"));
        this.RewardResource_Value = GetTargetIntData(xe.GetAttribute("RewardResource_Value"));

        string RewardParam_Type = xe.GetAttribute("RewardParam_Type");
        if (!string.IsNullOrEmpty(RewardParam_Type))
        {
            this.RewardParam_Type = OtherTool.SplitToUInt(RewardParam_Type, ',');
        }

        string RewardParam_Value = xe.GetAttribute("RewardParam_Value");
        if (!string.IsNullOrEmpty(RewardParam_Value))
        {
            this.RewardParam_Value = OtherTool.SplitToUInt(RewardParam_Value, ',');
        }

        this.RewardParam_Info = xe.GetAttribute("UnlockTiTle_0");

        this.EntryFee_Type = GetTargetIntData(xe.GetAttribute("EntryFee_Type"));
        this.EntryFee_Value = GetTargetIntData(xe.GetAttribute("EntryFee_Value"));
        this.EntryFee_Type2 = GetTargetIntData(xe.GetAttribute("EntryFee_Type2"));
        this.EntryFee_Value2 = GetTargetIntData(xe.GetAttribute("EntryFee_Value2"));

        this.MatchParam_Type = GetTargetIntData(xe.GetAttribute("MatchParam_Type"));
        this.MatchParam_Value = GetTargetIntData(xe.GetAttribute("MatchParam_Value"));

        this.NPC_Count = xe.ToUInt32(xe.GetAttribute("NPC_Count"), 1);
        this.NPC_Acceleration = (float)xe.ToDouble(xe.GetAttribute("NPC_Acceleration"), 1);
        this.NPC_AccelerationDecay = (float)xe.ToDouble(xe.GetAttribute("NPC_AccelerationDecay"));
        this.NPC_N2OAccelerationUp = (float)xe.ToDouble(xe.GetAttribute("NPC_N2OAccelerationUp"), 1);
        this.NPC_N2OMaxSpeedUp = (float)xe.ToDouble(xe.GetAttribute("NPC_N2OMaxSpeedUp"), 1);
        this.NPC_Hp = (float)xe.ToDouble(xe.GetAttribute("NPC_Hp"), 1);
        this.NPC_N2O = (float)xe.ToDouble(xe.GetAttribute("NPC_N2O"), 1);
        this.NPC_Decay = (float)xe.ToDouble(xe.GetAttribute("NPC_Decay"), 1);
        this.NPC_Model = GetTargetIntData(xe.GetAttribute("NPC_Model"));
        this.NPC_React = xe.ToUInt32(xe.GetAttribute("NPC_React"), 1);
        this.NPC_DriveTec = xe.ToUInt32(xe.GetAttribute("NPC_DriveTec"), 1);
        this.NPC_DriftTec = xe.ToUInt32(xe.GetAttribute("NPC_DriftTec"), 1);
        this.NextID = xe.ToUInt32(xe.GetAttribute("NextID"), 1);
        this.Require_Type = xe.ToUInt32(xe.GetAttribute("Require_Type"), 0);
        this.Require_Value = (float)xe.ToDouble(xe.GetAttribute("Require_Value"), 0);

        // Reads entries 0 and 1 of the split PathDirector value, as the other constructor does.
        this._PathDirector = OtherTool.SplitToFloat(xe.GetAttribute("PathDirector"), ',')[0] > 0.5f;
        this.PathDirectorFix = OtherTool.SplitToFloat(xe.GetAttribute("PathDirector"), ',')[1];
        this.Unlock_Intro = xe.GetAttribute("Unlock_Intro").Split('|');

        // Uses the same four-part entry format and the same skipping rules as the XmlElement
        // constructor.
        string[] AccountsList = xe.GetAttribute("Accounts").Split(new char[1] { ',' });
        foreach (string str in AccountsList)
        {
            if (string.IsNullOrEmpty(str))
            {
                continue;
            }

            string[] AccoutStr = str.Split(new char[1] { '|' });
            if (AccountsList.Length > 0 && AccoutStr.Length == 4)
            {
                m_AccoutList.Add(new Accounts(AccoutStr[0], AccoutStr[1], AccoutStr[2], AccoutStr[3]));
            }
        }

        this.position = OtherTool.SplitToVector3(xe.GetAttribute("Position"), ',');
        this.Reward_Intro = OtherTool.SplitToUInt(xe.GetAttribute("Reward_Intro"), '|');
        this.NPC_AI = OtherTool.SplitToFloat(xe.GetAttribute("NPC_AI"), ',');
        this.AI_Mode = xe.ToInt32(xe.GetAttribute("AI_Mode"), 0);
        this.AI_Mode_Value = OtherTool.SplitToFloat(xe.GetAttribute("AI_Mode_Value"), ',');

        string ExRW_Type = xe.GetAttribute("ExRW_Type");
        if (!string.IsNullOrEmpty(ExRW_Type))
        {
            this.ExRW_Type = xe.ToUInt32(ExRW_Type);
        }

        string ExRW_ID = xe.GetAttribute("ExRW_ID");
        if (!string.IsNullOrEmpty(ExRW_ID))
        {
            this.ExRW_ID = xe.ToUInt32(ExRW_ID);
        }

        string ExRW_Value = xe.GetAttribute("ExRW_Value");
        if (!string.IsNullOrEmpty(ExRW_Value))
        {
            this.ExRW_Value = xe.ToUInt32(ExRW_Value);
        }

        string UnlockTiTle_1 = xe.GetAttribute("UnlockTiTle_1");
        if (!string.IsNullOrEmpty(UnlockTiTle_1))
        {
            this.UnlockTiTle_1 = OtherTool.SplitToString(UnlockTiTle_1, ',');
        }

        string UnlockIntro = xe.GetAttribute("UnlockIntro");
        if (!string.IsNullOrEmpty(UnlockIntro))
        {
            this.UnlockIntro = OtherTool.SplitToString(UnlockIntro, ',');
        }

        string UnlockGuide = xe.GetAttribute("UnlockGuide");
        if (!string.IsNullOrEmpty(UnlockGuide))
        {
            this.UnlockGuide = OtherTool.SplitToUInt(UnlockGuide, ',');
        }

        string CarLimit = xe.GetAttribute("CarLimit");
        if (!string.IsNullOrEmpty(CarLimit))
        {
            this.CarLimit = OtherTool.SplitToUInt(CarLimit, ',');
        }

        // Same Boss format as the other constructor, but an empty value is skipped here rather
        // than split.
        string Boss = xe.GetAttribute("Boss");
        if (!string.IsNullOrEmpty(Boss))
        {
            string[] temp22 = OtherTool.SplitToString(Boss, ',');
            IsCarrerBoos = temp22[0] == "1";
            if (temp22.Length >= 2)
            {
                BossAttackTimer = float.Parse(temp22[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Checked on every read: whenever a DebugTimeScale singleton exists with m_AutoDrive set, this
    /// reports true whatever the level data says; otherwise it returns the parsed flag.
    /// </summary>
    public bool PathDirector
    {
        get
        {
            DebugTimeScale ds = DebugTimeScale.Singleton();
            if (ds != null && ds.m_AutoDrive)
            {
                return true;
            }
            return _PathDirector;
        }
    }
    /// <summary>
    /// Maps ExType 0, 1, 2 and 3 to the keys WANTED_1 through WANTED_4, and any higher ExType also
    /// uses WANTED_4, so ExType 7 shows the same label as 3.
    /// </summary>
    public string WantedLevelByExtype
    {
        get
        {
            string str = string.Empty;
            switch (ExType)
            {
                case 0:
                    str = Localization.Get("WANTED_1");
                    break;
                case 1:
                    str = Localization.Get("WANTED_2");
                    break;
                case 2:
                    str = Localization.Get("WANTED_3");
                    break;
                case 3:
                    str = Localization.Get("WANTED_4");
                    break;
                default:
                    str = Localization.Get("WANTED_4");
                    break;
            }
            return str;
        }
    }

    /// <summary>
    /// Splits on commas and converts each piece with Convert.ToUInt32, so "1,2,3" gives {1,2,3}. An
    /// empty string, or an empty piece as in "1,,3", throws, so every attribute read this way must
    /// hold at least one number.
    /// </summary>
    private uint[] GetTargetIntData(string temp)
    {
        List<uint> targetArry = new List<uint>();
        string[] reData = temp.Split(',');
        for (int i = 0; i < reData.Length; i++)
        {
            targetArry.Add(System.Convert.ToUInt32(reData[i]));
        }
        return targetArry.ToArray();
    }
    /// <summary>
    /// Plain split on the given separator; an empty string yields a one-element array holding an
    /// empty string, never an empty array.
    /// </summary>
    private string[] GetTargetStringData(string temp, char pp)
    {
        string[] reData = temp.Split(pp);
        return reData;
    }
    /// <summary>
    /// One parsed entry of the Accounts attribute; its three numeric parts go through int.Parse,
    /// which throws on non-integer text.
    /// </summary>
    public class Accounts
    {
        public string m_Description;
        public int m_Max;
        public int _DirectRatio;
        public int m_Type;
        public Accounts(string vDescription, string vMax, string vDirectRatio, string vType)
        {
            m_Description = vDescription;
            m_Max = int.Parse(vMax);
            _DirectRatio = int.Parse(vDirectRatio);
            m_Type = int.Parse(vType);
        }
        /// <summary>
        /// True only when the third part was exactly 1; 0, 2 or any other number reads as false.
        /// </summary>
        public bool m_DirectRatio
        {
            get
            {
                return _DirectRatio == 1;
            }
        }
    }
}

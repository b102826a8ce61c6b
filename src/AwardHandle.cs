/*
 * Turns reward entries into display data and checks them against what the player owns.
 * RewardElemInfo holds one reward: its kind, an id whose meaning depends on the kind, and an
 * amount whose setter also caches a short display string. AwardHandle.GetRewardShowInfo reads that
 * entry, looks up the car, model or item config tables or the attribute name, and fills a
 * RewardShowInfo for the UI. IsEnough instead compares the amount with the user's attributes or
 * item counts. GetRewardType converts the numeric reward kind used by tables into RewardType, and
 * the three-argument constructor relies on it.
 */
using zenvodor.app.item;
using zenvodor.app.car;
using zenvodor.app.unit;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;


/// <summary>
/// 奖励工具类
/// </summary>
public class AwardHandle: UnityEngine.MonoBehaviour
{

	/// <summary>
	/// 根据奖励信息生成能直接显示的信息
	/// </summary>
	/// <param name="reward">Reward.</param>
	public static RewardShowInfo GetRewardShowInfo(RewardElemInfo reward)
	{
		// A null entry yields null rather than an empty RewardShowInfo, so callers must check the
		// result.
		if(reward == null)
		{
			return null;
		}
		
		// Kinds that no branch below handles, such as Rune or INVALID, keep the empty-string
		// defaults and a null texture; only v is filled.
		RewardShowInfo reward_show_info = new RewardShowInfo();
		
		if(reward.isCar)
		{
			CarConfigInfo car_config_info = DataConfigCar.Singleton().getCarConfigInfo(reward.id);
			
			reward_show_info.Name = car_config_info.Name;
			reward_show_info.Icon = car_config_info.Icon;
			reward_show_info.texture = ResourcesManager.Singleton().LoadIconCarTexture(car_config_info.Icon, true);
			reward_show_info.gain_intro = car_config_info.Name + " " + reward.value.ToString();
			reward_show_info.intro = car_config_info.Intro;
			// Cars reuse Intro as ex_intro, while the model branch below leaves ex_intro empty.
			reward_show_info.ex_intro = car_config_info.Intro;
		}
		else if(reward.isGirl)
		{
			ModelConfigInfo girl_config_info = DataConfigModel.Singleton().GetModelConfigInfo(reward.id);
			
			reward_show_info.Name = girl_config_info.Name;
			reward_show_info.Icon = girl_config_info.Icon;
			reward_show_info.texture = ResourcesManager.Singleton().LoadIconGirlTexture(girl_config_info.Icon, true);
			reward_show_info.gain_intro = girl_config_info.Name + " " + reward.value.ToString();
			reward_show_info.intro = girl_config_info.Intro;
		}
		else if(reward.isAttr)
		{
			// For attributes the id is the attribute type: Name puts the formatted amount
			// (value_str) first, while gain_intro puts the type name first.
			reward_show_info.Name = reward.value_str + AwardTool.GetTypeName((uint)reward.id);
			// The attribute id also serves as the icon texture name.
			reward_show_info.Icon = reward.id.ToString();
			reward_show_info.texture = ResourcesManager.Singleton().LoadIconAttrTexture(reward_show_info.Icon, true);
			reward_show_info.gain_intro = AwardTool.GetTypeName((uint)reward.id) + " " + reward.value_str;

			// The item table is searched with the attribute id too; when it has no entry, intro
			// stays empty.
			ItemConfigInfo config_info = DataConfigItem.Singleton().getItemConfigInfo(reward.id);
			if(config_info != null)
			{
				reward_show_info.intro = config_info.Intro;
			}
		}
		else if(reward.isItem)
		{
			ItemConfigInfo item_config_info = DataConfigItem.Singleton().getItemConfigInfo(reward.id);
			
			// Name takes the item's colored name, but gain_intro uses the plain Name.
			reward_show_info.Name = item_config_info.colorName;
			reward_show_info.Icon = item_config_info.Icon;
			// The item config supplies its texture directly instead of loading it by icon name.
			reward_show_info.texture = item_config_info.mainTexture;
			reward_show_info.gain_intro = item_config_info.Name + " " + reward.value.ToString();
			reward_show_info.intro = item_config_info.Intro;
			reward_show_info.ex_intro = item_config_info.sourceIntro;
		}
		
		// v carries the raw amount for every kind, including kinds with no branch above.
		reward_show_info.v = reward.value;
		
		return reward_show_info;
	}
	
	/// <summary>
	/// 根据信息检测是否足够
	/// </summary>
	/// <returns><c>true</c>, if enough was ised, <c>false</c> otherwise.</returns>
	/// <param name="reward">Reward.</param>
	public static bool IsEnough(RewardElemInfo reward)
	{
		// Null, and every kind other than ATTR or ITEM (cars, models, runes), counts as not
		// enough.
		if(reward == null)
		{
			return false;
		}
		
		RewardShowInfo reward_show_info = new RewardShowInfo();
		
		bool check_result = false;
		
		if(reward.isAttr)
		{
			DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
			
			// For attributes the check is handed to the user info with the attribute id and the
			// required amount.
			check_result = user_info.GetIsEnough(reward.id, reward.value);
		}
		else if(reward.isItem)
		{
			// For items the owned count is compared with the amount, e.g. owning 3 of an item
			// whose value is 5 gives false.
			check_result = ItemDataManager.Instance.GetHasItemCount(reward.id) >= (uint)reward.value;
		}
		
		return check_result;
	}
	
	/// <summary>
	/// Maps the numeric reward kind used by config tables to RewardType; COIN becomes ATTR, and any
	/// unknown value becomes INVALID.
	/// </summary>
	public static RewardType GetRewardType(uint type)
	{
		switch((ConfigRewardType)type)
		{
		case ConfigRewardType.COIN:
			return RewardType.ATTR;
		case ConfigRewardType.ITEM:
			return RewardType.ITEM;
		case ConfigRewardType.CAR:
			return RewardType.CAR;
		case ConfigRewardType.GIRL:
			return RewardType.GIRL;
		default:
			return RewardType.INVALID;
		}
	}
}


/// <summary>
/// 奖励数据
/// </summary>
public class RewardElemInfo
{
	/// <summary>
	/// Reward kinds as the tables write them (ConfigRewardType); Item is kind 1, whose ids are
	/// attributes (3 diamonds, 4 gold coins).
	/// </summary>
	public enum Kind { Item = 1 }

	/// <summary>
	/// Selects which branch of GetRewardShowInfo and IsEnough applies and which isX property is
	/// true.
	/// </summary>
	public RewardType type;

	/// <summary>
	/// Its meaning depends on type: car config id, model config id, item config id, or attribute
	/// type.
	/// </summary>
	public uint id;

	/// <summary>
	/// Backing field of value; write through the property so value_str stays in step.
	/// </summary>
	private uint m_value;

	

	/// <summary>
	/// Display form of the amount, rebuilt on every set of value; the parameterless constructor
	/// leaves it null until value is assigned.
	/// </summary>
	public string value_str;
	
	public bool showNum;//显示数量标识
	
	public bool canClick;
	
	public bool showAward = false;
	
	public string Ext_Intro_str = string.Empty;
	
	public RewardElemInfo()
	{
	}
	
	/// <summary>
	/// Builds an entry from table data; vType goes through GetRewardType, and the amount is set
	/// through the property so value_str is filled.
	/// </summary>
	public RewardElemInfo(uint vType, uint vId, uint vValue)
	{
		type = AwardHandle.GetRewardType(vType);
		id = vId;
		value = vValue;
	}

	public uint value
	{
		get
		{
			return m_value;
		}
		set
		{
			m_value = value;
			
			// Multiples of ten are shortened by AwardTool.ChangeValue with one decimal place:
			// 20000 becomes "2" plus the TXT_24 suffix, while 1230 stays "1230". 12345 is not a
			// multiple of ten, so it is shown in full, and zero takes this path and gives "0".
			if(value % 10 == 0)
			{
				value_str = AwardTool.ChangeValue(m_value, 1);
			}
			else
			{
				value_str = m_value.ToString();
			}
		}
	}
	
	/// <summary>
	/// Rewrites this entry from an item-use effect. For item, rune, car and model effects,
	/// effect_value is the id and effect_expend the amount; for the three attribute effects the id
	/// is fixed and effect_value is the amount. Effect types not listed leave the entry unchanged.
	/// </summary>
	public void ChangeUseEffect(RepCheskEffectElem elem)
	{
		switch(elem.effect_type)
		{
		case UseEffectType.USE_ITEM_EFFECT_SPECIFY_ITEM:
			type = RewardType.ITEM;
			id = elem.effect_value;
			value = elem.effect_expend;
			break;
		
		case UseEffectType.USE_ITEM_EFFECT_RUNE:
			type = RewardType.Rune;
			id = elem.effect_value;
			value = elem.effect_expend;
			break;
			
		case UseEffectType.USE_ITEM_EFFECT_SPECIFY_CAR:
			type = RewardType.CAR;
			id = elem.effect_value;
			value = elem.effect_expend;
			break;
		
		case UseEffectType.USE_ITEM_EFFECT_GIRL:
			type = RewardType.GIRL;
			id = elem.effect_value;
			value = elem.effect_expend;
			break;
		
		case UseEffectType.USE_ITEM_EFFECT_INTEGRAL:
			type = RewardType.ATTR;
			id = 44u;
			value = elem.effect_value;
			break;
		
		case UseEffectType.USE_ITEM_EFFECT_COPPER:
			type = RewardType.ATTR;
			id = 4u;
			value = elem.effect_value;
			break;
		
		case UseEffectType.USE_ITEM_EFFECT_GOLD:
			type = RewardType.ATTR;
			id = 3u;
			value = elem.effect_value;
			break;
		}
	}
	
	public bool isItem
	{
		get
		{
			return type == RewardType.ITEM;
		}
	}
	
	public bool isGirl
	{
		get
		{
			return type == RewardType.GIRL;
		}
	}
	
	public bool isCar
	{
		get
		{
			return type == RewardType.CAR;
		}
	}
	
	public bool isAttr
	{
		get
		{
			return type == RewardType.ATTR;
		}
	}
}

/// <summary>
/// 可以进行显示的奖励数据
/// </summary>
public class RewardShowInfo
{
	/// <summary>
	/// Raw reward amount, copied from RewardElemInfo.value.
	/// </summary>
	public uint v;
	/// <summary>
	/// Null when GetRewardShowInfo has no branch for the reward kind.
	/// </summary>
	public UnityEngine.Texture texture;
	/// <summary>
	/// String fields start empty so kinds without a branch still give non-null text.
	/// </summary>
	public string Name = string.Empty;
	public string Icon = string.Empty;
	public string gain_intro = string.Empty;
	public string intro = string.Empty;
	public string ex_intro = string.Empty;
}

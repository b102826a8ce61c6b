/*
 * Supplies localized display names for competitions and currency. GetCompetitionTypeName maps a
 * competition type to a localization key, GetInstanceName looks up a level or car name for some
 * types, and MoneyName picks a currency key by price locale.
 */
using UnityEngine;
using zenvodor.app.scene;

public class NameTool : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	public static string GetCompetitionTypeName(CompetitionType type)
	{
		// Distance and drift use the classical-mode keys, and unlisted types fall back to TXT_10.
		switch (type) 
		{
			case CompetitionType.eCAREER_COMPETITION: 
				return Localization.Get("STRING_eCAREER_COMPETITION");
			case CompetitionType.eCAR_MASTER_COMPETITION: 
				return Localization.Get("STRING_eCAR_MASTER_COMPETITION");
			case CompetitionType.eGOLD_COMPETITION:
				return Localization.Get("STRING_eGOLD_COMPETITION");
			case CompetitionType.eCLASSICAL_COMPETITION:
				return Localization.Get("STRING_eCLASSICAL_COMPETITION");
			case CompetitionType.eRELAY_COMPETITION:
				return Localization.Get("STRING_eRELAY_COMPETITION");
			case CompetitionType.eREWARD_COMPETITION:
				return Localization.Get("STRING_eREWARD_COMPETITION");
			case CompetitionType.eCARTEAM_COMPETITION:
				return Localization.Get("STRING_eCARTEAM_COMPETITION");
			case CompetitionType.eONLINE_COMPETITION:
				return Localization.Get("STRING_eONLINE_COMPETITION");
			case CompetitionType.eBIG_AWARD_COMPETITION:
				return Localization.Get("STRING_eBIG_AWARD_COMPETITION");
				
			case CompetitionType.eDISTANCE_COMPETITION:
				return Localization.Get("STRING_IRT_CLASSICAL_DIST");
			case CompetitionType.eDRIFT_COMPETITION:
				return Localization.Get("STRING_IRT_CLASSICAL_DRIFT");

			case CompetitionType.eMADMAN_COMPETITION:
				return Localization.Get("eMADMAN_COMPETITION");

			default:
				return Localization.Get("TXT_10");
		}
	}

	/// <summary>
	/// Only big-award and car-master competitions have instance names; other types return an empty
	/// string.
	/// </summary>
	public static string GetInstanceName(CompetitionType type,int id)
	{
        LevelDataInfo cfg = null;
		switch (type)
		{
		case CompetitionType.eBIG_AWARD_COMPETITION:
			// For big awards, id selects the user's daily reward competition, whose scene_id gives
			// the level.
			ClientCompetitionEle dailyReward = DataUserManager.Singleton().GetUserInstance().GetDailyRewardCompetition (id);
			if (dailyReward == null)
			{
				return string.Empty;
			}
			cfg = DataConfigLevel.Singleton().GetLevelInfoByID(dailyReward.scene_id);
			if (cfg == null)
			{
				// Missing data is logged and gives an empty string rather than an exception.
				LogManager.LogError("lv_info null, id = " + dailyReward.scene_id);
				return string.Empty;
			}
			return cfg.Name;
		case CompetitionType.eCAR_MASTER_COMPETITION:
			// For car master, the car config id is id plus 1001, e.g. id 5 looks up car 1006.
			CarConfigInfo config = DataConfigCar.Singleton().getCarConfigInfo((uint)(id + 1001));
			if (config == null )
			{
				LogManager.LogError("car_config null, id = " + (uint)(id + 1001));
				return string.Empty;
			}
			return config.Name;
		default:
			return string.Empty;
		}
	}
	public static string MoneyName
	{
		get 
		{
			// PriceLocale 1 and 2 select their own currency keys; every other value gives
			// CURRENCY_RMB.
			if(MycardUtil.PriceLocale == 1)
			{
				return Localization.Get("CURRENCY_HK");
			}
			else if(MycardUtil.PriceLocale == 2)
			{
				return Localization.Get("CURRENCY_TW");
			}
			return Localization.Get("CURRENCY_RMB");
		}
	}
}

/*
 * Holds string keys for sound clips, grouped by the feature that plays them: lottery, skill
 * upgrades, achievements, fleets, VIP, buttons, unlocking and the main interface.
 */
using UnityEngine;

public class SoundID {
	  /// <summary>
	  /// Field names and values often differ in case or wording. Callers go through the field, so
	  /// changing a value changes the key every caller of that field passes on.
	  /// </summary>
	  public static string LOTTERY_CAR_STOP = "Lottery_car_stop";
    public static string LOTTERY_GET_GIRL = "Lottery_get_girl";
    public static string LOTTERY_GET_AWARD = "Lottery_get_award";
    public static string LOTTERY_ROLL_DICE = "Lottery_roll_dice";
    public static string SKILL_UP_SUCCEED = "Skill_UpSucceed";
    /// <summary>
    /// This key is shared with the settings-interface button, so turning a skill page plays the
    /// same sound.
    /// </summary>
    public static string SKILL_TURN_PAGE = "ButtonOpenSettingInter";
    public static string SKILL_PLUS = "UISkillPlus";
    public static string SKILL_MINUS = "UISkillMinus";
    public static string Achievement_Gain = "UIGetAchievement";
    public static string FLEET_CREATE = "UIFleetCreate";
    public static string VIP_LIGHT = "UIVip_light";
    public static string BUTTON_NORMAL = "Button_Normal";
    public static string BUTTON_BuyCar = "Button_BuyCar";
    public static string Sound_Unlock = "Sound_Unlock";
    public static string Lottery_move = "Lottery_move";
    public static string Lottery_stop = "Lottery_stop";
    public static string Lottery_harvest = "Lottery_harvest";
    public static string UIMainInterface_ShowMore = "UIMainInterface_ShowMore";
	public static string Button_PowerSelect = "Button_PowerSelect";
    // Use this for initialization
    void Start () {
	
	}
	
}

/*
 * Keeps the player's driver-profile state on the client: chosen drive-skill levels, driver
 * training count and experience, the confirmed honor type and a pending VIP-activation flag.
 * Handlers registered in OnEnable fill this state from server replies and user-info change events,
 * and OnDisable removes the same registrations. ReqDriverTrain runs the local checks first (VIP
 * training limit, driver level, morale, cost) and only then calls ProfileNetManager; the other Req
 * methods forward directly. GetWorth adds up morale-style values from configuration tables for
 * cars, units, skills, car-girl models and driver level, reading the player's data again on every
 * call.
 */
using UnityEngine;
using zenvodor.app.unit;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class ProfileDataManager : DataUserBase
{
    /// <summary>
    /// Keys accepted by GetWorth; any other value makes GetWorth return 0.
    /// </summary>
    public const uint WORTH_CAR = 1;//车辆
    public const uint WORTH_UNIT = 2;//主要部件
    public const uint WORTH_SUB_UNIT = 3;//副部件
    public const uint WORTH_SKILL = 4;//技能
    public const uint WORTH_GIRL = 5;//车宝贝
    public const uint WORTH_DRIVER = 6;//车手

    /// <summary>
    /// Player-chosen level per drive skill, copied from DataUserInfo in OnHandleReceiveUserInfo;
    /// GetSelectDriveLevel caps each one at the level the player actually owns before returning it.
    /// </summary>
    public byte select_reaction_level;
    public byte select_control_level;
    public byte select_drift_level;
    public byte select_injection_two_level;
    public byte select_injection_ultimate_level;
    uint m_beforeVipLv;
    bool m_firstIntoVip = true;
    /// <summary>
    /// Set by OnVipLvChange and cleared only through the needPlayVipActivation setter, so it stays
    /// true until a reader assigns false.
    /// </summary>
    bool m_needPlayVipActivation = false;

    /// <summary>
    /// Training attempts used and current training experience, overwritten by driver entry and
    /// train replies and reset to 0 by SetIsInit(false); CanDriverTrain and CheckDriverTrainMorale
    /// compare them against config limits.
    /// </summary>
    public uint driver_train_count;
    public uint driver_train_exp;
    /// <summary>
    /// Honor type from the last successful selection reply; a failed reply leaves it unchanged.
    /// </summary>
    public RankHonorType select_type;

    // 构造函数
    public ProfileDataManager() { m_instance = this; }
    // 单例
    private static ProfileDataManager m_instance = null;
    /// <summary>
    /// m_instance is assigned in the constructor, so Instance is null until an object has been
    /// constructed and afterwards refers to the most recently constructed one.
    /// </summary>
    public static ProfileDataManager Instance { get { return m_instance; } }

    /// <summary>
    /// Only the false case does anything: it clears the training counters so stale values are not
    /// used before the next driver entry reply arrives; true leaves them as they are.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        if (IsInit)
            return;

        driver_train_count = 0;
        driver_train_exp = 0;
    }

    void OnEnable()
    {
        // Each registration here has a matching UnRegistEvent in OnDisable with the same ID and
        // handler, so both lists must be changed together; five change-field IDs share
        // OnHandleReceiveUserInfo with the full character-info event.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(OnHandleReceiveUserInfo));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 32u, new RegistFunction(OnHandleReceiveUserInfo));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 33u, new RegistFunction(OnHandleReceiveUserInfo));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 34u, new RegistFunction(OnHandleReceiveUserInfo));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 35u, new RegistFunction(OnHandleReceiveUserInfo));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 36u, new RegistFunction(OnHandleReceiveUserInfo));

        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 9u, new RegistFunction(OnVipLvChange));

        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY, new RegistFunction(onDriverEntry));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_TRAIN, new RegistFunction(onDriverTrain));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN, new RegistFunction(onHonorGain));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED, new RegistFunction(onHonorSelected));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(OnHandleReceiveUserInfo));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 32u, new RegistFunction(OnHandleReceiveUserInfo));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 33u, new RegistFunction(OnHandleReceiveUserInfo));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 34u, new RegistFunction(OnHandleReceiveUserInfo));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 35u, new RegistFunction(OnHandleReceiveUserInfo));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 36u, new RegistFunction(OnHandleReceiveUserInfo));

        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 9u, new RegistFunction(OnVipLvChange));

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY, new RegistFunction(onDriverEntry));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_TRAIN, new RegistFunction(onDriverTrain));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN, new RegistFunction(onHonorGain));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED, new RegistFunction(onHonorSelected));
    }

    public bool needPlayVipActivation
    {
        get { return m_needPlayVipActivation; }
        set { m_needPlayVipActivation = value; }
    }

    object OnHandleReceiveUserInfo(object pSender)
    {
        // Whichever of the registered events fired, all five selected levels are recopied from the
        // current user info; the sender is not read.
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        select_control_level = userInfo.select_control_level;
        select_drift_level = userInfo.select_drift_level;
        select_injection_two_level = userInfo.select_injection_two_level;
        select_injection_ultimate_level = userInfo.select_injection_ultimate_level;
        select_reaction_level = userInfo.select_reaction_level;

        // Listeners are notified only after all five fields are updated, so they see the new
        // values.
        SendEvent(GameEvent.EventUserOpt.USER_UPDATE_DRIVE_LV, null);
        return null;
    }

    object OnVipLvChange(object pSender)
    {
        // Only raises the flag; playing the activation is left to whoever reads
        // needPlayVipActivation.
        m_needPlayVipActivation = true;
        return null;
    }

    object onDriverEntry(object pSender)
    {
        // A null sender passes the cast and is skipped, leaving count and experience as they were.
        RepDriverEntry rep = (RepDriverEntry)pSender;
        if (rep != null)
        {
            driver_train_count = rep.train_count;
            driver_train_exp = rep.curr_exp;
        }
        return null;
    }

    object onDriverTrain(object pSender)
    {
        // Same handling as onDriverEntry: a non-null reply overwrites both values with the
        // server's numbers.
        RepDriverTrain rep = (RepDriverTrain)pSender;
        if (rep != null)
        {
            driver_train_exp = rep.curr_exp;
            driver_train_count = rep.train_count;
        }
        return null;
    }

    object onHonorGain(object pSender)
    {
        RepHonorGainList rep = (RepHonorGainList)pSender;
        if (rep != null)
        {
        }
        return null;
    }

    object onHonorSelected(object pSender)
    {
        RepHonorSelected rep = (RepHonorSelected)pSender;
        if (rep != null)
        {
            // Any is_succ other than 1 counts as failure: a tip is shown and the honor list is
            // requested again without warnings, returning before select_type is touched.
            if (rep.is_succ != 1)
            {
                string strTip = Localization.Get("UIProfile_13");
                TipManager.Instance.ShowTip(strTip);

                ReqHonorGain(false);
                return null;
            }

            select_type = rep.select_type;
        }
        return null;
    }

    #region 车手
    public void ReqDriverEntry(bool showWarn = true)
    {
        ProfileNetManager.instance.ReqDriverEntry();
    }

    public void ReqDriverTrain(bool showWarn = true)
    {
        // Nothing is sent when any local check fails; showWarn decides only whether the failing
        // check shows a tip.
        if (!CanDriverTrain(showWarn))
            return;

        ProfileNetManager.instance.ReqDriverTrain();
    }

    public void ReqHonorGain(bool showWarn = true)
    {
        ProfileNetManager.instance.ReqHonorGain();
    }

    public void ReqHonorSelected(RankHonorType type, bool showWarn = true)
    {
        ProfileNetManager.instance.ReqHonorSelected(type);
    }

    /// <summary>
    /// Maps the five drive-skill UnitModType values to 1 through 5 and everything else to 255.
    /// </summary>
    public int GetDriveType(UnitModType type)
    {
        switch (type)
        {
            case UnitModType.UMT_reaction_level:
                return 1;
            case UnitModType.UMT_control_level:
                return 2;
            case UnitModType.UMT_drift_level:
                return 3;
            case UnitModType.UMT_injection_two_level:
                return 4;
            case UnitModType.UMT_injection_ultimate_level:
                return 5;
            default:
                return 255;
        }
    }

    /// <summary>
    /// Reads the owned level for the given drive type from user info; a type matching no case gives
    /// 0.
    /// </summary>
    public uint GetDriveLevel(uint type)
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        uint level = 0;
        switch ((DriveType)type)
        {
            case DriveType.DRIVE_TYPE_REACTION:
                level = userInfo.reaction_level;
                break;
            case DriveType.DRIVE_TYPE_CONTROL:
                level = userInfo.control_level;
                break;
            case DriveType.DRIVE_TYPE_DRIFT:
                level = userInfo.drift_level;
                break;
            case DriveType.DRIVE_TYPE_INJECTION_TWO:
                level = userInfo.injection_two_level;
                break;
            case DriveType.DRIVE_TYPE_INJECTION_ULTIMATE:
                level = userInfo.injection_ultimate_level;
                break;
        }

        return level;
    }

    /// <summary>
    /// Returns the smaller of the chosen and owned level, e.g. chosen 7 with owned 5 gives 5; a
    /// type matching no case gives 0.
    /// </summary>
    public uint GetSelectDriveLevel(int type)
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        uint level = 0;
        switch ((DriveType)type)
        {
            case DriveType.DRIVE_TYPE_REACTION:
                level = (uint)Mathf.Min(select_reaction_level, userInfo.reaction_level);
                break;
            case DriveType.DRIVE_TYPE_CONTROL:
                level = (uint)Mathf.Min(select_control_level, userInfo.control_level);
                break;
            case DriveType.DRIVE_TYPE_DRIFT:
                level = (uint)Mathf.Min(select_drift_level, userInfo.drift_level);
                break;
            case DriveType.DRIVE_TYPE_INJECTION_TWO:
                level = (uint)Mathf.Min(select_injection_two_level, userInfo.injection_two_level);
                break;
            case DriveType.DRIVE_TYPE_INJECTION_ULTIMATE:
                level = (uint)Mathf.Min(select_injection_ultimate_level, userInfo.injection_ultimate_level);
                break;
        }
        return level;
    }

    /// <summary>
    /// Looks up the config row for this type and level, then applies two optional gates in order: a
    /// prerequisite skill level, then a cleared stage with a star requirement; true only when the
    /// row exists and both gates pass.
    /// </summary>
    public bool CanUnlockDrive(uint type, uint lv, bool showWarn = true)
    {
        DriverConfigInfo driver_cfg = DataConfigDriver.Singleton().GetConfigDriverWithType(type, lv);
        if (driver_cfg == null)
        {
            LogManager.LogError("CanUnlockDrive -> config = null,type = " + type + ",lv = " + lv);
            return false;
        }

        string strTip = string.Empty;
        // UnLockID 0 means no prerequisite; otherwise the player's level in the prerequisite's
        // server_type must reach its Level, e.g. Level 3 with owned level 2 fails.
        if (driver_cfg.UnLockID != 0)
        {
            DriverConfigInfo currDriverCfg = DataConfigDriver.Singleton().GetConfigInfo(driver_cfg.UnLockID);
            // If the prerequisite row cannot be found, this gate is skipped rather than failed.
            if (currDriverCfg != null)
            {
                bool needLv = GetDriveLevel(currDriverCfg.server_type) < currDriverCfg.Level;
                if (needLv)
                {
                    if (showWarn)
                    {
                        strTip = currDriverCfg.Name + Localization.Get("SKILL_1") + currDriverCfg.Level + Localization.Get("TXT_3");
                        TipManager.Instance.ShowTip(strTip);
                    }
                    return false;
                }
            }
        }

        //判断是否通关指定关卡
        if (driver_cfg.UnlockCopy != 0)
        {
            // UnlockCopy 0 means no stage requirement; otherwise the stage must have been played
            // with at least the required stars, as HadPlayedEle reports.
            bool hadPlayed = DataUserManager.Singleton().GetUserInstance().HadPlayedEle(driver_cfg.UnlockCopy, driver_cfg.UnlockCopyStar);
            if (!hadPlayed)
            {
                if (showWarn)
                {
                    LevelDataInfo levelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(driver_cfg.UnlockCopy);
                    strTip = Localization.Get("SKILL_3") + levelInfo.Name + "\n" + Localization.Get("SKILL_2");
                    TipManager.Instance.ShowTip(strTip);
                }
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure returns false: VIP training limit, driver
    /// level not at maximum, morale, then the cost of the next attempt; missing config rows are
    /// always logged, whatever showWarn is.
    /// </summary>
    public bool CanDriverTrain(bool showWarn = true)
    {
        DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
        VipConfigInfo info = DataConfigVip.Singleton().GetConfigInfo(user_info.VipLevel);
        if (info == null)
        {
            LogManager.LogError("vip_cfg is null, id = " + user_info.VipLevel);
            return false;
        }

        string strTip = string.Empty;
        // The VIP level's DriverUp is the cap on attempts, e.g. DriverUp 5 with driver_train_count
        // 5 blocks training.
        if (driver_train_count >= info.DriverUp)
        {
            if (showWarn)
            {
                strTip = Localization.Get("DRIVERS_TRAIN_6");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }

        DriverLvConfigInfo lvInfo = DataConfigDriverLv.Singleton().GetConfigInfoByLv(user_info.driversLv);
        if (lvInfo == null)
        {
            LogManager.LogError("driverLv_cfg is null,id = " + user_info.driversLv);
            return false;
        }

        // NextLevelID 0 marks a driver level with no next level, so training is refused.
        if (lvInfo.NextLevelID == 0)
        {
            if (showWarn)
            {
                strTip = Localization.Get("DRIVERS_TRAIN_7");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }

        // 检查士气是否足够
        if (!CheckDriverTrainMorale(showWarn))
            return false;

        // Cost rows are keyed by driver level and the number of the attempt about to be made, e.g.
        // after 2 attempts the row for attempt 3 is used.
        DriverLvCostCfgInfo costInfo = DataConfigDriverLvCost.Singleton().GetCfgInfo(user_info.driversLv, driver_train_count + 1);
        if (costInfo == null)
        {
            LogManager.LogError("DriverLvCostCfgInfo is null,lv = " + user_info.driversLv + ",count = " + (driver_train_count + 1));
            return false;
        }
        
        // showWarn is passed on so the cost check shows its own tip when resources are short.
        if (!CostDataManager.CheckCostEnough(costInfo.LevelUp_Resource_Type, costInfo.LevelUp_Resource_Value, showWarn))
            return false;

        return true;
    }

    public bool CheckDriverTrainMorale(bool showWarn = true)
    {
        DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
        DriverLvConfigInfo lvInfo = DataConfigDriverLv.Singleton().GetConfigInfoByLv(user_info.driversLv);
        if (lvInfo == null)
        {
            LogManager.LogError("driverLv_cfg is null,id = " + user_info.driversLv);
            return false;
        }

        string strTip = string.Empty;
        // Fails only when both hold: the level's Morale exceeds the player's morale and training
        // experience has reached the level's Exp; e.g. Morale 100, player morale 80, Exp 50 blocks
        // at experience 50 but passes at 49.
        if (lvInfo.Morale > user_info.morale && driver_train_exp >= lvInfo.Exp)
        {
            if (showWarn)
            {
                strTip = string.Format(Localization.Get("DRIVERS_TRAIN_8"), lvInfo.Morale);
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }

        return true;
    }
    #endregion

    /// <summary>
    /// Dispatches on the WORTH_ constants; each branch recomputes its total from current data.
    /// </summary>
    public uint GetWorth(uint type)
    {
        switch (type)
        {
            case WORTH_CAR:
                return GetCarWorth();
            case WORTH_UNIT:
                return GetMainUnitWorth();
            case WORTH_SUB_UNIT:
                return GetSubUnitWorth();
            case WORTH_SKILL:
                return GetSkillWorth();
            case WORTH_GIRL:
                return GetGirlWorth();
            case WORTH_DRIVER:
                return GetDriverLvWorth();
        }

        return 0;
    }

    /// <summary>
    /// Sums the config Morale of every car in the car port; cars without a config row add 0, and a
    /// missing car port or car map gives 0.
    /// </summary>
    uint GetCarWorth()
    {
        DataUserCarPort carPort = DataUserManager.Singleton().GetUserCarPort();
        if (carPort != null && carPort.m_CarPortInfo != null)
        {
            uint result = 0;
            foreach (ulong id in carPort.m_CarPortInfo.Keys)
            {
                uint carId = carPort.m_CarPortInfo[id].m_CarID;
                CarConfigInfo cfgInfo = DataConfigCar.Singleton().getCarConfigInfo(carId);
                if(cfgInfo != null) result += (uint)cfgInfo.Morale;
            }
            return result;
        }

        return 0;
    }

    uint GetMainUnitWorth()
    {
        DataUserCarPort carPort = DataUserManager.Singleton().GetUserCarPort();
        if (carPort != null && carPort.m_CarPortInfo != null)
        {
            uint result = 0;
            foreach (ulong id in carPort.m_CarPortInfo.Keys)
            {
                DataCarInfo carInfo = carPort.m_CarPortInfo[id];
                if (carInfo != null)
                {
                    // Adds Morale_0 of each main unit fitted to each car; null car entries and
                    // units without a config row are skipped.
                    foreach (int type in carInfo.m_MainUnit.Keys)
                    {
                        uint unitId = carInfo.m_MainUnit[type].m_ID;
                        DataConfigMainUnitInfo unitCfgInfo = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(unitId);
                        if (unitCfgInfo != null) result += (uint)unitCfgInfo.Morale_0;
                    }
                }
            }
            return result;
        }

        return 0;
    }

    uint GetSubUnitWorth()
    {
        DataUserCarPort carPort = DataUserManager.Singleton().GetUserCarPort();
        if (carPort != null && carPort.m_CarPortInfo != null)
        {
            uint result = 0;
            foreach (ulong id in carPort.m_CarPortInfo.Keys)
            {
                DataCarInfo carInfo = carPort.m_CarPortInfo[id];
                if (carInfo != null)
                {
                    // Same walk as GetMainUnitWorth over sub units, adding each config's Morale.
                    foreach (int type in carInfo.m_SubUnit.Keys)
                    {
                        uint unitId = carInfo.m_SubUnit[type].m_ID;
                        SubUnitConfigInfo unitCfgInfo = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(unitId);
                        if (unitCfgInfo != null) result += (uint)unitCfgInfo.Morale;
                    }
                }
            }
            return result;
        }

        return 0;
    }

    /// <summary>
    /// For each main type in the driver config list, counts that skill's Morale at the player's
    /// current level only when CanUnlockDrive passes with warnings off.
    /// </summary>
    uint GetSkillWorth()
    {
        int count = DataConfigDriver.Singleton().m_MainTypeList.Count;
        uint result = 0;
        for (int i = 0; i < count; i++)
        {
            uint type = DataConfigDriver.Singleton().m_MainTypeList[i].MainType;
            // The level is read with MainType minus 1, e.g. MainType 3 reads GetDriveLevel(2),
            // while the config lookup and unlock check use MainType itself.
            int nType = (int)type - 1;
            uint lv = GetDriveLevel((uint)nType);
            DriverConfigInfo driver_cfg = DataConfigDriver.Singleton().GetConfigDriverWithType(type, lv);
            // Locked skills are skipped without logging.
            bool unlock = CanUnlockDrive(type, lv, false);
            if (!unlock) continue;

            if (driver_cfg == null)
            {
                LogManager.LogError("driver_cfg is null,type = " + type + ",lv = " + lv);
            }
            else
            {
                result += (uint)driver_cfg.Morale;
            }
        }

        return result;
    }

    /// <summary>
    /// Adds LevelupValue for each id from the car-girl list; ids without a model config are logged
    /// and add nothing.
    /// </summary>
    uint GetGirlWorth()
    {
        uint[] girlList = CarGirlDataManager.Singleton().GetGirlList();
        uint result = 0;
        for (int i = 0; i < girlList.Length; i++)
        {
            ModelConfigInfo modelInfo = DataConfigModel.Singleton().GetModelConfigInfo(girlList[i]);
            if (modelInfo == null)
            {
                LogManager.LogError("model_cfg is null, id = " + girlList[i]);
            }
            else
            {
                result += (uint)modelInfo.LevelupValue;
            }
        }

        return result;
    }

    /// <summary>
    /// Uses Morale_1 of the current driver level's config row; a missing row is logged and gives 0.
    /// </summary>
    uint GetDriverLvWorth()
    {
        DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
        DriverLvConfigInfo lvInfo = DataConfigDriverLv.Singleton().GetConfigInfoByLv(user_info.driversLv);
        if (lvInfo == null)
        {
            LogManager.LogError("driverLv_cfg is null, id = " + user_info.driversLv);
            return 0;
        }
        return (uint)lvInfo.Morale_1;
    }
}

using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.scene;
using zenvodor.app.girl;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

/// <summary>
/// Base of the race start screens. The start button of a screen calls ReqTransferScene, which asks
/// the server to move into the level's scene (kMSGIDX_REQ_TRANSFER); the server's EnterScene comes
/// back to OnHandleRepEnterSceneBase, which builds the level (GetLevelSendInfo), sends
/// EVENT_FIGHT_INIT_LEVEL to GameSceneManager and opens the race HUD. A screen that needs more than
/// the level table (its own cars, server AI, records) overrides GetLevelSendInfo or the reply.
/// The level fields of UIRaceBase (m_RacingID, currentLevelData, carIDs, levelIndex, ...) are set by
/// the screen's ShowUI.
/// </summary>
public class UIRaceStartBase : UIRaceBase
{
    protected int carQuality;
    /// <summary>
    /// The car girls riding along (ModelID of the player's car).
    /// </summary>
    protected List<uint> girls = new List<uint>();

    // Records of the mode the screen shows, kept for the enter-scene reply.
    protected ClientCompetitionEle m_CompitionEle;
    protected ClientCompetitionEle kr;
    protected ClientCompetitionEle clientCompetitionEle;
    protected LevelRankInfo m_RankInfo;
    protected LevelRankInfo ks;
    protected LevelRankInfo tempRankInfo;
    protected LevelRankInfo currentRankInfo;
    /// <summary>
    /// Floor of a layered challenge (DataLevelSendInfo.level).
    /// </summary>
    protected int currentInstanceLevel;

    /// <summary>
    /// Set by ReqTransferScene (or by a screen's own ReqTransfer, such as a list's return to the main
    /// scene) until the server's EnterScene arrives, so only the screen that asked builds the race.
    /// </summary>
    protected bool m_IsReqTransfer;
    private bool m_IsDownloadingScene;

    /// <summary>
    /// The prize-race record of the stage levelIndex (the record's id, as the stages screen hands
    /// it on) among the stages of the race's car quality.
    /// </summary>
    protected ClientCompetitionEle instanceInfo
    {
        get
        {
            return m_UserInstance.GetTargetCompitionList(CompetitionType.eBIG_AWARD_COMPETITION, (uint)carQuality).Find(e => e.id == levelIndex);
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_RESET_TIME, OnHandleCompletitionResetTime);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_COMP_DATA, OnHandleRankListInstance);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_RANK_OBJ_RESULT, OnHandleRankResultInstance);
    }

    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_RESET_TIME, OnHandleCompletitionResetTime);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_COMP_DATA, OnHandleRankListInstance);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_RANK_OBJ_RESULT, OnHandleRankResultInstance);
    }

    /// <summary>
    /// Asks the server to move into the level's scene. The chosen car goes with it as the
    /// condition the mode needs (the owner's car, the prize-race car, else the racing car).
    /// </summary>
    protected void ReqTransferScene()
    {
        if (currentLevelData == null)
        {
            LogManager.LogError("ReqTransferScene: no level " + m_RacingID);
            return;
        }
        ReqTransfer Req = new ReqTransfer();
        Req.dst_scene_type_idx = currentLevelData.ID;
        uint CarID = GetRaceCarID();
        if (currentLevelData.MainType == CompetitionType.eCAR_MASTER_COMPETITION)
        {
            CarMaster Master = new CarMaster();
            Master.car_idx = CarID;
            Req.condition.m_InnerUnion.carMaster = Master;
        }
        else if (currentLevelData.MainType == CompetitionType.eBIG_AWARD_COMPETITION)
        {
            CarBigReward BigReward = new CarBigReward();
            BigReward.car_idx = CarID;
            Req.condition.m_InnerUnion.carBigReward = BigReward;
        }
        else
        {
            RelayCarIDx RelayCar = new RelayCarIDx();
            RelayCar.car_idx = CarID;
            // A relay race names its second and third cars as well (as NetReLoginFlow does).
            RelayCar.car_idx2 = carIDs.Count > 1 ? carIDs[1] : 0;
            RelayCar.car_idx3 = carIDs.Count > 2 ? carIDs[2] : 0;
            Req.condition.m_InnerUnion.relayCarIDs = RelayCar;
        }
        m_IsReqTransfer = true;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, Req);
    }

    /// <summary>
    /// The first chosen car, else the garage's current car.
    /// </summary>
    protected uint GetRaceCarID()
    {
        if (carIDs.Count > 0)
        {
            return carIDs[0];
        }
        DataCarInfo CurCar = userManager.GetUserCarPort().GetCurCarData();
        return CurCar == null ? 0 : CurCar.m_CarID;
    }

    /// <summary>
    /// The server's EnterScene: handled by the screen that asked for it (by ReqTransferScene, or by
    /// its own ReqTransfer into its level's scene), and by the shown screen when a relogin brings
    /// the player back.
    /// </summary>
    private object OnHandleRepEnterScene(object arg)
    {
        EnterScene Entered = arg as EnterScene;
        bool IsOwnLevel = currentLevelData != null && Entered != null && Entered.location.scene_type_idx == currentLevelData.ID;
        if (!m_IsReqTransfer && !IsOwnLevel && !NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        m_IsReqTransfer = false;
        return OnHandleRepEnterSceneBase(arg);
    }

    /// <summary>
    /// Starts the race of currentLevelData: builds the level, sends it to GameSceneManager and opens
    /// the race HUD. After a relogin that lands in the main scene nothing is started. An owners'
    /// race waits for the server's AI cars (NotifyAICarInfoList) and starts itself.
    /// </summary>
    protected virtual object OnHandleRepEnterSceneBase(object arg)
    {
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                return null;
            }
        }
        if (currentLevelData == null || currentLevelData.MainType == CompetitionType.eCAR_MASTER_COMPETITION)
        {
            return null;
        }
        EnterScene Info = arg as EnterScene;
        if (Info != null && Info.location.scene_type_idx != currentLevelData.ID)
        {
            return null;
        }
        DataLevelSendInfo LevelInfo = GetLevelSendInfo();
        if (LevelInfo == null)
        {
            return null;
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, LevelInfo);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UINameConst.UIMainGame);
        return null;
    }

    /// <summary>
    /// The level from the level table: the player's car with its units, driver levels, girls, team
    /// skills and runes on the player's grid slot, NPC_Count AIs weakened towards the front of the
    /// grid (as MainGame builds it), and the car-challenge opponent when there is one.
    /// </summary>
    protected virtual DataLevelSendInfo GetLevelSendInfo()
    {
        if (currentLevelData == null)
        {
            return null;
        }
        LevelDataInfo Config = currentLevelData;
        DataLevelSendInfo LevelInfo = new DataLevelSendInfo();
        LevelInfo.ID = Config.ID;
        LevelInfo.MainType = (uint)Config.MainType;
        LevelInfo.SubType = Config.ExType;
        LevelInfo.MapPrefab = Config.MapPrefab.ToString();
        LevelInfo.LimitLap = Config.MatchParam_Value.Length >= 2 ? Config.MatchParam_Value[1] : 2;
        LevelInfo.LimitTime = Config.MatchParam_Value.Length >= 1 ? Config.MatchParam_Value[0] : 600;
        LevelInfo.IsCouldOverTake = false;
        LevelInfo.IsSupple = Config.PathDirector;
        LevelInfo.FixRotateCarFactor = Config.PathDirectorFix;
        LevelInfo.levelIndex = levelIndex;
        LevelInfo.level = currentInstanceLevel;
        LevelInfo.maxDistance = param;
        // The prize race's start screen holds its stage ranks as tempRankInfo.
        LevelInfo.rankInfo = ks != null ? ks : tempRankInfo;

        uint CarID = GetRaceCarID();
        DataLevelCarSendInfo PlayerCar = new DataLevelCarSendInfo();
        PlayerCar.CarID = CarID;
        PlayerCar.UnitInfo = userManager.GetUserCarPort().GetCarDataWithCarID(CarID);
        PlayerCar.ModelID = girls.ToArray();
        PlayerCar.UserID = m_UserInfo.ID;
        PlayerCar.PictureId = m_UserInfo.pic_id;
        PlayerCar.CharacterLevel = m_UserInfo.driversLv;
        if (ProfileDataManager.Instance != null)
        {
            PlayerCar.ControlLevel = ProfileDataManager.Instance.GetSelectDriveLevel(0);
            PlayerCar.DriveLevel = ProfileDataManager.Instance.GetSelectDriveLevel(1);
            PlayerCar.DriftLevel = ProfileDataManager.Instance.GetSelectDriveLevel(2);
            PlayerCar.No2Level_2 = ProfileDataManager.Instance.GetSelectDriveLevel(3);
            PlayerCar.No2Level_3 = ProfileDataManager.Instance.GetSelectDriveLevel(4);
        }
        if (FleetMyData.Instance() != null)
        {
            PlayerCar.FleetSkill = FleetMyData.Instance().GetSkillList(zenvodor.app.team.GroupSkillType.GROUP_SKILL_NULL);
        }
        if (RuneDataManager.Instance != null)
        {
            PlayerCar.mRuneList = RuneDataManager.Instance.mCellList;
        }
        PlayerCar.Pos = DataConfigGame.CarrerPlayerPos;
        LevelInfo.mMainCharacterInfo.Add(PlayerCar);

        LevelInfo.mEnemyInfo = new List<DataLevelEnemySendInfo>();
        GameCarParameter PlayerPara = new GameCarParameter();
        PlayerPara.InitWithConfig(PlayerCar.CarID, PlayerCar.UnitInfo, PlayerCar.CharacterLevel);
        for (int i = 0; i < Config.NPC_Count; i++)
        {
            // The last AI keeps the configured values; each one before it is weaker by NPC_Decay.
            float Decay = Mathf.Pow(1 - Config.NPC_Decay, Config.NPC_Count - 1 - i);
            float DecayUp = Mathf.Pow(1 + Config.NPC_Decay, Config.NPC_Count - 1 - i);
            DataLevelEnemySendInfo Enemy = new DataLevelEnemySendInfo();
            Enemy.CarID = Config.NPC_Model[Random.Range(0, Config.NPC_Model.Length)];
            if (Config.AI_Mode != 1 || PlayerPara.GetMaxSpeed() < Config.AI_Mode_Value[2])
            {
                Enemy.Acceleration = Config.NPC_Acceleration * Decay;
                Enemy.AccelerationDecay = Config.NPC_AccelerationDecay * DecayUp;
                Enemy.Hp = Config.MatchParam_Value.Length >= 3 ? Config.MatchParam_Value[2] : Config.NPC_Hp * Decay;
                Enemy.N2OMaxSpeedUp = Config.NPC_N2OMaxSpeedUp * Decay;
                Enemy.N2O = Config.NPC_N2O;
                Enemy.N2OAccelerationUp = Config.NPC_N2OAccelerationUp;
            }
            else
            {
                Enemy.Acceleration = PlayerPara.GetAcceleration() * Decay;
                Enemy.AccelerationDecay = PlayerPara.GetAccelerationFactor() * DecayUp;
                Enemy.Hp = Config.MatchParam_Value.Length >= 3 ? Config.MatchParam_Value[2] : PlayerPara.GetMaxHP();
                Enemy.N2OMaxSpeedUp = PlayerPara.GetNo2MaxSpeedUp() * Decay;
                Enemy.N2O = PlayerPara.GetNo2MaxValue();
                Enemy.N2OAccelerationUp = PlayerPara.GetNo2SpeedUp(0) * Decay;
                Enemy.PropertyFactorMin = Config.AI_Mode_Value[0];
                Enemy.PropertyFactorMax = Config.AI_Mode_Value[1];
                Enemy.PropertyFactorTime = Config.AI_Mode_Value[3];
            }
            Enemy.ControlLevel = Config.NPC_React;
            Enemy.DriveLevel = Config.NPC_DriveTec;
            Enemy.DriftLevel = Config.NPC_DriftTec;
            if (Config.NPC_AI.Length >= 9)
            {
                Enemy.OverTakeTimeProbability = Config.NPC_AI[0];
                Enemy.OverTakeMin = Config.NPC_AI[1];
                Enemy.OverTakeMax = Config.NPC_AI[2];
                Enemy.MinNo2Time = Config.NPC_AI[3];
                Enemy.MaxNo2Time = Config.NPC_AI[4];
                Enemy.MinWaitTime = Config.NPC_AI[5];
                Enemy.MaxWaitTime = Config.NPC_AI[6];
                Enemy.OverTakeProbability = Config.NPC_AI[7];
                Enemy.OverTakeSpaceTime = Config.NPC_AI[8];
            }
            Enemy.Pos = GetStartPos(i, PlayerCar.Pos);
            Enemy.AI_Mode = Config.AI_Mode;
            LevelInfo.mEnemyInfo.Add(Enemy);
        }

        if (carChallengeInfoDB != null && carChallengeInfoDB.char_idx != 0)
        {
            CarChallengePlayerCarInfo Target = carChallengeInfoDB.playerInfo;
            DataLevelEnemySendInfo Enemy = new DataLevelEnemySendInfo();
            Enemy.CarID = Target.car_info.template_idx;
            Enemy.UnitInfo = new DataCarInfo(0, Enemy.CarID, 0, Target.car_info.modules, Target.car_info.parts);
            Enemy.UnitInfo.m_ColorInfo = mCacheCarPaintInfo;
            if (WholePaint != 0)
            {
                Enemy.UnitInfo.m_PaintInfo = new NotifyRaceCarSuitPaintList();
                Enemy.UnitInfo.m_PaintInfo.curr_idx = WholePaint;
            }
            Enemy.UserID = Target.char_idx;
            Enemy.PictureId = PicID;
            Enemy.ControlLevel = Target.control_level;
            Enemy.DriveLevel = Target.reaction_level;
            Enemy.DriftLevel = Target.drift_level;
            Enemy.No2Level_2 = Target.injection_two_level;
            Enemy.No2Level_3 = Target.injection_ultimate_level;
            Enemy.Pos = GetStartPos(LevelInfo.mEnemyInfo.Count, PlayerCar.Pos);
            LevelInfo.mEnemyInfo.Add(Enemy);
        }
        return LevelInfo;
    }

    /// <summary>
    /// Grid slot of AI Current counted from the VIP start slot (12 without a VIP entry), skipping
    /// the player's slot: start 12 and player 13 give 12, 14, 15...
    /// </summary>
    protected int GetAIStartPos(int Current, int PlayerPos)
    {
        VipConfigInfo Vip = DataConfigVip.Singleton().GetConfigInfo(m_UserInfo.VipLevel);
        int StartIndex = Vip == null ? 12 : Vip.StartPos;
        if (StartIndex > PlayerPos)
        {
            return StartIndex + Current;
        }
        if (StartIndex + Current < PlayerPos)
        {
            return StartIndex + Current;
        }
        return StartIndex + Current + 1;
    }

    /// <summary>
    /// AIs fill the grid from the front in order, skipping the player's slot.
    /// </summary>
    protected virtual int GetStartPos(int Current, int PlayerPos)
    {
        return Current < PlayerPos ? Current : Current + 1;
    }

    /// <summary>
    /// Buys stamina (ShopDataManager asks the player and sends the purchase), unless the stamina is
    /// already at the purchase limit.
    /// </summary>
    protected void ReqBuyPower()
    {
        if (m_UserInfo.PhysicalCount >= DataConfigGame.EnergyBuying)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                Localization.Get("SHOP_16"), new string[] { Localization.Get("COMMON_KNOW") }, null, null, null, true));
            return;
        }
        ShopDataManager.Singleton().reqBuyPower(1);
    }

    /// <summary>
    /// Tip callback of "not enough money": button 0 opens the shop, on the diamond page when the tip
    /// was about diamonds (vObj 3), else on the gold page.
    /// </summary>
    protected void GoToShop(int index, object vObj)
    {
        if (index != 0)
        {
            return;
        }
        ShowUIInfo Info = new ShowUIInfo();
        Info.UIName = "UIShop";
        Info.pSender = System.Convert.ToUInt32(vObj != null && (int)vObj == 3 ? 5 : 1);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, Info);
    }

    /// <summary>
    /// True while the level's scene is still being downloaded; leaving the screen then asks first.
    /// </summary>
    protected bool IsDownloadingScene()
    {
        return m_IsDownloadingScene;
    }

    /// <summary>
    /// Tip callback of the "scene is downloading" question: button 1 stops the download.
    /// </summary>
    protected void CancelDownloadScene(int index, object vObj)
    {
        if (index == 1)
        {
            m_IsDownloadingScene = false;
        }
    }

    protected virtual object OnHandleCompletitionResetTime(object pSender)
    {
        return null;
    }

    protected virtual object OnHandleRankListInstance(object pSender)
    {
        return null;
    }

    protected virtual object OnHandleRankResultInstance(object pSender)
    {
        return null;
    }
}

/*
 * Runs a one-on-one challenge. Start points come from "PVP_" children, and the player and each AI
 * opponent are placed at the index given by Number. NPC obstacles spawn only at points whose type
 * lists match m_MainType and m_SubType. TargetID and TargetSlot are read from the
 * DataLevelSendInfo given to InitSceneStart. A challenge-failed event ends the game with false,
 * and base game-over handling runs only for true.
 */
using UnityEngine;
using System;


using System.Collections.Generic;

public class GameSceneMainChallengeMaster : GameSceneMainGame
{
    #region 通用
    public uint TargetID;
    public uint TargetSlot;

    protected override void OnEnable()
    {
        base.OnEnable();
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHALLENGE_MASTER_FAILED, OnHandleChallengeFailed);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHALLENGE_MASTER_FAILED, OnHandleChallengeFailed);
    }
    /// <summary>
    /// Replaces the base ready handling with a single pre-start event.
    /// </summary>
    protected override object OnHandleGameReady(object pSender)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START, null);
        return null;
    }
    public override void InitSceneStart(object pSender)
    {
        base.InitSceneStart(pSender);
        // pSender must be a DataLevelSendInfo. Parm and Parm_B are cast to uint and stored only
        // after base.InitSceneStart returns.
        DataLevelSendInfo temp = (DataLevelSendInfo)pSender;
        TargetID = (uint)temp.Parm;
        TargetSlot = (uint)temp.Parm_B;
    }
    private object OnHandleChallengeFailed(object pSender)
    {
        m_GameCarPlayer.SetGameOver(false);
        return null;
    }
    #endregion
    #region 服务器构建主角
    protected override void InitLevel()
    {
        // Collects PVP_0, PVP_1 and so on, at most 20, stopping at the first gap. PVP_0 is also
        // the player start, so it must exist.
        for (int i = 0; i < 20; i++)
        {
            Transform BossTmpPos = OtherTool.GetChildWithName("PVP_" + i, transform);
            if (BossTmpPos == null)
            {
                break;
            }
            else
            {
                StartAIPosList.Add(BossTmpPos);
            }
        }
        StartPlayerPosList.Add(StartAIPosList[0]);
        // Stops at the first missing NPCPos_ index.
        for (int i = 0; i < 88888; i++)//杂项
        {
            Transform BossTmpPos = OtherTool.GetChildWithName("NPCPos_" + i, transform);
            if (BossTmpPos == null)
            {
                break;
            }
            else
            {
                StartNPCPosList.Add(BossTmpPos);//NPC车(障碍物)
            }
        }
    }
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        // Number is passed for both Pos and Number, so the player's start point is picked by
        // Number. Throttle is then turned off on the car the base appended last.
        base.InitMainCharacter(Number, Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, IsOverMove, CharacterLevel);
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }
    #endregion
    #region 游戏开始前创建
    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime
        , bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        GameObject RootCar = Instantiate(ResourcesManager.Singleton().LoadGameCarObj("AI", true)) as GameObject;
        GameCarAI Car = RootCar.GetComponent<GameCarAI>();
        // The car is placed by Number while Pos goes to InitCar, so Number must be a valid
        // StartAIPosList index.
        Car.transform.parent = StartAIPosList[Number];
        Car.transform.localPosition = Vector3.zero;
        Car.transform.localEulerAngles = Vector3.zero;
        Car.transform.localScale = Vector3.one;
        Car.transform.parent = transform;
        Car.gameObject.layer = LayerMask.NameToLayer("Enemy");
        Car.SetIsEnableThrottle(false);

        // Opponents with unit info or a network type take their stats from InitCar. Otherwise
        // stats come from Info fields, and InitParameter runs after they are set. Start speed is
        // -1 either way.
        if (Info.UnitInfo != null || Info.ActiveNet != JalvoLiaCarNetType.None)
        {
            Car.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, Info.UnitInfo, LapLimit, LapTime,
            -1f,
            IsCouldOverTake, Info.ActiveNet, Info.ModelID, PropertyFixFactor, CharacterLevel);
        }
        else
        {
            Car.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime,
           -1f,
           IsCouldOverTake, Info.ActiveNet, Info.ModelID, PropertyFixFactor, CharacterLevel);
            Car.mParameter.mAcceleration = Info.Acceleration;
            Car.mParameter.mAccelerationFactor = Info.AccelerationDecay;
            Car.mParameter.mNo2SpeedUp = Info.N2OAccelerationUp;
            Car.mParameter.mNo2MaxSpeedUp = Info.N2OMaxSpeedUp;
            Car.mParameter.mNo2MaxValue = Info.N2O;
            Car.mParameter.InitParameter();
        }

        Car.SetControlLevel(Info.ControlLevel);
        Car.SetDriverLevel(Info.DriveLevel);
        Car.SetDriftLevel(Info.DriftLevel);
        Car.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        Car.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
	    Car.SetEnableHeadWithPictureID(Info.PictureId);

        // AI_Mode 1 turns on random extra speed with period and min and max factors from Info.
        // Other modes skip this call.
        if (Info.AI_Mode == 1)
            Car.SetIsStartRandomExterSpeed(true, Info.PropertyFactorTime, Info.PropertyFactorMin, Info.PropertyFactorMax);
        Car.SetOverTakeInfo(Info.OverTakeTimeProbability, Info.OverTakeMin, Info.OverTakeMax,
            Info.MinNo2Time, Info.MaxNo2Time,
            Info.MinWaitTime, Info.MaxWaitTime,
            Info.OverTakeProbability, Info.OverTakeSpaceTime);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, Car);

        Car.name = "AI_" + Number;
        m_GameCarList.Add(Car);
        m_AllGameCarList.Add(Car);
    }
    protected override void InitNPC(int Pos, uint CarID)
    {
        // With no center path manager or an empty road path, no NPCs are built.
        if (GameSceneCenterPathManager.Singleton() == null || GameSceneCenterPathManager.Singleton().GetRoadPath().Count <= 0)
            return;
        GameStartNPCPos PosManager = StartNPCPosList[Pos].GetComponent<GameStartNPCPos>();

        // An empty m_MainType list on the point accepts any scene main type; otherwise the scene's
        // type must be listed. E.g. with scene type 5, {2, 5} matches, {2} does not, and {} does.
        bool IsMainType = PosManager.m_MainType.Length > 0 ? false : true; ;
        for (int i = 0; i < PosManager.m_MainType.Length; i++)
        {
            if (m_MainType == (uint)PosManager.m_MainType[i])
            {
                IsMainType = true;
                break;
            }
        }
        // Sub type uses the same rule, and both checks must pass or the point gets no NPCs.
        bool IsSubType = PosManager.m_SubType.Length > 0 ? false : true;
        for (int i = 0; i < PosManager.m_SubType.Length; i++)
        {
            if (m_SubType == (uint)PosManager.m_SubType[i])
            {
                IsSubType = true;
                break;
            }
        }
        if (!IsMainType || !IsSubType)
            return;

        List<StructNPCInitPos> PosList = PosManager.GetInitStartPos();
        // One NPC is built per position GetInitStartPos returns, each on that entry's CenterPath.
        for (int i = 0; i < PosList.Count; i++)
        {
            GameObject RootCar = Instantiate(ResourcesManager.Singleton().LoadGameCarObj("NPC", true)) as GameObject;
            GameCarNPC Car = RootCar.GetComponent<GameCarNPC>();
            StartNPCPosList[Pos].gameObject.layer = LayerMask.NameToLayer("Npc");
            OtherTool.FixTransformParent(StartNPCPosList[Pos], Car.transform);
            // The car ends up under the start point's parent and is then moved to the entry's
            // world InitPos.
            Car.transform.parent = StartNPCPosList[Pos].parent;
            Car.transform.position = PosList[i].InitPos;
            Car.InitCar(m_GameCarPlayer, PosList[i].CenterPath, PosManager.IsRevertPath, m_GameCarPlayer.transform, 0, CarID, null, 9999, 9999f, true);
            Car.SetControlLevel(8);
            Car.SetControlLevel(8);
            Car.SetControlLevel(8);

            Car.name = "NPC_" + Pos;
            m_AllGameCarList.Add(Car);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_NPC, Car);
        }
    }

    /// <summary>
    /// pSender must be a boxed bool. Only true reaches the base handler, so a loss sends nothing
    /// from here.
    /// </summary>
    protected override object OnListenGameOver(object pSender)
    {
        if ((bool)pSender)
        {
            base.OnListenGameOver(pSender);
        }
        return null;
    }
    #endregion
}

/*
 * Sets up and runs a team challenge race scene on top of GameSceneMainGame. InitSceneStart reads a
 * target ID and slot from the DataLevelSendInfo it gets. InitLevel then gathers the PVP_ and
 * NPCPos_ child transforms in index order, and the init overrides place the AI and NPC cars on
 * those points, with throttle turned off for the main character's car and each AI car. The ready
 * handler only broadcasts the pre-start event, a challenge-failed event ends the player's race,
 * and game over reaches the base handling only when its flag is true. The failed-event handler is
 * registered in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenvodor.protocol;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class GameSceneMainChallengeTeam : GameSceneMainGame
{
	/// <summary>
	/// Both stay 0 until InitSceneStart copies them from Info.Parm and Info.Parm_B after the base
	/// setup.
	/// </summary>
	public uint TargetID = 0;
    public uint TargetSlot = 0;
    #region life circle

    public GameSceneMainChallengeTeam()
        : base()
    {

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHALLENGE_TEAM_FAILED, OnHandleChallengeFailed);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHALLENGE_TEAM_FAILED, OnHandleChallengeFailed);
    }

    #endregion

    #region events

    /// <summary>
    /// Replaces the base ready handling: the scene only broadcasts the pre-start event.
    /// </summary>
    protected override object OnHandleGameReady(object pSender)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_START);
        return null;
    }

    public override void InitSceneStart(object pSender)
    {		
        base.InitSceneStart(pSender);
		// pSender must be a DataLevelSendInfo; anything else fails here, after base.InitSceneStart
		// has already run.
		DataLevelSendInfo Info = (DataLevelSendInfo)pSender;
        TargetID = (uint)Info.Parm;
		TargetSlot = (uint)Info.Parm_B;
    }
    private object OnHandleChallengeFailed(object pSender)
    {
        // A reported team-challenge failure ends the player's race through SetGameOver with false
        // as its flag.
        m_GameCarPlayer.SetGameOver(false);
        return null;
    }

    #endregion

    #region override

    protected override void InitLevel()
    {
        //objects position
        for (int Index = 0; Index < 20; Index++)
        {
            // Start points are children named PVP_0, PVP_1 and so on; the scan stops at the first
            // missing index or after 20, so the numbering must run without gaps from 0.
            Transform Node = OtherTool.GetChildWithName("PVP_" + Index, transform);
            if (Node == null)
            {
                break;
            }
            StartAIPosList.Add(Node);
        }
        // The player starts on the same point as AI slot 0; with no PVP_0 child the list is empty
        // and this index throws.
        StartPlayerPosList.Add(StartAIPosList[0]);

        // Same gap-free scan for NPC points; the bound is only a cap, and the loop ends at the
        // first missing NPCPos_ index.
        for (int Index = 0; Index < 88888; Index++)
        {
            Transform Node = OtherTool.GetChildWithName("NPCPos_" + Index, transform);
            if (Node == null)
            {
                break;
            }
            StartNPCPosList.Add(Node);
        }
    }
	
	protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info,
	                                      uint LapLimit, float LapTime,
	                                      bool IsAutoDrive, bool IsSupple,
	                                      float FixRotateFactor,
	                                      bool IsOverMove,
	                                      int CharacterLevel)
	{
		base.InitMainCharacter (Number, Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, IsOverMove, CharacterLevel);
		// Takes the last entry of m_UserCarList, so it relies on the base call having just
		// appended the main character's car.
		m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
	}

    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info,
                                      uint LapLimit, float LapTime,
                                      bool IsCouldOverTake,
                                      float PropertyFixFactor,
                                      int CharacterLevel)
    {
        GameCarAI CarNode = ((UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("AI", true)) as GameObject).GetComponent<GameCarAI>());
        // Parenting to the start point and zeroing local position, rotation and scale puts the car
        // on that point's pose; the Transform.parent setter keeps the world pose, so the car stays
        // there when it is moved under the scene.
        CarNode.transform.parent = StartAIPosList[Number];
        CarNode.transform.localPosition = Vector3.zero;
		CarNode.transform.localEulerAngles = Vector3.zero;
		CarNode.transform.localScale = Vector3.one;
        CarNode.transform.parent = transform;
        CarNode.gameObject.layer = LayerMask.NameToLayer("Enemy");
		CarNode.SetIsEnableThrottle (false);

        // A car with UnitInfo or a nonzero ActiveNet is set up from that data; otherwise InitCar
        // gets null and the speed and N2O values from Info are copied into mParameter.
        if (Info.UnitInfo != null || (int)Info.ActiveNet != 0)
        {
            CarNode.InitCar(m_GameCarPlayer,
                            Info.CarID, Pos, Info.UserID,
                            Info.UserName, Number, Info.UnitInfo,
                            LapLimit, LapTime, -1,
                            IsCouldOverTake,
                            Info.ActiveNet,
						    Info.ModelID,
						    PropertyFixFactor,
						    CharacterLevel);
        }
        else
        {
            CarNode.InitCar(m_GameCarPlayer,
                            Info.CarID, Pos, Info.UserID,
                            Info.UserName, Number, null,
                            LapLimit, LapTime, -1,
                            IsCouldOverTake,
                            Info.ActiveNet,
						    Info.ModelID,
						    PropertyFixFactor,
						    CharacterLevel);

            CarNode.mParameter.mAcceleration = Info.Acceleration;
            CarNode.mParameter.mAccelerationFactor = Info.AccelerationDecay;
            CarNode.mParameter.mNo2SpeedUp = Info.N2OAccelerationUp;
            CarNode.mParameter.mNo2MaxSpeedUp = Info.N2OMaxSpeedUp;
            CarNode.mParameter.mNo2MaxValue = Info.N2O;
            // Called only after all five fields are assigned.
            CarNode.mParameter.InitParameter();
        }
        CarNode.SetControlLevel(Info.ControlLevel);
        CarNode.SetDriverLevel(Info.DriveLevel);
        CarNode.SetDriftLevel(Info.DriftLevel);
        CarNode.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        CarNode.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        CarNode.SetEnableHeadWithPictureID(Info.PictureId);

        // Only AI_Mode 1 turns on random extra speed with the given time and min/max factors;
        // other modes skip the call.
        if (Info.AI_Mode == 1)
        {
            CarNode.SetIsStartRandomExterSpeed(true, Info.PropertyFactorTime, Info.PropertyFactorMin, Info.PropertyFactorMax);
        }
        CarNode.SetOverTakeInfo(Info.OverTakeTimeProbability, Info.OverTakeMin, Info.OverTakeMax, Info.MinNo2Time, Info.MaxNo2Time, Info.MinWaitTime, Info.MaxWaitTime, Info.OverTakeProbability, Info.OverTakeSpaceTime);

        // The event goes out before the name is set and before the car is added to the lists, so
        // listeners see the car under its clone name.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, CarNode);
        // For Number 2 the car is named AI_2.
        CarNode.name = "AI_" + Number;
        m_GameCarList.Add(CarNode);
        m_AllGameCarList.Add(CarNode);
    }
	
	protected override void InitNPC(int Pos, uint CarID)
	{
        // Without a path manager, or with an empty road path, no NPCs are spawned.
        if (GameSceneCenterPathManager.Singleton() == null || GameSceneCenterPathManager.Singleton().GetRoadPath().Count <= 0)
        {
            return;
        }
        GameStartNPCPos NPCNode = StartNPCPosList[Pos].GetComponent<GameStartNPCPos>();

        // An empty m_MainType array on the point matches any main type; otherwise the scene's type
        // must be in it, e.g. scene type 5 matches {3, 5}. The sub type check works the same way.
        bool IsMainTypeRight = NPCNode.m_MainType.Length <= 0;
        for (int Index = 0; Index < NPCNode.m_MainType.Length; Index++)
        {
            if (m_MainType == (uint)NPCNode.m_MainType[Index])
            {
                IsMainTypeRight = true;
                break;
            }
        }
        bool IsSubTypeRight = NPCNode.m_SubType.Length <= 0;
        for (int Index = 0; Index < NPCNode.m_SubType.Length; Index++)
        {
            if (m_SubType == (uint)NPCNode.m_SubType[Index])
            {
                IsSubTypeRight = true;
                break;
            }
        }
        if (!IsMainTypeRight || !IsSubTypeRight)
        {
            return;
        }
        // One NPC car is made for each entry GetInitStartPos returns, each following that entry's
        // CenterPath.
        List<StructNPCInitPos> InitPosList = NPCNode.GetInitStartPos();
        for (int Index = 0; Index < InitPosList.Count; Index++)
        {
            GameCarNPC Node = ((UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameCarObj("NPC", true)) as GameObject).GetComponent<GameCarNPC>());
            StartNPCPosList[Pos].gameObject.layer = LayerMask.NameToLayer("Npc");
            OtherTool.FixTransformParent(StartNPCPosList[Pos], Node.transform);
            // The NPC goes under the start point's parent, and its world position is then set to
            // the entry's InitPos.
            Node.transform.parent = StartNPCPosList[Pos].parent;
            Node.transform.position = InitPosList[Index].InitPos;
            Node.InitCar(m_GameCarPlayer, InitPosList[Index].CenterPath, NPCNode.IsRevertPath, m_GameCarPlayer.transform, 0, CarID, null, 9999, 9999f, true);
            Node.SetControlLevel(8);
            Node.SetControlLevel(8);
            Node.SetControlLevel(8);
            // Every NPC from the same point gets the same name, e.g. NPC_3 for point 3.
            Node.name = "NPC_" + Pos;
            // NPCs go only into m_AllGameCarList, not into m_GameCarList.
            m_AllGameCarList.Add(Node);

            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_NPC, Node);
        }
	}
	
	protected override object OnListenGameOver (object pSender)
	{
		// Only a true flag calls the base handling; false returns null and does nothing else.
		if((bool)pSender)
			base.OnListenGameOver (pSender);
		return null;
	}
    #endregion
}

/*
 * Starts a PVP race from inspector values. Start converts UserIDList to unsigned IDs and calls
 * StartGame with StartPos. StartGame builds a DataLevelSendInfo with a fixed level ID, sends it
 * with EVENT_FIGHT_INIT_LEVEL and opens the race and pre-start UI. StartGame is public, so other
 * code can call it with its own user list and slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainPVP : Controller
{
	public List<int> UserIDList;
	public int StartPos;
 	public TmpMainGameCarInfo[] mCarInfo;
	
	public float Acceleration = 15.0f;
	public float AccelerationDecay = 0.32f;
	public float PosDecay = 0.05f;
	
	public JalvoLiaMainType MainType;
	public JalvoLiaRuleType SubType;
	
	public string MapID;
	public int[] ModelID;
	
	public int ControlLevel;
	public int DriveLevel;
	public int DriftLevel;

	public int No2MaxSpeedLevel_2;
	public int No2MaxSpeedLevel_3;



	public int AICount = 5;
	public int AIControlLevel;
	public int AIDriveLevel;
	public int AIDriftLevel;
	
	public float LimitTime;
	public int LimitLap;
	
	public bool ActiveAI;
	public bool ActiveNPC;
	public bool AutoDrive;
	public bool AIOverTake;
	public bool PlayerSuppleDrive;
	public int RainLevel;
	public int SnowLevel;
	public bool IsLocal;
	

	void Start()
	{
		LoadProgressManager.Singleton().StartLoadSyn(IsLocal);
		List<uint> tmpUserList = new List<uint>();
		for(int tmpi = 0; tmpi < UserIDList.Count; tmpi ++)
		{
			tmpUserList.Add((uint)(UserIDList[tmpi]));
		}
		StartGame(tmpUserList,StartPos);
	}
	/// <summary>
	/// Every player car goes to slot Pos with UserList[Pos] as its user, so UserList must hold more
	/// than Pos entries when mCarInfo is non-empty.
	/// </summary>
	public void StartGame(List<uint> UserList, int Pos)
	{
		// Sets a global debug flag for PVP before any level data is sent.
		GlobalConst.IsDebugPVP = true;
		DataLevelSendInfo tmpInfo = new DataLevelSendInfo();
		tmpInfo.ID = 10001;
		tmpInfo.MainType = (uint)MainType;
		tmpInfo.SubType = (uint)SubType;
		tmpInfo.MapPrefab = MapID;
		tmpInfo.IsActiveAI = ActiveAI;
		tmpInfo.LimitLap = (uint)LimitLap;
		tmpInfo.LimitTime = LimitTime;
		tmpInfo.IsActiveNPC = ActiveNPC;
		tmpInfo.IsAutoDrive = AutoDrive;
		tmpInfo.RainLevel = RainLevel;
		tmpInfo.SnowLevel = SnowLevel;
		tmpInfo.IsSupple = PlayerSuppleDrive;
		tmpInfo.Parm = 100000;
		tmpInfo.IsCouldOverTake = AIOverTake;
		
		tmpInfo.mMainCharacterInfo = new System.Collections.Generic.List<DataLevelCarSendInfo>();
		for(int tmpi = 0; tmpi < mCarInfo.Length; tmpi++)
		{
			DataLevelCarSendInfo tmpCar = new DataLevelCarSendInfo();
			tmpCar.CarID = (uint)mCarInfo[tmpi].CarID;
			System.Collections.Generic.List<uint> MainUnit = new System.Collections.Generic.List<uint>();
			System.Collections.Generic.List<uint> SubUnit = new System.Collections.Generic.List<uint>();
			for(int tmpj = 0; tmpj < mCarInfo[tmpi].CarMainUnit.Length; tmpj++)
			{
				MainUnit.Add((uint)mCarInfo[tmpi].CarMainUnit[tmpj]);
			}
			for(int tmpj = 0; tmpj < mCarInfo[tmpi].CarSubUnit.Length; tmpj++)
			{
				SubUnit.Add((uint)mCarInfo[tmpi].CarSubUnit[tmpj]);
			}
			if(MainUnit.Count > 0 && SubUnit.Count > 0)
				tmpCar.UnitInfo = new DataCarInfo(0, (uint)mCarInfo[tmpi].CarID, 0, MainUnit.ToArray(), SubUnit.ToArray());
			System.Collections.Generic.List<uint> tmpModel = new List<uint>();
			for(int j = 0; j < ModelID.Length ; j++)
			{
				tmpModel.Add((uint)ModelID[j]);
			}
			tmpCar.ModelID = tmpModel.ToArray();
			tmpCar.ControlLevel = (uint)ControlLevel;
			tmpCar.DriveLevel = (uint)DriveLevel;
			tmpCar.DriftLevel = (uint)DriftLevel;
			tmpCar.No2Level_2 = (uint)No2MaxSpeedLevel_2;
			tmpCar.No2Level_3 = (uint)No2MaxSpeedLevel_3;
			tmpCar.Pos = Pos;
			tmpCar.UserID = UserList[Pos];
			// Marks the car as the main character on the network, while the AI entry below is
			// marked AI.
			tmpCar.ActiveNet = JalvoLiaCarNetType.MainCharacter;
			tmpInfo.mMainCharacterInfo.Add(tmpCar);
		}
		
		tmpInfo.mEnemyInfo = new System.Collections.Generic.List<DataLevelEnemySendInfo>();
		// Only index Pos passes this check, so at most one AI entry is built, sharing the player's
		// slot. None is built when Pos is not below AICount or ActiveAI is off.
		for (int i = 0; i < AICount; i++) {
			if(i != Pos)
				continue;
			DataLevelEnemySendInfo tmpEnemy = new DataLevelEnemySendInfo();
			tmpEnemy.CarID = 1001;
			tmpEnemy.ControlLevel = (uint)AIControlLevel;
			tmpEnemy.DriveLevel = (uint)AIDriveLevel;
			tmpEnemy.DriftLevel = (uint)AIDriftLevel;
			
			//这里是处理之前EngineService改过一个数据，如果非自己轮到自己时，则不发送
			tmpEnemy.Pos = i;
			// Falls back to user ID 0 when the list is too short.
			tmpEnemy.UserID = UserList.Count > i ? UserList[i] : 0;
			tmpEnemy.ActiveNet = JalvoLiaCarNetType.AI;
			if (ActiveAI) {
				tmpInfo.mEnemyInfo.Add (tmpEnemy);
			}
		}
		
		SendEvent (GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, tmpInfo);
		
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");
		// Caps rendering at 30 frames per second.
		Application.targetFrameRate = 30;
	}
	
	void OnGUI()
	{
		// Shows the current frame rate as whole frames per second; a delta time of 0.025 seconds
		// reads 40.
		GUI.Label(new Rect(Screen.width - 100, 10, 100, 60), ((int) (1/Time.deltaTime)).ToString());
	}
}

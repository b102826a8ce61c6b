/*
 * Builds the tutorial race description from inspector fields, sends it as the level-init event,
 * and then opens the tutorial screens. Start begins loading and then takes one of two paths chosen
 * by IsStartFirst: it either shows the control-selection screen or calls StartGreenHandLevel
 * directly. Unlike MainGame, the level here is always built from inspector values rather than the
 * level config table.
 */
using UnityEngine;

/// <summary>
/// Tutorial race bootstrap. It either opens control selection first or builds the tutorial level
/// right away.
/// </summary>
public class MainGreenHand : Controller
{
	public TmpMainGameCarInfo[] mCarInfo;
	public int[] CarMainUnit;
	public int[] CarSubUnit;

	public float Acceleration = 15.0f;
	public float AccelerationDecay = 0.32f;

	/// <summary>
	/// PosDecay sets how much weaker each earlier AI is than the last one: each step back
	/// multiplies acceleration by (1 - PosDecay) and acceleration decay by (1 + PosDecay).
	/// </summary>
	public float PosDecay = 0.05f;
	
	public JalvoLiaMainType MainType;
	public JalvoLiaRuleType SubType;
	
	public string MapID;
	public int LevelID;
	public int[] ModelID;
	
	public int ControlLevel;
	public int DriveLevel;
	public int DriftLevel;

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
	

	/// <summary>
	/// When true, Start only opens control selection and does not build the level. When false, the
	/// level is built and sent at once.
	/// </summary>
	public bool IsStartFirst = true;
	void Start()
	{
		// Loading is started without waiting for it to finish, unlike MainGame.
		LoadProgressManager.Singleton().StartLoadSyn();
		if(IsStartFirst)
		{
			StartGreenHandLevelAni();
		}
		else {
			StartGreenHandLevel(false);
		}
	}
	
	//告诉MainController，开始播动画
	public void StartGreenHandLevelAni()
	{
		// The global tutorial flag is set before the control-selection screen is requested.
		GlobalValueManager.IsStartGreenHand = true;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,"UIChooseControl");

		SoundManager.Singleton().m_SoundBackground.PlaySoundBackground((uint)GameSoundPath.SOUND_BACK_GROUND_LOGIN);
	}
	
	//生成准备开始的界面
	public void StartGreenHandLevel(bool IsGravity = false)
	{
		DataLevelSendInfo tmpInfo = new DataLevelSendInfo();
		tmpInfo.ID = (uint)LevelID;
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
			// UnitInfo is attached only when both unit arrays have entries. If either is empty,
			// the car gets no upgrade info.
			if(MainUnit.Count > 0 && SubUnit.Count > 0)
				tmpCar.UnitInfo = new DataCarInfo(0, (uint)mCarInfo[tmpi].CarID, 0, MainUnit.ToArray(), SubUnit.ToArray());
			System.Collections.Generic.List<uint> tmpModel = new System.Collections.Generic.List<uint>();
			for(int j = 0; j < ModelID.Length ; j++)
			{
				tmpModel.Add((uint)ModelID[j]);
			}
			tmpCar.ModelID = tmpModel.ToArray();
			tmpCar.ControlLevel = (uint)ControlLevel;
			tmpCar.DriveLevel = (uint)DriveLevel;
			tmpCar.DriftLevel = (uint)DriftLevel;
			// All player cars start in slot 0.
			tmpCar.Pos = 0;
			tmpInfo.mMainCharacterInfo.Add(tmpCar);
		}
		
		tmpInfo.mEnemyInfo = new System.Collections.Generic.List<DataLevelEnemySendInfo>();
		// Always five AIs, so AICount is ignored here. They take slots 1–5 and AI 4 has the
		// strongest acceleration.
		for (int i = 0; i < 5; i++) {
			DataLevelEnemySendInfo tmpEnemy = new DataLevelEnemySendInfo();
			tmpEnemy.CarID = 1001;
			// Worked example with Acceleration 15, AccelerationDecay 0.32 and PosDecay 0.05: AI 0
			// gets 15*0.95^4 ≈ 12.2 and 0.32*1.05^4 ≈ 0.389, while AI 4 keeps 15 and 0.32.
			tmpEnemy.Acceleration = Acceleration * Mathf.Pow(1 - PosDecay, 4 - i);
			tmpEnemy.AccelerationDecay = AccelerationDecay * Mathf.Pow(1 + PosDecay, 4 - i);
			// Every tutorial AI gets a fixed 200 HP, whatever the inspector values are.
			tmpEnemy.Hp = 200;
			tmpEnemy.ControlLevel = (uint)AIControlLevel;
			tmpEnemy.DriveLevel = (uint)AIDriveLevel;
			tmpEnemy.DriftLevel = (uint)AIDriftLevel;
			
			tmpEnemy.Pos = i + 1;
			
			// With ActiveAI false, mEnemyInfo is sent empty, so the race has no AI opponents.
			if (ActiveAI) {
				tmpInfo.mEnemyInfo.Add (tmpEnemy);
			}
		}
		
		// The level description is sent before the three tutorial screens are opened.
		SendEvent (GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, tmpInfo);
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand");
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand_Hint");
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand_Gril_Hint");

		Application.targetFrameRate = 40;
	}
	
	void OnGUI()
	{
		// Shows the frame rate in the top-right corner as 1/deltaTime, truncated to an int. For
		// example, a frame of 0.025 s shows 40.
		GUI.Label(new Rect(Screen.width - 100, 10, 100, 60), ((int) (1/Time.deltaTime)).ToString());
	}

}

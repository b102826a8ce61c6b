/*
 * Sets up a single-player race. After the loader coroutine finishes, it may first download
 * recorded AI paths one at a time. It then builds a DataLevelSendInfo for the player cars and AI
 * opponents, sends it with EVENT_FIGHT_INIT_LEVEL and opens the race UI. The level data comes from
 * this component's inspector fields, or, when IsUseConfigXMLData is set, from the level
 * configuration for LevelID. Downloads and the game start are chained through a success event and
 * Update flags, each acted on after more than one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TmpMainGameCarInfo{
	public int CarID = 1015;
	public int[] CarMainUnit;
	public int[] CarSubUnit;
}

public class MainGame : Controller
{
	public TmpMainGameCarInfo[] mCarInfo;
	/// <summary>
	/// Filled in download order by OnListenDownloadSuccess. Entry i becomes the playback path of AI
	/// i, and AIs beyond its count get an empty path.
	/// </summary>
	public List<string> AIPath = new List<string>();
	/// <summary>
	/// Used as AI HP only when LimitBossHP is negative; a LimitBossHP of zero or more is used as
	/// is.
	/// </summary>
	public int AIHP = 200;
	public float Acceleration = 15.0f;
	public float AccelerationDecay = 0.32f;
	public float PosDecay = 0.05f;

	public JalvoLiaMainType MainType;
	public JalvoLiaRuleType SubType;
	
	public string MapID;
	public int LevelID;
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

	public int GameQualityLevel = 2;
	
	public int VIP;
	
	public float LimitTime;
	public float LimitBossHP;
	public int LimitLap;
	
	//是否录制路径
	public bool RecordPath;
	public string PlayRecordPath;
	public string[] URLPath;//AI的

	//激活追击对手
	public bool ActiveAI;
	//激活npc
	public bool ActiveNPC;
	//自动挡
	public bool AutoDrive;
	public bool AIOverTake;
	//玩家辅助驾驶
	public bool PlayerSuppleDrive;
	//雨雪天
	public int RainLevel;
	public int SnowLevel;
	//本地AI模式的
	public bool IsLocal;
	//追击是的参数
	public float OverTakeTimeProbability;
	public float OverTakeMin;
	public float OverTakeMax;
	public float MinNo2Time; 
	public float MaxNo2Time;
	public float MinWaitTime;	
	public float MaxWaitTime;
	public float OverTakeProbability;
	public float OverTakeSpaceTime = 15.0f;
	//是否使用配置文件数据来初始化AI
	public bool IsUseConfigXMLData;

	private int CurrentIndex;

	IEnumerator Start()
	{
		GlobalValueManager.SetGlobalQuality(GameQualityLevel);
		yield return StartCoroutine(LoadProgressManager.Singleton().StartLoadSyn(IsLocal));
		SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_INIT, null);
		SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_INIT);
		// Qualifying with at least one URL first downloads every AI path in order; StartGame then
		// runs from Update after the last one arrives.
		if(MainType == JalvoLiaMainType.Qualifying && URLPath.Length > 0)
		{
			StartDownload();

		}
		else {
			StartGame();
		}
	}
	
	private void StartGame()
	{
		// Broadcasts an activity-update notice carrying the invalid activity type, no event and a
		// null payload before the level is initialized.
		zenvodor.protocol.ss2c.RepActivityStatusUpdate tmpNotice = new zenvodor.protocol.ss2c.RepActivityStatusUpdate();
		tmpNotice.activity_type = zenvodor.app.activity.ActivityType.INVALID_ACTIVITY_TYPE;
		tmpNotice.status = zenvodor.app.activity.ActivityEvent.EVT_NONE;
		tmpNotice.innerUnion = null;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE,tmpNotice);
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
		tmpInfo.mMainCharacterInfo = new List<DataLevelCarSendInfo>();
		for(int tmpi = 0; tmpi < mCarInfo.Length; tmpi++)
		{
			DataLevelCarSendInfo tmpCar = new DataLevelCarSendInfo();
			tmpCar.CarID = (uint)mCarInfo[tmpi].CarID;
			List<uint> MainUnit = new List<uint>();
			List<uint> SubUnit = new List<uint>();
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
			
			List<uint> tmpModel = new List<uint>();
			for(int j = 0; j < ModelID.Length ; j++)
			{
				tmpModel.Add((uint)ModelID[j]);
			}
			tmpCar.ModelID = tmpModel.ToArray();
			tmpCar.ControlLevel =(uint)ControlLevel;
			tmpCar.DriveLevel = (uint)DriveLevel;
			tmpCar.DriftLevel = (uint)DriftLevel;
			tmpCar.No2Level_2 = (uint)No2MaxSpeedLevel_2;
			tmpCar.No2Level_3 = (uint)No2MaxSpeedLevel_3;
			tmpCar.IsRecordPath = RecordPath;
			// Only ever set to true here, so a car that does not record leaves the global flag as
			// it was.
			if(tmpCar.IsRecordPath)
				GlobalConst.AutoDownloadPathWhenUpload = true;
			tmpCar.PlayRecordPath = PlayRecordPath;
			// GoldenMaterial and Carrer_Pursue line up player cars from slot 0 by array index;
			// other modes put every player car at the configured player slot.
			tmpCar.Pos = (MainType == JalvoLiaMainType.GoldenMaterial || SubType == JalvoLiaRuleType.Carrer_Pursue) ?  tmpi : DataConfigGame.CarrerPlayerPos;
			tmpInfo.mMainCharacterInfo.Add(tmpCar);
		}
		
		tmpInfo.mEnemyInfo = new List<DataLevelEnemySendInfo>();
		for (int i = 0; i < AICount; i++) {
			DataLevelEnemySendInfo tmpEnemy = new DataLevelEnemySendInfo();
			tmpEnemy.CarID = 1001;
			// The exponent AICount - 1 - i makes the last AI the strongest. With the defaults 15,
			// 0.32 and 0.05 and five AIs, AI 4 gets 15 and 0.32, while AI 0 gets 15 × 0.95^4 ≈
			// 12.22 and 0.32 × 1.05^4 ≈ 0.389.
			tmpEnemy.Acceleration = Acceleration * Mathf.Pow(1 - PosDecay, AICount - 1 - i);
			tmpEnemy.AccelerationDecay = AccelerationDecay * Mathf.Pow(1 + PosDecay, AICount - 1 - i);
			tmpEnemy.Hp = LimitBossHP < 0 ? AIHP : LimitBossHP;
			tmpEnemy.ControlLevel = (uint)AIControlLevel;
			tmpEnemy.DriveLevel = (uint)AIDriveLevel;
			tmpEnemy.DriftLevel = (uint)AIDriftLevel;
			
			tmpEnemy.OverTakeTimeProbability = OverTakeTimeProbability;
			tmpEnemy.OverTakeMin = OverTakeMin;
			tmpEnemy.OverTakeMax = OverTakeMax;
			tmpEnemy.MinNo2Time = MinNo2Time;
			tmpEnemy.MaxNo2Time = MaxNo2Time;
			tmpEnemy.MaxWaitTime = MaxWaitTime;
			tmpEnemy.MinWaitTime = MinWaitTime;
			// Pairs AI i with the i-th downloaded path, or an empty path when fewer paths were
			// downloaded.
			tmpEnemy.PlayRecordPath = AIPath.Count >= i + 1 ? AIPath[i] : string.Empty;
			tmpEnemy.PictureId = (byte)Random.Range(1, 11);
			tmpEnemy.UserName = "ASDDD";
			tmpEnemy.OverTakeProbability = OverTakeProbability;
			tmpEnemy.OverTakeSpaceTime = OverTakeSpaceTime;
			// In those two modes AIs take the slots right after the player cars; otherwise
			// GetStartPos places them around the player's slot.
			tmpEnemy.Pos = (MainType == JalvoLiaMainType.GoldenMaterial || SubType == JalvoLiaRuleType.Carrer_Pursue) ?  (tmpInfo.mMainCharacterInfo.Count + i) : GetStartPos(i, DataConfigGame.CarrerPlayerPos);
			// An enemy is built for every index but only kept when ActiveAI is set.
			if (ActiveAI) {
				tmpInfo.mEnemyInfo.Add (tmpEnemy);
			}
		}
		// With IsUseConfigXMLData the inspector-built tmpInfo is discarded in favor of the
		// configuration data, though side effects above, such as the record-path flag, still
		// happen.
		SendEvent (GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, IsUseConfigXMLData ? GetLevelSendInfo() : tmpInfo);
		// GreenHand gets its own UI pair; every other mode shows UIMainGame, and the two challenge
		// modes add the pre-start screen.
		if(MainType != JalvoLiaMainType.GreenHand){
			SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
			if(MainType == JalvoLiaMainType.ChallengeMaster || MainType == JalvoLiaMainType.ChallengeTeam)
			SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");
		}
		else {
			SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGame_GreenHand",true));
			SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand_Hint");
		}
		Application.targetFrameRate = 40;
	}
	
	/// <summary>
	/// Builds the level data from the level configuration for LevelID. Player cars still come from
	/// mCarInfo and the inspector levels, but AI count, stats and behavior come from the
	/// configuration.
	/// </summary>
	protected DataLevelSendInfo GetLevelSendInfo()
	{
		LevelDataInfo tmpConfig = DataConfigLevel.Singleton().GetLevelInfoByID((uint)LevelID);
		DataLevelSendInfo tmpInfo = new DataLevelSendInfo();
		tmpInfo.ID = tmpConfig.ID;
		tmpInfo.MainType = (uint)tmpConfig.MainType;
		tmpInfo.SubType = tmpConfig.ExType;
		tmpInfo.MapPrefab = tmpConfig.MapPrefab.ToString();
		// MatchParam_Value holds time limit, lap count and AI HP override at indices 0, 1 and 2;
		// missing entries fall back to 2 laps and a time of 600.
		tmpInfo.LimitLap = tmpConfig.MatchParam_Value.Length >= 2 ? tmpConfig.MatchParam_Value[1] : 2;
		tmpInfo.LimitTime = tmpConfig.MatchParam_Value.Length >= 1 ? tmpConfig.MatchParam_Value[0] : 600;
		tmpInfo.IsCouldOverTake = false;
		tmpInfo.IsSupple = tmpConfig.PathDirector;
		tmpInfo.FixRotateCarFactor = tmpConfig.PathDirectorFix;
		tmpInfo.mMainCharacterInfo.Add(new DataLevelCarSendInfo());
		tmpInfo.mMainCharacterInfo = new List<DataLevelCarSendInfo>();
		for(int tmpi = 0; tmpi < mCarInfo.Length; tmpi++)
		{
			DataLevelCarSendInfo tmpCar = new DataLevelCarSendInfo();
			tmpCar.CarID = (uint)mCarInfo[tmpi].CarID;
			List<uint> MainUnit = new List<uint>();
			List<uint> SubUnit = new List<uint>();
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
			List<uint> tmpModel = new List<uint>();
			for(int j = 0; j < ModelID.Length ; j++)
			{
				tmpModel.Add((uint)ModelID[j]);
			}
			tmpCar.ModelID = tmpModel.ToArray();
			tmpCar.ControlLevel =(uint) ControlLevel;
			tmpCar.DriveLevel = (uint)DriveLevel;
			tmpCar.DriftLevel = (uint)DriftLevel;
			tmpCar.No2Level_2 = (uint)No2MaxSpeedLevel_2;
			tmpCar.No2Level_3 = (uint)No2MaxSpeedLevel_3;
			tmpCar.Pos = DataConfigGame.CarrerPlayerPos;
			tmpInfo.mMainCharacterInfo.Add(tmpCar);
		}
		tmpInfo.mEnemyInfo = new List<DataLevelEnemySendInfo>();
		// Each NPC draws a random model from NPC_Model, which must be non-empty; integer
		// Random.Range excludes the upper bound, so every index can be picked.
		for (int tmpi = 0; tmpi < tmpConfig.NPC_Count; tmpi ++) {
			DataLevelEnemySendInfo tmpEnemy = new DataLevelEnemySendInfo();
			tmpEnemy.CarID = tmpConfig.NPC_Model[UnityEngine.Random.Range(0, tmpConfig.NPC_Model.Length)];
			GameCarParameter tmpPara = new GameCarParameter();
			// Uses the parameters of the first player car, so mCarInfo must have at least one
			// entry.
			tmpPara.InitWithConfig(tmpInfo.mMainCharacterInfo[0].CarID, tmpInfo.mMainCharacterInfo[0].UnitInfo);
			// The fixed configured NPC stats apply unless AI_Mode is 1 and the player's max speed
			// reaches AI_Mode_Value[2]; in that case NPC stats are derived from the player's car.
			// AI_Mode_Value is only read when AI_Mode is 1.
			if(tmpConfig.AI_Mode != 1 ||  tmpPara.GetMaxSpeed() < tmpConfig.AI_Mode_Value[2])
			{
				tmpEnemy.Acceleration = tmpConfig.NPC_Acceleration * Mathf.Pow(1 - tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.AccelerationDecay = tmpConfig.NPC_AccelerationDecay * Mathf.Pow(1 + tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.Hp = tmpConfig.MatchParam_Value.Length >= 3 ? tmpConfig.MatchParam_Value[2] : tmpConfig.NPC_Hp * Mathf.Pow(1 - tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.N2OMaxSpeedUp = tmpConfig.NPC_N2OMaxSpeedUp * Mathf.Pow(1 - tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.N2O = tmpConfig.NPC_N2O;
				tmpEnemy.N2OAccelerationUp = tmpConfig.NPC_N2OAccelerationUp;
			}
			else {
				tmpEnemy.Acceleration = tmpPara.GetAcceleration() * Mathf.Pow(1 - tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.AccelerationDecay = tmpPara.GetAccelerationFactor() * Mathf.Pow(1 + tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.Hp = tmpConfig.MatchParam_Value.Length >= 3 ? tmpConfig.MatchParam_Value[2] : tmpPara.GetMaxHP();
				tmpEnemy.N2OMaxSpeedUp = tmpPara.GetNo2MaxSpeedUp() * Mathf.Pow(1 - tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				tmpEnemy.N2O = tmpPara.GetNo2MaxValue();
				tmpEnemy.N2OAccelerationUp = tmpPara.GetNo2SpeedUp(0) * Mathf.Pow(1 - tmpConfig.NPC_Decay, tmpConfig.NPC_Count - 1 - tmpi);
				// Player-derived AIs also get a property factor range and time from AI_Mode_Value
				// indices 0, 1 and 3.
				tmpEnemy.PropertyFactorMin = tmpConfig.AI_Mode_Value[0];
				tmpEnemy.PropertyFactorMax = tmpConfig.AI_Mode_Value[1];
				tmpEnemy.PropertyFactorTime = tmpConfig.AI_Mode_Value[3];
			}

			tmpEnemy.ControlLevel = tmpConfig.NPC_React;
			tmpEnemy.DriveLevel = tmpConfig.NPC_DriveTec;
			tmpEnemy.DriftLevel = tmpConfig.NPC_DriftTec;
			
			// NPC_AI must have at least nine entries, read in this fixed order.
			tmpEnemy.OverTakeTimeProbability = tmpConfig.NPC_AI[0];
			tmpEnemy.OverTakeMin = tmpConfig.NPC_AI[1];
			tmpEnemy.OverTakeMax = tmpConfig.NPC_AI[2];
			tmpEnemy.MinNo2Time = tmpConfig.NPC_AI[3];
			tmpEnemy.MaxNo2Time = tmpConfig.NPC_AI[4];
			tmpEnemy.MinWaitTime = tmpConfig.NPC_AI[5];
			tmpEnemy.MaxWaitTime = tmpConfig.NPC_AI[6];
			tmpEnemy.OverTakeProbability = tmpConfig.NPC_AI[7];
			tmpEnemy.OverTakeSpaceTime = tmpConfig.NPC_AI[8];
			tmpEnemy.Pos = GetStartPos(tmpi, DataConfigGame.CarrerPlayerPos);
			tmpEnemy.AI_Mode = tmpConfig.AI_Mode;
			tmpInfo.mEnemyInfo.Add(tmpEnemy);
		}
		return tmpInfo;
	}

	/// <summary>
	/// Returns the grid slot for AI Current. Slots run from a start index taken from the VIP
	/// config, or 12 without one, and skip the player's slot: with start 2 and player slot 4, AIs 0
	/// to 3 get 2, 3, 5 and 6.
	/// </summary>
	protected int GetAIStartPos(int Current, int PlayerPos)
	{
		int StartIndex = DataConfigVip.Singleton().GetConfigInfo(VIP) == null ? 12 : DataConfigVip.Singleton().GetConfigInfo(VIP).StartPos;
		if(StartIndex > PlayerPos)
		{
			return StartIndex + Current;
		}
		if(StartIndex + Current < PlayerPos)
		{
			return StartIndex + Current;
		}
		return StartIndex + Current + 1;
	}
	//可以重载该函数差异化布阵
	protected virtual int GetStartPos(int Current, int PlayerPos)
	{
		return GetAIStartPos(Current , PlayerPos);
	}
	private void StartDownload()
	{
		// Requests the URL at CurrentIndex; the result arrives through
		// EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS.
		SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD, URLPath[CurrentIndex]);
	}
	void OnEnable()
	{
		RegistListen (GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, 
		            OnListenDownloadSuccess);
	}
	void OnDisable()
	{
		UnRegistListen (GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD_SUCCESS, 
		              OnListenDownloadSuccess);
	}
	object OnListenDownloadSuccess(object pSender)
	{
		// The payload is '|'-separated, and only its first field is kept as the AI path.
		string[] tmpList = ((string)pSender).Split('|');
		AIPath.Add(tmpList[0]);
		CurrentIndex ++;
		// After the last URL the game starts; otherwise the next download is scheduled. Both
		// happen through Update.
		if(CurrentIndex >= URLPath.Length)
		{
			mStartGame = true;
			return null;
		}
		mDownloadNext = true;
		return null;
	}
	/// <summary>
	/// Flags set by the success handler. Update waits more than one second on each before acting,
	/// and each flag's timer resets when it fires.
	/// </summary>
	private bool mDownloadNext = false;
	private float mDownloadNextTiemr = 0;
	private bool mStartGame = false;
	private float mStartGameTiemr = 0;
	void Update()
	{
		if(mDownloadNext)
		{
			mDownloadNextTiemr += Time.deltaTime;
			if(mDownloadNextTiemr > 1)
			{
				mDownloadNext = false;
				mDownloadNextTiemr = 0;
				StartDownload();
			}
		}
		if(mStartGame)
		{
			mStartGameTiemr += Time.deltaTime;
			if(mStartGameTiemr > 1)
			{
				mStartGame = false;
				mStartGameTiemr = 0;
				StartGame();
			}
		}
	}
}

/*
 * Runs the in-race pause menu. When the object wakes it records the scene's main type and sends
 * both stop events, and its buttons resume the run, open settings, or ask the server to transfer
 * to scene object 1000. Restart and exit each set a flag before sending the same transfer request.
 * When the enter-scene or PvP-change reply arrives, that flag decides between returning to the
 * main interface and reloading with the start screen of the mode just left. Replies during a
 * relogin are ignored, and a finished relogin clears both flags.
 */
using System.Collections.Generic;

public class UIMainGameStop : UIBase
{
	/// <summary>
	/// Set in Awake from the scene's m_MainType; it stays 0 when no scene manager exists, and
	/// ClickReturn then treats it like any type other than 7.
	/// </summary>
	uint mCacheSceneType;
	bool IsReStart = false;
	bool IsExit = false;

	void Awake()
	{
		if (GameSceneManager.Singleton() != null)
		{
			mCacheSceneType = GameSceneManager.Singleton().mCurrentLevel.m_MainType;
		}

		// Both stop events are sent as soon as the menu object wakes, before any button is
		// pressed.
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP_PRE_CONTINUE);
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
	}

	void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE, OnHandleRepEnterScene);
		RegistListen(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleReLogin);
	}

	void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE, OnHandleRepEnterScene);
		UnRegistListen(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleReLogin);

	}

	public void ClickReturn()
	{
		// Type 7 resumes the run directly; every other type disables the network condition check
		// and sends the pre-continue event instead.
		if (mCacheSceneType != 7)
		{
			LogManager.LogWarning("Disable Heart!!!!");
			SendEvent(GameEvent.WebEvent.EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK, false);
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_CONTINUE);
		}
		else
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
		}
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainGameStop");
	}

	public void ClickSetting()
	{
		// The settings screen is shown before this menu hides itself.
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGameSetting");
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainGameStop");
	}

	public void ClickReStart()
	{
		// IsReStart and IsExit keep a second press from sending another transfer request; only
		// OnHandleReLogin clears them.
		if (IsReStart)
		{
			return;
		}
		IsReStart = true;

		LogManager.LogWarning("Enable Heart!!!!");
		SendEvent(GameEvent.WebEvent.EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK, true);

		// Restart and exit send the same request, and the flag set before it decides what happens
		// when the reply arrives.
		zenvodor.protocol.c2ss.ReqTransfer send = new zenvodor.protocol.c2ss.ReqTransfer();
		send.dst_scene_obj_idx = 1000;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, send);
	}

	public void ClickExit()
	{
		if (IsExit)
		{
			return;
		}
		IsExit = true;


		LogManager.LogWarning("Enable Heart!!!!");
		SendEvent(GameEvent.WebEvent.EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK, true);

		zenvodor.protocol.c2ss.ReqTransfer send = new zenvodor.protocol.c2ss.ReqTransfer();
		send.dst_scene_obj_idx = 1000;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, send);
	}

	object OnHandleReLogin(object arg)
	{
		// Clearing both flags after a relogin lets the player press restart or exit again.
		IsExit = false;
		IsReStart = false;
		return null;
	}

	object OnHandleRepEnterScene(object arg)
	{
		bool IsRelogin = NetReLoginFlow.Singleton().GetIsRelogin();

		// During a relogin the reply is dropped and both flags stay set.
		if (IsRelogin)
		{
			return null;
		}

		// Exit is checked first, so it wins when both flags are set.
		if (IsExit)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);

			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");

			// Exit shows the main interface and then loads level 1000 with the team-challenge main
			// type, sub type 0 and map Scene_0_1.
			DataLevelSendInfo m_CurrentCopy = new DataLevelSendInfo();
			m_CurrentCopy.ID = 1000;
			m_CurrentCopy.MainType = (uint)zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION;
			m_CurrentCopy.SubType = 0;
			m_CurrentCopy.MapPrefab = "Scene_0_1";
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, m_CurrentCopy);
		}
		else if (IsReStart)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainGameStop");
			
			DataLevelSendInfo m_CurrentCopy = new DataLevelSendInfo();
			// For modes other than the two challenge types the start screen is shown now; for
			// those two it is added to the level data's mCacheShowUIInfo list instead.
			if (GameSceneManager.Singleton().mCurrentLevel.MainType != zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION && GameSceneManager.Singleton().mCurrentLevel.MainType != zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ShowUIInfoByMainType());
				
				// Big league also opens UIBigLeague, because ShowUIInfoByMainType maps that mode
				// to UIMainInterface.
				if (GameSceneManager.Singleton().mCurrentLevel.MainType == zenvodor.app.scene.CompetitionType.eBIG_LEAGUE)
				{
					SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeague");
				}
			}
			else
			{
				m_CurrentCopy.mCacheShowUIInfo.Add(ShowUIInfoByMainType());	
			}

			// Restart then loads the same level 1000 as exit.
			m_CurrentCopy.ID = 1000;
			m_CurrentCopy.MainType = (uint)zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION;
			m_CurrentCopy.SubType = 0;
			m_CurrentCopy.MapPrefab = "Scene_0_1";
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, m_CurrentCopy);
		}


		return null;
	}

	/// <summary>
	/// Maps the current level's main type to the UI to open and its argument, which is a level ID,
	/// a car ID, a list of user car IDs, a level index or a RaceInfo; some types carry no argument.
	/// </summary>
	public ShowUIInfo ShowUIInfoByMainType()
	{
		ShowUIInfo mInfo = new ShowUIInfo();

		switch (GameSceneManager.Singleton().mCurrentLevel.MainType)
		{
			case zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION:
				mInfo.UIName = "UICareerRacingStartInterface";
				mInfo.pSender = GameSceneManager.Singleton().mCurrentLevel.m_ID;
				break;
			case zenvodor.app.scene.CompetitionType.eGREENHAND_COMPETITION:
				mInfo.UIName = "UICareerRacingStartInterface";
				mInfo.pSender = GameSceneManager.Singleton().mCurrentLevel.m_ID;
				break;
			case zenvodor.app.scene.CompetitionType.eCAR_MASTER_COMPETITION:
				mInfo.UIName = "UIOwnersRacingStartInterface";
				mInfo.pSender = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.mParameter.mCarID;
				break;
			case zenvodor.app.scene.CompetitionType.eCLASSICAL_COMPETITION:
				mInfo.UIName = "UIClassicRacingStartInterface";
				mInfo.pSender = GameSceneManager.Singleton().mCurrentLevel.m_ID;
				break;
			case zenvodor.app.scene.CompetitionType.eRELAY_COMPETITION:
				mInfo.UIName = "UIRelayRacingStartInterface";
				List<uint> mTemp = new List<uint>();
				// Collects the car ID of each user car, in list order.
				foreach (GameCarPlayer m_Temp in ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_UserCarList)
				{
					mTemp.Add(m_Temp.mParameter.mCarID);
				}
				mInfo.pSender = mTemp;
				break;
			case zenvodor.app.scene.CompetitionType.eREWARD_COMPETITION:
				mInfo.UIName = "UIRewardRacingStartInterface";
				break;
			case zenvodor.app.scene.CompetitionType.eCARTEAM_COMPETITION:
				mInfo.UIName = "UITeamRacingStartInterface";
				mInfo.pSender = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).levelIndex;
				break;
			case zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION:
				mInfo.UIName = "UIOnlineRaceModelSelection";
				break;
			case zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION:
				RaceInfo mRaceInfo = new RaceInfo();
				// The argument holds the player car's TypeId and the level index as carQuality.
				mRaceInfo.selectedCarIDs.Add(((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.mParameter.m_Info.TypeId);
				mRaceInfo.carQuality = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).levelIndex;
				mInfo.UIName = "UIBigRewardRacingStartInterface";
				mInfo.pSender = mRaceInfo;
				break;
			case zenvodor.app.scene.CompetitionType.eWORLD_COMPETITION:
				mInfo.UIName = "UIWorldMatch";
				break;
			case zenvodor.app.scene.CompetitionType.eDISTANCE_COMPETITION:
				mInfo.UIName = "UIDistanceChallengeInterface";
				break;
			case zenvodor.app.scene.CompetitionType.eBIG_LEAGUE:
				mInfo.UIName = "UIMainInterface";
				break;
			case zenvodor.app.scene.CompetitionType.eDRIFT_COMPETITION:
				mInfo.UIName = "UIDriftChallengeInterface";
				break;

			case zenvodor.app.scene.CompetitionType.eMADMAN_COMPETITION:
				mInfo.UIName = "UICrazyMenRankInterface";
				mInfo.pSender = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).levelIndex;
				break;
			case zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION:
				mInfo.UIName = "UICarChallengeRacingInterface";
				break;
			case zenvodor.app.scene.CompetitionType.eGOLD_COMPETITION:
				mInfo.UIName = "UIGlodenRacingInterface";
				break;
			case zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION:
				mInfo.UIName = "UIGlodenRacingInterface";
				break;
			case zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION:
				mInfo.UIName = "UICarTeamChallengeRacingInterface";
				break;
			default:
				// Unknown types fall back to the main interface and log an error.
				mInfo.UIName = "UIMainInterface";
				LogManager.LogError("unhandle type:" + GameSceneManager.Singleton().mCurrentLevel.MainType);
				break;
		}

		return mInfo;
	}
}

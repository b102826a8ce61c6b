/*
 * Runs the pursuit-failed screen: it plays its sound scaled by the effect volume, and the return
 * button sends a transfer request. When the enter-scene reply arrives outside a relogin, it picks
 * the UI to show from the current level's main and sub type. It then requests init of level 1000,
 * main type 13, map "Scene_0_1". For car-challenge and team-challenge competitions the UI request
 * is stored in that level data instead of being sent at once.
 */
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

public class UIMainGame_Component_PursueFailed : Controller
{
	private void Start()
	{
		// The configured source volume is scaled once, when the component starts.
		base.audio.volume *= SoundManager.Singleton().m_SoundEffect.GetVolume();
		base.audio.Play();
	}

	private void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
	}

	private void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
	}

	public void ClickReturn()
	{
		ReqTransfer evt = new ReqTransfer();
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, evt);
	}

	private object OnHandleEnterScene(object pSender)
	{
		bool isRelogin = NetReLoginFlow.Singleton().GetIsRelogin();
		// During a relogin nothing is shown and no level init is sent.
		if (isRelogin)
		{
			return null;
		}
		ShowUIInfo showUIInfo = new ShowUIInfo();
		if (GameSceneManager.Singleton().mCurrentLevel != null)
		{
			if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == 11)
			{
				showUIInfo.UIName = "UICrazyMenRankInterface";
				// Main type 11 maps the sub type's rule to pSender 0 to 3; any other rule falls
				// back to 0.
				switch ((JalvoLiaRuleType)(int)GameSceneManager.Singleton().mCurrentLevel.m_SubType)
				{
				case JalvoLiaRuleType.Mad_Race:
					showUIInfo.pSender = 0;
					break;
				case JalvoLiaRuleType.Mad_Drift:
					showUIInfo.pSender = 1;
					break;
				case JalvoLiaRuleType.Mad_Shoot:
					showUIInfo.pSender = 2;
					break;
				case JalvoLiaRuleType.Mad_Pursue:
					showUIInfo.pSender = 3;
					break;
				default:
					showUIInfo.pSender = 0;
					break;
				}
			}
			else if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == 3)
			{
				showUIInfo.UIName = "UIClassicRacingStartInterface";
				showUIInfo.pSender = GameSceneManager.Singleton().mCurrentLevel.m_ID;
			}
			else if (GameSceneManager.Singleton().mCurrentLevel.m_MainType != 14)
			{
				if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == 12)
				{
					showUIInfo.UIName = "UICarChallengeRacingInterface";
				}
				else if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == 13)
				{
					showUIInfo.UIName = "UICarTeamChallengeRacingInterface";
				}
				else if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == 0)
				{
					showUIInfo.UIName = "UICareerRacingStartInterface";
					showUIInfo.pSender = GameSceneManager.Singleton().mCurrentLevel.m_ID;
				}
				else
				{
					// Every main type not handled above opens the team racing interface with no
					// payload.
					showUIInfo.UIName = "UITeamRacingInterface";
					showUIInfo.pSender = null;
				}
			}
		}
		else
		{
			showUIInfo.UIName = "UIMainInterface";
			showUIInfo.pSender = null;
		}
		DataLevelSendInfo dataLevelSendInfo = new DataLevelSendInfo();
		// This test uses the MainType enum, not m_MainType; with no current level the UI request
		// is sent at once.
		if (GameSceneManager.Singleton().mCurrentLevel == null || (GameSceneManager.Singleton().mCurrentLevel.MainType != zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION && GameSceneManager.Singleton().mCurrentLevel.MainType != zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION))
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
		}
		else
		{
			dataLevelSendInfo.mCacheShowUIInfo.Add(showUIInfo);
		}
		// The level init below is sent on every path past the relogin check, after the UI request
		// is sent or cached.
		dataLevelSendInfo.ID = 1000u;
		dataLevelSendInfo.MainType = 13u;
		dataLevelSendInfo.SubType = 0u;
		dataLevelSendInfo.MapPrefab = "Scene_0_1";
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevelSendInfo);
		return null;
	}
}

/*
 * Runs the waiting room shown before an online PvP race, from joining a room to handing off into
 * the race scene. ShowUI takes the RaceInfo, puts the local player in playersInfo, sends the join
 * request, raises the mask and arms a 15 s timeout. Server replies registered in OnEnable update
 * playersInfo and rebuild the grid. The car-list notification builds mCacheSendInfo, decides who
 * drives each robot and starts the countdown. The enter-scene reply then either acknowledges the
 * load or fills in the level data and fires the events that start the race.
 */
using System;
using System.Collections.Generic;
using zenvodor.app.scene;
using zenvodor.app.team;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UIOnlineRaceStartInterface : UIBase
{
	public UnityEngine.Object itemPrefab;

	public UnityEngine.Object item_AlphaPrefab;

	public UILabel playerCount;

	public UILabel countDownLabel;

	public UILabel titleLabel;

	public UILabel textLabel;

	public UIButton cancelButton;

	public UIGrid grid;

	public GameObject preMask;

	private LevelDataInfo currentLevelData;

	private List<OnlinePlayerInfo> playersInfo = new List<OnlinePlayerInfo>();

	private RaceInfo raceInfo;

	/// <summary>
	/// Starts just above 5 so that the (int) cast shows "5" on the first frames of the countdown.
	/// CountDown resets it to exactly 5 when it finishes.
	/// </summary>
	private float currentTimeSpan = 5.05f;

	private bool canCountDown;

	private ulong sceneObjID;

	private uint serverID;

	/// <summary>
	/// Collects frame time between scale-tween pulses, so the countdown label pulses about once per
	/// second.
	/// </summary>
	private float durationSpan;

	private TweenScale_Extern tweenScale;

	private DataConfigCar configCarInstance;

	private List<DataLevelEnemySendInfo> carDataInfo = new List<DataLevelEnemySendInfo>();

	/// <summary>
	/// While this flag is set, ReqFriendCountDown waits reqFriendTimeSpan seconds and then
	/// re-enables the cancel button. RefreshPlayersPanelInfo clears the flag.
	/// </summary>
	private bool canReqFri;

	private float reqFriendTimeSpan = 30f;

	/// <summary>
	/// Built on the first car-list notification and reused afterwards, so entries are appended.
	/// EnterScene only sends it if it exists.
	/// </summary>
	private DataLevelSendInfo mCacheSendInfo;

	private DataLevelCarSendInfo tmpUserInfo;

	private bool IsReceivePVPInfo;

	private bool IsReceiveEnterScene;

	/// <summary>
	/// The number of slots the grid is padded to, counting real player items and placeholder items
	/// together.
	/// </summary>
	private int m_ColumnLimit = 6;

	/// <summary>
	/// Reads raceInfo, so it relies on ShowUI having already received a non-null RaceInfo. The
	/// title label joins the grade text from GetRaceDegree with a fixed suffix.
	/// </summary>
	private void Start()
	{
		RaceDataInfo targetRace = DataConfigRace.Singleton().GetTargetRace(7u, MainType.None);
		if (targetRace != null)
		{
			SetTitle(targetRace.Name);
		}
		else
		{
			SetTitle("在线赛");
		}
		UIEventListener.Get(cancelButton.gameObject).onClick = QuitRoom;
		titleLabel.text = GetRaceDegree(raceInfo.m_RaceModel, (int)raceInfo.carQuality) + "比赛即将开始";
	}

	/// <summary>
	/// The handlers are registered only while the object is enabled and removed in OnDisable, so
	/// replies that arrive while it is hidden are not handled.
	/// </summary>
	private void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_GROUP_ADD, OnHandleReceivePVPInfo);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_QUIT, OnHandleReceivePVPInfo);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_PVP_CAR_INFO, OnHandlePVPCarInfo);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleWebReloginReady);
	}

	private void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_GROUP_ADD, OnHandleReceivePVPInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_QUIT, OnHandleReceivePVPInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_PVP_CAR_INFO, OnHandlePVPCarInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnHandleWebReloginReady);
	}

	private void Update()
	{
		CountDown();
		ReqFriendCountDown();
	}

	/// <summary>
	/// Counts down 30 s while the flag is set and the mode is not the quit model. It then clears
	/// the flag, resets the timer for next time, and makes the cancel button clickable and no
	/// longer grayed.
	/// </summary>
	private void ReqFriendCountDown()
	{
		if (canReqFri && raceInfo.m_RaceModel != PvpModel._ONLINE_MODEL_QUIT_)
		{
			if (reqFriendTimeSpan > 0f)
			{
				reqFriendTimeSpan -= Time.deltaTime;
				return;
			}
			canReqFri = false;
			reqFriendTimeSpan = 30f;
			cancelButton.SetEnable(true);
			cancelButton.tweenTarget.GetComponent<UISprite>().m_IsGray = false;
		}
	}

	/// <summary>
	/// Runs only after OnHandlePVPCarInfo sets canCountDown. Each frame it subtracts the frame time
	/// and shows the whole seconds left. For example, 2.7 s left displays "2", so the last second
	/// shows "0".
	/// </summary>
	private void CountDown()
	{
		if (!canCountDown)
		{
			return;
		}
		if (currentTimeSpan > 0f)
		{
			currentTimeSpan -= Time.deltaTime;
			countDownLabel.text = ((int)currentTimeSpan).ToString();
			// Once a full second has built up, one second is subtracted and the scale tween is
			// replayed from its start. On that frame durationSpan does not grow.
			if (durationSpan >= 1f)
			{
				durationSpan -= 1f;
				if (tweenScale == null)
				{
					tweenScale = countDownLabel.gameObject.GetComponent<TweenScale_Extern>();
				}
				tweenScale.ResetToBeginning();
				tweenScale.PlayForward();
			}
			else
			{
				durationSpan += Time.deltaTime;
			}
		}
		else
		{
			// When the countdown ends it stops, resets to 5 s, and gives the server another 15 s
			// to send the enter-scene reply. If the reply does not come, NoRepEnterScene leaves
			// the room.
			canCountDown = false;
			currentTimeSpan = 5f;
			Invoke("NoRepEnterScene", 15f);
		}
	}

	/// <summary>
	/// Asks to join a room for the chosen mode with the first selected car. The car's ID is looked
	/// up in the user's car port, so that car must be there.
	/// </summary>
	private void SendJoin()
	{
		ReqPvpAdd reqPvpAdd = new ReqPvpAdd();
		reqPvpAdd.model_type = raceInfo.m_RaceModel;
		reqPvpAdd.car_idx = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(raceInfo.selectedCarIDs[0])
			.m_CarID;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PVP_ADD, reqPvpAdd);
	}

	/// <summary>
	/// The timeout path, reached either from ShowUI or after the countdown. It shows a one-button
	/// tip whose callback logs the player out of the fight, and it sends the quit request straight
	/// away.
	/// </summary>
	private void NoRepEnterScene()
	{
		LogManager.Log("由于服务器长时间没应答，你已经自动退出房间！");
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_ONLINE_CANNOTENTER"), new string[1]
		{
			Localization.Get("COMMON_KNOW")
		}, null, TipControl));
		SendQuit();
	}

	/// <summary>
	/// The callback for the tip button. It ignores which button was pressed and what was passed.
	/// </summary>
	private void TipControl(int vIndex, object vObj)
	{
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
	}

	private void QuitRoom(GameObject arg)
	{
		SendQuit();
	}

	/// <summary>
	/// Only the request is sent here. playersInfo is changed only by server replies.
	/// </summary>
	private void SendQuit()
	{
		ReqPvpQuit data = new ReqPvpQuit();
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PVP_QUIT, data);
	}

	/// <summary>
	/// Handles both the join reply and the quit reply. A join reply lists members; robots take
	/// their ID, name, score, car and avatar from robotInfo, and real players get a car score
	/// computed from their server car data. A member already in playersInfo is removed and added
	/// again at the end, so repeated IDs never duplicate. A quit reply removes that ID and shows a
	/// tip when the room was cancelled. Every call ends by rebuilding the grid.
	/// </summary>
	private object OnHandleReceivePVPInfo(object pSender)
	{
		if (pSender is RepPvpGroupAdd)
		{
			RepPvpGroupAdd repPvpGroupAdd = (RepPvpGroupAdd)pSender;
			for (int i = 0; i < repPvpGroupAdd.amount; i++)
			{
				OnlinePlayerInfo onlinePlayerInfo = new OnlinePlayerInfo();
				uint num;
				if (repPvpGroupAdd.elems[i].is_robot == 1)
				{
					num = repPvpGroupAdd.elems[i].robotInfo.robot_id;
					onlinePlayerInfo.Name = repPvpGroupAdd.elems[i].robotInfo.name;
					onlinePlayerInfo.isRobot = true;
					onlinePlayerInfo.carScore = repPvpGroupAdd.elems[i].robotInfo.car_score;
					onlinePlayerInfo.carID = repPvpGroupAdd.elems[i].robotInfo.car_tmp_idx;
					onlinePlayerInfo.pictureId = repPvpGroupAdd.elems[i].robotInfo.avatar_idx;
				}
				else
				{
					onlinePlayerInfo.isRobot = false;
					num = repPvpGroupAdd.elems[i].playerInfo.char_id;
					onlinePlayerInfo.Name = repPvpGroupAdd.elems[i].playerInfo.name;
					onlinePlayerInfo.carScore = GetTotalCarScore(ConvertServerDataToLocalData(repPvpGroupAdd.elems[i].playerInfo.car_info));
					onlinePlayerInfo.carID = repPvpGroupAdd.elems[i].playerInfo.car_info.template_idx;
					onlinePlayerInfo.pictureId = repPvpGroupAdd.elems[i].playerInfo.avatar_idx;
				}
				onlinePlayerInfo.char_id = num;
				// Robot IDs and player character IDs share the same char_id key in playersInfo.
				if (IsContainPlayer(num))
				{
					RemovePlayer(num);
				}
				playersInfo.Add(onlinePlayerInfo);
			}
		}
		else if (pSender is RepPvpGroupQuit)
		{
			RepPvpGroupQuit repPvpGroupQuit = (RepPvpGroupQuit)pSender;
			RemovePlayer(repPvpGroupQuit.char_idx);
			if (repPvpGroupQuit.quit_type == GroupOPType.GROUP_CANCEL)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_ONLINE_CANCEL"), new string[1]
				{
					Localization.Get("COMMON_KNOW")
				}));
			}
		}
		RefreshPlayersPanelInfo();
		return null;
	}

	/// <summary>
	/// Reached when the server sends the room's full car list. It first merges the members into
	/// playersInfo the same way the join reply does. It then calls RefreshPlayersInfo, so every
	/// entry gets its activeNet and controller before the race data reads them back.
	/// </summary>
	private object OnHandlePVPCarInfo(object pSender)
	{
		LogManager.Log("服务端玩家赛车数据！");
		NotifyPvpCarInfoList notifyPvpCarInfoList = pSender as NotifyPvpCarInfoList;
		if (mCacheSendInfo == null)
		{
			mCacheSendInfo = new DataLevelSendInfo();
			mCacheSendInfo.IsCouldOverTake = false;
			DataUserCarPort userCarPort = DataUserManager.Singleton().GetUserCarPort();
			mCacheSendInfo.mMainCharacterInfo = new List<DataLevelCarSendInfo>();
			mCacheSendInfo.mEnemyInfo = new List<DataLevelEnemySendInfo>();
		}
		for (int i = 0; i < notifyPvpCarInfoList.amount; i++)
		{
			OnlinePlayerInfo onlinePlayerInfo = new OnlinePlayerInfo();
			uint num;
			if (notifyPvpCarInfoList.elems[i].is_robot == 1)
			{
				onlinePlayerInfo.isRobot = true;
				num = notifyPvpCarInfoList.elems[i].robotInfo.robot_id;
				onlinePlayerInfo.Name = notifyPvpCarInfoList.elems[i].robotInfo.name;
				onlinePlayerInfo.carScore = notifyPvpCarInfoList.elems[i].robotInfo.car_score;
				onlinePlayerInfo.carID = notifyPvpCarInfoList.elems[i].robotInfo.car_tmp_idx;
				onlinePlayerInfo.pictureId = notifyPvpCarInfoList.elems[i].robotInfo.avatar_idx;
			}
			else
			{
				onlinePlayerInfo.isRobot = false;
				num = notifyPvpCarInfoList.elems[i].playerInfo.char_idx;
				onlinePlayerInfo.Name = notifyPvpCarInfoList.elems[i].playerInfo.name;
				onlinePlayerInfo.carScore = GetTotalCarScore(ConvertServerDataToLocalData(notifyPvpCarInfoList.elems[i].playerInfo.car_info));
				onlinePlayerInfo.carID = notifyPvpCarInfoList.elems[i].playerInfo.car_info.template_idx;
				onlinePlayerInfo.pictureId = notifyPvpCarInfoList.elems[i].playerInfo.avatar_idx;
			}
			onlinePlayerInfo.char_id = num;
			if (IsContainPlayer(num))
			{
				RemovePlayer(num);
			}
			playersInfo.Add(onlinePlayerInfo);
		}
		RefreshPlayersInfo();
		List<uint> modules = new List<uint>();
		List<uint> parts = new List<uint>();
		// The second pass turns each member into race data. The entry whose ID equals the local
		// user's ID becomes the main character, and every other entry becomes an enemy. Pos is the
		// count of entries already added, so positions run 0, 1, 2, and so on, in list order.
		for (int j = 0; j < notifyPvpCarInfoList.amount; j++)
		{
			uint num;
			if (notifyPvpCarInfoList.elems[j].is_robot == 1)
			{
				num = notifyPvpCarInfoList.elems[j].robotInfo.robot_id;
			}
			else
			{
				num = notifyPvpCarInfoList.elems[j].playerInfo.char_idx;
			}
			if (num == DataUserManager.Singleton().GetUserInfo().ID)
			{
				tmpUserInfo = new DataLevelCarSendInfo();
				tmpUserInfo.CarID = notifyPvpCarInfoList.elems[j].playerInfo.car_info.template_idx;
				tmpUserInfo.ModelID = CarGirlDataManager.Singleton().GetGirlList();
				tmpUserInfo.ControlLevel = notifyPvpCarInfoList.elems[j].playerInfo.control_level;
				tmpUserInfo.DriveLevel = notifyPvpCarInfoList.elems[j].playerInfo.reaction_level;
				tmpUserInfo.DriftLevel = notifyPvpCarInfoList.elems[j].playerInfo.drift_level;
				tmpUserInfo.No2Level_2 = notifyPvpCarInfoList.elems[j].playerInfo.injection_two_level;
				tmpUserInfo.No2Level_3 = notifyPvpCarInfoList.elems[j].playerInfo.injection_ultimate_level;
				tmpUserInfo.FleetSkill = FleetMyData.Instance().GetSkillList(GroupSkillType.GROUP_SKILL_NULL);
				tmpUserInfo.Pos = mCacheSendInfo.mMainCharacterInfo.Count + mCacheSendInfo.mEnemyInfo.Count;
				tmpUserInfo.UserID = num;
				tmpUserInfo.PictureId = notifyPvpCarInfoList.elems[j].playerInfo.avatar_idx;
				tmpUserInfo.CharacterLevel = (int)notifyPvpCarInfoList.elems[j].playerInfo.racer_lv;
				tmpUserInfo.ActiveNet = JalvoLiaCarNetType.MainCharacter;
				// The module and part lists are declared outside the loop and filled here only for
				// the local player's car.
				for (int k = 0; k < notifyPvpCarInfoList.elems[j].playerInfo.car_info.modules.Length; k++)
				{
					modules.Add(notifyPvpCarInfoList.elems[j].playerInfo.car_info.modules[k]);
				}
				for (int l = 0; l < notifyPvpCarInfoList.elems[j].playerInfo.car_info.parts.Length; l++)
				{
					parts.Add(notifyPvpCarInfoList.elems[j].playerInfo.car_info.parts[l]);
				}
				// UnitInfo gets a new DataCarInfo only when the server sent at least one module
				// and at least one part.
				if (modules.Count > 0 && parts.Count > 0)
				{
					tmpUserInfo.UnitInfo = new DataCarInfo(0uL, notifyPvpCarInfoList.elems[j].playerInfo.car_info.template_idx, 0u, modules.ToArray(), parts.ToArray());
				}
				// The super speed-up count is not in the server data. It is copied from the user's
				// own car of the same template when that car is owned.
				if (DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(tmpUserInfo.CarID) != null)
				{
					tmpUserInfo.UnitInfo.m_SuperSpeedUPTimes = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(tmpUserInfo.CarID).m_SuperSpeedUPTimes;
				}
				tmpUserInfo.UnitInfo.m_PaintInfo = new NotifyRaceCarSuitPaintList();
				tmpUserInfo.UnitInfo.m_PaintInfo.curr_idx = notifyPvpCarInfoList.elems[j].playerInfo.painting_info;
				tmpUserInfo.UnitInfo.m_ColorInfo = notifyPvpCarInfoList.elems[j].playerInfo.bin_car_color;
				mCacheSendInfo.mMainCharacterInfo.Add(tmpUserInfo);
			}
			else
			{
				DataLevelEnemySendInfo dataLevelEnemySendInfo = new DataLevelEnemySendInfo();
				List<ModelConfigInfo> list;
				// A robot enemy carries only its car, name, avatar and model list. Its stats are
				// filled in after this loop from the best car parameter.
				if (notifyPvpCarInfoList.elems[j].is_robot == 1)
				{
					OnlinePlayerInfo playerInfo = GetPlayerInfo(DataUserManager.Singleton().GetUserInfo().ID);
					dataLevelEnemySendInfo.CarID = notifyPvpCarInfoList.elems[j].robotInfo.car_tmp_idx;
					dataLevelEnemySendInfo.UserName = notifyPvpCarInfoList.elems[j].robotInfo.name;
					dataLevelEnemySendInfo.PictureId = notifyPvpCarInfoList.elems[j].robotInfo.avatar_idx;
					list = FriendsDataManager.Instance.GetGirlList(notifyPvpCarInfoList.elems[j].robotInfo.car_gril_data);
				}
				else
				{
					dataLevelEnemySendInfo.ControlLevel = notifyPvpCarInfoList.elems[j].playerInfo.control_level;
					dataLevelEnemySendInfo.DriveLevel = notifyPvpCarInfoList.elems[j].playerInfo.reaction_level;
					dataLevelEnemySendInfo.DriftLevel = notifyPvpCarInfoList.elems[j].playerInfo.drift_level;
					dataLevelEnemySendInfo.No2Level_2 = notifyPvpCarInfoList.elems[j].playerInfo.injection_two_level;
					dataLevelEnemySendInfo.No2Level_3 = notifyPvpCarInfoList.elems[j].playerInfo.injection_ultimate_level;
					dataLevelEnemySendInfo.CarID = notifyPvpCarInfoList.elems[j].playerInfo.car_info.template_idx;
					dataLevelEnemySendInfo.UnitInfo = ConvertServerDataToLocalData(notifyPvpCarInfoList.elems[j].playerInfo.car_info);
					dataLevelEnemySendInfo.UnitInfo.m_PaintInfo = new NotifyRaceCarSuitPaintList();
					dataLevelEnemySendInfo.UnitInfo.m_PaintInfo.curr_idx = notifyPvpCarInfoList.elems[j].playerInfo.painting_info;
					dataLevelEnemySendInfo.CharacterLevel = (int)notifyPvpCarInfoList.elems[j].playerInfo.racer_lv;
					dataLevelEnemySendInfo.UserName = notifyPvpCarInfoList.elems[j].playerInfo.name;
					dataLevelEnemySendInfo.PictureId = notifyPvpCarInfoList.elems[j].playerInfo.avatar_idx;
					list = FriendsDataManager.Instance.GetGirlList(notifyPvpCarInfoList.elems[j].playerInfo.car_gril_data);
					dataLevelEnemySendInfo.UnitInfo.m_ColorInfo = notifyPvpCarInfoList.elems[j].playerInfo.bin_car_color;
				}
				// Both values come from playersInfo, which RefreshPlayersInfo filled just before.
				// Every member was added to playersInfo in the first loop, so the lookup finds it.
				dataLevelEnemySendInfo.ActiveNet = GetPlayerInfo(num).activeNet;
				dataLevelEnemySendInfo.ControlID = GetPlayerInfo(num).beControledID;
				dataLevelEnemySendInfo.Pos = mCacheSendInfo.mMainCharacterInfo.Count + mCacheSendInfo.mEnemyInfo.Count;
				dataLevelEnemySendInfo.UserID = num;
				// The model IDs are taken from the model config entries that GetGirlList returns
				// for the server data.
				uint[] array = new uint[list.Count];
				for (int m = 0; m < list.Count; m++)
				{
					array[m] = list[m].ID;
				}
				dataLevelEnemySendInfo.ModelID = array;
				mCacheSendInfo.mEnemyInfo.Add(dataLevelEnemySendInfo);
			}
		}
		// Both kinds of robot get the performance of the fastest non-robot car, with acceleration
		// raised by 1%. Their skill levels rise with list index: the enemy at index 0 gets level 2
		// and the one at index 2 gets level 4. Both injection levels are set to 3.
		GameCarParameter bestParameter = GetBestParameter();
		for (int n = 0; n < mCacheSendInfo.mEnemyInfo.Count; n++)
		{
			if (mCacheSendInfo.mEnemyInfo[n].ActiveNet == JalvoLiaCarNetType.MainCharacterRobot || mCacheSendInfo.mEnemyInfo[n].ActiveNet == JalvoLiaCarNetType.OtherRobot)
			{
				mCacheSendInfo.mEnemyInfo[n].Acceleration = bestParameter.GetAcceleration() * 1.01f;
				mCacheSendInfo.mEnemyInfo[n].AccelerationDecay = bestParameter.GetAccelerationFactor();
				mCacheSendInfo.mEnemyInfo[n].Hp = bestParameter.GetMaxHP();
				mCacheSendInfo.mEnemyInfo[n].N2OAccelerationUp = bestParameter.GetNo2SpeedUp(0);
				mCacheSendInfo.mEnemyInfo[n].N2OMaxSpeedUp = bestParameter.GetNo2MaxSpeedUp();
				mCacheSendInfo.mEnemyInfo[n].N2O = bestParameter.GetNo2();
				mCacheSendInfo.mEnemyInfo[n].ControlLevel = (uint)(2 + n);
				mCacheSendInfo.mEnemyInfo[n].DriveLevel = (uint)(2 + n);
				mCacheSendInfo.mEnemyInfo[n].DriftLevel = (uint)(2 + n);
				mCacheSendInfo.mEnemyInfo[n].No2Level_2 = 3u;
				mCacheSendInfo.mEnemyInfo[n].No2Level_3 = 3u;
			}
		}
		// Receiving the car list starts the visible countdown. The mask stays on while the client
		// waits for the enter-scene reply. The room is full: the join's timeout ends, and the
		// countdown starts its own when it is over.
		CancelInvoke("NoRepEnterScene");
		// RefreshPlayersPanelInfo makes the cancel button clickable and ungrays it, so the gray
		// set on the next line must come after that call to stay.
		canCountDown = true;
		RefreshPlayersPanelInfo();
		cancelButton.GetComponentInChildren<UISprite>().m_IsGray = true;
		MaskControl(open: true);
		return null;
	}

	/// <summary>
	/// The candidates are the main player's car plus every enemy marked AI, which
	/// RefreshPlayersInfo assigns to other human players. Candidates are compared by max speed. The
	/// comparison is strict, so on a tie the earlier one wins and the main player is preferred.
	/// </summary>
	private GameCarParameter GetBestParameter()
	{
		List<GameCarParameter> list = new List<GameCarParameter>();
		list.Add(GetParameterWithMainPlayer());
		for (int i = 0; i < mCacheSendInfo.mEnemyInfo.Count; i++)
		{
			if (mCacheSendInfo.mEnemyInfo[i].ActiveNet == JalvoLiaCarNetType.AI)
			{
				list.Add(GetParameterWithAI(i));
			}
		}
		if (list.Count <= 0)
		{
			return null;
		}
		GameCarParameter gameCarParameter = list[0];
		for (int j = 1; j < list.Count; j++)
		{
			if (list[j].GetMaxSpeed() > gameCarParameter.GetMaxSpeed())
			{
				gameCarParameter = list[j];
			}
		}
		return gameCarParameter;
	}

	/// <summary>
	/// Needs the local player to be the first main-character entry. It uses the user's own driver
	/// level.
	/// </summary>
	private GameCarParameter GetParameterWithMainPlayer()
	{
		GameCarParameter gameCarParameter = new GameCarParameter();
		gameCarParameter.InitWithConfig(mCacheSendInfo.mMainCharacterInfo[0].CarID, mCacheSendInfo.mMainCharacterInfo[0].UnitInfo, DataUserManager.Singleton().GetUserInfo().driversLv);
		return gameCarParameter;
	}

	/// <summary>
	/// Uses driver level 0 for that enemy's car.
	/// </summary>
	private GameCarParameter GetParameterWithAI(int Index)
	{
		GameCarParameter gameCarParameter = new GameCarParameter();
		gameCarParameter.InitWithConfig(mCacheSendInfo.mEnemyInfo[Index].CarID, mCacheSendInfo.mEnemyInfo[Index].UnitInfo, 0);
		return gameCarParameter;
	}

	/// <summary>
	/// Any enter-scene reply ends the wait: the mask closes and the timeout is cancelled. The cases
	/// are checked in order. A scene matching serverID is only acknowledged. The fixed scene type
	/// 1000 is acknowledged, shows a tip after a relogin, and hides this screen. Only an arena rule
	/// fills in the level data and enters the race.
	/// </summary>
	private object OnHandleRepEnterScene(object pSender)
	{
		MaskControl(open: false);
		CancelInvoke("NoRepEnterScene");
		EnterScene enterScene = pSender as EnterScene;
		if (enterScene.location.scene_type_idx == serverID)
		{
			SceneResLoaded data = new SceneResLoaded();
			SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, data);
		}
		else if (enterScene.location.scene_type_idx == 1000)
		{
			if (NetReLoginFlow.Singleton().GetIsRelogin())
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_ONLINE_NONET"), new string[1]
				{
					Localization.Get("COMMON_KNOW")
				}));
			}
			SceneResLoaded data2 = new SceneResLoaded();
			SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, data2);
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIOnlineRaceStartInterface");
		}
		else if (enterScene.instance_create_rules.sub_rule_type == InstanceRuleType.IRT_PVP_ARENA)
		{
			EnterScene enterScene2 = pSender as EnterScene;
			currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(enterScene.location.scene_type_idx);
			sceneObjID = enterScene.location.scene_obj_idx;
			mCacheSendInfo.Parm = enterScene.location.scene_obj_idx;
			mCacheSendInfo.Parm_B = raceInfo.m_RaceModel;
			mCacheSendInfo.IsAutoDrive = GlobalConst.IsAutoDriveInPVP;
			mCacheSendInfo.ID = currentLevelData.ID;
			mCacheSendInfo.MainType = (uint)currentLevelData.MainType;
			mCacheSendInfo.SubType = currentLevelData.ExType;
			mCacheSendInfo.MapPrefab = currentLevelData.MapPrefab.ToString();
			// Match parameters are read with defaults. For example, {300, 3} gives a 300 s limit
			// and 3 laps, and an empty array gives 600 s and 2 laps.
			mCacheSendInfo.LimitLap = ((currentLevelData.MatchParam_Value.Length >= 2) ? currentLevelData.MatchParam_Value[1] : 2u);
			mCacheSendInfo.LimitTime = (float)((currentLevelData.MatchParam_Value.Length >= 1) ? currentLevelData.MatchParam_Value[0] : 600u);
			mCacheSendInfo.IsSupple = currentLevelData.PathDirector;
			EnterScene();
		}
		return null;
	}

	/// <summary>
	/// Does nothing until a car list has built mCacheSendInfo. Otherwise it starts the level and
	/// opens the in-game screen and its pre-start screen.
	/// </summary>
	private void EnterScene()
	{
		if (mCacheSendInfo != null)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mCacheSendInfo);
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");
		}
	}

	/// <summary>
	/// Sorts playersInfo by char_id from high to low by swapping pairs. Each robot is then assigned
	/// to the next human player in the list. The cursor num keeps its place between robots and
	/// wraps to 0, so robots are spread across humans. For example, with [H1, R1, H2, R2], R1 goes
	/// to H1 and R2 to H2. The search only stops when it finds a non-robot entry.
	/// </summary>
	private void RefreshPlayersInfo()
	{
		int num = -1;
		for (int i = 0; i < playersInfo.Count; i++)
		{
			for (int j = i + 1; j < playersInfo.Count; j++)
			{
				if (playersInfo[i].char_id < playersInfo[j].char_id)
				{
					OnlinePlayerInfo value = playersInfo[i];
					playersInfo[i] = playersInfo[j];
					playersInfo[j] = value;
				}
			}
		}
		for (int k = 0; k < playersInfo.Count; k++)
		{
			if (playersInfo[k].isRobot)
			{
				while (num < playersInfo.Count)
				{
					num++;
					if (num >= playersInfo.Count)
					{
						num = 0;
					}
					if (!playersInfo[num].isRobot)
					{
						playersInfo[k].beControledID = playersInfo[num].char_id;
						break;
					}
				}
				// A robot driven by the local user is simulated on this client as
				// MainCharacterRobot. Every other robot is OtherRobot.
				if (playersInfo[k].beControledID == DataUserManager.Singleton().GetUserInfo().ID)
				{
					playersInfo[k].activeNet = JalvoLiaCarNetType.MainCharacterRobot;
				}
				else
				{
					playersInfo[k].activeNet = JalvoLiaCarNetType.OtherRobot;
				}
				continue;
			}
			// The local player is the main character, and every other human is marked AI.
			if (playersInfo[k].char_id == DataUserManager.Singleton().GetUserInfo().ID)
			{
				playersInfo[k].activeNet = JalvoLiaCarNetType.MainCharacter;
			}
			else
			{
				playersInfo[k].activeNet = JalvoLiaCarNetType.AI;
			}
		}
		for (int l = 0; l < playersInfo.Count; l++)
		{
			LogManager.Log("玩家信息" + playersInfo[l].Name + " 机器人：" + playersInfo[l].isRobot + " 控制的玩家ID：" + playersInfo[l].beControledID + " ActiveNet:" + playersInfo[l].activeNet);
		}
	}

	/// <summary>
	/// Rebuilds the grid from nothing. Children are destroyed from last to first with
	/// DestroyImmediate, so childCount is already zero when items are counted below.
	/// </summary>
	private void RefreshPlayersPanelInfo()
	{
		for (int num = grid.transform.childCount - 1; num >= 0; num--)
		{
			if (grid.transform.GetChild(num) == null)
			{
				LogManager.LogError("grid.transform.GetChild(" + num + ") is null!");
			}
			UnityEngine.Object.DestroyImmediate(grid.transform.GetChild(num).gameObject);
		}
		int num2 = 0;
		for (int i = 0; i < playersInfo.Count; i++)
		{
			GameObject gameObject = CreateNewItem(num2);
			if (gameObject.GetComponent<UIShowOnlinePlayerInfo>() == null)
			{
				LogManager.LogError("newPlayer.GetComponent<UIShowOnlinePlayerInfo>(" + i + ") is null!");
			}
			gameObject.GetComponent<UIShowOnlinePlayerInfo>().ShowPlayerInfo(playersInfo[i]);
			num2++;
		}
		// Pads the grid to m_ColumnLimit slots. The placeholder's flag depends on its absolute
		// slot index compared with the mode's capacity: 4 for the two four-player modes and 2
		// otherwise. For example, two players in a four-player mode give true for slots 2 and 3
		// and false for slots 4 and 5.
		if (grid.transform.childCount < m_ColumnLimit)
		{
			if (raceInfo == null)
			{
				LogManager.LogError("raceInfo is null!");
			}
			int num3 = (raceInfo.m_RaceModel == PvpModel.ePVP_FOUR_MODEL || raceInfo.m_RaceModel == PvpModel.ePVP_DIAMOND_FOUR_MODEL) ? 4 : 2;
			for (int j = grid.transform.childCount; j < m_ColumnLimit; j++)
			{
				GameObject gameObject2 = CreateNewAlphaItem();
				gameObject2.GetComponent<UIShowOnlinePlayerInfo_Alpha>().ShowPlayerInfo(j < num3);
			}
		}
		grid.Reposition();
		// Builds the count text as tip, count, "/", capacity. The trailing "[-]" is the NGUI tag
		// that closes a color opened in the tip text.
		string[] array = new string[5];
		array[0] = Localization.Get("RACE_ONLINE_TIP");
		array[1] = playersInfo.Count.ToString();
		array[2] = "/";
		array[3] = ((raceInfo.m_RaceModel == PvpModel.ePVP_FOUR_MODEL || raceInfo.m_RaceModel == PvpModel.ePVP_DIAMOND_FOUR_MODEL) ? 4 : 2).ToString();
		array[4] = "[-]";
		playerCount.text = string.Concat(array);
		textLabel.text = Localization.Get("UITIP_CANCEL");
		// Every rebuild leaves the cancel button clickable and ungrayed and stops the wait in
		// ReqFriendCountDown.
		canReqFri = false;
		cancelButton.SetEnable(isEnable: true);
		cancelButton.tweenTarget.GetComponent<UISprite>().m_IsGray = false;
	}

	/// <summary>
	/// A null sender changes nothing. serverID is looked up with carQuality minus one. The local
	/// player is added and shown before the join request is sent, so the grid is never empty while
	/// waiting.
	/// </summary>
	public override void ShowUI(object pSender = null)
	{
		if (pSender != null)
		{
			configCarInstance = DataConfigCar.Singleton();
			raceInfo = (pSender as RaceInfo);
			serverID = DataConfigPVPMatch.Singleton().GetTargetPVPSceneID((uint)raceInfo.m_RaceModel, (uint)(raceInfo.carQuality - 1));
			LogManager.Log("serverID：" + serverID + " m_RaceModel:" + (uint)raceInfo.m_RaceModel + " carQuality:" + raceInfo.carQuality);
			for (int i = 0; i < raceInfo.selectedCarIDs.Count; i++)
			{
				LogManager.Log("车辆ID集合：" + raceInfo.selectedCarIDs[i]);
			}
			OnlinePlayerInfo onlinePlayerInfo = new OnlinePlayerInfo();
			onlinePlayerInfo.char_id = DataUserManager.Singleton().GetUserInfo().ID;
			onlinePlayerInfo.Name = DataConfigPlayer.Singleton().GetPlayerName(onlinePlayerInfo.char_id);
			onlinePlayerInfo.isRobot = false;
			onlinePlayerInfo.carID = raceInfo.selectedCarIDs[0];
			onlinePlayerInfo.pictureId = DataUserManager.Singleton().GetUserInfo().pictureId;
			DataCarInfo carDataWithCarID = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(raceInfo.selectedCarIDs[0]);
			onlinePlayerInfo.carScore = GetTotalCarScore(carDataWithCarID);
			playersInfo.Add(onlinePlayerInfo);
			RefreshPlayersPanelInfo();
			SendJoin();
			MaskControl(open: true);
			// If the room is not full (no car list) within 15 s, NoRepEnterScene shows a tip and
			// leaves the room. OnHandlePVPCarInfo and OnHandleRepEnterScene cancel this timer.
			Invoke("NoRepEnterScene", 15f);
		}
	}

	/// <summary>
	/// A linear search by char_id. Callers use it to drop an existing entry before adding the new
	/// one.
	/// </summary>
	private bool IsContainPlayer(uint charID)
	{
		for (int i = 0; i < playersInfo.Count; i++)
		{
			if (playersInfo[i].char_id == charID)
			{
				return true;
			}
		}
		return false;
	}

	private void MaskControl(bool open)
	{
		preMask.SetActive(open);
	}

	/// <summary>
	/// Removes only the first entry with that ID. An ID that is not in the list is ignored.
	/// </summary>
	private void RemovePlayer(uint charID)
	{
		OnlinePlayerInfo onlinePlayerInfo = null;
		for (int i = 0; i < playersInfo.Count; i++)
		{
			if (playersInfo[i].char_id == charID)
			{
				onlinePlayerInfo = playersInfo[i];
				break;
			}
		}
		if (onlinePlayerInfo != null)
		{
			playersInfo.Remove(onlinePlayerInfo);
		}
	}

	/// <summary>
	/// Returns null when the ID is not in playersInfo.
	/// </summary>
	private OnlinePlayerInfo GetPlayerInfo(uint charID)
	{
		for (int i = 0; i < playersInfo.Count; i++)
		{
			if (playersInfo[i].char_id == charID)
			{
				return playersInfo[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Sends the same quit request as the cancel button.
	/// </summary>
	private void OnClickReturn()
	{
		LogManager.Log("返回！");
		SendQuit();
	}

	/// <summary>
	/// Copies the server's module and part arrays into a new DataCarInfo with instance ID 0. It
	/// returns null unless both arrays are non-empty, and GetTotalCarScore then scores that car as
	/// 0.
	/// </summary>
	public DataCarInfo ConvertServerDataToLocalData(SRaceCarAIInfoClient car_info)
	{
		List<uint> list = new List<uint>();
		List<uint> list2 = new List<uint>();
		for (int i = 0; i < car_info.modules.Length; i++)
		{
			list.Add(car_info.modules[i]);
		}
		for (int j = 0; j < car_info.parts.Length; j++)
		{
			list2.Add(car_info.parts[j]);
		}
		if (list.Count > 0 && list2.Count > 0)
		{
			return new DataCarInfo(0uL, car_info.template_idx, 0u, list.ToArray(), list2.ToArray());
		}
		return null;
	}

	/// <summary>
	/// After a relogin it leaves for the grade selection screen and passes the same RaceInfo along,
	/// so the selection can be shown again.
	/// </summary>
	private object OnHandleWebReloginReady(object pSender)
	{
		LogManager.Log("网络断开，退出房间并返回上一个界面！");
		ShowUIInfo showUIInfo = new ShowUIInfo();
		showUIInfo.UIName = "UIOnlineRaceGradeSelection";
		showUIInfo.pSender = raceInfo;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
		return null;
	}

	/// <summary>
	/// The diamond four-player mode maps qualities 1 to 4 to single grades, and the other modes map
	/// 1 to 3 to grade ranges. Any other quality gives an empty string.
	/// </summary>
	private string GetRaceDegree(PvpModel m_RaceModel, int quality)
	{
		string result = string.Empty;
		if (m_RaceModel == PvpModel.ePVP_DIAMOND_FOUR_MODEL)
		{
			switch (quality)
			{
			case 1:
				result = "A级";
				break;
			case 2:
				result = "S级";
				break;
			case 3:
				result = "SS级";
				break;
			case 4:
				result = "SSS级";
				break;
			}
		}
		else
		{
			switch (quality)
			{
			case 1:
				result = "C级-B级";
				break;
			case 2:
				result = "A级-S级";
				break;
			case 3:
				result = "SS级-SSS级";
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// A null car scores 0. Otherwise the score comes from a car parameter built with the local
	/// user's driver level, even for other players' cars.
	/// </summary>
	private uint GetTotalCarScore(DataCarInfo CarInfo)
	{
		if (CarInfo == null)
		{
			return 0u;
		}
		GameCarParameter gameCarParameter = new GameCarParameter();
		gameCarParameter.InitWithConfig(CarInfo.m_CarID, CarInfo, DataUserManager.Singleton().GetUserInfo().driversLv);
		return (uint)gameCarParameter.GetScore();
	}

	/// <summary>
	/// Returns null when the prefab is not assigned. The item is placed under the grid on the
	/// grid's layer with zero offset and unit scale, and it is named after its index.
	/// </summary>
	protected GameObject CreateNewItem(int itemID)
	{
		if (itemPrefab == null)
		{
			Debug.LogError("Waring:NO Item Prefab!");
			return null;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(itemPrefab);
		gameObject.transform.parent = grid.transform;
		NGUITools.SetLayer(gameObject, grid.gameObject.layer);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.name = itemID.ToString();
		return gameObject;
	}

	/// <summary>
	/// Same setup as CreateNewItem, but every placeholder gets the same fixed name.
	/// </summary>
	protected GameObject CreateNewAlphaItem()
	{
		if (item_AlphaPrefab == null)
		{
			LogManager.Log("Waring:NO Item_Alpha Prefab!");
			return null;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(item_AlphaPrefab);
		gameObject.transform.parent = grid.transform;
		NGUITools.SetLayer(gameObject, grid.gameObject.layer);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.name = "ZAlphaItem";
		return gameObject;
	}
}

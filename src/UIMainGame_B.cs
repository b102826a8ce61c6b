/*
 * Drives the in-race HUD: it binds to the player car and the current scene through fight events,
 * turns touch, tilt and keyboard input into car commands, and mirrors car state into labels and
 * widgets every frame. The main-character event stores mCar and m_GameSceneMainGame, which nearly
 * every other method reads, so Update does nothing until that event has arrived. Steering uses
 * either the accelerometer or an on-screen slider, chosen by mIsRunAcceleration. The slider path
 * shares mIsReleaseRight, IsLock and mCurrentRightValue between the press and release callbacks
 * and Update. Level-start, game-start and game-over handlers hide or show the panel and block or
 * allow touches around those moments.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIMainGame_B : UIBase
{
	private bool IsEnable3DTouch;
	public UISlider mRightControlBar;
	public UILabel mSpeedLabel;
	public UILabel mCurrentRankLabel;
	public UILabel mCurrentMoveLabel;
	public UILabel m_MissileCountLabel;
	public UILabel m_SuperSpeedUPCountLabel;
	public UILabel m_FixCountLabel;
	public UISprite m_MissileButtonSprite;
	public GameObject m_MissileHintObject;
	public GameObject m_SuperSpeedHintObject;
	public UISprite m_SuperSpeedButtonSprite;
	public GameObject m_FixButton;
	public TweenAlpha[] mAlphaList;
	public Transform mSteerCenter;
	public GameObject mTouchBackground;

	protected GameSceneMainGame m_GameSceneMainGame;
	protected GameCarPlayer mCar;
	/// <summary>
	/// Signed slider offset from centre, computed as 0.5 minus the slider value, so it lies in
	/// -0.5..0.5. It is reset to 0 on release, which lets Update's return-to-centre branch take
	/// over.
	/// </summary>
	protected float mCurrentRightValue;

	public TweenScale m_SwitchControlBtnScale;
	public TweenRotation m_SwitchControlBtnRotation;
	public Game_Finish_Effect m_GameOverEffect_Career;
	public GameObject m_PursueGameOverEffect;

	public UIMainGame_Component_HP mHPComponent;
	public UIMainGame_Component_No2 mNo2Component;
	public UIMainGame_Component_Speed mSpeedComponent;
	public UIMainGame_Component_Lap mLapComponent;
	public UIMainGame_Component_Gold mGoldComponent;
	public UIMainGame_Component_Time mTimeComponent;
	public UIMainGame_Component_PVP_LoseTime mPVPLoseTime;
	public UISprite m_SpaceButtonImage;
	public UIMainGame_PreContinue m_UIPreContinue;
	public UIPanel m_MainPanel;
	public TweenAlpha m_ShowAction;
	public UIMainGame_SubInfo mSubInfo;
	public ParticleSystem mNo2Effect;
	public ParticleSystem mBreakEffect;
	private bool mIsPlayEffect;
	private bool mIsHintMissileShoot;
	private bool mIsHintSuperSpeed;

	private Counter BreakCounter = new Counter();

	/// <summary>
	/// Scales accelerometer x before it is clamped to [-1, 1]. With 1.5, a tilt of 0.4 gives 0.6,
	/// and any tilt of about 0.667 or more gives full lock.
	/// </summary>
	public float GravityAccFactor = 1.5f;

	private UIMainGame_Component_Control mSwitchControl;

	/// <summary>
	/// Full-lock wheel angle in both steering modes. The slider display divides the wheel angle by
	/// twice this value, so -mSteerControl..+mSteerControl maps onto slider 0..1.
	/// </summary>
	public float mSteerControl = 25f;

	protected bool mIsPressRight = true;

	/// <summary>
	/// Stays true while no slider drag is active. While true, slider steering is blocked and Update
	/// eases the wheel back to zero.
	/// </summary>
	protected bool mIsReleaseRight = true;

	/// <summary>
	/// When false, Update clears the rank label instead of writing the rank into it.
	/// </summary>
	protected bool mIsEnableShowNO = true;

	/// <summary>
	/// Total car count converted to rank text once at level-init finish, so Update does not convert
	/// it again every frame.
	/// </summary>
	private string mCarCountString = string.Empty;

	/// <summary>
	/// Boss reported by the init-boss event and passed to the sub info at level-init finish. It
	/// stays null if no boss event came first.
	/// </summary>
	private GameCarTank m_CacheBoss;

	/// <summary>
	/// Set when a slider press misses the SceneMainUI layer. While set, press and release hold the
	/// slider at its centre.
	/// </summary>
	protected bool IsLock;

	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);
		// Effects are played only when the global quality is above 1.
		mIsPlayEffect = GlobalValueManager.GetGlobalQuality() > 1;
	}

	protected virtual void Start()
	{
		// Moves the touch background onto the layer that CheckIsRaycast masks for, so presses on
		// it count as hits.
		mTouchBackground.layer = LayerMask.NameToLayer("SceneMainUI");

		mSwitchControl = base.gameObject.GetComponent<UIMainGame_Component_Control>();
		InitArrow();

		InitSwitchControlEffect();

		if (GlobalConst.IsDebugResult)
		{
			base.gameObject.AddComponent<GUI_Debug_CarPhysical>();
		}

		// A negative saved control mode is treated as mode 0.
		OnHandleSwitchControl(GlobalValueManager.GetIsEnableOtherControl() < 0 ? 0 : GlobalValueManager.GetIsEnableOtherControl());

		// Physical height is the pixel height divided by OtherTool.GetScreenDpi. Above 5, the HUD
		// shrinks by 0.1 per unit, capped at 0.4. For example, 7 gives 1 - 0.2 = 0.8 scale, and 9
		// or more gives 0.6.
		float realHegith = Screen.height / OtherTool.GetScreenDpi();
		if (realHegith > 5f)
		{
			transform.localScale = (1f - Mathf.Clamp((realHegith - 5f) / 10f, 0f, 0.4f)) * Vector3.one;
		}

		// Effects start stopped, so they play only while their button is held.
		mNo2Effect.Stop();
		mBreakEffect.Stop();
		// Cached hint flags keep the one-time hint objects visible only until the player first
		// uses that item.
		mIsHintMissileShoot = GlobalValueManager.GetIsHintMissileShoot();
		mIsHintSuperSpeed = GlobalValueManager.GetIsHintSuperSpeed();
	}

	protected virtual void OnEnable()
	{
		// Each registration here is paired with an unregistration in OnDisable. Removal relies on
		// delegates that wrap the same method on the same instance comparing equal.
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_START, new RegistFunction(OnHandleListenLevelInitStart));
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(OnHandleListenInitLevelFinish));

		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, new RegistFunction(OnListenInitMainCharacter));
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, new RegistFunction(OnListenInitMainCharacter));
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_NPC, new RegistFunction(OnListenInitNPC));
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, new RegistFunction(OnListenInitBoss));
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, new RegistFunction(OnHandleShowStartUI));

		RegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, new RegistFunction(OnHandleDisconnect));
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, new RegistFunction(OnHandleReloginFinish));
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, new RegistFunction(OnListenGameOver));
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, new RegistFunction(OnHandleListenGameEnd));

		RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_GAME_PRE_CONTINUE, new RegistFunction(OnHandleShowGamePreContinue));

		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_CONTROL, new RegistFunction(OnHandleSwitchControl));
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_ARROW, new RegistFunction(OnHandEnableArrow));
	}

	protected virtual void OnDisable()
	{
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_START, new RegistFunction(OnHandleListenLevelInitStart));
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(OnHandleListenInitLevelFinish));

		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, new RegistFunction(OnListenInitMainCharacter));
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, new RegistFunction(OnListenInitMainCharacter));
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_NPC, new RegistFunction(OnListenInitNPC));
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, new RegistFunction(OnListenInitBoss));
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, new RegistFunction(OnHandleShowStartUI));

		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, new RegistFunction(OnHandleDisconnect));
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, new RegistFunction(OnHandleReloginFinish));
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, new RegistFunction(OnListenGameOver));
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, new RegistFunction(OnHandleListenGameEnd));

		UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_GAME_PRE_CONTINUE, new RegistFunction(OnHandleShowGamePreContinue));

		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_CONTROL, new RegistFunction(OnHandleSwitchControl));
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_ARROW, new RegistFunction(OnHandEnableArrow));
	}

	public virtual void ClickShowControl()
	{
		// Ignored while time runs below half speed. Once clicked, the saved flag stops the
		// attention tween on later starts too.
		if (Time.timeScale < 0.5f)
		{
			return;
		}

		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGameSetting");

		GlobalValueManager.SetIsClickControl(true);
		if (m_SwitchControlBtnScale != null)
		{
			m_SwitchControlBtnScale.Play(false);
			m_SwitchControlBtnRotation.Play(false);
		}
	}

	/// <summary>
	/// pSender must be a boxed int. Modes 0 and 1 steer by tilt and modes 2 and 3 by slider; within
	/// each pair, the second argument to SetIsShowControl differs. Unknown non-negative values
	/// leave the steering mode unchanged but are still saved.
	/// </summary>
	private object OnHandleSwitchControl(object pSender)
	{
		switch ((int)pSender)
		{
			case 0:
				mIsRunAcceleration = true;
				mSwitchControl.SetIsShowControl(false, false);
				break;
			case 1:
				mIsRunAcceleration = true;
				mSwitchControl.SetIsShowControl(false, true);
				break;
			case 2:
				mIsRunAcceleration = false;
				mSwitchControl.SetIsShowControl(true, false);
				break;
			case 3:
				mIsRunAcceleration = false;
				mSwitchControl.SetIsShowControl(true, true);
				break;
			default:
				break;
		}

		if ((int)pSender >= 0)
		{
			GlobalValueManager.SetIsEnableOtherControl((int)pSender);
		}

		return null;
	}

	private object OnHandleShowGamePreContinue(object pSender)
	{
		int pTime = (int)pSender;
		// A time of -1 hides the pre-continue panel. Any other value shows it with that time.
		if (pTime != -1)
		{
			m_UIPreContinue.gameObject.SetActive(true);
			m_UIPreContinue.SetLabelTime(pTime);
		}
		else
		{
			m_UIPreContinue.gameObject.SetActive(false);
		}

		return null;
	}

	private object OnHandleListenLevelInitStart(object pSender)
	{
		// The panel stays invisible and untouchable until the game-start event plays the show
		// tween and re-enables touch.
		m_MainPanel.alpha = 0f;

		SendEvent(GameEvent.UIEvent.EVENT_UI_COULD_NOT_TOUCH, this.gameObject.name);
		return null;
	}

	private object OnHandleListenInitLevelFinish(object pSender)
	{
		// Reads mCar and m_GameSceneMainGame, so it relies on the main-character event having
		// arrived first.
		mSubInfo = gameObject.GetComponentInChildren<UIMainGame_SubInfo>();
		if (mSubInfo != null)
		{
			mSubInfo.SetShowSunInfo((JalvoLiaMainType)m_GameSceneMainGame.m_MainType, (JalvoLiaRuleType)m_GameSceneMainGame.m_SubType, m_CacheBoss, mCar, m_GameSceneMainGame.m_maxDistance);
		}

		mCarCountString = OtherTool.ConvertNumberToRankString(m_GameSceneMainGame.m_GameCarList.Count);

		// Without a missile sprite, the method returns here and the DASHING super-speed hiding
		// below is skipped as well.
		if (m_MissileButtonSprite == null)
		{
			return null;
		}

		// The missile button's parent is shown only in BATTLE main type or the BET_FIGHT sub type.
		if (m_GameSceneMainGame.m_MainType == (uint)JalvoLiaMainType.BATTLE || m_GameSceneMainGame.m_SubType == (uint)JalvoLiaRuleType.BET_FIGHT)
		{
			m_MissileButtonSprite.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			m_MissileButtonSprite.transform.parent.gameObject.SetActive(false);
		}

		if (m_GameSceneMainGame.m_MainType == (uint)JalvoLiaMainType.DASHING)
		{
			if (m_SuperSpeedButtonSprite != null)
			{
				m_SuperSpeedButtonSprite.transform.parent.gameObject.SetActive(false);
			}
		}

		return null;
	}

	private void InitSuperSpeedUPButtonState()
	{
		if (m_SuperSpeedButtonSprite == null)
		{
			return;
		}

		// A positive level picks a sprite by suffix, for example level 2 uses the name ending in
		// "_2". The count check below then sets the gray state, so a positive count ungrays the
		// button even at level 0.
		int mSuperSpeedLevel = mCar.GetSuperSpeedUPLevel();
		if (mSuperSpeedLevel > 0)
		{
			m_SuperSpeedButtonSprite.spriteName = "UIMainGame_Button_SuperSpeed_" + mSuperSpeedLevel;
		}
		else
		{
			m_SuperSpeedButtonSprite.SetIsGray(true);
		}

		if (mCar.GetSuperSpeedUPCount() <= 0)
		{
			m_SuperSpeedButtonSprite.SetIsGray(true);
		}
		else
		{
			// The hint object is shown only if the player has never used super speed.
			if (!mIsHintSuperSpeed)
			{
				m_SuperSpeedHintObject.SetActive(true);
			}
			m_SuperSpeedButtonSprite.SetIsGray(false);
		}
	}

	private object OnListenInitMainCharacter(object pSender)
	{
		// Also runs on the switch-main-character event, so labels and button states refresh for
		// the new car. The as-cast leaves m_GameSceneMainGame null when the current level is not a
		// GameSceneMainGame.
		mCar = (GameCarPlayer)pSender;
		mCar.SetIsEnableSteerArrow(mIsEnableArrow);

		GameSceneBase level = GameSceneManager.Singleton().mCurrentLevel;
		m_GameSceneMainGame = level as GameSceneMainGame;

		if (mGoldComponent != null)
		{
			mGoldComponent.InitWithComponent(m_GameSceneMainGame.m_MainType, m_GameSceneMainGame.m_SubType);
		}

		InitSuperSpeedUPButtonState();

		if (m_MissileCountLabel != null)
		{
			m_MissileCountLabel.text = "x" + mCar.GetMissileCount();
		}

		if (m_FixCountLabel != null)
		{
			m_FixCountLabel.text = "x" + mCar.GetFixCount();
		}

		if (m_SuperSpeedUPCountLabel != null)
		{
			m_SuperSpeedUPCountLabel.text = mCar.GetSuperSpeedUPCount().ToString();
		}

		// The remind UI opens only in QUICKEN main type outside BET_FIGHT, and only when the car
		// allows hint UI.
		if(mCar.GetIsEnableHintUI() && m_GameSceneMainGame.m_MainType == (uint)JalvoLiaMainType.QUICKEN && m_GameSceneMainGame.m_SubType != (uint)JalvoLiaRuleType.BET_FIGHT)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Gril_Remind");
		}

		return null;
	}

	private object OnListenInitBoss(object arg)
	{
		m_CacheBoss = (GameCarTank)arg;
		return null;
	}

	private object OnListenInitNPC(object arg)
	{
		return null;
	}

	private object OnHandleShowStartUI(object pSender)
	{
		// Ends the touch block set at level start and fades the HUD in.
		SendEvent(GameEvent.UIEvent.EVENT_UI_COULD_TOUCH, this.gameObject.name);
		m_ShowAction.Play(true);
		return null;
	}

	private void InitSwitchControlEffect()
	{
		if (GlobalValueManager.GetIsClickControl() == false && m_SwitchControlBtnScale != null)
		{
			m_SwitchControlBtnScale.Play(true);
			m_SwitchControlBtnRotation.Play(true);
		}
	}

	private object OnHandleShartShowNO(object pSender)
	{
		mIsEnableShowNO = true;

		return null;
	}

	private object OnHandleDisconnect(object arg)
	{
		LogManager.Log("OnHandleDisconnect:B");
		// A disconnect stops the game. After relogin, play resumes only if the stop menu is not
		// open, so a stop the player opened stays in place.
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, null);

		return null;
	}

	private object OnHandleReloginFinish(object arg)
	{
		if (UIManager.Singleton().GetCurrentUIWithName("UIMainGameStop") == null)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, null);
		}

		return null;
	}

	private object OnListenGameOver(object pSender)
	{
		// pSender is a boxed bool. When it is false in the listed modes, the HUD waits 2 s and
		// shows the pursue-failed effect. Every other case waits 2 s and then sends PRE_END. Both
		// paths fade the HUD out and block touches first.
		if ((m_GameSceneMainGame.m_MainType == (uint)JalvoLiaMainType.PURSUE ||
			m_GameSceneMainGame.m_MainType == (uint)JalvoLiaMainType.KNOCKOUT ||
			m_GameSceneMainGame.m_MainType == (uint)JalvoLiaMainType.ELIMINATE ||
				((uint)JalvoLiaRuleType.BET_FIGHT == m_GameSceneMainGame.m_SubType) ||
				((uint)JalvoLiaMainType.MOC_START == m_GameSceneMainGame.m_MainType)) &&
			(bool)pSender == false)
		{
			m_ShowAction.Play(false);
			SendEvent(GameEvent.UIEvent.EVENT_UI_COULD_NOT_TOUCH, this.gameObject.name);

			StartCoroutine(WaitForShowPursueFailed());
		}
		else
		{
			m_ShowAction.Play(false);
			SendEvent(GameEvent.UIEvent.EVENT_UI_COULD_NOT_TOUCH, this.gameObject.name);

			StartCoroutine(WaitForEndUI());
		}

		mNo2Effect.Stop();
		mBreakEffect.Stop();

		return null;
	}

	private object OnHandleListenGameEnd(object pSender)
	{

		return null;
	}

	private IEnumerator WaitForShowPursueFailed()
	{
		yield return new WaitForSeconds(2.0f);

		m_PursueGameOverEffect.SetActive(true);
		// Touch is re-enabled so the failed effect can be interacted with.
		SendEvent(GameEvent.UIEvent.EVENT_UI_COULD_TOUCH, this.gameObject.name);
	}

	private IEnumerator WaitForEndUI()
	{
		yield return new WaitForSeconds(2.0f);

		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_PRE_END, null);
	}

	protected float GetRealSliderValue(float TargetValue)
	{
		// Converts a slider value to an offset, where slider 1 gives -0.5. Update negates it and
		// doubles it, so that end gives +mSteerControl times the drift factor.
		return 0.5f - TargetValue;
	}

	private void UpdateSteerLength()
	{
	}

	private void ShowAlphaAction(bool IsShow)
	{
		for (int i = 0; i < mAlphaList.Length; i++)
		{
			// Each tween plays in reverse when showing and forward when hiding.
			mAlphaList[i].Play(!IsShow);
		}
	}

	public void OnClickRightArrow()
	{
		// A press that misses the SceneMainUI layer locks the slider for this gesture. A hit
		// recentres the slider and moves the steer centre to the touch height, keeping its x.
		if (!CheckIsRaycast())
		{
			IsLock = true;
			return;
		}
		IsLock = false;
		mRightControlBar.value = 0.5f;
		mSteerCenter.position = new Vector3(mSteerCenter.position.x, UICamera.lastWorldPosition.y, UICamera.lastWorldPosition.z);
		mIsReleaseRight = false;
		mIsPressRight = true;
	}

	public void OnPressRightArrow()
	{
		// While locked, the slider is snapped back to centre, so the offset stays 0.
		if (IsLock)
		{
			mRightControlBar.value = 0.5f;
			mCurrentRightValue = GetRealSliderValue(mRightControlBar.value);
			return;
		}
		UpdateSteerLength();

		// The offset is recomputed on every press callback while dragging, and Update applies it
		// each frame.
		mCurrentRightValue = GetRealSliderValue(mRightControlBar.value);
	}

	public void OnReleaseRightArrow()
	{
		// Release clears the lock, so the next gesture is tested again.
		if (IsLock)
		{
			mRightControlBar.value = 0.5f;
			IsLock = false;
		}
		mIsReleaseRight = true;

		mCurrentRightValue = 0f;
	}

	public void ShowSteer()
	{
		mSteerCenter.position = UICamera.lastWorldPosition;
	}

	public virtual void OnClickSpace()
	{
		// Input is ignored until the main character is bound and while AI drives the car.
		if (mCar == null)
		{
			return;
		}

		if (mCar != null && mCar.mIsControlByAI == true)
		{
			return;
		}

		mCar.StartBreak();

		if (mIsPlayEffect)
		{
			// The brake effect plays only when quality allows. Release stops it either way.
			mBreakEffect.Play();
		}
	}

	public void OnReleaseSpace()
	{
		if (mCar == null)
		{
			return;
		}

		if (mCar != null && mCar.mIsControlByAI == true)
		{
			return;
		}

		mCar.EndBreak();
		mBreakEffect.Stop();
	}

	public void OnClickMissile()
	{
		if (mCar == null)
		{
			return;
		}

		if (mCar != null && mCar.mIsControlByAI == true)
		{
			return;
		}

		// With no missiles, the click does nothing. The first successful shot saves the hint flag
		// and hides the hint for good.
		if (mCar.GetMissileCount() <= 0)
		{
			return;
		}
		mCar.ShootMissile();

		m_MissileCountLabel.text = mCar.GetMissileCount().ToString();

		if (!mIsHintMissileShoot)
		{
			GlobalValueManager.SetIsHintMissileShoot();
			mIsHintMissileShoot = true;
			m_MissileHintObject.SetActive(false);
		}
	}

	public void OnClickSuperSpeedUP()
	{
		if (mCar == null)
		{
			return;
		}

		if (mCar != null && mCar.mIsControlByAI == true)
		{
			return;
		}

		// Only with a positive count does the click refresh the count label, clear the one-time
		// hint and recompute the button state.
		if (mCar.GetSuperSpeedUPCount() <= 0)
		{
			mCar.StartSuperSpeedUp();
		}
		else
		{
			mCar.StartSuperSpeedUp();

			m_SuperSpeedUPCountLabel.text = mCar.GetSuperSpeedUPCount().ToString();

			if (!mIsHintSuperSpeed)
			{
				GlobalValueManager.SetIsHintSuperSpeed();
				mIsHintSuperSpeed = true;
				m_SuperSpeedHintObject.SetActive(false);
			}
			InitSuperSpeedUPButtonState();
		}
	}

	private object OnListenBuySuperSpeedCountResult(object pSender)
	{
		InitSuperSpeedUPButtonState();
		return null;
	}

	public void OnClickFix()
	{
		if (mCar == null)
		{
			return;
		}

		if (mCar != null && mCar.mIsControlByAI == true)
		{
			return;
		}

		mCar.UseFix();

		// The fix button is hidden once the count reaches zero after use.
		if (mCar.GetFixCount() <= 0)
		{
			m_FixButton.SetActive(false);
		}

		m_FixCountLabel.text = "x" + mCar.GetFixCount();
	}

	/// <summary>
	/// 长按no2， 启动
	/// </summary>
	public virtual void OnPressNo2()
	{
		if (mCar == null)
		{
			return;
		}

		if (mCar != null && mCar.mIsControlByAI == true)
		{
			return;
		}

		mCar.StartNo2();
		if (mIsPlayEffect)
		{
			mNo2Effect.Play();
		}
	}

	public void OnReleaseNo2()
	{
		// Only stops the effect. The car's No2 is not ended here.
		mNo2Effect.Stop();
	}

	public virtual void OnClickStopGame()
	{
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGameStop");
	}

	protected virtual void Update()
	{
		if (mCar == null)
		{
			return;
		}


		// Tilt steering sets wheel = clamp(acc.x × GravityAccFactor) × mSteerControl × drift
		// factor. For example, acc.x 0.4 with mSteerControl 25 and factor 1 gives 0.6 × 25 = 15,
		// and the slider shows 15 / 50 + 0.5 = 0.8.
		if (mIsRunAcceleration && mCar.mIsControlByAI == false)
		{
			mCar.SetWheelAngle(Mathf.Clamp(Input.acceleration.x * GravityAccFactor, -1, 1) * mSteerControl * mCar.mDriftSteerSensitiveFactor);
			mRightControlBar.value = (mCar.mWheelAngle / (mSteerControl * 2)) + 0.5f;

		}
		else if (!mIsReleaseRight && !mCar.mIsControlByAI)
		{
			// Offsets within 0.001 of centre are ignored, so the wheel keeps its last angle.
			if (Mathf.Abs(mCurrentRightValue) > 0.001f)
			{
				mCar.SetWheelAngle(-mCurrentRightValue * mSteerControl * mCar.mDriftSteerSensitiveFactor * 2);
			}
		}

		// With no drag in slider mode, the wheel eases toward zero by a Lerp fraction of deltaTime
		// × mSubWheelAngleSpeed each frame. When AI drives, the slider only mirrors the car's
		// angle.
		if (mIsReleaseRight && !mIsRunAcceleration)
		{
			if (!mCar.mIsControlByAI)
			{
				if (mCar.mWheelAngle != 0)
				{
					float targetWheel = Mathf.Lerp(mCar.mWheelAngle, 0, Time.deltaTime * mCar.mSubWheelAngleSpeed);
					mCar.SetWheelAngle(targetWheel);
					mRightControlBar.value = (targetWheel / (mSteerControl * 2)) + 0.5f;
				}
			}
			else
			{
				mRightControlBar.value = (mCar.mWheelAngle / (mSteerControl * 2)) + 0.5f;
			}
		}

		mTimeComponent.SetTime(mCar.mCurrentMoveTime, mCar.mCurrentLimitTimer, m_GameSceneMainGame.m_MainType, m_GameSceneMainGame.m_SubType);

		mSpeedLabel.text = ((int)mCar.mCurrenMoveSpeed).ToString();

		mSpeedComponent.SetSpeed(
			mCar.mCurrenMoveSpeed,
			mCar.GetNo2MaxSpeed(3),
			mCar.GetNo2MaxSpeed(3),
			mCar.GetNo2Level()
		);

		if (mHPComponent.gameObject.activeInHierarchy)
		{
			mHPComponent.SetHP(mCar.mHP, mCar.mParameter.GetMaxHP());
		}

		if (mCurrentMoveLabel.gameObject.activeInHierarchy)
		{
			// The distance is integer-divided by 10 and then divided by 100 as a float. For
			// example, 12345 becomes 1234 and then 12.34.
			mCurrentMoveLabel.text = "行驶 " + (int)mCar.mCurrentMoveDistance / 10 / 100f + "km";
		}

		if (mGoldComponent != null && mGoldComponent.gameObject.activeInHierarchy)
		{
			mGoldComponent.SetGold((uint)mCar.mCurrentGold);
		}

		if (mIsEnableShowNO && mCurrentRankLabel.gameObject.activeInHierarchy)
		{
			// Shows the car's rank as rank text followed by the cached total count.
			mCurrentRankLabel.text = OtherTool.ConvertNumberToRankString(mCar.mCurrentRankNumber) + "名/" + mCarCountString;
		}
		else
		{
			if (mCurrentRankLabel.text != string.Empty)
			{
				mCurrentRankLabel.text = string.Empty;
			}
		}

		mNo2Component.SetNo2Fill(mCar.mWheelAngle, mCar.GetNo2ShootCount(), mCar.GetNo2Level(), mCar.GetIsEnableNextNo2(), mCar.mNo2Value, mCar.mParameter.GetNo2MaxValue());
		// Remaps the No2 time percent into 0.33..1. For example, 0 gives 0.33, 0.5 gives 0.665 and
		// 1 gives 1.
		mNo2Component.SetNo2Time(mCar.GetNo2TimePercent() * (1 - 0.33f) + 0.33f);
		mSpeedComponent.SetNo2TimePercent(mCar.GetNo2TimePercent());
		// Keyboard keys call the same handlers as the on-screen buttons.
		if (Input.GetKeyDown("space"))
		{
			OnClickSpace();
		}
		else if (Input.GetKeyUp("space"))
		{
			OnReleaseSpace();
		}

		if (Input.GetKeyDown(KeyCode.LeftShift))
		{
			OnPressNo2();
		}
		else if (Input.GetKeyUp(KeyCode.LeftShift))
		{
			OnReleaseNo2();
		}

		if (Input.GetKeyDown(KeyCode.LeftControl))
		{
			OnClickMissile();
		}

		if (Input.GetKeyDown(KeyCode.LeftAlt))
		{
			OnClickSuperSpeedUP();
		}

		if (m_MissileButtonSprite == null)
		{
			return;
		}

		// The missile button's gray state changes only on a transition. When missiles become
		// available again and have never been shot, the hint reappears.
		if (!m_MissileButtonSprite.m_IsGray && mCar.GetMissileCount() <= 0)
		{
			m_MissileButtonSprite.SetIsGray(true);
		}
		else if (m_MissileButtonSprite.m_IsGray && mCar.GetMissileCount() > 0)
		{
			m_MissileButtonSprite.SetIsGray(false);

			if (!mIsHintMissileShoot)
			{
				m_MissileHintObject.SetActive(true);
			}
		}
	}

	protected bool CheckIsRaycast()
	{
		// Casts from the camera that draws this object's layer through the last touch point,
		// hitting only the SceneMainUI layer.
		if (Physics.Raycast(NGUITools.FindCameraForLayer(this.gameObject.layer).ScreenPointToRay(UICamera.lastTouchPosition), Mathf.Infinity, (1 << LayerMask.NameToLayer("SceneMainUI"))))
		{
			return true;
		}

		return false;
	}

	public UIAnchor mSteerPos;
	public UIAnchor mButtonPos;

	public Transform mBreakPos;
	public Transform mNo2Pos;

	public void SetRevertControlPos()
	{
		// Swaps the control sides by anchoring the steer to the bottom left and mirroring its x
		// scale. It also anchors the buttons to the bottom right and negates the brake and No2 x
		// positions. A second call flips scale and positions back, but the anchor sides stay as
		// set here.
		mSteerPos.side = UIAnchor.Side.BottomLeft;
		mSteerPos.transform.localScale = new Vector3(-mSteerPos.transform.localScale.x, mSteerPos.transform.localScale.y, mSteerPos.transform.localScale.z);

		mButtonPos.side = UIAnchor.Side.BottomRight;
		mBreakPos.localPosition = new Vector3(-mBreakPos.localPosition.x, mBreakPos.localPosition.y, mBreakPos.localPosition.z);
		mNo2Pos.localPosition = new Vector3(-mNo2Pos.localPosition.x, mNo2Pos.localPosition.y, mNo2Pos.localPosition.z);
	}

	/// <summary>
	/// True in control modes 0 and 1, where the accelerometer steers.
	/// </summary>
	private bool mIsRunAcceleration;
	public UISprite mArrowButtonSprite;

	private bool mIsEnableArrow;

	private void InitArrow()
	{
		// Loaded from the saved setting and passed to the car when the main character is bound.
		mIsEnableArrow = GlobalValueManager.GetIsEnableArrow();
	}

	public void ClickArrowButton()
	{
		if (mArrowButtonSprite == null)
		{
			return;
		}

		// Toggling requires mCar to be bound. The new state goes to the car and is saved.
		mIsEnableArrow = !mIsEnableArrow;
		if (mIsEnableArrow)
		{
			mArrowButtonSprite.spriteName = "UIMainGame_Button_Forward_On";
		}
		else
		{
			mArrowButtonSprite.spriteName = "UIMainGame_Button_Forward_Off";
		}

		mCar.SetIsEnableSteerArrow(mIsEnableArrow);
		GlobalValueManager.SetIsEnableArrow(mIsEnableArrow);
	}

	private object OnHandEnableArrow(object IsEnableArrow)
	{
		// Lets another sender set the arrow state. It updates the car and the saved setting but
		// not mIsEnableArrow or the button sprite.
		mCar.SetIsEnableSteerArrow((bool)IsEnableArrow);
		GlobalValueManager.SetIsEnableArrow((bool)IsEnableArrow);
		return null;
	}
}

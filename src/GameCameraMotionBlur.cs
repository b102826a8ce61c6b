/*
 * Widens the main camera's field of view for boost and the overload skill, then eases it back
 * afterward. The event handlers only choose a target angle and a lerp speed and set IsPlay. Update
 * then moves Camera.main.fieldOfView toward that target until it is close enough. Overload
 * outranks boost: while overload runs, boost start and end events only record the level, and
 * ending overload restores the recorded boost level or the resting angle. Game over snaps the
 * angle back to mOriginField and stops further changes.
 */
using System.Diagnostics.Contracts;
using UnityEngine;

public class GameCameraMotionBlur : Controller
{
    /// <summary>
    /// Angles indexed by boost level, with index 3 used for overload, so at least four entries are
    /// needed. mCameraTranslateSpeed is indexed the same way.
    /// </summary>
    public float[] mCameraField;
    public float[] mCameraTranslateSpeed;
    public float mOriginField = 59f;
    public float mCameraEndSpeed;

    private float mTargetFieldOfView;
    private float mTargetSpeedOfView;

    /// <summary>
    /// Only its initializer sets this true, so after game over this component ignores every later
    /// field-of-view event.
    /// </summary>
    private bool mIsRefresh=true;
    /// <summary>
    /// -1 means no boost is running.
    /// </summary>
    private int mCurrentNo2Level = -1;

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenGameStart);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, OnListenShootNo2);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL,OnListenSuperSpeedUP);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, OnListenUnSuperSpeedUP);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_END, OnListenEndNo2);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenGameStart);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, OnListenShootNo2);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, OnListenSuperSpeedUP);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, OnListenUnSuperSpeedUP);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_END, OnListenEndNo2);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    object OnListenGameOver(object pSender)
    {
        mIsRefresh = false;
        IsPlay = false;
        Camera.main.fieldOfView = mOriginField;
        return null;
    }

    object OnListenSwitchCar(object pSender)
    {
        return null;
    }
    object OnListenGameStart(object pSender)
    {
        return null;
    }

    private bool mIsPlaySuperSpeedUP = false;
    object OnListenSuperSpeedUP(object pSender)
    {
        StructModelSkill activeCache = ((StructModelSkill)pSender);
        // Reacts only to the overload skill of the car this camera belongs to, found by checking
        // that the camera is a descendant of the skill's owner.
        if (activeCache.SkillType != (uint)StructSkill.SkillSign.ePlayerOverLoad || !transform.IsChildOf(activeCache.mFather)) return null;
        if (Camera.main == null || !mIsRefresh) return null;
        mTargetFieldOfView = mCameraField[3];
        mTargetSpeedOfView = mCameraTranslateSpeed[3];
        IsPlay = true;
        mIsPlaySuperSpeedUP = true;
        return null;
    }

    object OnListenUnSuperSpeedUP(object pSender)
    {
        StructModelSkill activeCache = ((StructModelSkill)pSender);
        if (activeCache.SkillType != (uint)StructSkill.SkillSign.ePlayerOverLoad || !transform.IsChildOf(activeCache.mFather)) return null;
        if (Camera.main == null || !mIsRefresh) return null;
        // Returns to the boost level still running, or to the resting angle if there is none.
        if (mCurrentNo2Level == -1)
        {
            mTargetFieldOfView = mOriginField;
            mTargetSpeedOfView = mCameraEndSpeed;
        }
        else
        {
            mTargetFieldOfView = mCameraField[mCurrentNo2Level];
            mTargetSpeedOfView = mCameraTranslateSpeed[mCurrentNo2Level];
        }
        mIsPlaySuperSpeedUP = false;
        IsPlay = true;
        return null;
    }
    object OnListenShootNo2(object pSender)
    {
        if (Camera.main == null || !mIsRefresh) return null;
        // pSender must be a boxed int boost level, which is used directly as the array index.
        mCurrentNo2Level = (int)pSender;
        if (mIsPlaySuperSpeedUP) return null;
        mTargetFieldOfView = mCameraField[(int)pSender];
        mTargetSpeedOfView = mCameraTranslateSpeed[(int)pSender];
        IsPlay = true;
        return null;
    }

    object OnListenEndNo2(object pSender)
    {
        if (Camera.main == null || !mIsRefresh) return null;
        mCurrentNo2Level = -1;
        if (mIsPlaySuperSpeedUP) return null;
        mTargetFieldOfView = mOriginField;
        mTargetSpeedOfView = mCameraEndSpeed;
        IsPlay = true;
        return null;
    }

    void Update()
    {
        UpdateToShow();
    }

    private bool IsPlay = false;
    void UpdateToShow()
    {
        if (!IsPlay || Camera.main==null) return;
        // Frame-rate based ease. Going from 59 toward 70 at speed 5 with 0.016 s per frame, one
        // step moves 11 × 0.08, to about 59.88.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, mTargetFieldOfView, Time.deltaTime * mTargetSpeedOfView);
        // Within 0.05 degrees the angle snaps to the target, and updating stops until a handler
        // sets IsPlay again.
        if (Mathf.Abs(Camera.main.fieldOfView - mTargetFieldOfView) < 0.05f)
        {
            Camera.main.fieldOfView = mTargetFieldOfView;
            IsPlay = false;
        }
    }
}

/*
 * Plays a looping end shot along a path when a qualifying level ends with a true result. The boss
 * init event caches the boss tank's transform and passes it to OtherTool.FixTransformParent with
 * mPathFather. Game over passes it again with this camera's transform and starts LateUpdate, which
 * samples the path and aims at its look point every frame.
 */
using UnityEngine;

public class GameCameraOverPursue : Controller
{
    public Transform mPathFather;
    public StructCameraFeaturePos[] mFailedPath;
    public Vector3 OffectPos;
    /// <summary>
    /// Never assigned, so the shot always uses the first entry, and mFailedPath needs at least one
    /// entry.
    /// </summary>
    private int mCurrentStep;
    private bool IsLookAt;
    private Transform mCacheLookTarget;

    private float m_OverTimer;

    public Transform TargetLookAt;
    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnListenInitBoss);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameEnd);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnListenInitBoss);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameEnd);
    }
    object OnListenInitBoss(object pSender)
    {
        mCacheLookTarget = ((GameCarTank)pSender).transform;
        OtherTool.FixTransformParent(mCacheLookTarget, mPathFather);
        return null;
    }
    object OnHandleListenGameEnd(object pSender)
    {
        uint mMainType = GameSceneManager.Singleton().mCurrentLevel.m_MainType;
        uint mSubType = GameSceneManager.Singleton().mCurrentLevel.m_SubType;
        // Continues only when pSender is true and the level is Boss sub type 13, Classics
        // EdlessSuper, any level with sub type 40, or main type 14.
        if ((mMainType != (uint)GameSceneLevel.Main.Boss || mSubType != 13) &&
           (mMainType != (uint)GameSceneLevel.Main.Classics || mSubType != (int)GameSceneLevel.Classics.EdlessSuper) && mSubType != 40 && mMainType != 14u || !((bool)pSender))
            return null;
        IsLookAt = true;
        OtherTool.FixTransformParent(mCacheLookTarget, transform);
        return null;
    }

    void LateUpdate ()
    {
        if (!IsLookAt)
            return;

        transform.position = iTween.PointOnPath(mFailedPath[mCurrentStep].CameraPos, mFailedPath[mCurrentStep].WaitTimer);
        transform.LookAt(mFailedPath[mCurrentStep].LookPos);

        // Progress advances by RealTime.deltaTime / WaitTime and wraps to 0 after 0.99, so the
        // path loops. With WaitTime 4 the camera completes one lap about every four seconds.
        mFailedPath[mCurrentStep].WaitTimer += RealTime.deltaTime / mFailedPath[mCurrentStep].WaitTime;
        if (mFailedPath[mCurrentStep].WaitTimer > 0.99f)
            mFailedPath[mCurrentStep].WaitTimer = 0f;

        // Counts up for two seconds, then parks at -1, after which this early return keeps it
        // frozen.
        if (m_OverTimer < -0.5f)
            return;
        m_OverTimer += Time.deltaTime;
        if (m_OverTimer > 2f)
        {
            m_OverTimer = -1f;
        }
    }
    void OnDrawGizmos()
    {
        if (TargetLookAt != null)
            transform.LookAt(TargetLookAt);

        for (int i = 0; i < mFailedPath.Length; i++)
        {
            iTween.DrawPath(mFailedPath[i].CameraPos);
        }
    }
}

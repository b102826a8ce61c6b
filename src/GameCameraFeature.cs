/*
 * Runs a scripted camera fly-through when a level finishes loading, then eases the camera back to
 * its rest pose and announces that the race may start. The init-finish event either goes straight
 * to the ready event or places the camera at the start of entry 2. From there, FixedUpdate steps
 * UpdateMove, which walks the entries in order and calls AnimationEnd whenever an entry's timer
 * passes 1. After the last entry, the resume phase lerps local position and rotation to zero and
 * sends the ready event once.
 */
using UnityEngine;

public class GameCameraFeature : Controller
{
    /// <summary>
    /// Path entries in play order. Each entry has a path, a look point, a duration WaitTime and a
    /// progress value WaitTimer, which this class advances in place and never resets. At least
    /// three entries are needed, because the fly-through starts at index 2.
    /// </summary>
    public StructCameraFeaturePos[] mFeaturePos;
    Transform m_CurrentTransform;
	// Use this for initialization
    void Awake()
    {
        m_CurrentTransform = transform;
    }

    private int mCurrentStep;
    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitFinish);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitFinish);
    }

    private bool IsMove = false;
    private bool IsResume = false;
    private bool IsActiveStartUI=false;
    public Transform TargetLookAt;

    /// <summary>
    /// pSender must be a boxed uint holding the level main type, since unboxing any other type
    /// throws.
    /// </summary>
    object OnHandleListenInitFinish(object pSender)
    {
        // Survive, TimeLimit, main types 12 and 13, and Boss sub type 13 get no fly-through: the
        // camera stays where it is and the race is ready on the next frame, once the level's
        // props have heard this event (they hide until the start).
        if ((uint)pSender == (uint)GameSceneLevel.Main.Survive || (uint)pSender == (uint)GameSceneLevel.Main.TimeLimit || (uint)pSender == 12u || (uint)pSender == 13u || (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)GameSceneLevel.Main.Boss && GameSceneManager.Singleton().mCurrentLevel.m_SubType == 13))
        {
            Invoke("SendGameReady", 0);
            return null;
        }
        // Entries before index 2 are skipped. The camera snaps to the start of this path and
        // FixedUpdate takes over from here.
        mCurrentStep = 2;
        IsMove = true;
        m_CurrentTransform.position = iTween.PointOnPath(mFeaturePos[mCurrentStep].CameraPos, 0f);
        m_CurrentTransform.LookAt(mFeaturePos[mCurrentStep].LookPos);
        return null;
    }

    void SendGameReady()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_READY, null);
    }

    void StartNextStep()
    {
        IsMove = true;
        UpdateMove();
    }
    void AnimationEnd()
    {
        IsMove = false;
        // Running past the last entry switches to the resume phase. Otherwise the next entry
        // starts in the same tick.
        if (mCurrentStep >= mFeaturePos.Length)
        {
            IsResume = true;
            IsActiveStartUI = true;
        }
        else
        {
            StartNextStep();
        }
    }

    void UpdateMove()
    {
        if (!IsMove)
            return;
        // A timer above 1 means this entry is finished. The step index moves on before
        // AnimationEnd compares it with the array length.
        if (mFeaturePos[mCurrentStep].WaitTimer > 1f)
        {
            mCurrentStep++;
            AnimationEnd();
            return;
        }
        // The path is sampled slightly ahead of the timer. With a 0.02 s fixed step the lerp
        // factor is 0.06, so a timer of 0.5 gives a path point at 0.53.
        m_CurrentTransform.position = iTween.PointOnPath(mFeaturePos[mCurrentStep].CameraPos, Mathf.Lerp(mFeaturePos[mCurrentStep].WaitTimer, 1f, Time.fixedDeltaTime * 3f));
        m_CurrentTransform.LookAt(mFeaturePos[mCurrentStep].LookPos);
        // Each tick adds fixedDeltaTime / WaitTime, so an entry with WaitTime 2 takes about 100
        // ticks at 0.02 s.
        mFeaturePos[mCurrentStep].WaitTimer = mFeaturePos[mCurrentStep].WaitTimer + Time.fixedDeltaTime / mFeaturePos[mCurrentStep].WaitTime;
    }

    void FixedUpdate()
    {
        UpdateMove();

        if (!IsResume)
            return;
        // In the resume phase the camera drifts back to its parent's origin and to identity
        // rotation, since LookRotation(Vector3.forward) is the identity.
        m_CurrentTransform.localPosition = Vector3.Lerp(m_CurrentTransform.localPosition, Vector3.zero, Time.fixedDeltaTime * 2f);
        m_CurrentTransform.localRotation = Quaternion.Lerp(m_CurrentTransform.localRotation, Quaternion.LookRotation(Vector3.forward), Time.fixedDeltaTime * 4f);
        // Ready is sent once, when the camera is within 2 units (squared distance 4). Clearing
        // IsActiveStartUI here stops a repeat.
        if (m_CurrentTransform.localPosition.sqrMagnitude < 4f && IsActiveStartUI)
        {
            IsActiveStartUI = false;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_READY, null);
        }
        // Within 0.1 units the camera snaps home and the resume phase ends.
        if (m_CurrentTransform.localPosition.sqrMagnitude < 0.01f)
        {
            IsResume = false;
            m_CurrentTransform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Editor aid that aims the camera at TargetLookAt and draws every entry's path.
    /// </summary>
    void OnDrawGizmos()
    {
        if(TargetLookAt!=null)
            transform.LookAt(TargetLookAt);

        for (int i = 0; i < mFeaturePos.Length; i++)
        {
            iTween.DrawPath(mFeaturePos[i].CameraPos);
        }
    }
}

/*
 * Runs a timed two-point boss attack that hovers on either side of its parent GameCarPlayer,
 * placed around the car's current segment of the center path. SetInitAttack starts the mAttackStep
 * state machine. In step 1 the lateral offset wanders toward random targets for mRandomMoveTime
 * seconds. In step 2 it waits mAttackWaitTime with a faster audio tick, and then SetAttack sends
 * the missile event carrying two callbacks and the two attack transforms. The bomb and destroy
 * callbacks count down ShowCount and MineCount to hide the markers and then the whole rig.
 * LateUpdate runs the steps and then eases both markers toward their mirrored path positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossAttackPos : Controller
{
    /// <summary>
    /// recycling every mine then real stop
    /// </summary>
    Counter MineCount = new Counter();
    /// <summary>
    /// recycling every prefab then stop audio
    /// </summary>
    Counter ShowCount = new Counter();

    public float mRandomMoveTime = 4.0f;
    public float mAttackWaitTime = 2.0f;

    /// <summary>
    /// Signed lateral offset used by the left marker; the right marker uses its negation, so the
    /// pair stays mirrored about the car.
    /// </summary>
    float CurrentDistance = 0;
    float TargetDistance = 0;

    /// <summary>
    /// Taken from the parent in Start; its closest path index and position anchor every marker
    /// placement.
    /// </summary>
    GameCarPlayer m_Father;

    public GameObject mMinePrefab;

    public Transform mLeftPos;
    public Transform mRightPos;

    private Transform mLeftShowPos;
    private Transform mRightShowPos;

    private Transform mLeftAttackPos;
    private Transform mRightAttackPos;

    /// <summary>
    /// 0 means idle (no distance change), 1 means random move, 2 means wait before firing.
    /// </summary>
    private int mAttackStep = 0;
    private float mTimer = 0.0f;

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    object OnListenGameOver(object pSender)
    {
        SetGameObjectActive(false);
        return null;
    }

    // Use this for initialization
    void Start()
    {
        InitTargetDistance();
        m_Father = this.transform.parent.GetComponent<GameCarPlayer>();

        SetGameObjectActive(false);

        // The markers are moved up to the car's parent, so they are no longer children of this
        // object; SetGameObjectActive toggles them separately, and LateUpdate places them in world
        // space.
        mLeftPos.parent = this.transform.parent;
        mRightPos.parent = this.transform.parent;

        // Each marker needs at least one child; that first child is the visual toggled by
        // SetGameObjectShow.
        mLeftShowPos = mLeftPos.GetChild(0);
        mRightShowPos = mRightPos.GetChild(0);

        // Fresh parentless scene objects that only LateUpdate moves, which is why OnDestroy has to
        // destroy them explicitly.
        mLeftAttackPos = new GameObject().transform;
        mLeftAttackPos.name = "Pursue_LeftAckPos";
        mRightAttackPos = new GameObject().transform;
        mRightAttackPos.name = "Pursue_RightAckPos";

        m_Audio = audio;
        // The global effect volume is applied once here, so later changes to it do not affect this
        // source.
        m_Audio.volume *= SoundManager.Singleton().m_SoundEffect.GetVolume();
    }

    void OnDestroy()
    {
        if (mLeftAttackPos != null)
            Destroy(mLeftAttackPos.gameObject);
        if (mRightAttackPos != null)
            Destroy(mRightAttackPos.gameObject);
    }

    private void SetGameObjectActive(bool IsActive)
    {
        gameObject.SetActive(IsActive);
        mLeftPos.gameObject.SetActive(IsActive);
        mRightPos.gameObject.SetActive(IsActive);
    }

    private void SetGameObjectShow(bool IsActive)
    {
        mLeftShowPos.gameObject.SetActive(IsActive);
        mRightShowPos.gameObject.SetActive(IsActive);
    }

    public void SetInitAttack()
    {
        mAttackStep = 1;
        SetGameObjectActive(true);
        SetGameObjectShow(true);
        InitTargetDistance();

        m_Audio.Play();

        // Markers jump straight to the new TargetDistance, while CurrentDistance keeps its old
        // value, so the next LateUpdate starts easing them back toward CurrentDistance.
        mLeftPos.position = GameSceneCenterPathManager.Singleton().GetAroundPosWithDistance(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1, m_Father.transform.position, TargetDistance, 10);
        mRightPos.position = GameSceneCenterPathManager.Singleton().GetAroundPosWithDistance(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1, m_Father.transform.position, -TargetDistance, 10);
    }

    void LateUpdate()
    {
        // The state steps run before placement, so this frame's CurrentDistance and audio speed
        // are already updated when the markers move.
        UpdateRandomMove();

        UpdateWaitAttack();

        UpdateAttack();

        UpdateAudio();

        // Lerp factor deltaTime*10 closes about a sixth of the gap per frame at 60 fps;
        // Vector3.Lerp clamps it, so a frame longer than 0.1 s snaps straight to the target.
        mLeftPos.position = Vector3.Lerp(mLeftPos.position, GameSceneCenterPathManager.Singleton().GetAroundPosWithDistance(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1, m_Father.transform.position, CurrentDistance, 10), Time.deltaTime * 10);
        mRightPos.position = Vector3.Lerp(mRightPos.position, GameSceneCenterPathManager.Singleton().GetAroundPosWithDistance(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1, m_Father.transform.position, -CurrentDistance, 10), Time.deltaTime * 10);

        // The attack transforms copy the markers, so anything holding them from the event keeps
        // tracking the live spots.
        mLeftAttackPos.position = mLeftPos.position;
        mRightAttackPos.position = mRightPos.position;
    }

    private void UpdateRandomMove()
    {
        if (mAttackStep != 1)
            return;

        // Moves at a fixed 20 units per second toward the target; going from 0 to 30 takes
        // (30-2)/20 = 1.4 s before the 2-unit window triggers a new target.
        CurrentDistance += ((TargetDistance - CurrentDistance > 0) ? Time.deltaTime : -Time.deltaTime) * 20;

        if (Mathf.Abs(TargetDistance - CurrentDistance) < 2.0f)
        {
            InitTargetDistance();
        }
        mAudioSpeed = 1.0f;

        // mTimer is shared between steps; each step resets it to 0 when handing over.
        mTimer += Time.deltaTime;
        if (mTimer > mRandomMoveTime)
        {
            mTimer = 0.0f;
            mAttackStep = 2;
        }
    }

    private void UpdateWaitAttack()
    {
        if (mAttackStep != 2)
            return;

        // Three ticks per second in UpdateAudio, against one per second during step 1.
        mAudioSpeed = 3.0f;

        mTimer += Time.deltaTime;
        if (mTimer > mAttackWaitTime)
        {
            // Step 0 stops all distance updates, so the markers hold their offset until the
            // callbacks arrive.
            mAttackStep = 0;
            mTimer = 0.0f;

            SetAttack();
        }
    }

    private void UpdateAttack()
    {
        if (mAttackStep != 3)
            return;

        mTimer += Time.deltaTime;
        if (mTimer > mAttackWaitTime)
        { 
            mAttackStep = 0;
        }
    }

    private void InitTargetDistance()
    {
        // The integer Random.Range excludes its max, so the result spans -40 to 39.
        TargetDistance = Random.Range(0, 80) - 40;
    }

    private void SetAttack()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_BOSS_ATK_MISSILE, new BossAttackSendInfo(OnCallbackDestroy,OnCallbackBomb, m_Father.gameObject, mLeftAttackPos, mRightAttackPos));

        // Two adds per counter, matching the two attack transforms sent in the event.
        MineCount.Add();
        MineCount.Add();
        ShowCount.Add();
        ShowCount.Add();
    }

    object OnCallbackBomb(object pSender)
    {
        if (ShowCount.Remove())
        {
            SetGameObjectShow(false);
        }
        // Speed 0 stops UpdateAudio's timer, so the ticking stops until a step sets a speed again.
        mAudioSpeed = 0.0f;
        return null;
    }

    object OnCallbackDestroy(object pSender)
    {
        if (MineCount.Remove())
        {
            // Only when MineCount.Remove reports true does the attack end and the whole rig hide.
            mAttackStep = 0;
            SetGameObjectActive(false);
        }
        return null;
    }

    private float mAudioTimer = 0.0f;
    private float mAudioSpeed = 0.0f;
    private AudioSource m_Audio;
    private void UpdateAudio()
    {
        // The timer grows by deltaTime*speed and plays a tick each time it passes 1; at speed 3
        // that is about every third of a second.
        mAudioTimer = mAudioTimer + Time.deltaTime * mAudioSpeed;

        if (mAudioTimer > 1.0f)
        {
            mAudioTimer = 0.0f;
            m_Audio.Play();
        }
    }
}

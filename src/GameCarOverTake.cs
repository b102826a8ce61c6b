/*
 * Gives an AI car timed nitro bursts to pass the main player. UpdateCar runs the base update,
 * then, if SetOverTakeInfo enabled overtaking, counts down this car's cooldown and a static
 * cooldown shared by all instances. The static one is decremented once per frame, guarded by a
 * frame counter. UpdateOverTake checks two of every three frames. When this car ranks behind the
 * main player and a weighted roll succeeds, ActiveOverTake sets both cooldowns and chains two
 * coroutines: one waits and applies nitro level 3 with speed bonuses, the other removes them.
 */
using UnityEngine;
using System.Collections;

public class GameCarOverTake : GameCarAICollider {
    private int mLastRankNumber = 0;

    private float mOverTakeTimer = 0;

    /// <summary>
    /// Cooldown used until SetOverTakeInfo supplies one.
    /// </summary>
    private float mOverTakeSpaceTime = 20f;

    private float mWaitOverTakeTime = 0;

    private bool mIsActiveOverTake = false;

    protected bool mIsCouldOverTake = false;

    private float mOverTakeTimeProbability = 0;

    private float mOverTakeProbability = 0;

    private float mOverTakeMinRange = 0;

    private float mOverTakeMaxRange = 0;

    private float mOverTakeMinTime = 0;

    private float mOverTakeMaxTime = 0;

    private float mOverTakeMinWaitTime = 0;

    private float mOverTakeMaxWaitTime = 0;

    /// <summary>
    /// Shared by every instance: once one car triggers, the others wait half its space time.
    /// </summary>
    private static float mGlobalOverTakeTime = 0;

    private static int mGlobalOverTakeFrame = -1;

    /// <summary>
    /// Random phase 0–2 chosen when MainPlayer is first read; frames where frameCount % 3 equals it
    /// are skipped, which spreads the checks across cars.
    /// </summary>
    private int mRefreshOverTakeFactor = 0;

    private GameCarPlayer mCachePlayer;

    protected override void UpdateCar (float DeltaTime) {
        base.UpdateCar(DeltaTime);
        if (!mIsCouldOverTake) {
            return;
        }
        mOverTakeTimer -= DeltaTime;
        if (mGlobalOverTakeFrame != Time.frameCount) {
            mGlobalOverTakeFrame = Time.frameCount;
            mGlobalOverTakeTime -= Time.deltaTime;
        }
        UpdateOverTake();
    }

    public void SetOverTakeInfo(float TimeProbability,float MinRange,float MaxRange,float MinNo2Time,float MaxNo2Time, float OverTakeMinWaitTime, float OverTakeMaxWaitTime, float OverTakeProbability, float OverTakeSpaceTime) {
        // Overtaking is enabled only when TimeProbability exceeds 0.02.
        mIsCouldOverTake = TimeProbability>0.02f;
        mOverTakeTimeProbability = TimeProbability;
        mOverTakeMinRange = MinRange;
        mOverTakeMaxRange = MaxRange;
        mOverTakeMinTime = MinNo2Time;
        mOverTakeMaxTime = MaxNo2Time;
        mOverTakeMinWaitTime = OverTakeMinWaitTime;
        mOverTakeMaxWaitTime = OverTakeMaxWaitTime;
        mOverTakeProbability = OverTakeProbability;
        mOverTakeSpaceTime = OverTakeSpaceTime;
    }

    void UpdateOverTake() {
        if (Time.frameCount % 3 == mRefreshOverTakeFactor) {
            return;
        }
        if (GetIsBehindMainPlayer()) {
            ActiveOverTake();
        }
        // Kept so that GetIsOverTaked can spot a rank number that has grown since the last check.
        mLastRankNumber = mCurrentRankNumber;
    }

    bool GetIsOverTaked() {
        if(mCurrentRankNumber > mLastRankNumber) {
            return true;
        }
        return false;
    }

    GameCarPlayer MainPlayer {
        get {
            if(mCachePlayer == null) {
                mCachePlayer = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer;
                mRefreshOverTakeFactor = UnityEngine.Random.Range(0, 3);
            }
            return mCachePlayer;
        }
    }

    bool GetIsBehindMainPlayer() {
        if(MainPlayer == null || mOverTakeTimer > 0 || mGlobalOverTakeTime > 0) {
            return false;
        }
        int tDeltaRankNumber = mCurrentRankNumber - MainPlayer.mCurrentRankNumber;
        // Roll out of 10000 against probability*clamp(delta/2,1,4)*3, with integer division: for
        // probability 10 and a rank gap of 3, 3/2=1 gives 30, so 0.3% per check.
        if (!mIsActiveOverTake && tDeltaRankNumber>0 && Random.Range(0,10000) < mOverTakeTimeProbability* Mathf.Clamp(tDeltaRankNumber/2,1,4)*3) {
            return true;
        }
        return false;
    }

    bool GetIsActiveOverTake() {
        return Random.Range(0, 100) > 50 && !mIsActiveOverTake && mCurrentMoveTime > 10;
    }

    public override void SetOverTaked(Vector3 TargetPos, float TargetSpeed) {
        base.SetOverTaked(TargetPos, TargetSpeed);
        // When the 0–99 roll exceeds mOverTakeProbability, this car's own cooldown is raised to at
        // least mOverTakeSpaceTime.
        if (Random.Range(0, 100) > mOverTakeProbability) {
            mOverTakeTimer = Mathf.Max(mOverTakeTimer, mOverTakeSpaceTime);
        }
    }

    void ActiveOverTake() {
        // Sets the per-car and shared cooldowns at trigger time, before the random wait, so no
        // second trigger starts during that wait.
        mOverTakeTimer = mOverTakeSpaceTime;
        mGlobalOverTakeTime = mOverTakeSpaceTime/2;
        mIsActiveOverTake = true;
        StartCoroutine(WaitStartOverTake(Random.Range(mOverTakeMinWaitTime, mOverTakeMaxWaitTime)));
    }

    IEnumerator WaitStartOverTake(float WaitTime) {
        yield return new WaitForSeconds(WaitTime);
        StartOverTake();
    }

    void StartOverTake() {
        mOverTakeAddNo2Time = Random.Range(mOverTakeMinTime, mOverTakeMaxTime);
        // The bonuses are fractions of mMaxSpeed, each rolled on its own between the min and max
        // range.
        mOverTakeMaxSpeedAdd = Random.Range(mOverTakeMinRange, mOverTakeMaxRange) * mMaxSpeed;
        mOverTakeSpeedAdd = Random.Range(mOverTakeMinRange, mOverTakeMaxRange) * mMaxSpeed;
        // Nitro level 3 lasts as long as the wait before EndOverTake.
        SetNo2Level(3, mOverTakeAddNo2Time);
        StartCoroutine(WaitEndOverTake(mOverTakeAddNo2Time));
    }

    IEnumerator WaitEndOverTake(float WaitTime) {
        yield return new WaitForSeconds(WaitTime);
        EndOverTake();
    }

    void EndOverTake() {
        // Clearing mIsActiveOverTake makes this car eligible again once its cooldowns run out.
        mIsActiveOverTake = false;
        mOverTakeAddNo2Time = 0;
        mOverTakeMaxSpeedAdd = 0;
        mOverTakeSpeedAdd = 0;
    }
}

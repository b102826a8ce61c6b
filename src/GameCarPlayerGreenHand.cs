/*
 * A player car variant that zeroes mNo2Value after base setup and ends the game a short delay
 * after both finish events have arrived. Event handlers are registered in OnEnable and removed in
 * OnDisable in matching pairs. Update runs UpdateCar only when timeScale is between 0.05 and 0.4,
 * and FixedUpdate only at 0.5 or more, so the two never step the car in the same time scale and
 * between 0.4 and 0.5 neither does.
 */
using UnityEngine;
using CodeStage;

/// <summary>
/// 玩家赛车(新手赛车物理模块)
/// </summary>
public class GameCarPlayerGreenHand : GameCarPlayer
{
    #region 私有成员
    private bool mIsStop = false;
    /// <summary>
    /// Frame-counted delay before game over; it only advances once both finish flags are set.
    /// </summary>
    private float mOverTimer;

    /// <summary>
    /// Set by the all-star finish event; game over needs this and IsFinishGreenHand together.
    /// </summary>
    private bool IsFinishGameOver = false;
    private bool IsFinishGreenHand = false;
	#endregion

    #region 构造析构

    public GameCarPlayerGreenHand():base()
    {
    }
    #endregion

    #region Unity回调函数

    public override void Start()
    {
        base.Start();
        // Set after base.Start so it overrides whatever the base assigned.
        mNo2Value = (ObscuredFloat)0f;

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_ALL_STAR, OnHandleFinishTarget);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_GREENHAND, nHandFinishGreenHand);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnListenGameStop);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnListenGameContinue);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_ALL_STAR, OnHandleFinishTarget);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_GREENHAND, nHandFinishGreenHand);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnListenGameStop);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnListenGameContinue);
    }

    private object OnListenGameStop(object pSender)
    {
        return null;
    }
    private object OnListenGameContinue(object pSender)
    {

        // Clears the local stop flag when the game resumes.
        mIsStop = false;
        return null;
    }

    public override void InitCar(uint ID, int StartPos, uint UserID, int Number, DataCarInfo Info, uint[] ModelID, uint LimitLap, float LimitTime, bool IsFullSpeed, bool IsAutoDrive, float LimitSpeed, bool IsSupple, JalvoLiaCarNetType IsActiveNet, bool IsOverMove, int CharacterLevel, bool IsApplyCarPaint)
    {
        // Paint is always applied here, whatever IsApplyCarPaint the caller passes.
        base.InitCar(ID, StartPos, UserID, Number, Info, ModelID, LimitLap, LimitTime, IsFullSpeed, IsAutoDrive, LimitSpeed, IsSupple, IsActiveNet, IsOverMove, CharacterLevel, true);

    }
    protected override void Update()
    {
        base.Update();
        if (IsFinishGameOver && IsFinishGreenHand && !m_IsOver)
        {
            // Fixed step per frame, not deltaTime, scaled by level but at least 1.
            mOverTimer += (0.033f * Mathf.Max(1, GetNo2Level()));
            // Level 0 needs 1.5 at 0.033 per frame, about 46 frames; level 2 needs 4.5 at 0.066,
            // about 69 frames.
            if (mOverTimer > 3.0f * (0.5f + GetNo2Level() * 0.5f))
            {
                SetGameOver(true);
            }
        }
        //游戏暂停的时候系统也暂停的时候跳出，不处理物理帧
        if (Time.timeScale < 0.05f || Time.timeScale > 0.4f || m_IsStop || m_IsDestroy)
        {
            return;
        }
        UpdateCar(Time.deltaTime);
    }

    private void UdpateMove(float DeltaTime)
    {
        if (mIsStop)
        {
            mRigidBody.MovePosition(mRigidBody.position + mRigidBody.velocity * DeltaTime);
        }
    }

    protected override void FixedUpdate()
    {
        //游戏暂停的时候系统也暂停的时候跳出，不处理物理帧
        if (Time.timeScale < 0.5f || m_IsStop || m_IsDestroy)
        {
            return;
        }
        UpdateCar(Time.deltaTime);
    }

    private object nHandFinishGreenHand(object pSender)
    {
        IsFinishGreenHand = true;
        return null;
    }

    /// <summary>
    /// 处理目标完成的后续逻辑
    /// </summary>
    /// <param name="pSender">This should be the JalvoLiaStatus</param>
    private object OnHandleFinishTarget(object pSender)
    {
        // Marks the target finished; Update ends the game once IsFinishGreenHand is also set.
        IsFinishGameOver = true;

        return null;
    }
    #endregion

}

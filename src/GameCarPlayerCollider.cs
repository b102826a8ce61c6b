/*
 * Applies the player car's responses to physics contacts. Trigger overlaps with the Npc, Enemy and
 * NetPlayer layers are counted and flagged. Boundary ("Said") contacts take HP by impact angle and
 * impulse, push the car out along the contact normal and, while they last, slow the rigidbody and
 * turn mCarMoveDirector toward the wall. Car-to-car contacts change HP and velocity from the two
 * bodies' relative motion. Enter handlers do one-off damage and push-back, Stay handlers do
 * per-frame correction and friction effects, and Exit handlers stop the friction sound and visuals
 * Stay started. Start must run first so the layer mask and crash speed are set.
 */
using UnityEngine;
using CodeStage;

/// <summary>
/// 车子碰撞控制器(专门处理车子碰撞和车子移动参数)
/// </summary>
public class GameCarPlayerCollider : GameCarRecordPath
{
	#region 私有成员


    //控制死亡/撞车时滑行的速度
    private ObscuredFloat mCrashSpeed;

	//计数
    private Counter mHitCounter = new Counter();

    /// <summary>
    /// Layer bitmask of trigger sources counted as hits; zero until Start fills it, so
    /// OnTriggerEnter ignores every trigger before then.
    /// </summary>
    private int mTriggerCullMask = 0;

	#endregion
	
    //--------------------------------------------
	#region 构造析构
	
	public GameCarPlayerCollider():base()
    {
    }

	#endregion

    //--------------------------------------------
	#region Unity回调函数

    public override void Start()
    {
        base.Start();
        // Slide factor read once from config; OnHandleCarCollisionEnter scales the rigidbody
        // velocity by it.
        mCrashSpeed = DataConfigGame.m_CrashSpeed;

        // Each layer index becomes one bit, for example layer 9 gives 512, and the bits are OR-ed
        // into one mask.
        mTriggerCullMask = 1 << LayerMask.NameToLayer("Npc") | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("NetPlayer");
    }

    //碰撞碰撞体响应检测
    protected override void OnTriggerEnter(Collider Info)
    {
        // Shift binds tighter than &, so this tests the other object's layer bit against the mask;
        // a layer outside the set gives zero and is ignored.
        if ((1 << Info.gameObject.layer & mTriggerCullMask) != 0)
        {
            mHitCounter.Add();
            mIsTouchWithOther = true;
        }
    }

    //处理碰撞上界限
    protected override void OnHandleSaidCollisionEnter(Collision CollisionInfo)
    {
        // Angle between travel and the reversed normal: 0 means driving straight into the wall, 90
        // means sliding parallel to it, so 90 - AngleValue measures how head-on the hit is.
        float AngleValue = Vector3.Angle(mCarMoveDirector, -MakeContactNormal(CollisionInfo.contacts));
        //方向改变撞击判断,如果当前速度过小不触发碰撞效果,有加速带的时候反弹
        if ((90.0f - AngleValue) > 20.0f && GetCurrentImpulse() > mCollisionImpulse)
        {
            //播放撞击上界限声音
            if (mAudio != null && CollisionInfo.gameObject.tag != "RigidCollider")
            {
                // Reached only for hits under 70 degrees that exceed mCollisionImpulse;
                // RigidCollider surfaces get their own effect instead of this sound.
                mAudio.PlayCollisionEffect();
            }
            //播放撞击上界限效果
            else if (mAudio != null)
            {
                mAudio.PlayRigidColliderEffect();
            }

            // Shake offset is forward times impulse/130, so an impulse of 65 gives half a forward
            // unit.
            ShackSendInfo SendInfo = new ShackSendInfo(gameObject, ECollideShackType.ECollideSaid, GetCurrentImpulse(), m_CurrentTransform.forward * GetCurrentImpulse() / 130.0f);

            //发出震动事件
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_COLLIDE, SendInfo);
        }
        // Ordinary walls use factor 0.05, WoodRigid uses 0.3 (six times the loss), RigidCollider
        // takes no HP. Example: angle 30, impulse 100, mCollisionHpFactor 10, collider sub-speed
        // 0.2, no skill value: 0.8 * (60 * 100 * 0.05 / 10) = 24 HP.
        if (CollisionInfo.gameObject.tag != "WoodRigid" && CollisionInfo.gameObject.tag != "RigidCollider")
        {
            float SubValue = GetIsOwnSkill_NoHurt() ? 0.0f : ((1.0f - mParameter.GetColliderSubSpeed() - GetSkillValue(ESkillValueType.NOATTACK)) * ((Mathf.Abs(90.0f - AngleValue)) * GetCurrentImpulse() * 0.05f / mCollisionHpFactor));
            SetHP(mHP - SubValue);
        }
        else if (CollisionInfo.gameObject.tag != "RigidCollider")
        {
            float SubValue = GetIsOwnSkill_NoHurt() ? 0.0f : ((1.0f - mParameter.GetColliderSubSpeed() - GetSkillValue(ESkillValueType.NOATTACK)) * ((Mathf.Abs(90.0f - AngleValue)) * GetCurrentImpulse() * 0.3f / mCollisionHpFactor));
            SetHP(mHP - SubValue);
        }

        // Pushes the car out along the normal, harder for head-on hits: at angle 0 the push is 9
        // units per second times deltaTime, at 90 it is zero.
        transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * 0.1f * Mathf.Abs(90.0f - AngleValue);

    }

    //处理碰撞上界限保持
    protected override void OnHandleSaidCollisionStay(Collision CollisionInfo)
    {
        Vector3 NormalValue = MakeContactNormal(CollisionInfo.contacts);
        //检测当前移动方向和上界限的之间的角度，如果差距过大则处理下撞击优化
        float AngleValue = Vector3.Angle(mCarMoveDirector, -NormalValue);
        //方向改变撞击判断,如果当前速度过小不触发碰撞效果
        if (AngleValue > mCollisionAngle)
        { 
            // Grazing contact beyond mCollisionAngle: speed is scaled down and the move direction
            // is turned a step toward the wall plane each frame instead of stopped.
            mRigidBody.velocity *= mCollisionSaidSlowSpeed;
            //对碰撞平面做一个高度补偿
            Vector3 AngleValue2 = Vector3.RotateTowards(mCarMoveDirector, NormalValue, 110.0f, 0.0f);

            //逐帧修正角度
            mCarMoveDirector = Vector3.RotateTowards(mCarMoveDirector, AngleValue2, mCollisionSaidResumeAngle, 0.0f);

            //如果比赛异常损失过大，最大损失掉速度/比赛当前损失掉速度
            if (CollisionInfo.gameObject.tag != "RigidCollider")
            {
                // Per-second loss times deltaTime; the angle term is |90 - angle| / 20 + 0.5, so
                // at 70 degrees it is 1.5 times impulse / mCollisionHpFactor.
                float SubValue = GetIsOwnSkill_NoHurt() ? 0.0f : ((1.0f - mParameter.GetColliderSubSpeed() - GetSkillValue(ESkillValueType.NOATTACK)) * (((Mathf.Abs(90.0f - AngleValue) / 20f) + 0.5f) * GetCurrentImpulse() / mCollisionHpFactor)) * Time.deltaTime;
                SetHP(mHP - SubValue);
            }

            //播放碰撞效果
            if (mColliderEffect != null)
            {
                mColliderEffect.ShowFrictionEffect(mCurrenMoveSpeed, MakeContactPoint(CollisionInfo.contacts), NormalValue);
            }

            if (mAudio != null)
            {
                // Friction volume grows with angle: 45 degrees gives 0.5, 90 or more gives 1.
                mAudio.StartFrcition(Mathf.Clamp01(AngleValue / 90f));
            }

            //发出震动事件
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_COLLIDE, new ShackSendInfo(gameObject, ECollideShackType.ECollideFrction, GetCurrentImpulse(), Vector3.zero));

        }
        else
        {
            //播放碰撞效果
            if (mColliderEffect != null)
            {
                // Near head-on contact: velocity is cut by the stop factor and the direction turns
                // away from the wall three times faster than in the grazing branch.
                mColliderEffect.ShowColliderEffect(MakeContactPoint(CollisionInfo.contacts));
            }

            mRigidBody.velocity *= mCollisionSaidStopSpeed;

            mCarMoveDirector = Vector3.RotateTowards(mCarMoveDirector, GetSpeedDirector(-NormalValue, mCarMoveDirector), mCollisionSaidResumeAngle * 3f, 0.0f);
        }

        if (mAudio != null)
        {
            // Played on every Stay frame in either branch.
            mAudio.PlayCollideEffect();
        }

        // Unscaled push-out each frame keeps the car from sinking into the boundary while contact
        // lasts.
        transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime;

    }

    //处理碰撞上界限退出
    protected override void OnHandleSaidCollisionExit(Collision CollisionInfo)
    {
        // Ends the friction sound and effect that Stay started in its grazing branch.
        if (mAudio != null)
        {
            mAudio.EndFrcition();
        }

        if (mColliderEffect != null)
        {
            mColliderEffect.StopFrictionEffect();
        }

    }

    //处理车碰撞进入时
    protected override void OnHandleCarCollisionEnter(Collision CollisionInfo)
    {
        Vector3 NormalValue = MakeContactNormal(CollisionInfo.contacts);

        // Separation grows with impulse: an impulse of 120 pushes one unit per second times
        // deltaTime.
        transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * GetCurrentImpulse() / 120f;

        // With the crashed skill, hitting an NPC only plays a sound; HP and velocity are left
        // unchanged.
        if (GetIsOwnSkill_Crashed() && GetIsNPC(CollisionInfo.gameObject))
        {
            mAudio.PlayColliderEffect();
            return;
        }
        // Stays zero when the other body is almost still, so hitting a stationary car costs no HP.
        float SubValue = 0.0f;
        if (CollisionInfo.rigidbody.velocity.magnitude > 0.01f)
        {
            // Negative value added to HP. Example: own speed 20, velocity dot 200 (200 / 20 = 10),
            // normal along travel (angle 0 gives factor 1), sub-speed 0.2: -(10 * 1 + 10) * 0.8 =
            // -16.
            SubValue = -((Mathf.Abs(mCurrenMoveSpeed - Vector3.Dot(CollisionInfo.rigidbody.velocity, mRigidBody.velocity) / Mathf.Max(1.0f, mCurrenMoveSpeed))) * (Mathf.Abs(Vector3.Angle(mCarMoveDirector, NormalValue) - 90.0f) / 90.0f) + 10.0f) * (1.0f - mParameter.GetColliderSubSpeed() - GetSkillValue(ESkillValueType.NOATTACK));
        }

        SubValue = GetIsOwnSkill_NPCNoHurt() ? 0.0f : SubValue;

        SetHP(mHP + SubValue);

        // Velocity is kept when the normal points along mCarAngle and this car is faster;
        // otherwise it is scaled by 1 + dot * mCrashSpeed, for example dot -1 and 0.3 gives 0.7
        // times.
        if (Vector3.Dot(NormalValue, mCarAngle) > 0.0f && mRigidBody.velocity.magnitude > CollisionInfo.rigidbody.velocity.magnitude)
        {

        }
        else
        {
            mRigidBody.velocity = (1f + Mathf.Clamp(Vector3.Dot(NormalValue, mCarAngle), -1f, 1f) * (float)mCrashSpeed) * mRigidBody.velocity;
        }
        ShackSendInfo SendInfo = new ShackSendInfo(mCurrentGameObject, ECollideShackType.ECollideCar, GetCurrentImpulse(), NormalValue * (Vector3.Dot(NormalValue, mCarAngle) * GetCurrentImpulse() / 130.0f));
        //发出震动事件
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_COLLIDE, SendInfo);

        float Angle = Vector3.Angle(mCarMoveDirector, -NormalValue);
        if (Angle < mCollisionAngle && mColliderEffect != null)
        {
            //播放碰撞效果，因为某些原因放在后边
            mColliderEffect.ShowColliderEffect(MakeContactPoint(CollisionInfo.contacts));
        }
        // Raises the wait to at least 5 seconds and never shortens a longer wait already set.
        GameSceneMainGame.WaitReportTime = Mathf.Max(GameSceneMainGame.WaitReportTime, 5f);
        // The extra collider sound plays only when the normal opposes mCarAngle; the collision
        // sound after it plays on every hit.
        if (mAudio != null && Vector3.Dot(NormalValue, mCarAngle) < 0)
        {
            mAudio.PlayColliderEffect();
        }

        if (mAudio != null)
        {
            mAudio.PlayCollisionEffect();
        }


    }

    //处理车碰撞持续时
    protected override void OnHandleCarCollisionStay(Collision CollisionInfo)
    {
        // Friction visuals for car contacts are shown only on the player's own car.
        if (!GetIsPlayer(gameObject))
        {
            return;
        }
        Vector3 NormalValue = MakeContactNormal(CollisionInfo.contacts);
        //检测当前移动方向和上界限的之间的角度，如果差距过大则处理下撞击优化
        float AngleValue = Vector3.Angle(mCarMoveDirector, -NormalValue);
        //方向改变撞击判断,如果当前速度过小不触发碰撞效果
        if (AngleValue > mCollisionAngle)
        {

            // Only grazing contact past mCollisionAngle shows friction sparks.
            if (mColliderEffect != null)
            {
                mColliderEffect.ShowFrictionEffect(mCurrenMoveSpeed, MakeContactPoint(CollisionInfo.contacts), NormalValue);
            }

        }
    }

    //处理车碰撞退出时
    protected override void OnHandleCarCollisionExit(Collision CollisionInfo)
    {

        // Stops the friction effect that Stay may have started.
        if (mColliderEffect != null)
        {
            mColliderEffect.StopFrictionEffect();
        }

        if (mAudio != null)
        {
            mAudio.EndFrcition();
        }


    }
    #endregion
}

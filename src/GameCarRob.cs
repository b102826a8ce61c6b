/*
 * Turns the AI car into a destroyable target that can always be overtaken and that loses HP in
 * collisions with the Player layer. Collisions pass through the filters in OnCollisionEnter into
 * OnHandleCarCollisionEnter. That method lowers HP, nudges velocity and position, and may call
 * SetBreak. Update raises on-screen hints as HP falls. SetBreak takes driving away from the AI,
 * notifies the other object, and shows the damage effect created by InitHurtEffect.
 */
using UnityEngine;

public class GameCarRob : GameCarAI
{
    protected override void Awake()
    {
        base.Awake();

        // Set after base.Awake so the Rob type is not overwritten; SetBreak later reports this
        // type.
        m_CarType = ECarType.Rob;
    }

    public override void InitCar(GameCarPlayer TargetPlayer, uint ID, int StartPos,
                                 uint UserID, string UserName, int Number,
                                 DataCarInfo Info, uint LimitLap, float LimitTime, float LimitSpeed, bool IsCouldOverTake,
                                 JalvoLiaCarNetType IsActiveNet, uint[] ModelID,
                                 float PropertyFactor, int CharacterLevel)
    {
        base.InitCar(TargetPlayer, ID, StartPos, UserID, UserName, Number,
                     Info, LimitLap, LimitTime, LimitSpeed, IsCouldOverTake,
                     IsActiveNet, ModelID, PropertyFactor, CharacterLevel);
        // Overtaking is forced on whatever IsCouldOverTake was passed, and the height-fix values
        // are reset after the base initialization.
        mIsCouldOverTake = true;
        FixHeightFrame = 0;
        FixHeightFactor = 1;
    }

    protected override void InitCarMesh(string[] CarMeshID, string ColorIndex)
    {
        // InitHurtEffect runs after the base mesh is built, and it is virtual, so subclasses can
        // replace the effect.
        base.InitCarMesh(CarMeshID, ColorIndex);

        //生成受伤效果纹理收集地址
        InitHurtEffect();
    }

    protected virtual void InitHurtEffect()
    {
        // Instantiates the Car_Damage effect, parents it under this car and renames it; SetBreak
        // shows it when the car is destroyed.
        GameObject TargetResourceObj = GameObject.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Car_Damage")) as GameObject;
        mHurtEffect = TargetResourceObj.GetComponent<EffectCarDestroy>();
        OtherTool.FixTransformParent(transform, mHurtEffect.transform);
        mHurtEffect.name = "Car_DamageEffect";
    }

    protected override void OnCollisionEnter(Collision CollisionInfo)
    {
        // Contacts with objects carrying this car's own tag are ignored, as are roads, a
        // near-paused time scale and a finished car; only the Player layer reaches damage
        // handling.
        if (mCurrentTransform.tag == CollisionInfo.gameObject.tag)
        {
            return;
        }

        if (CollisionInfo.gameObject.tag == "Road" ||
            Time.timeScale < 0.05f || m_IsOver)
        {
            return;
        }

        switch (LayerMask.LayerToName(CollisionInfo.gameObject.layer))
        {
            case "Player":
                {
                    OnHandleCarCollisionEnter(CollisionInfo);
                    break;
                }
        }
    }

    protected override object OnListenGameEnd(object pSender)
    {
        // Game-end notifications get no reaction here.
        return null;
    }

    public override float GetSpeedDecayWithHP()
    {
        // A factor of 1 means HP never lowers this car's speed.
        return 1.0f;
    }

    protected override void OnHandleCarCollisionEnter(Collision CollisionInfo)
    {
        Vector3 contactNormal = MakeContactNormal(CollisionInfo.contacts);
        Vector3 Contact = MakeContactPoint(CollisionInfo.contacts) - m_CurrentTransform.position;
        // Damage depends on the alignment d = contactNormal · mCarAngle and on the impulse. With
        // impulse 120, d = 1 gives -50, d = 0 gives -100 and d = -1 gives -150.
        float TargetHP = -Mathf.Abs(Vector3.Dot(contactNormal, mCarAngle) / 1.0f * 0.5f - 1.0f) * GetCurrentImpulse() / 1.2f;
		SetHP(mHP + TargetHP);
        // With d > 0 the damage factor is at most 1, so a perfect collide needs an impulse above
        // 180.
        if (TargetHP < -150 && Vector3.Dot(contactNormal, mCarAngle) > 0)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_PERFECT_COLLIDE, CollisionInfo.gameObject);
        }

        // When hit along the car's angle while moving faster than the other body, the velocity is
        // kept. Otherwise it is scaled by 1 + 0.2d, for example 0.8 when d = -1.
        if (Vector3.Dot(contactNormal, mCarAngle) > 0 && mRigidBody.velocity.sqrMagnitude > CollisionInfo.rigidbody.velocity.sqrMagnitude)
        {
            ;
        }
        else
        {
            mRigidBody.velocity = (1.0f + Vector3.Dot(contactNormal, mCarAngle) / 1.0f * 0.2f) * mRigidBody.velocity;
        }

        // Pushes the car along the contact normal by deltaTime × impulse / 120, whatever the
        // damage.
        transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * GetCurrentImpulse() / 120.0f;

		//无法破坏状态下停止后续动作
		if (!m_IsActiveDestroy  || m_IsDestroy || mAnimator == null)
		{
			return;
		}
		
        // Breaks only at zero HP, when the contact offset points against the other body's velocity
        // and the other object is a player; the main character is passed on as the notified
        // object.
        if (mHP <= 0 && Vector3.Dot(Contact, CollisionInfo.rigidbody.velocity) < 0 && GetIsPlayer(CollisionInfo.gameObject))
        {
            SetBreak(GetMainCharacter().gameObject);
        }
    }

	protected override void Update()
	{
		base.Update();
		
		// The hint is sent on every frame while HP stays below a threshold. For example, max HP
		// 1000 and HP 500 give 0.5, which shows RobHint_1; below 100 HP RobHint_2 shows instead.
		if(mHP / mParameter.GetMaxHP() < 0.1f)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.RobHint_2));
		}
		else if (mHP / mParameter.GetMaxHP() < 0.7f)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.RobHint_1));
		}
	}
	
    public override void SetBreak(GameObject Other)
    {
        // AI driving stops but AI rotation stays on, the car is marked over, and mSpaceSpeed is
        // set before StartBreak runs.
        mIsControlByAI = false;
        mIsControlRotateByAI = true;
        SetIsOver(true);
        mSpaceSpeed = 0.95f;

        StartBreak();

        // The flag is true while m_CarType remains Rob; DontRequireReceiver avoids an error when
        // the other object has no SetDestroyCar handler.
        Other.SendMessage("SetDestroyCar", m_CarType == ECarType.Rob, SendMessageOptions.DontRequireReceiver);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, m_CarType);

        if (mHurtEffect != null)
        {
            mHurtEffect.ShowDestroyEffect();
        }
    }
}

/*
 * Turns an AI car into a pursuer that handles collisions only with objects on the Player layer.
 * InitCar makes it overtakable, InitCarMesh attaches a damage effect, and
 * OnHandleCarCollisionEnter turns impulse and impact angle into HP loss, a speed change, a
 * position nudge and, once HP is gone, a break. Each frame it sends a low-HP hint by HP fraction,
 * and SetBreak ends its race and notifies the other car and listeners.
 */
using UnityEngine;
using static GameEvent;

public class GameCarPursue : GameCarAI
{
	protected override void Awake()
	{
		base.Awake();	
		m_CarType = ECarType.Pursue;
	}

	public override void InitCar(GameCarPlayer TargetPlayer, uint ID, int StartPos, uint UserID, string UserName, int Number, DataCarInfo Info, uint LimitLap, float LimitTime, float LimitSpeed, bool IsCouldOverTake, JalvoLiaCarNetType IsActiveNet, uint[] ModelID, float PropertyFactor, int CharacterLevel)
	{
		base.InitCar(TargetPlayer, ID, StartPos, UserID, UserName, Number, Info, LimitLap, LimitTime, LimitSpeed, IsCouldOverTake, IsActiveNet, ModelID, PropertyFactor, CharacterLevel);
		// Set after the base call, so it overrides the IsCouldOverTake argument.
		mIsCouldOverTake = true;
	}

	protected override void InitCarMesh(string[] CarMeshID, string ColorIndex)
	{
		base.InitCarMesh(CarMeshID, ColorIndex);
		mHurtEffect = (Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Car_Damage")) as GameObject).GetComponent<EffectCarDestroy>();
		OtherTool.FixTransformParent(transform, mHurtEffect.transform);
		mHurtEffect.name = "Car_DamageEffect";
	}
	
	protected override void OnCollisionEnter(Collision CollisionInfo)
	{
		// Same-tag objects, the road, near-paused time and a finished race are ignored before the
		// layer check.
		if (mCurrentTransform.tag == CollisionInfo.gameObject.tag)
		{
			return;
		}

        if (CollisionInfo.gameObject.tag == "Road")
        {
            return;
        }

		if (Time.timeScale < 0.05f || m_IsOver)
		{
			return;
		}

		switch (LayerMask.LayerToName(CollisionInfo.gameObject.layer))
		{
			case "Player":
				OnHandleCarCollisionEnter(CollisionInfo);
				break;
			default:
				break;
		}
	}

	protected override object OnListenGameEnd(object pSender)
	{
		return null;
	}
	
	public override float GetSpeedDecayWithHP()
	{
		// HP never slows this car.
		return 1.0f;
	}

	protected override void OnHandleCarCollisionEnter(Collision CollisionInfo)
	{
		Vector3 ColliderNormal = MakeContactNormal(CollisionInfo.contacts);
		Vector3 HurtDirector = MakeContactPoint(CollisionInfo.contacts) - m_CurrentTransform.position;

		float CacheAngle = Vector3.Angle(mCarMoveDirector, -ColliderNormal);

		// Damage grows with impulse and shrinks as the normal aligns with mCarAngle: a dot of 1
		// gives 0.5 times impulse/1.2 and a dot of -1 gives 1.5 times, so impulse 240 at dot -1
		// costs 300 HP.
		float HurtValue = -Mathf.Abs(Vector3.Dot(ColliderNormal, mCarAngle) / 1f * 0.5f - 1f) * GetCurrentImpulse() / 1.2f;
		SetHP(mHP + HurtValue);

		if (HurtValue < -150 && Vector3.Dot(ColliderNormal, mCarAngle) > 0)
		{
			SendEvent(FightingEvent.EVENT_FIGHT_CAR_PERFECT_COLLIDE, CollisionInfo.gameObject);
		}

		// A faster car hit from behind keeps its velocity; otherwise velocity is scaled by 1 +
		// 0.2*dot, so a dot of -1 gives 0.8.
		if (Vector3.Dot(ColliderNormal, mCarAngle) > 0 && mRigidBody.velocity.sqrMagnitude > CollisionInfo.rigidbody.velocity.sqrMagnitude)
		{
			//被撞飞了
		}
		else
		{
			mRigidBody.velocity = (1 + Vector3.Dot(ColliderNormal, mCarAngle) / 1f * 0.2f) * mRigidBody.velocity;
		}
		//位置修正
		transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * GetCurrentImpulse() / 120;
		//爆炸判定

		if (!m_IsActiveDestroy || m_IsDestroy || mAnimator == null)
		{
			return;
		}

		// Breaks only a destroyable car with HP at or below 0 when the player's velocity points
		// opposite to this car's direction to the contact point.
		if (mHP <= 0 && Vector3.Dot(HurtDirector, CollisionInfo.rigidbody.velocity) < 0 && GetIsPlayer(CollisionInfo.gameObject))
		{
			SetBreak(GetMainCharacter().gameObject);
		}
	}

	protected override void Update()
	{
		base.Update();
		UpdateRefreshHPEffect();
	}

	protected virtual void UpdateRefreshHPEffect()
	{
		// Below 10% HP sends RobHint_2 and below 70% RobHint_1, on every frame the condition
		// holds.
		if (mHP / mParameter.GetMaxHP() < 0.1f)
		{
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.RobHint_2, null, 0, null));
		}
		else if (mHP / mParameter.GetMaxHP() < 0.7f)
		{
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.RobHint_1, null, 0, null));
		}
	}
	
	public override void SetBreak(GameObject Other)
	{
		mIsControlByAI = false;
		mIsControlRotateByAI = true;
		SetIsOver(true);
		mSpaceSpeed = 0.95f;
		StartBreak();
        // The flag passed to SetDestroyCar is true only for Rob or Pursue cars.
        Other.SendMessage ("SetDestroyCar",m_CarType == ECarType.Rob || m_CarType == ECarType.Pursue, SendMessageOptions.DontRequireReceiver);
		SendEvent(FightingEvent.EVENT_FIGHT_CAR_DESTROY, m_CarType);
		if (mHurtEffect != null)
		{
			mHurtEffect.ShowDestroyEffect();
		}
	}
}

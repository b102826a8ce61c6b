/*
 * Collision and trigger handling for NPC cars. Trigger overlaps with Npc or Enemy layers are
 * counted so that mIsTouchWithOther reflects contact with other cars. A hit from the player while
 * the player owns the crash skill destroys the car. Hard impacts raise a perfect-collide event,
 * and the reset method restores the state that SetBreak changed.
 */
using UnityEngine;

/// <summary>
/// 特殊的碰撞盒
/// </summary>
public class GameCarNPCCollider : GameCarCollider 
{
	private Counter mHitCounter 							= new Counter();
	private int mTriggerCullMask;
	private int mTriggerPlayerMask;

	public override void Start ()
	{
		base.Start();
		// Layer bitmasks are built once here and tested in the trigger callbacks with a shift of
		// the other object's layer.
		mTriggerCullMask = (1 << LayerMask.NameToLayer("Npc")) | (1 << LayerMask.NameToLayer("Enemy"));
		mTriggerPlayerMask = (1 << LayerMask.NameToLayer("Player"));
	}

	protected override void OnCollisionEnter (Collision CollisionInfo)
	{
		base.OnCollisionEnter (CollisionInfo);
	}

	/// <summary>
	/// 2车触发约束
	///		mAnimator != null : 如果npc
	/// </summary>
	protected override void OnTriggerEnter(Collider Info)
	{
		if ((mTriggerCullMask & (1 << Info.gameObject.layer)) != 0)
		{
			// Each entering Npc or Enemy collider is counted. The flag is cleared in OnTriggerExit
			// only when Remove reports true.
			mHitCounter.Add();
			mIsTouchWithOther								= true;
		}
		else if (mAnimator != null
			&& (LayerMask.LayerToName(Info.gameObject.layer) == "PlayerTrigger"
				&& GetMainCharacter().GetIsOwnSkill_Crashed()))
		{
			SetBreak((OtherTool.GetComponentInParent("GameCarPlayer", Info.gameObject.transform) as GameCarPlayer).gameObject);
		}
	}

	protected override void OnTriggerExit(Collider Info)
	{

		if ((mTriggerCullMask & (1 << Info.gameObject.layer)) != 0 && mHitCounter.Remove())
		{
			mIsTouchWithOther								= false;
		}
	}

	/// <summary>
	/// 处理车辆碰撞的时候
	/// </summary>
	/// <param name="CollisionInfo">碰撞对象</param>
	protected override void OnHandleCarCollisionEnter(Collision CollisionInfo)
	{
		Vector3			ContactNormal						= MakeContactNormal(CollisionInfo.contacts);
		Vector3			ContactPoint						= MakeContactPoint(CollisionInfo.contacts) - m_CurrentTransform.position;

		#region 碰撞驾驶不科学完美撞击

		// The value is always at most -10. It goes below -150 only when the speed gap is large and
		// the hit is close to head-on or side-on.
		float			Value								= -(((Mathf.Abs(mCurrenMoveSpeed - (mCurrenMoveSpeed != 0 ? Vector3.Dot(CollisionInfo.rigidbody.velocity, mRigidBody.velocity) / mCurrenMoveSpeed : 0)) * (Mathf.Abs(Vector3.Angle(mCarMoveDirector, ContactNormal) - 90.0f) / 90.0f)) + 10.0f));
		// A perfect collide also needs the contact normal to point along mCarAngle, that is, with
		// a positive dot product.
		if (Value < -150f && Vector3.Dot(ContactNormal, mCarAngle) > 0.0f)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_PERFECT_COLLIDE, CollisionInfo.gameObject);
		}
		#endregion

		// The car is pushed out along the contact normal, scaled by the current impulse, frame
		// time and 1/120.
		transform.position										+= MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * GetCurrentImpulse() / 120f;

		if (mAnimator != null && GetIsPlayer(CollisionInfo.gameObject) && GetMainCharacter().GetIsOwnSkill_Crashed())
		{
			SetBreak(CollisionInfo.gameObject);
		}
	}

	public override void SetBreak(GameObject Other)
	{
		SetIsEnableCollider(false);
		
		// m_IsDestroy also stops GameCarNPC.UpdateDistance from changing the car's visibility
		// until a reset.
		m_IsDestroy												= true;

		mAnimator.enabled										= true;
		mAnimator.SetBool("Destroy", true);

		if (mDestroyEffect != null)
		{
			mDestroyEffect.ShowDestroyEffect();
		}

		StartCoroutine(WaitResetCar(2.5f));

		// The other object is told whether a Rob or Pursue car was destroyed. DontRequireReceiver
		// means no error is raised if nothing handles the message.
		Other.SendMessage("SetDestroyCar", m_CarType == ECarType.Rob || m_CarType == ECarType.Pursue, SendMessageOptions.DontRequireReceiver);
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, m_CarType);
    }

    public override void ResetCarToCloseNode()
	{
		mRigidBody.angularVelocity				*= 0;

		SetIsEnableCollider(true);
		// A new counter starts overlap counting from zero after the colliders are enabled again.
		mHitCounter								= new Counter();
		mIsTouchWithOther						= false;

		mAnimator.enabled = false;
		m_IsDestroy								= false;

		mHP										= mParameter.GetMaxHP();

		m_CarMeshRotate.localPosition			= Vector3.zero;
		m_CarMeshRotate.localEulerAngles		= Vector3.zero;
	}
}

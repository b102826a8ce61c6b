/*
 * Handles a car's collisions. Body hits cost HP, can raise a perfect-collide event and can break a
 * weak car when a player strikes it; side contacts push the car off and slow or turn it.
 * ResetCarToCloseNode restores full HP and places the car near the path.
 */
using UnityEngine;
using CodeStage;

public class GameCarAICollider : GameCarRecordPath
{
	protected override void OnHandleCarCollisionEnter(Collision CollisionInfo)
	{
		Vector3 Normal = MakeContactNormal(CollisionInfo.contacts);
		Vector3 ContactVector = MakeContactPoint(CollisionInfo.contacts) - m_CurrentTransform.position;
		
		// Damage grows with the speed gap and with how head-on the hit is, plus 10 at least. Needs
		// the other body to have a rigidbody.
		float SpeedRatio = mCurrenMoveSpeed != 0 ? Vector3.Dot(CollisionInfo.rigidbody.velocity, mRigidBody.velocity) / mCurrenMoveSpeed : 0;
		// At speed 100 with SpeedRatio 40 and a head-on angle of 0, damage is -(60 * 1 + 10) =
		// -70; at 90 degrees only the base 10 remains.
		float DamagePoint = -(Mathf.Abs(mCurrenMoveSpeed - SpeedRatio) * (Mathf.Abs(Vector3.Angle(mCarMoveDirector, Normal) - 90) / 90) + 10);

		SetHP(mHP + DamagePoint);
		
		// Damage beyond 150 with the contact normal facing along mCarAngle counts as a perfect
		// collision.
		if(DamagePoint < -150 && Vector3.Dot(Normal, mCarAngle) > 0)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_PERFECT_COLLIDE, CollisionInfo.gameObject);
		}

		if (Vector3.Dot(Normal, mCarAngle) > 0 && mRigidBody.velocity.sqrMagnitude > CollisionInfo.rigidbody.velocity.sqrMagnitude)
		{ }
		else
		{
			// Velocity is scaled by 1 + 0.2 * dot, e.g. 0.8 when the normal faces straight against
			// mCarAngle.
			mRigidBody.velocity = (1 + Vector3.Dot(Normal, mCarAngle) / 1 * 0.2f) * mRigidBody.velocity;
		}
		
		transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * (GetCurrentImpulse()) / 120.0f;

		if(!m_IsActiveDestroy || m_IsDestroy || mAnimator == null)
		{
			return;
		}
		
		// Breaking happens only at HP 0.2 or less, when the other body moves toward the contact
		// and is a player.
		if(mHP <= 0.2f && Vector3.Dot(ContactVector, CollisionInfo.rigidbody.velocity) < 0 && GetIsPlayer(CollisionInfo.gameObject))
		{
			SetBreak(GetMainCharacter().gameObject);
		}
	}
	
	protected override void OnHandleSaidCollisionEnter(Collision CollisionInfo)
	{
		float value = Vector3.Angle(mCarMoveDirector, -MakeContactNormal(CollisionInfo.contacts));
		
		// The push grows as the contact moves away from perpendicular: at 30 degrees it is 6 units
		// per second.
		transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * 0.1f * Mathf.Abs(90 - value);
	}
	
	protected override void OnHandleSaidCollisionStay(Collision CollisionInfo)
	{
		Vector3 dir = MakeContactNormal(CollisionInfo.contacts);
		float asin = Vector3.Angle(mCarMoveDirector, -dir);
		
		// Beyond mCollisionAngle the car is slowed and turned away from the wall. Otherwise it is
		// slowed more strongly and turned three times faster toward GetSpeedDirector's direction.
		if(asin > mCollisionAngle)
		{
			mRigidBody.velocity *= mCollisionSaidSlowSpeed;
			Vector3 OtherDirValue = Vector3.RotateTowards(mCarMoveDirector, dir, 110, 0);
			mCarMoveDirector = Vector3.RotateTowards(mCarMoveDirector, OtherDirValue, mCollisionSaidResumeAngle, 0);
		}
		else
		{
			mRigidBody.velocity *= mCollisionSaidStopSpeed;
			mCarMoveDirector = Vector3.RotateTowards(mCarMoveDirector, (GetSpeedDirector(-dir, mCarMoveDirector)), mCollisionSaidResumeAngle * 3, 0);
		}

		transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime;
	}

	public override void ResetCarToCloseNode()
	{
		SetIsStop(false);
		mRigidBody.velocity *= 0;
		SetIsEnableCollider(true);
		m_IsDestroy = false;
		mHP = mParameter.GetMaxHP();
		// Places the car at a random point between the two nodes, shifted by up to 13 on x and z.
		m_CarMeshRotate.position = Vector3.Lerp(m_ClosePathNode.transform.position, m_NextPathNode.transform.position, UnityEngine.Random.Range(0.0f, 1.0f)) + new Vector3(Mathf.Sin(UnityEngine.Random.Range(0, 360)) * 13, 0, Mathf.Cos(UnityEngine.Random.Range(0, 360)) * 13);
		m_CarMeshRotate.LookAt(m_NextPathNode.transform);
	}
}

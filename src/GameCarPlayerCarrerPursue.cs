/*
 * Player car for career pursue: it adds a damage effect and ends the run itself when HP nearly
 * runs out. Its game over only sends the event and stops effects, leaving driving state unchanged.
 */
using UnityEngine;

public class GameCarPlayerCarrerPursue : GameCarPlayer
{
	protected override void Awake()
	{
		base.Awake();
		mHurtEffect = (UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Car_Damage")) as GameObject).GetComponent<EffectCarDestroy>();
		OtherTool.FixTransformParent(base.transform, mHurtEffect.transform);
		mHurtEffect.name = "Car_DamageEffect";
	}

	protected override void MakeGameOver(bool IsSuccess)
	{
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, IsSuccess);
		if (mFastEffect != null)
		{
			mFastEffect.StopFastEffect();
		}
		if (mAudio != null)
		{
			mAudio.mIsPlayGrilEffect = false;
		}
		if (mAudio != null)
		{
			mAudio.mIsPlayCarEffect = false;
		}
		if (mColliderEffect != null)
		{
			mColliderEffect.StopFrictionEffect();
		}
	}

	public override void SetHP(float HPValue)
	{
		base.SetHP(HPValue);
		// HP under 0.05 ends the run once as a failure; the over flag stops repeats.
		if (!m_IsOver && mHP < 0.05f)
		{
			if (mAudio != null)
			{
				mAudio.PlayDestroySelfEffect();
			}
			SetGameOver(false);
			mSpaceSpeed = 0.95f;
		}
	}

	protected override void FixedUpdate()
	{
		// No speed samples are summed here, and a destroyed car keeps applying its brake effect.
		if (!(Time.timeScale < 0.05f) && !m_IsStop && !m_IsDestroy)
		{
			UpdateCar(Time.fixedDeltaTime);
		}
		else if (m_IsDestroy)
		{
			ApplyBreakEffect();
		}
	}

	public override void ShootMissile()
	{
		if (GetMissileCount() > 0)
		{
			// Fires the whole stock at once: the count is zeroed, and the configured missile count
			// is sent with zero damage.
			mMissileCount = 0;
			PlayerMissileInfo playerMissileInfo = new PlayerMissileInfo();
			MaterialRewardConfigInfo configInfo = DataConfigMaterialReward.Singleton().getConfigInfo(mParameter.mCarID);
			playerMissileInfo.m_damageHp = 0u;
			playerMissileInfo.m_missileCount = configInfo.Missile;
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TRIGGER_ATK_MISSILE, playerMissileInfo);
		}
	}

	/// <summary>
	/// Empty, so picked-up items have no effect on this car.
	/// </summary>
	public override void AddPickItem(int ItemID, int ItemCount)
	{
	}
}

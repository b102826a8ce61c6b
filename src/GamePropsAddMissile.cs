/*
 * A missile pickup. When hit, it packs its damage and missile count into a PlayerMissileInfo and
 * sends it in the activation event. The damage is copied in Awake from m_damageHp into an obscured
 * field, and HitTrigger reads only that copy.
 */
using CodeStage;
using System;
using UnityEngine;

public class GamePropsAddMissile : GamePropsBase
{
	public GameObject m_EffectNode;

	public GameObject m_MissilePrefab;

	public int m_missileCount;

	public int m_damageHp;

	private ObscuredInt m_CacheAddValue;

	private GameObject m_owner;

	private GameObject m_seekTarget;

	private Transform m_transform;

	private float m_MoveHeight = 5f;

	public GamePropsAddMissile()
	{
	}

	private int GetAddValue()
	{
		return (int)this.m_CacheAddValue;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.AddMissile;
		this.m_CacheAddValue = this.m_damageHp;
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		// A null trigger is ignored here as well as an inactive pickup.
		if (!this.m_IsActive || Target == null)
		{
			return;
		}
		this.ActiveProps(Target.m_CurrentInfo.gameObject.transform);
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		this.m_CacheSendInfo.m_PropsType = this.m_PropsType;
		PlayerMissileInfo playerMissileInfo = new PlayerMissileInfo();
		// Both values are cast from int to uint, so a negative inspector value would wrap to a
		// large number.
		playerMissileInfo.m_damageHp = (uint)this.GetAddValue();
		playerMissileInfo.m_missileCount = (uint)this.m_missileCount;
		this.m_CacheSendInfo.pSender = playerMissileInfo;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	public override void ActiveProps(Transform Target)
	{
		base.ActiveProps(Target);
	}

	/// <summary>
	/// This destroys the GameObject directly instead of handing it to GamePropsManager.
	/// </summary>
	public void Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

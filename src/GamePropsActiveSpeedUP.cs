/*
 * A speed-boost pickup. It maps its level to one of three speed-up types and sends the boost
 * duration in its activation event. The inspector values are copied into obscured fields in Awake,
 * and HitTrigger reads only those copies.
 */
using CodeStage;
using UnityEngine;

public class GamePropsActiveSpeedUP : GamePropsBase
{
	public int m_AddValue = 1;

	public float m_AddTime = 2f;

	/// <summary>
	/// These hold the copies made in Awake. Later changes to m_AddValue or m_AddTime after Awake
	/// have no effect on what is sent.
	/// </summary>
	private ObscuredInt m_CacheAddValue;

	private ObscuredFloat m_CacheAddTime;

	public GameObject m_EffectNode;

	public GamePropsActiveSpeedUP()
	{
	}

	private int GetAddValue()
	{
		return (int)this.m_CacheAddValue;
	}

	private float GetAddTime()
	{
		return (float)this.m_CacheAddTime;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.SpeedUP_1;
		this.m_CacheAddValue = this.m_AddValue;
		this.m_CacheAddTime = this.m_AddTime;
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		if (!this.m_IsActive)
		{
			return;
		}
		this.ActiveProps(Target.m_CurrentInfo.gameObject.transform);
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		// Levels 1, 2 and 3 map to SpeedUP_1, SpeedUP_2 and SpeedUP_3. Any other value, such as 0
		// or 5, falls back to SpeedUP_1.
		switch (this.GetAddValue())
		{
		case 1:
			this.m_CacheSendInfo.m_PropsType = EPropsType.SpeedUP_1;
			break;
		case 2:
			this.m_CacheSendInfo.m_PropsType = EPropsType.SpeedUP_2;
			break;
		case 3:
			this.m_CacheSendInfo.m_PropsType = EPropsType.SpeedUP_3;
			break;
		default:
			this.m_CacheSendInfo.m_PropsType = EPropsType.SpeedUP_1;
			break;
		}
		this.m_CacheSendInfo.pSender = this.GetAddTime();
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	/// <summary>
	/// This override is empty, so base.ActiveProps is not run for this pickup.
	/// </summary>
	public override void ActiveProps(Transform Target)
	{
	}
}

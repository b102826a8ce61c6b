/*
 * A pickup that reports a float amount, m_AddValue, with the Virtual props type to whatever object
 * triggers it.
 */
using UnityEngine;

public class GamePorpsVirtual : GamePropsBase
{
	public float m_AddValue;

	public GamePorpsVirtual()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.Virtual;
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		// Inactive pickups ignore hits. The event payload is the shared m_CacheSendInfo, with
		// pSender set to m_AddValue.
		if (!this.m_IsActive)
		{
			return;
		}
		this.ActiveProps(Target.m_CurrentInfo.gameObject.transform);
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		this.m_CacheSendInfo.m_PropsType = EPropsType.Virtual;
		this.m_CacheSendInfo.pSender = this.m_AddValue;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	public override void ActiveProps(Transform Target)
	{
		base.ActiveProps(Target);
	}
}

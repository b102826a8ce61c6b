/*
 * A pickup that, when hit, sends an AddNo2 event carrying its float m_AddValue and its own world
 * position.
 */
using CodeStage;
using UnityEngine;

public class GamePropsAddNo2 : GamePropsBase
{
	public float m_AddValue;

	public GameObject m_EffectNode;

	public GamePropsAddNo2()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.AddNo2;
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		if (!this.m_IsActive)
		{
			return;
		}
		this.ActiveProps(Target.m_CurrentInfo.gameObject.transform);
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		this.m_CacheSendInfo.m_PropsType = EPropsType.AddNo2;
		this.m_CacheSendInfo.pSender = this.m_AddValue;
		// The pickup's position goes into pSubSender next to the amount in pSender.
		this.m_CacheSendInfo.pSubSender = base.transform.position;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	public override void ActiveProps(Transform Target)
	{
		base.ActiveProps(Target);
	}
}

/*
 * A gold pickup. When hit, it sends an AddGold event carrying an integer amount, copied in Awake
 * from m_AddValue into an obscured field.
 */
using CodeStage;
using UnityEngine;

public class GamePropsAddGold : GamePropsBase
{
	public int m_AddValue;

	private ObscuredInt m_CacheAddValue;

	public GameObject m_EffectNode;

	public GamePropsAddGold()
	{
	}

	private int GetAddValue()
	{
		return (int)this.m_CacheAddValue;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.AddGold;
		// Only this copy is sent later, so m_AddValue must be set before Awake runs.
		this.m_CacheAddValue = this.m_AddValue;
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		// Inactive pickups ignore hits.
		if (!this.m_IsActive)
		{
			return;
		}
		this.ActiveProps(Target.m_CurrentInfo.gameObject.transform);
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		this.m_CacheSendInfo.m_PropsType = EPropsType.AddGold;
		this.m_CacheSendInfo.pSender = this.GetAddValue();
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	public override void ActiveProps(Transform Target)
	{
		base.ActiveProps(Target);
	}
}

/*
 * A lap pickup that sends an AddLap event with m_AddValue to a GameObject passed in directly. Its
 * level-init and start-UI listeners are overridden to return null.
 */
using UnityEngine;

public class GamePropsAddLap : GamePropsBase
{
	public int m_AddValue;

	public JalvoLiaMainType[] mMainType;

	public JalvoLiaRuleType[] mSubType;

	public GamePropsAddLap()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.AddTime;
	}

	private void Start()
	{
	}

	protected override object OnListenInitLevelFinish(object pSender)
	{
		return null;
	}

	protected override object OnListenStartUI(object pSender)
	{
		return null;
	}

	/// <summary>
	/// Unlike the other pickups, this one is given the car's GameObject, not a GamePropsTrigger.
	/// </summary>
	public void HitTrigger(GameObject Target)
	{
		if (!this.m_IsActive)
		{
			return;
		}
		this.ActiveProps(Target.transform);
		this.m_CacheSendInfo.m_Target = Target;
		this.m_CacheSendInfo.m_PropsType = EPropsType.AddLap;
		this.m_CacheSendInfo.pSender = this.m_AddValue;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	/// <summary>
	/// This override is empty, so base.ActiveProps is not run.
	/// </summary>
	public override void ActiveProps(Transform Target)
	{
	}
}

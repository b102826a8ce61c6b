/*
 * Repair pickup: when a car hits it while active, it starts the base pickup animation and sends a
 * fix event carrying m_AddValue as the amount and its own world position as pSubSender.
 */
using UnityEngine;
public class GamePropsFix : GamePropsBase //修复道具
{
    public float m_AddValue;
    public GameObject m_EffectNode;

    protected override void Awake()
    {
        base.Awake();
        m_PropsType = EPropsType.Fix;
    }


	public void HitTrigger(GamePropsTrigger Target)//碰撞开始
    {
         if (!m_IsActive) return;

         ActiveProps(Target.m_CurrentInfo.gameObject.transform);
         m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
         m_CacheSendInfo.m_PropsType = EPropsType.Fix;
         m_CacheSendInfo.pSender = m_AddValue;
         m_CacheSendInfo.pSubSender = transform.position;
         SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS,m_CacheSendInfo);
    }

    public override void ActiveProps(Transform Target)//激活物品
    {
        base.ActiveProps(Target);
    }
}

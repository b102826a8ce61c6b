using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Oil drum thrown by the boss (BossShootOilPath): it flies along one of the boss's paths in
/// ActionTime seconds, then lies on the road. A car that hits it takes m_HurtValue; the drum then
/// goes back to the prop pool.
/// </summary>
public class GamePropsOilDrum : GamePropsBase
{
    public float m_HurtValue;

    private List<Transform> m_Path = new List<Transform>();
    private float m_ActionTime = 1f;
    private float m_ActionTimer;
    public int m_PathIndex;

    protected override void Awake()
    {
        base.Awake();
        m_PropsType = EPropsType.OilDrum;
    }

    public void InitWithCenterPathIndex(int Index, List<Transform> Path, float ActionTime)
    {
        m_PathIndex = Index;
        m_Path = Path;
        m_ActionTime = Mathf.Max(ActionTime, 0.01f);
        m_ActionTimer = 0;
        if (m_Path.Count > 0)
        {
            transform.position = m_Path[0].position;
        }
        SetShow();
    }

    public void HitTrigger(GamePropsTrigger Target)
    {
        if (!m_IsActive) return;
        ActiveProps(Target.m_CurrentInfo.gameObject.transform);
        m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
        m_CacheSendInfo.m_PropsType = m_PropsType;
        m_CacheSendInfo.pSender = m_HurtValue;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, m_CacheSendInfo);
    }

    public override void ActiveProps(Transform Target)
    {
        m_IsActive = false;
        GamePropsManager.Singleton().DestroyProps(this);
    }

    protected override void Update()
    {
        base.Update();
        if (m_Path.Count < 2 || m_ActionTimer >= m_ActionTime)
        {
            return;
        }
        m_ActionTimer += Time.deltaTime;
        // Linear along the path's points: at half the time it is half way through them.
        float Progress = Mathf.Clamp01(m_ActionTimer / m_ActionTime) * (m_Path.Count - 1);
        int From = Mathf.Min((int)Progress, m_Path.Count - 2);
        transform.position = Vector3.Lerp(m_Path[From].position, m_Path[From + 1].position, Progress - From);
    }
}

using UnityEngine;

/// <summary>
/// Payload of EVENT_FIGHT_BOSS_ATK_MISSILE: the boss attack of a pursue race, fired from the left
/// and right attack points at the target car; the callbacks report the missile's bomb and its end.
/// </summary>
public class BossAttackSendInfo
{
    public RegistFunction m_DestroyCallback;
    public RegistFunction m_BombCallback;
    public GameObject m_Target;
    public Transform m_LeftAttackPos;
    public Transform m_RightAttackPos;

    public BossAttackSendInfo(RegistFunction DestroyCallback, RegistFunction BombCallback, GameObject Target, Transform LeftAttackPos, Transform RightAttackPos)
    {
        m_DestroyCallback = DestroyCallback;
        m_BombCallback = BombCallback;
        m_Target = Target;
        m_LeftAttackPos = LeftAttackPos;
        m_RightAttackPos = RightAttackPos;
    }
}

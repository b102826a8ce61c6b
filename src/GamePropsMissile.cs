/*
 * Missile fired from a PlayerAttackPos. InitWithPos takes a path of transforms, and Update flies
 * along it with iTween over m_MoveTime seconds. It then reparents to the current level, tells the
 * owner to switch to auto move and homes straight on m_MoveTarget at m_MoveSpeed. Reaching the
 * target (SetAttack) or touching a trigger (HitTrigger) shows the effect, hides the mesh and sends
 * the missile event. m_IsDestroy halts all movement until WaitDestroy, 3 seconds later, resets the
 * flags and returns the missile to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class GamePropsMissile : GamePropsBase //导弹
{
    protected EffectCarDestroy m_Effect;
    protected Transform m_Mesh;
    protected bool m_IsDestroy = false;
    protected PlayerAttackPos m_Owner;//父亲
    protected bool m_TweenMove;//tween移动
    protected bool m_AutoMove;//直线移动
    protected float m_TweenMovePercent;//二阶贝兹曲线
    protected Transform m_MoveTarget;
    protected List<Transform> m_TweenPath = new List<Transform>();
    protected float m_MoveTime;//移动时间

    public float m_AttackValue;
    /// <summary>
    /// Damage and item count are read from these cached copies, filled in Awake and by the setters,
    /// so writing m_AttackValue directly after Awake does not change the damage sent.
    /// </summary>
    private CodeStage.ObscuredFloat m_CacheAttackValue;
    private CodeStage.ObscuredInt m_CacheItemCount;

    public float m_MoveSpeed = 400f;//直线运动
    protected GameObject m_AttackTarget;
    public AudioSource m_AudioShoot;
    public AudioSource m_AudioBomb;

    Vector3 Pos = Vector3.zero; 

    float GetAttackValue()
    {
        return (float)m_CacheAttackValue;
    }
    public void SetAttackValue(float AttackValue)
    {
        m_CacheAttackValue = AttackValue;
        m_AttackValue = AttackValue;
    }

    int GetItemCount()
    {
        return (int)m_CacheItemCount;
    }
    public void SetItemCount(int ItemCount)
    {
        m_CacheItemCount = ItemCount;
    }

    protected override void Awake()
    {
        // base.Awake is not called; this class relies only on its own effect, mesh and audio
        // lookups.
        m_Effect = gameObject.GetComponentInChildren<EffectCarDestroy>();
        m_Mesh = transform.FindChild("Mesh");
        m_PropsType = EPropsType.Mission;
        m_CacheAttackValue = m_AttackValue;
        // Multiplies rather than assigns, so the volume set on the prefab is scaled by the global
        // effect volume.
        m_AudioShoot.volume *= SoundManager.Singleton().m_SoundEffect.GetVolume();
        m_AudioBomb.volume *= SoundManager.Singleton().m_SoundEffect.GetVolume();
    }

    void Start()
    {
    }

    //提供炮弹列表
    public void InitWithPos(PlayerAttackPos Owner, GameObject AttackTarget, Transform Target, List<Transform> TweenPos, float MoveTime)//易于发出炮弹
    {
        m_MoveTime = MoveTime;
        // The caller's list is stored, not copied, so changes the caller makes to it later change
        // the flight path.
        m_TweenPath = TweenPos;
        m_Owner = Owner;//父亲owner
        m_TweenMove = true;//tween移动
        m_MoveTarget = Target;
        m_AttackTarget = AttackTarget;
        m_AudioShoot.Play();
        transform.position = iTween.PointOnPath(m_TweenPath.ToArray(), 0f);
        transform.LookAt(iTween.PointOnPath(m_TweenPath.ToArray(), 0.01f));
    }
    protected override void Update()
    {
        if (m_IsDestroy) return;
        UpdateTween();
        UpdateAuto();
    }
    protected virtual void UpdateTween()//更新移动
    {
        if (!m_TweenMove || m_IsDestroy) return;
        // Dividing by m_MoveTime makes the path take that many seconds regardless of frame rate.
        m_TweenMovePercent += Time.deltaTime / m_MoveTime;
        if (m_TweenMovePercent > 0.99f)
        {
            m_TweenMove = false;
            m_AutoMove = true;   
            // Reparenting to the level keeps the missile from following its owner once it homes
            // in.
            transform.parent = GameSceneManager.Singleton().mCurrentLevel.transform;
            m_Owner.ActiveAutoMove();
        }
        else
        {
            transform.position = iTween.PointOnPath(m_TweenPath.ToArray(), m_TweenMovePercent);
            transform.LookAt(iTween.PointOnPath(m_TweenPath.ToArray(), m_TweenMovePercent + 0.01f));
        }
    }
    void UpdateAuto()//更新移动
    {
        if (!m_AutoMove || m_IsDestroy) return;
        transform.position = Vector3.MoveTowards(transform.position, m_MoveTarget.position, m_MoveSpeed * Time.deltaTime);
        transform.LookAt(m_MoveTarget);
        // A hit counts within 1 unit of the target; at the default 400 units per second the
        // missile covers about 6.7 units per frame at 60 fps, and MoveTowards stops exactly on the
        // target, so it cannot overshoot.
        if ((transform.position - m_MoveTarget.position).sqrMagnitude < 1f)//判断范围-是否击中，销毁
        {
            SetAttack();//攻击
        }
    }

    protected virtual void SetAttack()//攻击方法
    {
        m_Effect.ShowDestroyEffect();
        m_Mesh.gameObject.SetActive(false);
        m_IsDestroy = true;
        StartCoroutine(WaitDestroy());
        m_AudioBomb.Play();
        m_CacheSendInfo.m_Target = m_AttackTarget;
        m_CacheSendInfo.m_PropsType = m_PropsType;
        m_CacheSendInfo.pSender = GetAttackValue();
        // Only the homing hit sends the item count.
        m_CacheSendInfo.pSubSender = GetItemCount();
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, m_CacheSendInfo);
    }

    public virtual void HitTrigger(GamePropsTrigger Target)
    {
        if (m_IsDestroy) return;
        m_Effect.ShowDestroyEffect();
        m_Mesh.gameObject.SetActive(false);
        m_IsDestroy = true;
        StartCoroutine(WaitDestroy());
        // pSubSender is not written here, so the reused m_CacheSendInfo keeps whatever an earlier
        // SetAttack on this instance stored.
        m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
        m_CacheSendInfo.m_PropsType = m_PropsType;
        m_CacheSendInfo.pSender = GetAttackValue();
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, m_CacheSendInfo);
    }

    protected virtual IEnumerator WaitDestroy()//销毁物体
    {
        yield return new WaitForSeconds(3f);
        DestroySelf();
    }
    protected virtual void DestroySelf()//销毁物体
    {
        // Resetting the flags and showing the mesh again lets a pooled missile be fired anew.
        m_IsDestroy = false;
        m_Mesh.gameObject.SetActive(true);
        m_TweenMove = false;
        m_AutoMove = false;
        m_TweenMovePercent = 0f;
        if (GamePropsManager.Singleton() != null)
        {
            GamePropsManager.Singleton().DestroyProps(this);
        }
    }




    void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, Pos);
    }
}

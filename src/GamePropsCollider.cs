/*
 * Obstacle a car can crash into. On the first hit while active it plays the destroy animation and
 * effect, sends an add-collide event whose slow-down depends on the hit angle, and plays its sound
 * only for player layers. After 2.5 seconds WaitResetCar resets the animator, goes through
 * ActiveProps to DestroyProps and marks the obstacle active again. InitWithFather restores the
 * animated child's pose for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePropsCollider : GamePropsBase //碰撞道具
{
    public int m_AddColliderValue;
    public float m_SlowSpeed;
    public float m_AddNo2;

    private float m_UnActiveTimer = 0f;
    private EffectCarDestroy mDestroyEffect;
    public Animator m_Animator;
    private Vector3 m_OriginRotate;
    private AudioSource m_Audio;

    protected override void Awake()
    {
        base.Awake();
        m_OriginRotate = m_Animator.transform.localEulerAngles;
        // Each instance gets its own destroy effect, parented under this transform.
        mDestroyEffect = (GameObject.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Game_CarDestroyEffect"))as GameObject).GetComponent<EffectCarDestroy>();
        OtherTool.FixTransformParent(transform, mDestroyEffect.transform);
        mDestroyEffect.name = "Game_CarDestroyEffect";
        m_Audio = audio;
        m_Audio.volume = SoundManager.Singleton().m_SoundEffect.GetVolume();
    }

    public override void InitWithFather(GamePropsRefresh Father)//刷新重置
    {
        base.InitWithFather(Father);
        m_Animator.transform.localPosition = Vector3.zero;
        m_Animator.transform.localEulerAngles = m_OriginRotate;
        m_Animator.enabled = false;
    }


    public void HitTrigger(GamePropsTrigger Target)
    {
        if (!m_IsActive) return;

        // Cleared first so repeated trigger contacts during the 2.5-second reset are ignored.
        m_IsActive = false;
        m_Animator.enabled = true;
        m_Animator.SetBool("Destroy", true);
        if (mDestroyEffect != null)
        {
            mDestroyEffect.ShowDestroyEffect();
        }

        StartCoroutine(WaitResetCar(2.5f, Target.m_CurrentInfo.gameObject.transform));

        StructPropsSendInfo mStructPropsSendInfo = new StructPropsSendInfo();
        mStructPropsSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
        mStructPropsSendInfo.m_PropsType = EPropsType.AddCollide;
        // One minus the dot product of the direction to the car and this prop's forward ranges
        // from 0 to 2: a car straight along forward gives 0, one at the side gives m_SlowSpeed,
        // one behind gives twice that.
        float slow = (1f - Vector3.Dot((Target.m_CurrentInfo.gameObject.transform.position - transform.position).normalized, transform.forward)) * m_SlowSpeed;
        mStructPropsSendInfo.pSender = slow > 0 ? slow : 0;
        mStructPropsSendInfo.pSubSender = m_AddNo2;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, mStructPropsSendInfo);
        if (Target.m_CurrentInfo.gameObject.layer == LayerMask.NameToLayer("Player") || Target.m_CurrentInfo.gameObject.layer == LayerMask.NameToLayer("NetPlayer"))
        {
            m_Audio.Play();
        }
    }

    public override void ActiveProps(Transform Target)//激活物品
    {
        DestroyProps();
    }

    IEnumerator WaitResetCar(float WaitTime, Transform Target)
    {
        yield return new WaitForSeconds(WaitTime);
        m_Animator.SetBool("Destroy", false);
        ActiveProps(Target);
        m_IsActive = true;
    }
}

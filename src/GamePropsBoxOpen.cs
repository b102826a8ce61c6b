/*
 * Coin pickup that can be thrown out of a box. PlayBoxOpen builds a three-point arc from the
 * current position to a point on the scene's center path, and Update moves the coin along it with
 * iTween. On landing the coin becomes collectable and starts a 10-second timer that returns it to
 * the pool. HitTrigger, accepted only while m_IsActive, cancels that timer, starts the base pickup
 * animation and sends the add-gold event carrying the cached value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePropsBoxOpen : GamePropsBase 
{
    public int m_AddValue;
    /// <summary>
    /// Set from m_AddValue in Awake and read through GetAddValue, so editing m_AddValue afterwards
    /// does not change the amount sent.
    /// </summary>
    protected CodeStage.ObscuredInt m_CacheAddValue;

    private float MovePercent = 0f;
    private float MoveTime = 0f;
    private bool needMove = false;
    private bool playEffect;

    private List<Vector3> mPath = new List<Vector3>();
    
    private int GetAddValue()
    {
        return (int)m_CacheAddValue;
    }



    protected override void Awake()
    {
        base.Awake();
        m_PropsType = EPropsType.AddGold;
        m_ActionDestroyDistance = 49f;

        m_CacheAddValue = m_AddValue;
    }

    public void SetCanTrigger(bool can)
    {
        m_IsActive = can;
    }

    public void HitTrigger(GamePropsTrigger Target)//碰撞开始
    {
        if (!m_IsActive) return;

        // Stopping by name works because the coroutine was started with its string name.
        StopCoroutine("WaitClearGold");

        ActiveProps(Target.m_CurrentInfo.gameObject.transform);
        m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
        m_CacheSendInfo.m_PropsType = EPropsType.AddGold;
        m_CacheSendInfo.pSender = GetAddValue();
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, m_CacheSendInfo);
    }

    public void PlayBoxOpen(float speed, float count, int index, int pathIndex, float centerDis)
    {
        // Example: speed 200, count 9, index 4, pathIndex 100, centerDis 0 gives DisCount 18,
        // nextIndex 122 and midpoint 3; index 4 falls in the middle third, so centerDis becomes 10
        // and nextIndex 127.
        int DisCount = (int)(speed * 0.06f) + 6;
        int nextIndex = pathIndex + DisCount + index;
        int midpoint = (int)count / 3; // 分段计算中心点的值

        if (index >= midpoint && index < midpoint * 2)//罐头在中心线上 靠近中心
        {
            if (centerDis == 0)
            {
                centerDis = 10f;
            }
            else
            {
                centerDis /= 2f;
            }
            nextIndex += 5;
        }
        else if (index >= midpoint * 2)//远离中心
        {
            if (centerDis == 0)
            {
                centerDis = -10f;
            }
            else
            {
                centerDis = 0f;
            }
            nextIndex += 10;
        }

        Vector3 targetPos = GameSceneCenterPathManager.Singleton().GetNodePosWithIndex(nextIndex);
        targetPos = GameSceneCenterPathManager.Singleton().GetAroundPosWithDistance(nextIndex, nextIndex + 1, targetPos, centerDis, 10f);

        mPath.Add(transform.position);
        // The middle control point is 18 units above the halfway point, which gives the throw its
        // arc.
        mPath.Add((transform.position + targetPos) * 0.5f + Vector3.up * 18f);
        mPath.Add(targetPos);

        // Continuing the example: 200*2.1+200 = 620, times 0.00003 is 0.0186, so MoveTime =
        // 0.02+0.0186-0.0016 = 0.037 and the coin lands after about 27 frames; higher indices get
        // a smaller step and land later.
        speed = Mathf.Clamp(speed, 160, 500) * 2.1f + 200f;//根据车子的速度获得一个移动时间
        speed *= 0.00003f;
        MoveTime = 0.02f + speed - index * 0.0004f;
        MoveTime = Mathf.Clamp(MoveTime, 0.02f, 0.038f);
        MovePercent = 0f;

        // Only the coin with index 1 plays the landing sound, so a burst of coins makes one sound.
        playEffect = (index == 1);
        needMove = true;
    }

    public override void InitWithFather(GamePropsRefresh Father)
    {
        if (!IsShowMesh)
        {
            SetIsShowMeshRender(true);
        }
    }

    protected override void Update()//更新
    {
        base.Update();

        if (needMove)
        {
            transform.position = iTween.PointOnPath(mPath.ToArray(), MovePercent);
            transform.LookAt(iTween.PointOnPath(mPath.ToArray(), MovePercent + 0.01f));
            // Advances per frame, not per second, so the flight time depends on frame rate.
            MovePercent += MoveTime;

            if (MovePercent >= 0.99f)
            {
                needMove = false;
                MovePercent = 0f;
                MoveTime = 0f;
                transform.position = iTween.PointOnPath(mPath.ToArray(), 1.0f);
                transform.rotation = Quaternion.Euler(0, 2, 0);
                mPath.Clear();
                if (playEffect)
                {
                    SoundManager.Singleton().m_SoundEffect.Play("Props_GoldFall");
                    playEffect = false;
                }
                SetCanTrigger(true);
                StartCoroutine("WaitClearGold");
            }
        }
    }

    IEnumerator WaitClearGold()
    {
        yield return new WaitForSeconds(10f);
        GamePropsManager.Singleton().DestroyProps(this);
    }

    public override void ActiveProps(Transform Target)//激活物品
    {
        base.ActiveProps(Target);
    }
}

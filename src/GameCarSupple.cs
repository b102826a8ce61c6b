/*
 * Car steering with an optional pull toward a centre path. When an initialised
 * GameSceneCenterPathManager exists, each ApplyWheelAngle call runs UpdateSupply instead of the
 * base steering. UpdateSupply measures the car's signed sideways offset from the current path
 * segment, turns the wheel input into a candidate heading, and limits how far that heading may
 * stray from the path direction. InitSupply must run first to find the starting node and the
 * usable half-width; mCurrentClosetIndex then moves forward as the car passes nodes.
 */
using UnityEngine;


/// <summary>
/// 因为加速车被撞后还有翻滚效果，存在降低跟随性，所以从GameCarNormal类中分离出来
/// </summary>
public class GameCarSupple : GameCarPlayerCollider
{
    private GameSceneCenterPathManager m_CenterPath;
    protected Game_Car_Steer_Arrow m_SteerArrow;

    public float mRotateFixFactor;                  // 转向角检测系数
    public int mCurrentClosetIndex;                 // 当前最近的点
    /// <summary>
    /// Distance from the path centre to the side collider found by InitSupply, minus 8; it stays
    /// zero if that raycast misses.
    /// </summary>
    private float mMaxDistance;
    private Vector3 mCurrentClosetNode;
    private Vector3 mNextClosetNode;

    protected float mSupplyTime;                           // 用于扰动时间

    private Vector3 m_CacheCenterDirector;          // 中心线的方向

    /// <summary>
    /// UpdateSupply narrows the correction angle by mMaxDistance only when this is set.
    /// </summary>
    protected CodeStage.ObscuredBool m_IsSuppleDrive = false;              // 是否使用轮盘辅助，使用自动转向

    public override void Start()
    {
        base.Start();

        m_CenterPath = GameSceneCenterPathManager.Singleton();

        // Without an initialised path manager, m_CenterPath is left null, which makes
        // ApplyWheelAngle fall back to the base steering.
        if (m_CenterPath != null && !m_CenterPath.GetIsInit())
            m_CenterPath = null;
        else if(m_CenterPath != null)
            InitSupply();
    }

    public void SetIsEnableSteerArrow(bool IsEnable)
    {
        m_SteerArrow.gameObject.SetActive(IsEnable);
    }
    public bool GetIsEnableSteerArrow()
    {
        return m_SteerArrow.gameObject.activeSelf;
    }

    protected override void ApplyWheelAngle(float DeltaTime)
    {
        if (m_SteerArrow.gameObject.activeSelf)
        {
            m_SteerArrow.SetWheelAngle(mRealWheelAngle);
        }
        // During record playback the arrow is still updated, but no steering is applied here.
        if (GetIsEnablePlayRecord())
            return;
        if (m_CenterPath == null)
        {
            base.ApplyWheelAngle(DeltaTime);
        }
        else UpdateSupply(DeltaTime);
    }

    public void InitSupply()
    {
        mCurrentClosetIndex = m_CenterPath.GetClosetNodeIndex(mCurrentTransform.position, 0, 0);
        mCurrentClosetNode = m_CenterPath.GetNodePosWithIndex(mCurrentClosetIndex);
        mNextClosetNode = m_CenterPath.GetNodePosWithIndex(mCurrentClosetIndex + 1);

        RaycastHit hInfo;                                                                                               // 检查辅助线路范围
        // Cross(up, segment) points to the right of the path direction, so the ray measures from
        // the node to the first collider on that side.
        if (Physics.Raycast(mCurrentClosetNode, Vector3.Cross(Vector3.up, (mNextClosetNode - mCurrentClosetNode)), out hInfo, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Collider")))
        {
            mMaxDistance = (hInfo.point - mCurrentClosetNode).magnitude - 8;
        }
        else
        {
            m_IsSuppleDrive = false;
            Debug.LogError("Cant Raycast Said With Supply!!!");
        }
    }

    public Vector3 GetCenterDirtector()
    {
        return m_CacheCenterDirector;
    }

    private void UpdateSupply(float DeltaTime)
    {
        mCurrentClosetNode = m_CenterPath.GetNodePosWithIndex(mCurrentClosetIndex);
        mNextClosetNode = m_CenterPath.GetNodePosWithIndex(mCurrentClosetIndex + 1);
        m_CacheCenterDirector = mNextClosetNode - mCurrentClosetNode;
        // Horizontal perpendicular of the segment; only its normalised form is used, under Abs, so
        // the side it points to does not matter.
        Vector3 Director = new Vector3(-m_CacheCenterDirector.z, 0, m_CacheCenterDirector.x);
        Vector3 NextDirector = m_CenterPath.GetNodePosWithIndex(mCurrentClosetIndex + 2) - mNextClosetNode;
        Vector3 DistanceDirector = mCurrentTransform.position - mCurrentClosetNode;
        
        // Example: offset (1,0,0) against direction (0,0,1) gives a cross product with y = −1, so
        // the car counts as right and TargetDistance stays positive.
        bool Is2CenterLineRight = GetIsRight(DistanceDirector, m_CacheCenterDirector);                 // 玩家相对中心线方向是否在中心线右边
        
        // 获取玩家点当前所在方向
        float TargetDistance = Mathf.Abs(Vector3.Dot(Director.normalized, DistanceDirector));

        TargetDistance = Is2CenterLineRight ? TargetDistance : -TargetDistance;

        #region(***修改代码***)
        float CachedFactor = mRotateSpeedFactor;
        float T1 = CachedFactor * ((100f - mCurrentRotateDecay) / 100f) * mWheelAngle * DeltaTime;
        T1 += Mathf.Clamp(T1 * m_BreakTimeCount * mBreakRotateFactor, -mBreakRotateRange, mBreakRotateRange);  // 在刹车后增加转向角
        float T2 = mCurrenMoveSpeed / mRotateBreakFactor;                            // 修正的转向力度
        float CachedAddSpeed = mSubAddCarRotate;
        // Example: with mSubAddCarRotate at 10 and DeltaTime times the factor at 0.1, it drops to
        // 9, and the 1 degree decayed this frame is added to the steering angle.
        mSubAddCarRotate = Mathf.Lerp(mSubAddCarRotate, 0, DeltaTime * mSubAddCarRotateFactor);
        // Clamped to plus or minus the current speed divided by mRotateBreakFactor, so a slower
        // car can turn less per frame.
        float NextSetWheelAngle = Mathf.Clamp(T1 + CachedAddSpeed - mSubAddCarRotate, -T2, T2);
        Vector3 TargetDirector = OtherTool.RotateVector3(mCarMoveDirector, NextSetWheelAngle);                                  // 修正前的方向

        bool Is2CenterTarget = GetIsRight(TargetDirector, NextDirector);

        float mMaxFixAngle = 30f;                                                   // 最大矫正角度
        // Example: a car on the outer side, heading further out, with an offset of half
        // mMaxDistance gives 0.5 × 2.35 − 1 = 0.175. That shrinks the limit to 30 × 0.825 = 24.75
        // degrees; offsets below about 0.43 of mMaxDistance keep the full 30.
        if (m_IsSuppleDrive)
        {
            if (Is2CenterTarget && TargetDistance >= 0)
            {
                mMaxFixAngle *= (1 - Mathf.Clamp((Mathf.Abs(TargetDistance) / mMaxDistance) * 2.35f - 1f, 0f, 1.3f));
            }
            else if (!Is2CenterTarget && TargetDistance <= 0)
            {
                mMaxFixAngle *= (1 + Mathf.Clamp((TargetDistance / mMaxDistance) * 2.35f + 1f, -1.3f, 0f));
            }
        }
        
        // Counts seconds spent more than 35 units from the centre line and resets once the car is
        // back within that band.
        if (Mathf.Abs(TargetDistance) > 35)
            mSupplyTime += DeltaTime;
        else
            mSupplyTime = 0;

        // Past the limit, the heading eases at rate DeltaTime × 4 toward the segment direction
        // turned by +limit when heading right, otherwise toward the next segment turned by −limit.
        // Inside the limit the candidate heading is used as is.
        if (Mathf.Abs(Vector3.Angle(new Vector3(TargetDirector.x, 0, TargetDirector.z), new Vector3(m_CacheCenterDirector.x, 0, m_CacheCenterDirector.z))) > mMaxFixAngle)
        {
            TargetDirector = Is2CenterTarget ? OtherTool.RotateVector3(m_CacheCenterDirector, mMaxFixAngle) : OtherTool.RotateVector3(NextDirector, -mMaxFixAngle);
            TargetDirector.Normalize();
            mCarMoveDirector = Vector3.Lerp(mCarMoveDirector, TargetDirector, DeltaTime * 4);
        }
        else
        {
            mCarMoveDirector = TargetDirector;
        }
        #endregion

        SetmCarLeanWithSpeed(1.3f * NextSetWheelAngle * mCurrenMoveSpeed / (mMaxSpeed * 0.7f), DeltaTime);

        if (!mIsDrift)
            SetFrontWheelRotate(mRealWheelAngle * 1.5f);
        else
            SetFrontWheelRotate(-mRealWheelAngle * 3.0f);
        SetWheelMove(mCurrenMoveSpeed);

        // Example: 20 units from the current node (400) and 15 from the next (225 + 100 = 325)
        // triggers a new search, which starts at the current index with a range of 10.
        if ((transform.position - mNextClosetNode).sqrMagnitude + 100f < (mCurrentClosetNode - transform.position).sqrMagnitude)
        {
            mCurrentClosetIndex = m_CenterPath.GetClosetNodeIndex(mCurrentTransform.position, mCurrentClosetIndex, 10);
        }
    }

    /// <summary>
    /// True when One lies to the right of Other seen from above, that is when the cross product's y
    /// is negative.
    /// </summary>
    private bool GetIsRight(Vector3 One, Vector3 Other)
    {
        return Vector3.Cross(One, Other).y < 0;
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(mCurrentClosetNode, 10);
        if (mCurrentTransform != null)
            Gizmos.DrawLine(mCurrentClosetNode, mCurrentTransform.position);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(mNextClosetNode, 10);
        if (mCurrentTransform != null)
            Gizmos.DrawLine(mNextClosetNode, mCurrentTransform.position);
    }
}

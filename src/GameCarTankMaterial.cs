/*
 * A tank variant with no mine attacks and its own collision response. That response scales its
 * velocity by the contact direction and pushes it out along the contact normal; the other
 * overrides pass straight to GameCarTank.
 */
using UnityEngine;

/// <summary>
/// 坦克车材质控制
/// </summary>
public class GameCarTankMaterial : GameCarTank
{
    public override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void InitCar(GameCarPlayer TargetPlayer, uint ID, int StartPos, uint UserID, string UserName, int Number, DataCarInfo Info, uint LimitLap, float LimitTime, float LimitSpeed, bool IsCouldOverTake, JalvoLiaCarNetType IsActiveNet, uint[] ModelID, float PropertyFactor, int CharacterLevel)
    {
        base.InitCar(TargetPlayer, ID, StartPos, UserID, UserName, Number, Info, LimitLap, LimitTime, LimitSpeed, IsCouldOverTake, IsActiveNet, ModelID, PropertyFactor, CharacterLevel);
    }

    public override void SetHP(float HPValue)
    {
        base.SetHP(HPValue);
        if (mHP < 0.01f)
            SetBreak(null);
    }

    #region ***重写碰撞

    protected override void OnHandleCarCollisionEnter(Collision CollisionInfo)
    {
        Vector3 targetnormal = MakeContactNormal(CollisionInfo.contacts);
        Vector3 targetpoint = MakeContactPoint(CollisionInfo.contacts) - m_CurrentTransform.position;

        // 碰撞方向和 车辆的方向 如果大于0的话，代表碰撞方向和车辆方向一致，并且车的速度大于会对方的速度，那么此次碰撞阈值减少，等于忽略本次碰撞。
        if (!(Vector3.Dot(targetnormal, mCarAngle) > 0 && mRigidBody.velocity.sqrMagnitude > CollisionInfo.rigidbody.velocity.sqrMagnitude))
        {
            mRigidBody.velocity = (1 + Vector3.Dot(targetnormal, mCarAngle) / 1 * 0.2f) * mRigidBody.velocity;
        }


        // The push grows with GetCurrentImpulse, is divided by 120 and scales with frame time.
        transform.position += MakeContactNormal(CollisionInfo.contacts) * Time.deltaTime * (GetCurrentImpulse()) / 120;

        if (!m_IsActiveDestroy || m_IsDestroy || mAnimator == null)
            return;

    }
    #endregion

    /// <summary>
    /// Empty, so the timed mine attacks of GameCarTank never fire for this car.
    /// </summary>
    protected override void UpdateMineAttack()
    {
        
    }

}

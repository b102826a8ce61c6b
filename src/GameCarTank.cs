/*
 * A pursuing car that attacks on timers and is destroyed by losing hit points. InitCar links it to
 * the target player's BossAttackPos child and to its own oil shooter. The start-game event
 * switches on the periodic mine attacks and the oil shooter; game over, or a break from hit
 * points, switches both off and brakes the car. Each frame its maximum-speed factor is recomputed
 * from rank and from distance to the main player, and prop events aimed at it deal damage and
 * scatter reward items.
 */
using UnityEngine;

/// <summary>
/// 坦克车，有TNT功能的车
/// </summary>
public class GameCarTank : GameCarRob
{
    public GamePropsBase m_TargetItemPrefab;                    // 奖励道具
    public float m_MineAttackTime = 15;
    /// <summary>
    /// Starts at 8, so with the default of 15 the first mine attack comes a little over 7 seconds
    /// after attacks are enabled.
    /// </summary>
    private float m_MineAttackTimer = 8;
    private BossAttackPos m_AttackPos;
    private bool m_IsRefreshMine = false;

    private BossShootOilPath m_OilShoot;
    private float m_OilAttackTime = 4;

    public AudioSource m_DestroySelfAudio;

    public override void Start()
    {
        base.Start();
        LogManager.Log(mParameter.GetMaxSpeed());
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Registered on enable and removed on disable, so a disabled tank does not react to game
        // over.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    public override void InitCar(GameCarPlayer TargetPlayer, uint ID, int StartPos, uint UserID, string UserName, int Number, DataCarInfo Info, uint LimitLap, float LimitTime, float LimitSpeed, bool IsCouldOverTake, JalvoLiaCarNetType IsActiveNet, uint[] ModelID, float PropertyFactor, int CharacterLevel)
    {
        base.InitCar(TargetPlayer, ID, StartPos, UserID, UserName, Number, Info, LimitLap, LimitTime, LimitSpeed, IsCouldOverTake, IsActiveNet, ModelID, PropertyFactor,  CharacterLevel);

        // Requires a child named BossAttackPos with a BossAttackPos component under the target
        // player's transform.
        m_AttackPos = TargetPlayer.transform.FindChild("BossAttackPos").GetComponent<BossAttackPos>();
        m_OilShoot = transform.GetComponentInChildren<BossShootOilPath>();
        m_CarType = ECarType.Pursue;
    }

    protected override float GetNormalRotateDecay()
    {
        return mNormalRotateDecayFactor;
    }

    protected float GetNormalMaxRotateDecay()
    {
        return mParameter.mMaxNormalRotateDecay;
    }

    public void SetOilAttackTime(float AttackTime)
    {
        // The value reaches the oil shooter only through InitOilShoot, when the game starts.
        m_OilAttackTime = AttackTime;
    }

    protected override void InitCarMesh(string[] CarMeshID, string ColorIndex)
    {
        base.InitCarMesh(CarMeshID, ColorIndex);
        OtherTool.FixTransformParent(transform, m_CarMesh.transform);
    }

    protected override void InitHurtEffect()
    {
        mHurtEffect = GetComponentInChildren<EffectCarDestroy>();
    }

    #region *** 处理事件 ***

    protected override object OnListenStartGame(object pSender)
    {
        InitOilShoot();
        return base.OnListenStartGame(pSender);
    }

    /// <summary>
    /// Enables mine timing and hands m_OilAttackTime to the oil shooter.
    /// </summary>
    protected virtual void InitOilShoot()
    {
        m_IsRefreshMine = true;
        m_OilShoot.SetRefresh(true, m_OilAttackTime);
    }

    private object OnListenGameOver(object pSender)
    {
        m_IsRefreshMine = false;
        mIsControlByAI = false;
        mIsControlRotateByAI = true;
        SetIsOver(true);
        mSpaceSpeed = 0.95f;
        StartBreak();
        m_OilShoot.SetRefresh(false, 0);

        return null;
    }
    #endregion

    /// <summary>
    /// Left empty so the base implementation does not run for this car.
    /// </summary>
    protected override void UpdateDistanceShow()
    {
    }

    protected override object OnHandleActiveProps(object pSender)
    {
        StructPropsSendInfo mMessage = (StructPropsSendInfo)pSender;
        // Ignores props whose target is neither this car nor inside its hierarchy.
        if (!mMessage.m_Target.transform.IsChildOf(mCurrentTransform))
            return null;
        switch (mMessage.m_PropsType)
        {
            case EPropsType.Mission:
                SetMission((float)mMessage.pSender, (int)mMessage.pSubSender);
                break;
            case EPropsType.AddLap:
                SetTriggerAddLap((int)mMessage.pSender);
                break;
        }
        return null;
    }

    private void SetMission(float HurtValue, int ItemCount)
    {
        SetHP(mHP - HurtValue);
        // Example: an ItemCount of 3 creates three props, each initialised with 3.
        if (ItemCount > 0)
            for (int i = 0; i < ItemCount; i++)
                CreateItemProps(ItemCount);
    }

    /// <summary>
    /// 爆炸范围的道具生成
    /// </summary>
    private void CreateItemProps(int ItemCount)
    {
        // Works only inside GameSceneMainGame; elsewhere, or when the manager returns no prop,
        // nothing is created.
        if (GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame == null)
            return;
        GamePropsBase mNewProps = GamePropsManager.Singleton().GetNewProps(m_TargetItemPrefab);
        if (mNewProps == null)
            return;
        OtherTool.FixTransformParent(transform.parent, mNewProps.transform);
        mNewProps.transform.position = transform.position;
        // Integer Range gives offsets from −20 to 19 on x and z.
        mNewProps.gameObject.GetComponent<GamePropsAddItem>().InitItemInfo(transform.position + new Vector3(UnityEngine.Random.Range(-20, 20), 0f, UnityEngine.Random.Range(-20, 20)), ItemCount);
    }

    public override void SetHP(float HPValue)
    {
        base.SetHP(HPValue);
        // Hit points below 0.01 count as destroyed.
        if (mHP < 0.01f)
            SetBreak(null);
    }
    public override void SetBreak(GameObject Other)
    {
        // Returns at once when m_IsOver is already set, so a finished car skips the destroy event,
        // sound and effect.
        if (m_IsOver)
            return;
        mIsControlByAI = false;
        mIsControlRotateByAI = true;
        SetIsOver(true);
        mSpaceSpeed = 0.95f;
        StartBreak();
        m_IsRefreshMine = false;
        m_OilShoot.SetRefresh(false, 0);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, m_CarType);

        // 播放自动爆炸音效
        m_DestroySelfAudio.Play();
        if (mHurtEffect != null)
            mHurtEffect.ShowDestroyEffect();
    }

    protected override void Update()
    {
        base.Update();
        UpdateMineAttack();

        UpdateDynamicSpeed();
    }

    protected virtual void UpdateMineAttack()
    {
        if (!m_IsRefreshMine)
            return;
        m_MineAttackTimer += Time.deltaTime;
        // Fires when the timer passes m_MineAttackTime, then restarts from zero.
        if (m_MineAttackTimer > m_MineAttackTime)
        {
            m_MineAttackTimer = 0;
            m_AttackPos.SetInitAttack();
        }
    }

    private void UpdateDynamicSpeed()
    {
        // When the tank's rank number is larger than the main player's, a fixed factor of 1.2 is
        // used.
        if (mCurrentRankNumber > m_MainPlayer.mCurrentRankNumber)
        {
            mSpeedDecayWithDistance = 1.2f;
        }
        else
        {
            mSpeedDecayWithDistance = 1f;
            mCacheDistance = (mCurrentTransform.position - m_MainPlayer.transform.position).sqrMagnitude;
            // Example: at 50 units, √(2 × 50) = 10, giving 0.5; at 12.5 units the factor is 1, and
            // it grows as the tank gets closer.
            mSpeedDecayWithDistance = 5f / Mathf.Sqrt(2f * Mathf.Sqrt(mCacheDistance));             // 根据距离增加坦克车车速
        }        
    }

    protected override void InitMaxSpeed()
    {
        // The factor from UpdateDynamicSpeed scales the base maximum; when GetIsRunNo2 is true,
        // the real maximum comes from GetNo2MaxSpeed and ignores the factor.
        mMaxSpeed = mParameter.GetMaxSpeed() * mSpeedDecayWithDistance;
        if (GetIsRunNo2())
        {
            mRealMaxSpeed = mParameter.GetNo2MaxSpeed(GetNo2Level());
        }
        else
        {
            mRealMaxSpeed = mMaxSpeed;
        }
    }

    protected override void CheckIsOverTakedPlayer()
    {
       
    }

    private float mCacheDistance;
    private float mSpeedDecayWithDistance = 1;
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Between the track layers (GameCarTerrain) and the skills (GameCarSkill): loads the car model,
/// knows the race mode, the net role and the control mode of the car, and turns the engine's
/// collision messages into the side-wall / car hooks the collider subclasses fill in
/// (GameCarPlayerCollider, GameCarAICollider, GameCarNPCCollider). Layer "Collider" is the track
/// border; the car layers are Player, Enemy, Npc and NetPlayer.
/// </summary>
public class GameCarCollider : GameCarTerrain
{
    [HideInInspector]
    public JalvoLiaMainType mMainType = JalvoLiaMainType.None;
    [HideInInspector]
    public JalvoLiaRuleType mSubType = JalvoLiaRuleType.None;
    [HideInInspector]
    public JalvoLiaCarNetType mCarNetType = JalvoLiaCarNetType.None;

    /// <summary>
    /// Steering and throttle come from the path (UpdateAI) instead of the player.
    /// </summary>
    [HideInInspector]
    public bool mIsControlByAI;
    /// <summary>
    /// Only the steering follows the path; the throttle stays with the car (race end braking).
    /// </summary>
    [HideInInspector]
    public bool mIsControlRotateByAI;
    [HideInInspector]
    public bool mIsPlayGrilEffect = true;
    [HideInInspector]
    public bool mIsTouchWithOther;
    /// <summary>
    /// The car can be wrecked (Animator "Destroy") and is reset afterwards.
    /// </summary>
    [HideInInspector]
    public bool m_IsActiveDestroy;

    public Transform CameraPos;
    [HideInInspector]
    public Transform mAlarmMesh;
    [HideInInspector]
    public Animator mAnimator;
    [HideInInspector]
    public MeshCollider mMeshTrigger;
    [HideInInspector]
    public Renderer[] m_CarRender = new Renderer[0];
    [HideInInspector]
    public EffectCarPlant mCarPlant;
    [HideInInspector]
    public EffectCarProps mPropsEffect;
    [HideInInspector]
    public EffectCarCollider mColliderEffect;
    [HideInInspector]
    public EffectCarDestroy mDestroyEffect;
    [HideInInspector]
    public EffectCarDestroy mHurtEffect;

    protected bool mIsInCollide;
    private int mColliderLayer;
    private StructShowGameHint mCacheHintStruct;

    protected override void Awake()
    {
        base.Awake();
        mColliderLayer = LayerMask.NameToLayer("Collider");
        mMeshTrigger = GetComponentInChildren<MeshCollider>();
        mPropsEffect = GetComponentInChildren<EffectCarProps>();
        mColliderEffect = GetComponentInChildren<EffectCarCollider>();
        mDestroyEffect = GetComponentInChildren<EffectCarDestroy>();
        // The car learns the mode from the level it is built in (GameSceneManager sets the types
        // before InitSceneStart creates the cars).
        if (GameSceneManager.Singleton() != null && GameSceneManager.Singleton().mCurrentLevel != null)
        {
            mMainType = (JalvoLiaMainType)GameSceneManager.Singleton().mCurrentLevel.m_MainType;
            mSubType = (JalvoLiaRuleType)GameSceneManager.Singleton().mCurrentLevel.m_SubType;
        }
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
        ClearSkidMarks();
    }

    protected override void Update()
    {
        UpdateOverTakedTimer(Time.deltaTime);
        base.Update();
    }

    /// <summary>
    /// Loads one of the car's models (picked at random) under the lean node and takes the wheels,
    /// renderers, paint and animator from it. ColorIndex is the paint to apply; empty keeps the
    /// car's own paint.
    /// </summary>
    protected virtual void InitCarMesh(string[] CarMeshID, string ColorIndex)
    {
        GameObject TargetMesh = Instantiate(ResourcesManager.Singleton().LoadGameCarObj(CarMeshID[Random.Range(0, CarMeshID.Length)], true)) as GameObject;
        OtherTool.FixTransformParent(m_CarMesh_Lean, TargetMesh.transform);
        OtherTool.SetLayer(TargetMesh, gameObject.layer);
        m_CarMesh = TargetMesh.transform;
        m_CarRender = TargetMesh.GetComponentsInChildren<Renderer>();
        mAnimator = TargetMesh.GetComponentInChildren<Animator>();
        if (mAnimator != null)
        {
            mAnimator.enabled = false;
        }
        mCarPlant = TargetMesh.GetComponentInChildren<EffectCarPlant>();
        if (mCarPlant != null)
        {
            mCarPlant.InitWithConfig(mParameter.m_Info.TypeId, mParameter.m_Data, string.IsNullOrEmpty(ColorIndex));
        }
        if (mMeshTrigger == null)
        {
            mMeshTrigger = TargetMesh.GetComponentInChildren<MeshCollider>();
        }
        if (mNo2Effect == null)
        {
            mNo2Effect = TargetMesh.GetComponentInChildren<EffectCarNo2>();
        }
        if (mFastEffect == null)
        {
            mFastEffect = TargetMesh.GetComponentInChildren<EffectCarFast>();
        }
        InitWheel();
    }

    //==================================状态==================================
    public void SetIsOver(bool IsOver)
    {
        m_IsOver = IsOver;
    }

    /// <summary>
    /// Called once the car may be wrecked by the player (NPC, pursued and boss cars).
    /// </summary>
    public void SetActiveDestroy()
    {
        m_IsActiveDestroy = true;
        if (mAnimator == null)
        {
            mAnimator = GetComponentInChildren<Animator>();
        }
        if (mAnimator != null)
        {
            mAnimator.enabled = false;
        }
    }

    public void SetIsEnableAlarm(bool IsEnable)
    {
        if (mAlarmMesh != null)
        {
            mAlarmMesh.gameObject.SetActive(IsEnable);
        }
    }

    public void SetIsEnableCollider(bool IsEnable)
    {
        Collider[] ColliderList = GetComponentsInChildren<Collider>();
        for (int i = 0; i < ColliderList.Length; i++)
        {
            ColliderList[i].enabled = IsEnable;
        }
    }

    protected virtual void SetNetType(JalvoLiaCarNetType TargetType)
    {
        mCarNetType = TargetType;
    }

    public bool GetIsNetEnable()
    {
        return mCarNetType != JalvoLiaCarNetType.None;
    }

    /// <summary>
    /// The robot of this client in a net race: driven locally by the AI, reported to the server.
    /// </summary>
    public bool GetIsRobotEnable()
    {
        return mCarNetType == JalvoLiaCarNetType.MainCharacterRobot;
    }

    public GameCarPlayer GetMainCharacter()
    {
        return ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer;
    }

    public bool GetIsPlayer(GameObject Target)
    {
        return Target.layer == LayerMask.NameToLayer("Player");
    }

    public bool GetIsNPC(GameObject Target)
    {
        return Target.layer == LayerMask.NameToLayer("Npc");
    }

    public void UpdateOverTakedTimer(float DeltaTime)
    {
        if (mOverTakedTimer > 0f)
        {
            mOverTakedTimer -= DeltaTime;
        }
    }

    public virtual void AddGold(int GoldCount)
    {
    }

    /// <summary>
    /// This car wrecked another one (a prop or a hit); AddNo2 is the nitro it earns.
    /// </summary>
    public virtual void SetDestroyItem(float AddNo2)
    {
        if (mAudio != null)
        {
            mAudio.PlayDestroyTargetEffect();
        }
    }

    protected virtual void SetCollide(bool IsEnter = false)
    {
        mIsInCollide = IsEnter;
    }

    /// <summary>
    /// Wrecks this car; the collider subclasses play the wreck and reset it (WaitResetCar).
    /// </summary>
    public virtual void SetBreak(GameObject Other)
    {
        m_IsDestroy = true;
        if (mAudio != null)
        {
            mAudio.PlayDestroySelfEffect();
        }
    }

    /// <summary>
    /// Puts a wrecked or lost car back on the track at its close path node, facing the next one.
    /// </summary>
    public virtual void ResetCarToCloseNode()
    {
        m_IsDestroy = false;
        mHP = mParameter.GetMaxHP();
        mRigidBody.velocity = Vector3.zero;
        mRigidBody.angularVelocity = Vector3.zero;
        if (m_ClosePathNode != null && m_NextPathNode != null)
        {
            mCurrentTransform.position = m_ClosePathNode.transform.position;
            mCurrentTransform.LookAt(m_NextPathNode.transform);
            mCarMoveDirector = mCurrentTransform.forward;
        }
    }

    protected IEnumerator WaitResetCar(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        ResetCarToCloseNode();
    }

    /// <summary>
    /// The hint payload is one instance reused for every hint, as the receivers read it at once.
    /// </summary>
    protected StructShowGameHint GetShowStruct(JalvoLiaHintType TargetType, object Values = null, int HintState = 0, object SubValue = null)
    {
        if (mCacheHintStruct == null)
        {
            mCacheHintStruct = new StructShowGameHint();
        }
        mCacheHintStruct.m_HintType = TargetType;
        mCacheHintStruct.m_Value = Values;
        mCacheHintStruct.m_HintState = HintState;
        mCacheHintStruct.m_SubValue = SubValue;
        return mCacheHintStruct;
    }

    //==================================碰撞==================================
    protected Vector3 MakeContactNormal(ContactPoint[] Contacts)
    {
        Vector3 Normal = Vector3.zero;
        for (int i = 0; i < Contacts.Length; i++)
        {
            Normal += Contacts[i].normal;
        }
        Normal.y = 0f;
        return Normal.normalized;
    }

    protected Vector3 MakeContactPoint(ContactPoint[] Contacts)
    {
        Vector3 Point = Vector3.zero;
        for (int i = 0; i < Contacts.Length; i++)
        {
            Point += Contacts[i].point;
        }
        return Contacts.Length > 0 ? Point / Contacts.Length : m_CurrentTransform.position;
    }

    /// <summary>
    /// The direction along a wall of normal WallDirector that is closest to MoveDirector: where a
    /// car hitting the wall head-on is turned to.
    /// </summary>
    protected Vector3 GetSpeedDirector(Vector3 WallDirector, Vector3 MoveDirector)
    {
        Vector3 Wall = WallDirector.normalized;
        Vector3 Along = MoveDirector - Vector3.Dot(MoveDirector, Wall) * Wall;
        if (Along.sqrMagnitude < 0.0001f)
        {
            Along = Vector3.Cross(Vector3.up, Wall);
        }
        return Along.normalized;
    }

    protected virtual void OnCollisionEnter(Collision CollisionInfo)
    {
        if (Time.timeScale < 0.05f || m_IsOver)
        {
            return;
        }
        if (CollisionInfo.gameObject.layer == mColliderLayer)
        {
            SetCollide(true);
            OnHandleSaidCollisionEnter(CollisionInfo);
        }
        else if (CollisionInfo.rigidbody != null)
        {
            SetCollide(true);
            OnHandleCarCollisionEnter(CollisionInfo);
        }
    }

    protected virtual void OnCollisionStay(Collision CollisionInfo)
    {
        if (Time.timeScale < 0.05f || m_IsOver)
        {
            return;
        }
        if (CollisionInfo.gameObject.layer == mColliderLayer)
        {
            OnHandleSaidCollisionStay(CollisionInfo);
        }
        else if (CollisionInfo.rigidbody != null)
        {
            OnHandleCarCollisionStay(CollisionInfo);
        }
    }

    protected virtual void OnCollisionExit(Collision CollisionInfo)
    {
        if (CollisionInfo.gameObject.layer == mColliderLayer)
        {
            OnHandleSaidCollisionExit(CollisionInfo);
        }
        else if (CollisionInfo.rigidbody != null)
        {
            OnHandleCarCollisionExit(CollisionInfo);
        }
        SetCollide(false);
    }

    protected virtual void OnHandleSaidCollisionEnter(Collision CollisionInfo)
    {
    }

    protected virtual void OnHandleSaidCollisionStay(Collision CollisionInfo)
    {
    }

    protected virtual void OnHandleSaidCollisionExit(Collision CollisionInfo)
    {
    }

    protected virtual void OnHandleCarCollisionEnter(Collision CollisionInfo)
    {
    }

    protected virtual void OnHandleCarCollisionStay(Collision CollisionInfo)
    {
    }

    protected virtual void OnHandleCarCollisionExit(Collision CollisionInfo)
    {
    }

    /// <summary>
    /// The engine calls only this most derived OnTriggerEnter, so the branch choice of the path
    /// (PathCrossCollider) is taken here for every car.
    /// </summary>
    protected virtual void OnTriggerEnter(Collider Info)
    {
        PathCrossCollider Cross = Info.gameObject.GetComponent<PathCrossCollider>();
        if (Cross != null)
        {
            m_NextPathNode = Cross.m_NextPathNode;
        }
    }

    protected virtual void OnTriggerExit(Collider Info)
    {
    }

    protected virtual void OnDrawGizmos()
    {
        if (m_ClosePathNode != null && m_NextPathNode != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, m_NextPathNode.transform.position);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of every race car: the car body (rigidbody, mesh nodes, wheels, lights, sounds and speed
/// effects) and the per-frame entry UpdateCar that the physics layers above extend. The car prefab
/// carries the nodes "CarMeshRotate" (turned by collisions and resets) and below it "CarMesh_Lean"
/// (leaned by steering and braking), into which the model of the car is loaded (InitCarMesh in
/// GameCarCollider); the model's children hold the GameCarWheel components.
/// </summary>
public class GameCarBase : Controller
{
    /// <summary>
    /// How long (s) a car counts as level with another after a node change (GameCarPathNode.RetainEqual).
    /// </summary>
    public float mOverTakedTimerMax = 2f;

    [HideInInspector]
    public ECarType m_CarType = ECarType.AI;
    [HideInInspector]
    public GameCarParameter mParameter = new GameCarParameter();
    [HideInInspector]
    public UIMainGame_Rank m_UIRank;

    [HideInInspector]
    public Transform mCurrentTransform;
    [HideInInspector]
    public GameObject mCurrentGameObject;
    [HideInInspector]
    public Rigidbody mRigidBody;

    [HideInInspector]
    public Transform m_CarMeshRotate;
    [HideInInspector]
    public Transform m_CarMesh_Lean;
    [HideInInspector]
    public Transform m_CarMesh;

    [HideInInspector]
    public List<GameCarWheel> m_WheelList = new List<GameCarWheel>();
    protected List<GameCarWheel> m_FrontWheelList = new List<GameCarWheel>();
    [HideInInspector]
    public List<GameObject> m_BackLightList = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> m_BreakLineList = new List<GameObject>();

    [HideInInspector]
    public GameCarAudio mAudio;
    [HideInInspector]
    public EffectCarFast mFastEffect;
    [HideInInspector]
    public EffectCarNo2 mNo2Effect;

    /// <summary>
    /// Set by InitCar: the car starts the race already at speed.
    /// </summary>
    [HideInInspector]
    public bool mIsFullSpeed;
    [HideInInspector]
    public bool mIsStartGame;
    [HideInInspector]
    public bool mIsRefreshRank;
    [HideInInspector]
    public bool m_IsOver;
    [HideInInspector]
    public bool m_IsStop = true;

    /// <summary>
    /// Counts down after the car was overtaken; while it runs the car cannot be overtaken again.
    /// </summary>
    protected float mOverTakedTimer;
    private bool mIsShowBreak;

    protected virtual void Awake()
    {
        mCurrentTransform = transform;
        mCurrentGameObject = gameObject;
        mRigidBody = GetComponent<Rigidbody>();
        if (mRigidBody == null)
        {
            mRigidBody = gameObject.AddComponent<Rigidbody>();
        }
        m_CarMeshRotate = OtherTool.GetChildWithName("CarMeshRotate", mCurrentTransform);
        if (m_CarMeshRotate == null)
        {
            m_CarMeshRotate = mCurrentTransform;
        }
        m_CarMesh_Lean = OtherTool.GetChildWithName("CarMesh_Lean", mCurrentTransform);
        if (m_CarMesh_Lean == null)
        {
            m_CarMesh_Lean = m_CarMeshRotate;
        }
        m_CarMesh = m_CarMesh_Lean;
        mAudio = GetComponentInChildren<GameCarAudio>();
        mFastEffect = GetComponentInChildren<EffectCarFast>();
        mNo2Effect = GetComponentInChildren<EffectCarNo2>();
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// One simulation step; the car classes call it from FixedUpdate while the car is neither
    /// stopped nor destroyed.
    /// </summary>
    protected virtual void UpdateCar(float DeltaTime)
    {
    }

    /// <summary>
    /// A stopped car keeps its place: it is not simulated and its rigidbody does not move. The scene
    /// releases every car once all of them are built (GameSceneMainGame.OnHandleReceiveLevelData).
    /// </summary>
    public void SetIsStop(bool IsStop)
    {
        m_IsStop = IsStop;
        if (mRigidBody != null)
        {
            mRigidBody.isKinematic = IsStop;
            if (IsStop)
            {
                mRigidBody.velocity = Vector3.zero;
                mRigidBody.angularVelocity = Vector3.zero;
            }
        }
    }

    public bool GetIsCouldOverTake()
    {
        return !m_IsOver && mOverTakedTimer <= 0f;
    }

    /// <summary>
    /// Another car has just passed this one at TargetPos with TargetSpeed (GameCarStatistic).
    /// </summary>
    public virtual void SetOverTaked(Vector3 TargetPos, float TargetSpeed)
    {
        mOverTakedTimer = mOverTakedTimerMax;
    }

    //=============================车身表现=============================
    protected void InitWheel()
    {
        m_WheelList.Clear();
        m_FrontWheelList.Clear();
        m_WheelList.AddRange(GetComponentsInChildren<GameCarWheel>());
        for (int i = 0; i < m_WheelList.Count; i++)
        {
            m_WheelList[i].InitRayPoint();
            // Only the front wheels turn with the steering wheel.
            if (m_WheelList[i].name.Contains("Front") || m_WheelList[i].name.Contains("_F"))
            {
                m_FrontWheelList.Add(m_WheelList[i]);
            }
        }
    }

    public void SetFrontWheelRotate(float Angle)
    {
        for (int i = 0; i < m_FrontWheelList.Count; i++)
        {
            m_FrontWheelList[i].SetWheelRotate(Angle);
        }
    }

    public void SetWheelMove(float MoveSpeed)
    {
        for (int i = 0; i < m_WheelList.Count; i++)
        {
            m_WheelList[i].SetWheelMove(MoveSpeed);
        }
    }

    public void SetSkidMarks(float Intensity, Vector3 BreakEffectForward)
    {
        for (int i = 0; i < m_WheelList.Count; i++)
        {
            m_WheelList[i].SetSkidMarks(Intensity, BreakEffectForward);
        }
    }

    public void ClearSkidMarks()
    {
        for (int i = 0; i < m_WheelList.Count; i++)
        {
            m_WheelList[i].ClearSkildMarks();
        }
    }

    /// <summary>
    /// Brake lights and brake light trails while braking or drifting; Intensity (0..1) is the
    /// speed share, the trails show from 0.3 on.
    /// </summary>
    public void StartBreakEffect(float Intensity)
    {
        if (mIsShowBreak)
        {
            return;
        }
        mIsShowBreak = true;
        for (int i = 0; i < m_BackLightList.Count; i++)
        {
            m_BackLightList[i].SetActive(true);
        }
        for (int i = 0; i < m_BreakLineList.Count; i++)
        {
            m_BreakLineList[i].SetActive(Intensity > 0.3f);
        }
    }

    public void EndBreakEffect()
    {
        if (!mIsShowBreak)
        {
            return;
        }
        mIsShowBreak = false;
        for (int i = 0; i < m_BackLightList.Count; i++)
        {
            m_BackLightList[i].SetActive(false);
        }
        for (int i = 0; i < m_BreakLineList.Count; i++)
        {
            m_BreakLineList[i].SetActive(false);
        }
    }
}

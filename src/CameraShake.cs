/*
 * Reacts to fight events with camera effects: collisions involving the MainCharacter shake the
 * camera, nitro start adds a light shake, game stop freezes updates, and game over disables the
 * component. Each Update runs three independent effects. A translate lerps the grandparent
 * transform to an offset and then back to zero. A positional shake lerps this camera's local
 * position toward an amplitude whose sign flips and shrinks each time it is reached. A roll swings
 * this transform's z angle between plus and minus a target. A running shake is replaced only by
 * one at least as strong, and ShackSendInfo is the payload the collide event carries.
 */
using UnityEngine;
using System;

public enum EShackDirector
{
    X,
    Y,
    Z
};

public class ShackSendInfo
{
    /// <summary>
    /// MoveCamera becomes m_ShackTranslate; OnHandleCameraShack applies it, scaled by 3, only when
    /// its squared length exceeds 0.05.
    /// </summary>
    public ShackSendInfo(GameObject Target, ECollideShackType ShackType, float Power, Vector3 MoveCamera)
    {
        m_Target = Target;
        m_ShackType = ShackType;
        m_Power = Power;
        m_ShackTranslate = MoveCamera;
    }

    public ECollideShackType m_ShackType;
    public Vector3 m_ShackTranslate;
    public GameObject m_Target;
    public float m_Power;
};

public class CameraShake : Controller
{
    private Camera m_CurrentCamera;

    private float m_ShakeTime;
    private float m_ShakeSpeed;
    /// <summary>
    /// 12 while moving out to a translate offset and 4 while returning to zero; it is reset to 12
    /// when the return finishes.
    /// </summary>
    private float m_Factor = 12.0f;
    private float m_ShakeDecay;
    /// <summary>
    /// Current shake target; RevertDirector flips its sign and scales it down each time the camera
    /// reaches it.
    /// </summary>
    private Vector3 m_ShakeAmount;//相机的抖动范围，只在抖动X,Y,Z的时候使用一个固定值，意义不大，越到最后约小
    public bool m_IsShack;      //是否开始抖动，因为是特化走向，因此使用CameraManager负责
    private Vector3 m_TargetSkakeAmount;

    private bool m_IsTranslate;
    private Vector3 m_TargetPos;

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one Singleton returns.
    /// </summary>
    private static CameraShake m_Interface;

    private bool mIsStopGame = false;

    private bool mIsLookAtTarget = false;

    private Transform mLookTarget;

    private EShackDirector m_ShackDirector;

    /// <summary>
    /// Toggled on every reversal so the main shake axis alternates sign, while the other axes pick
    /// signs at random.
    /// </summary>
    private bool mSkakeDirector = true;
    private float DecayRotate = 0.85f;
    /// <summary>
    /// Base roll angle, multiplied by the power passed to StartCameraRotate.
    /// </summary>
    private float TargetRotate = 0.5f;

    // Use this for initialization
    void Awake()
    {
        m_Interface = this;

        // The camera sits on this same object, so the position shake and the roll both act on this
        // transform.
        mCurrentTransform = this.transform;

        if (this.camera != null)
        {
            m_CurrentCamera = this.camera;
        }
    }

    public static CameraShake Singleton()
    {
        return m_Interface;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_COLLIDE, OnHandleCameraShack);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, OnListenNo2Start);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_END, OnListenNo2End);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitPlayer);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitPlayer);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnHandleGameStop);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnHandleGameContinue);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_COLLIDE, OnHandleCameraShack);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, OnListenNo2Start);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_END, OnListenNo2End);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitPlayer);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitPlayer);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnHandleGameStop);

        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnHandleGameContinue);
    }

    object OnListenInitPlayer(object pSender)
    {
        mLookTarget = ((GameCarPlayer)pSender).transform;
        return null;
    }

    object OnHandleGameStop(object pSender)
    {
        mIsStopGame = true;
        return null;
    }

    object OnHandleGameContinue(object pSender)
    {
        mIsStopGame = false;
        return null;
    }

    object OnListenNo2Start(object pSender)
    {
        // Nitro never interrupts a shake already running.
        if (m_IsShack)  
            return null;
        // The sender is an int level: 2 or more is strongest, 1 is medium, 0 is weakest, and
        // negatives give no shake.
        if (((int)pSender) >= 2)
            Shack(EShackDirector.X, 0.5f, (new Vector3(0.16f, 0.11f, 0.05f)) * 0.5f, 25.0f, 0.05f);
        else if (((int)pSender) >= 1)
            Shack(EShackDirector.X, 0.5f, (new Vector3(0.13f, 0.09f, 0.04f)) * 0.5f, 23.0f, 0.05f);
        else if (((int)pSender) >= 0)
            Shack(EShackDirector.X, 0.5f, (new Vector3(0.1f, 0.07f, 0.03f)) * 0.5f, 20.0f, 0.05f);
        return null;
    }

    object OnListenNo2End(object pSender)
    {
        mIsLookAtTarget = false;
        return null;
    }

    object OnListenGameOver(object pSender)
    {
        this.enabled = false;
        return null;
    }

    object OnHandleCameraShack(object pSender)
    {
        ShackSendInfo sInfo = (ShackSendInfo)pSender;

        if (sInfo.m_Target.tag != "MainCharacter")
            return null;

        mIsLookAtTarget = false;
            
        switch (sInfo.m_ShackType)
        {
            case ECollideShackType.ECollideSaid:
                // Side hits always call Shack, with amplitude scaled by power/80; power 80 gives
                // (0.6, 0.1, 0.05).
                Shack(EShackDirector.X, 1.0f, (new Vector3(1.2f, 0.2f, 0.1f)) * 0.5f * sInfo.m_Power / 80.0f, 40.0f, 0.2f);
                break;
            case ECollideShackType.ECollideFrction:
                // Friction and car hits only start when nothing is shaking, so they never replace
                // a running shake.
                if (!GetIsShack())
                    Shack(EShackDirector.X, 0.3f, (new Vector3(1f, 0.1f, 0.05f)) * 0.2f * sInfo.m_Power / 150.0f, 40.0f, 0.1f, Mathf.Clamp01(sInfo.m_Power / 250.0f));
                break;
            case ECollideShackType.ECollideCar:
                if (!GetIsShack())
                    Shack(EShackDirector.Y, 0.5f, (new Vector3(0.7f, 0.5f, 0.3f)) * 0.3f * sInfo.m_Power / 130.0f, 25.0f, 0.1f);
                break;

            default:
                break;
        }
        // The translate is independent of shake type and is checked even when no shake started.
        if (sInfo.m_ShackTranslate.sqrMagnitude > 0.05f)
            SetCameraTranslate(sInfo.m_ShackTranslate * 3);
        //注意只存在一种震动
        return null;
    }

    public bool GetIsShack()
    {
        return m_IsShack;
    }

    public void Shack(EShackDirector TargetDirector, float ShakeTime, Vector3 ShakeAmount, float ShakeSpeed, float ShakeDecay, float ShackRotatePower = -1)
    {
        // The current amplitude shrinks as it decays, so a new shake of equal starting strength
        // soon becomes able to replace it.
        if (m_IsShack && m_ShakeAmount.sqrMagnitude > ShakeAmount.sqrMagnitude)
        {
            return;
        }

        m_IsShack = true;

        m_ShackDirector = TargetDirector;

        m_ShakeTime = ShakeTime;
        m_ShakeAmount = ShakeAmount;
        m_ShakeSpeed = ShakeSpeed;
        m_ShakeDecay = ShakeDecay;

        // The first target already has its sign flipped and decay applied, before any movement
        // happens.
        RevertDirector();  //必须马上将方向改正过来

        if (ShackRotatePower > 0)
            StartCameraRotate(ShackRotatePower);
    }

    private void SetCameraTranslate(Vector3 TranslatePos)
    {
        m_IsTranslate = true;
        // The world offset is expressed relative to this transform with its vertical part dropped,
        // then used as the grandparent's local target.
        m_TargetPos = (transform.InverseTransformPoint(transform.position + TranslatePos));
        m_TargetPos.y = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // While stopped, all three effects freeze mid-state and resume unchanged on continue.
        if (mIsStopGame)
            return;

        UpdateTranslate();

        UpdateShack();

        UpdateRotate();

        if (mIsLookAtTarget)
            this.transform.LookAt(mLookTarget);
    }

    private void UpdateTranslate()
    {
        if (!m_IsTranslate)
        {
            return;
        }

        transform.parent.parent.localPosition = Vector3.Lerp(transform.parent.parent.localPosition, m_TargetPos, Time.deltaTime * m_Factor);
        // Within about 0.14 units of the target: a non-zero target switches to zero at the slower
        // factor 4, and arriving at zero ends the translate.
        if ((m_TargetPos - transform.parent.parent.localPosition).sqrMagnitude < 0.02f)
        {
            if (m_TargetPos.Equals(Vector3.zero))
            {
                m_IsTranslate = false;
                m_Factor = 12.0f;
            }
            else
            {
                m_TargetPos = Vector3.zero;
                m_Factor = 4.0f;
            }
        }
    }

    private void UpdateShack()
    {
        if (!m_IsShack)
        {
            return;
        }

        m_CurrentCamera.transform.localPosition = Vector3.Lerp(m_CurrentCamera.transform.localPosition, m_ShakeAmount, Time.deltaTime * m_ShakeSpeed);
        // Within about 0.07 units of the target, the target flips and shrinks, which makes the
        // shake oscillate.
        if ((m_CurrentCamera.transform.localPosition - m_ShakeAmount).sqrMagnitude < 0.005f)
        {
            RevertDirector();
        }

        m_ShakeTime -= Time.deltaTime;
        if (m_ShakeTime <= 0)
        {
            m_CurrentCamera.transform.localPosition = new Vector3();
            m_IsShack = false;

            mIsStartRotate = false;
            mCurrentTransform.localEulerAngles = Vector3.zero;
        }
        if (m_ShakeAmount.sqrMagnitude < 0.0001f)
        {
            m_CurrentCamera.transform.localPosition = Vector3.zero;
            m_IsShack = false;

            mIsStartRotate = false;
            mCurrentTransform.localEulerAngles = Vector3.zero;
        }
    }

    private void RevertDirector()
    {
        switch (m_ShackDirector)
        {
            case EShackDirector.X:
                RevertDirector_X();
                break;
            case EShackDirector.Y:
                RevertDirector_Y();
                break;
            case EShackDirector.Z:
                // Z reuses the X routine, so Z shakes behave like X shakes.
                RevertDirector_X();
                break;
            default:
                break;
        }
    }

    private void RevertDirector_X()
    {
        mSkakeDirector = !mSkakeDirector;
        m_ShakeAmount = new Vector3(
            mSkakeDirector ? m_ShakeAmount.x * (1 - m_ShakeDecay) : -m_ShakeAmount.x * (1 - m_ShakeDecay),
            UnityEngine.Random.Range(0, 2) == 0 ? m_ShakeAmount.y * (1 - m_ShakeDecay) : -m_ShakeAmount.y * (1 - m_ShakeDecay),
            UnityEngine.Random.Range(0, 2) == 0 ? m_ShakeAmount.z * (1 - m_ShakeDecay) : -m_ShakeAmount.z * (1 - m_ShakeDecay));
    }

    private void RevertDirector_Y()
    {
        mSkakeDirector = !mSkakeDirector;
        m_ShakeAmount = new Vector3(
            UnityEngine.Random.Range(0, 2) == 0 ? m_ShakeAmount.x * (1 - m_ShakeDecay) : -m_ShakeAmount.x * (1 - m_ShakeDecay),
            mSkakeDirector ? m_ShakeAmount.y * (1 - m_ShakeDecay) : -m_ShakeAmount.y * (1 - m_ShakeDecay),
            UnityEngine.Random.Range(0, 2) == 0 ? m_ShakeAmount.z * (1 - m_ShakeDecay) : -m_ShakeAmount.z * (1 - m_ShakeDecay));
    }

    private bool mIsStartRotate;
    private float mCurrentRotate;
    private float mTargetRotate;
    private float mCurrentRotateSpeed;
    private bool mIsForward;
    Transform mCurrentTransform;
    private void StartCameraRotate(float Power)
    {
        mIsStartRotate = true;

        // Integer range 0 to 98, where values above 50 are 48 of 99, so forward comes up slightly
        // less than half the time.
        mIsForward = UnityEngine.Random.Range(0, 99) > 50 ? true : false;

        float HalfRotate = TargetRotate * Power;
        // A new roll only widens the swing; a weaker one keeps the current angles but still resets
        // the speed.
        if (HalfRotate > Mathf.Abs(mTargetRotate))
        {
            mCurrentRotate = mIsForward ? -TargetRotate * Power : TargetRotate * Power;
            mTargetRotate = mIsForward ? TargetRotate * Power : -TargetRotate * Power;
        }

        mCurrentRotateSpeed = 55.0f;
    }

    private void UpdateRotate()
    {
        if (!mIsStartRotate)
            return;

        // Gaps under one degree snap straight to the target; a full swing spans 2*0.5*Power, so
        // for Power below 1 each swing completes in one frame.
        if (Mathf.Abs(mTargetRotate - mCurrentRotate) < 1)
            mCurrentRotate = mTargetRotate;
        else
            mCurrentRotate = Mathf.Lerp(mCurrentRotate, mTargetRotate, Time.deltaTime * mCurrentRotateSpeed);


        mCurrentTransform.localEulerAngles = new Vector3(0.0f, 0.0f, mCurrentRotate);

        // Reaching the target flips its sign, so the roll keeps swinging until UpdateShack clears
        // mIsStartRotate.
        if (Mathf.Abs(mCurrentRotate - mTargetRotate) < 0.3f)
        {
            mIsForward = !mIsForward;
            mTargetRotate = -mTargetRotate;
        }
    }
}

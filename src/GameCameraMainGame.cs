/*
 * Keeps the chase camera behind the player's car, pulling it back as speed rises and further, and
 * up, while boost (No2) or the overload skill is active. Init and switch events supply the car,
 * while start and over events turn updating on and off. Each fixed tick lerps local position
 * toward a target built from GetNo2Distance, GetNo2Height and GetNo2Factor, then rolls the first
 * child with the steering. All three getters pick the same tier: overload first, then boost level
 * 1 to 3.
 */
using UnityEngine;

public class GameCameraMainGame : Controller
{

    /// <summary>
    /// Nearest follow distance. It is the lower clamp outside boost and is subtracted in
    /// GetCurrentCameraDistance.
    /// </summary>
    public float mDistanceToCar = 0f;
    /// <summary>
    /// Farthest follow distance outside boost, and the lower clamp during boost or overload.
    /// </summary>
    public float mDistanceToCarFar;


    public float mNo2DistanceToCarFar_A = 12.6f;
    public float mNo2DistanceToCarFar_B = 14.84f;
    public float mNo2DistanceToCarFar_C = 16.8f;
    public float mNo2DistanceToCarFar_D = 20.8f;

    public float mNo2HeightToCarFar_A;
    public float mNo2HeightToCarFar_B;
    public float mNo2HeightToCarFar_C = 5f;
    public float mNo2HeightToCarFar_D = 8f;

    public float mTranslateFactor_A = 2f;
    public float mTranslateFactor_B = 4f;
    public float mTranslateFactor_C = 6f;
    public float mTranslateFactor_D = 8f;

    protected Transform mCurrentTransform;
    [HideInInspector]
    public GameCarPlayer mCar;

    [HideInInspector]
    public bool IsRefresh = true;

    /// <summary>
    /// First child, which is rolled with the steering. Start needs the object to have at least one
    /// child.
    /// </summary>
    Transform mChild;
	// Use this for initialization
	void Start () 
    {
        mCurrentTransform = transform;
        mChild = transform.GetChild(0);
	}

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameOver);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnHandleListenGameStart);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameOver);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnHandleListenGameStart);
    }

    object OnHandleListenGameStart(object pSender)
    {

        IsRefresh = true;
        return null;
    }
    object OnHandleListenGameOver(object pSender)
    {
        IsRefresh = false;
        return null;
    }
    object OnListenInitMainCharacter(object pSender)
    {
        mCar = (GameCarPlayer)pSender;
        return null;
    }
    object OnListenSwitchCar(object pSender)
    {
        mCar = (GameCarPlayer)pSender;
        // A car switch keeps the camera following the new car.
        IsRefresh = true;
        return null;
    }
    private float mCacheEuler_Z;

	void FixedUpdate () 
    {
        if (mCar == null || !IsRefresh)
            return;

        float distance = GetNo2Distance();
        float height = GetNo2Height();        

        // Speed is normalised against GetNo2MaxSpeed(3), then scaled and clamped. Outside boost,
        // with near 0, far 10 and half of that speed: 0.5 × 10 + 1 = 6, which lies inside [0, 10].
        // In boost level 2 at full speed, 14.84 + 1 is clamped down to 14.84.
        float cacheDis = mCar.GetIsRunNo2() || mCar.GetIsOwnSkill((int)StructSkill.SkillSign.ePlayerOverLoad)?
            Mathf.Clamp(mCar.mCurrenMoveSpeed / mCar.GetNo2MaxSpeed(3) * distance+1f, mDistanceToCarFar, distance) :
            Mathf.Clamp(mCar.mCurrenMoveSpeed / mCar.GetNo2MaxSpeed(3) * mDistanceToCarFar+1f, mDistanceToCar, mDistanceToCarFar);

        // The camera sits straight behind the car on its local back axis at the tier's height.
        // Outside boost and overload the height getter returns 0.
        mCurrentTransform.localPosition = Vector3.Lerp(
            mCurrentTransform.localPosition, 
            new Vector3(0f,height,-cacheDis), 
            Time.fixedDeltaTime * GetNo2Factor());

        // Roll follows a twelfth of the wheel angle, so 24 degrees of steer tilts the child by 2
        // degrees, eased at 3 × fixedDeltaTime per tick.
        mCacheEuler_Z = Mathf.Lerp(mCacheEuler_Z,mCar.mWheelAngle / 12, Time.fixedDeltaTime * 3f);
        mChild.localEulerAngles = Vector3.forward *mCacheEuler_Z;
    }

    /// <summary>
    /// Overload takes priority over the boost level, and a level outside 1 to 3 gives 0.
    /// </summary>
    float GetNo2Distance()
    {
        if (mCar.GetIsOwnSkill((int)StructSkill.SkillSign.ePlayerOverLoad))
            return mNo2DistanceToCarFar_D;

        switch (mCar.GetNo2Level())
        {
            case 1:
                return mNo2DistanceToCarFar_A;
            case 2:
                return mNo2DistanceToCarFar_B;
            case 3:
                return mNo2DistanceToCarFar_C;
            default:
                return 0f;
        }
    }
    float GetNo2Height()
    {
        if (mCar.GetIsOwnSkill((int)StructSkill.SkillSign.ePlayerOverLoad))
            return mNo2HeightToCarFar_D;

        switch (mCar.GetNo2Level())
        {
            case 1:
                return mNo2HeightToCarFar_A;
            case 2:
                return mNo2HeightToCarFar_B;
            case 3:
                return mNo2HeightToCarFar_C;
            default:
                return 0f;
        }
    }
    /// <summary>
    /// Lerp rate for the position. Unlike the distance and height getters, the fallback here is
    /// tier A's factor, not 0.
    /// </summary>
    float GetNo2Factor()
    {
        if (mCar.GetIsOwnSkill((int)StructSkill.SkillSign.ePlayerOverLoad))
            return mTranslateFactor_D;

        switch (mCar.GetNo2Level())
        {
            case 1:
                return mTranslateFactor_A;
            case 2:
                return mTranslateFactor_B;
            case 3:
                return mTranslateFactor_C;
            default:
                return mTranslateFactor_A;
        }
    }
    /// <summary>
    /// How far the camera sits beyond the nearest distance, clamped to [0, tier C distance]. For
    /// example, a local z of -8 with a near distance of 4 gives 4.
    /// </summary>
    public float GetCurrentCameraDistance()
    {
        return Mathf.Clamp(-mCurrentTransform.localPosition.z - mDistanceToCar, 0f, mNo2DistanceToCarFar_C);
    }
}

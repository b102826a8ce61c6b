/*
 * Yaws the camera against the car's steering while a race runs. GAME_START turns the correction on
 * and GAME_OVER turns it off. Each fixed tick eases the local Y angle toward the negated wheel
 * angle divided by mCameraFixFactor.
 */
using UnityEngine;

public class GameCameraFix : Controller
{
    private GameCarPlayer mCar;
    private float mCurrentAngle_Y;
    public float mCameraFixFactor = 3f;
    [HideInInspector]
    public bool IsFixRotate = false;
	// Use this for initialization
	void Start () 
    {
        // The object must sit directly under a GameCarPlayer. Without one, mCar stays null and
        // FixedUpdate does nothing.
        mCar = transform.parent.GetComponent<GameCarPlayer>();
        mCurrentAngle_Y = transform.localEulerAngles.y;
	}

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameOver);
    }
    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameOver);
    }
    object OnHandleListenGameOver(object pSender)
    {
        IsFixRotate = false;
        return null;
    }
    object OnListenStartGame(object pSender)
    {
        IsFixRotate = true;
        return null;
    }
	void FixedUpdate () 
    {
        if (!IsFixRotate || mCar == null) return;
        // For example, 30 degrees of steer with factor 3 aims at -10 degrees, and each tick closes
        // 7 × fixedDeltaTime of the gap (0.14 at 0.02 s).
        mCurrentAngle_Y = Mathf.Lerp(mCurrentAngle_Y, -mCar.mWheelAngle / mCameraFixFactor, Time.fixedDeltaTime * 7f);
        transform.localEulerAngles = new Vector3(0f, mCurrentAngle_Y, 0f);
	}
}

/*
 * Moves the camera at the end of a race in two ways, both skipped for Survive and for Boss sub
 * types 13 and 10. On game over it backs the camera along its local -Z for about three seconds,
 * with a speed that eases from 5 toward 1. On game end it jumps to m_EndCameraPos, becomes a child
 * of the player car, and eases toward that point every fixed tick while copying its angles. The
 * car comes from the init or switch event, which must arrive first.
 */
using UnityEngine;

public class GameCameraOver : Controller
{
    public Vector3 m_GameOverOffectPos;
    public Transform m_EndCameraPos;
    public Transform m_EndCameraLook;

    private bool m_IsActive;
    private bool m_IsResume;
    private Transform m_CurrentTransform;
    private Transform m_CurrentParent;
    private GameCarPlayer m_CurrentPlayer;
    private Camera m_CacheMainCamera;

    private Vector3 m_TargetPos; 
    private Vector3 TargetPos;
    private float TargetSpeed;
	// Use this for initialization
	void Start () 
    {
        m_CurrentTransform = transform;
        m_CacheMainCamera = Camera.main;
	}

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitMainCharacter);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameOver);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, OnHandleListenGameEnd);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitMainCharacter);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleListenGameOver);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, OnHandleListenGameEnd);
    }

    object OnListenInitMainCharacter(object pSender)
    {
        m_CurrentPlayer = (GameCarPlayer)pSender;
        m_CurrentParent = ((GameCarPlayer)pSender).CameraPos;
        return null;
    }

    private bool mIsFollow = false;
    object OnHandleListenGameEnd(object pSender)
    {
        // Because of short-circuiting, pSender is cast to bool only for TimeLimit levels. There, a
        // false value skips the end shot.
        if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)GameSceneLevel.Main.Survive ||
            (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)GameSceneLevel.Main.Boss && (GameSceneManager.Singleton().mCurrentLevel.m_SubType == 13 || GameSceneManager.Singleton().mCurrentLevel.m_SubType == 10))
            || (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)GameSceneLevel.Main.TimeLimit && !(bool)pSender))
            return null;
        mIsFollow = true;
        m_CurrentTransform.position = m_EndCameraPos.position;
        // Parenting the camera to the car carries it along while the follow lerp in FixedUpdate
        // closes the gap.
        m_CurrentTransform.parent = m_CurrentPlayer.transform;
        return null;
    }
    void WaitGameEnd()
    {
        m_CacheMainCamera.enabled = false;
    }

    /// <summary>
    /// Seconds spent backing away. The timer is counted down and never refilled, so this runs only
    /// once per component.
    /// </summary>
    private float mTimer = 3f;
    private bool mIsTranslate = false;
    object OnHandleListenGameOver(object pSender)
    {
        if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)GameSceneLevel.Main.Survive || (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)GameSceneLevel.Main.Boss && (GameSceneManager.Singleton().mCurrentLevel.m_SubType == 13 || GameSceneManager.Singleton().mCurrentLevel.m_SubType == 10))) 
            return null;
        TargetPos = transform.localPosition - Vector3.forward * 20f;
        TargetSpeed = 5f;
        mIsTranslate = true;
        return null;
    }

	void FixedUpdate () 
    {
        if (mIsTranslate)
        {
            if (mTimer >= 0f)
            {
                // Speed eases from 5 toward 1. The first 0.02 s tick gives 4.92 and moves the
                // camera back about 0.49 units.
                TargetSpeed = Mathf.Lerp(TargetSpeed, 1f, Time.fixedDeltaTime * 1f);
                m_CurrentTransform.localPosition -= Vector3.forward * TargetSpeed * Time.fixedDeltaTime * 5f;
            }
            else
            {
                mIsTranslate = false;
            }
            mTimer -= Time.fixedDeltaTime;
        }

        // Both phases can run in the same tick if game end arrives while the back-away timer is
        // still running.
        if (mIsFollow)
        {
            m_CurrentTransform.position = Vector3.Lerp(m_CurrentTransform.position, m_EndCameraPos.position, Time.deltaTime * 4f);
            m_CurrentTransform.eulerAngles = m_EndCameraPos.eulerAngles;
        }
	}
}

/*
 * Gives Boss sub type 10 levels, and on game end some TimeLimit levels, their own end camera. On
 * game over in Boss sub type 10, it moves the camera under the level, places it at
 * m_GameOverOffectPos in the player car's space, and keeps it aimed at the car for about two
 * seconds. On game end it drops that aim, jumps to m_EndCameraPos under the player car, and eases
 * toward that point each fixed tick.
 */
using UnityEngine;

public class GameCameraOverClassical : Controller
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
    private Transform Target;
    // Use this for initialization
    void Start()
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
        // Continues only for Boss sub type 10, or for TimeLimit with a false pSender. The bool
        // cast happens only when the level is not Boss sub type 10 and is TimeLimit.
        if ((GameSceneManager.Singleton().mCurrentLevel.m_MainType != (uint)GameSceneLevel.Main.Boss || GameSceneManager.Singleton().mCurrentLevel.m_SubType != 10) && (GameSceneManager.Singleton().mCurrentLevel.m_MainType != (uint)GameSceneLevel.Main.TimeLimit || (bool)pSender)) return null;
            // Clearing Target stops the look-at loop, so the follow shot controls the rotation.
            Target = null;
            mIsFollow = true;
            m_CurrentTransform.position = m_EndCameraPos.position;
            m_CurrentTransform.parent = m_CurrentPlayer.transform;
        return null;
    }
    void WaitGameEnd()
    {
        m_CacheMainCamera.enabled = false;
    }

    /// <summary>
    /// Seconds of look-at after game over. The timer is counted down and never refilled.
    /// </summary>
    private float mTimer = 2f;
    object OnHandleListenGameOver(object pSender)
    {
        if (GameSceneManager.Singleton().mCurrentLevel.m_MainType != (uint)GameSceneLevel.Main.Boss || GameSceneManager.Singleton().mCurrentLevel.m_SubType != 10) 
            return null;

        // The current level must be a GameSceneMainGame, or this cast throws.
        Transform mx = (((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer).transform;

        // Parenting the camera to the level keeps the placement below fixed in the level while the
        // car moves, and the look-at keeps turning toward the car.
        transform.parent = GameSceneManager.Singleton().mCurrentLevel.transform;
        transform.position = mx.TransformPoint(m_GameOverOffectPos);
        transform.LookAt(mx);
        Target = mx;
        return null;
    }

    void FixedUpdate()
    {
        if (Target != null)
        {
            if (mTimer >= 0f)
            {
                transform.LookAt(Target);
            }
            else
            {
                Target = null;
            }
            mTimer -= Time.fixedDeltaTime;
        }

        if (mIsFollow)
        {
            m_CurrentTransform.position = Vector3.Lerp(m_CurrentTransform.position, m_EndCameraPos.position, Time.deltaTime * 4f);
            m_CurrentTransform.eulerAngles = m_EndCameraPos.eulerAngles;
        }
    }
}

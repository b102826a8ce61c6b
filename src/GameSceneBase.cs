using UnityEngine;
using zenvodor.app.scene;

/// <summary>
/// Base of every scene script GameSceneManager puts on a loaded map (races, the main interface,
/// garages). GameSceneManager writes the level id and types after adding the component, then calls
/// InitSceneStart with the DataLevelSendInfo; the scene calls InitSceneOver when it is built, which
/// tells everyone the level is ready (EVENT_FIGHT_INIT_LEVEL_FINISH).
/// A race scene (GameSceneMainGame) gets its race line (PathCrossManager, GameSceneCenterPathManager)
/// in Awake (or OnEnable), from the map's path nodes or a default course on a blank map.
/// </summary>
public class GameSceneBase : Controller
{
    [HideInInspector]
    public uint m_ID;
    [HideInInspector]
    public uint m_MainType;
    [HideInInspector]
    public uint m_SubType;
    [HideInInspector]
    public int m_Level;
    [HideInInspector]
    public int m_maxDistance;

    /// <summary>
    /// The scene is driven by the server during play (PVP, tutorial, main interface); the others
    /// run offline until the result is sent.
    /// </summary>
    [HideInInspector]
    public bool IsConnectNet;

    [HideInInspector]
    public GameCameraMainGame mMainCamera;

    public CompetitionType MainType
    {
        get
        {
            return (CompetitionType)m_MainType;
        }
    }

    protected virtual void Awake()
    {
        InitRaceLine();
    }

    /// <summary>
    /// Also at OnEnable, for a race scene whose Awake does not call this one (GameSceneMainPVP).
    /// </summary>
    private void InitRaceLine()
    {
        if (this is GameSceneMainGame)
        {
            if (GetComponentInChildren<PathCrossManager>() == null)
            {
                gameObject.AddComponent<PathCrossManager>();
            }
            if (GetComponentInChildren<GameSceneCenterPathManager>() == null)
            {
                gameObject.AddComponent<GameSceneCenterPathManager>();
            }
        }
    }

    protected virtual void OnEnable()
    {
        InitRaceLine();
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// The race camera: the map's GameCameraMainGame, else the main camera's follow rig, else the
    /// camera prefab (Car/MainCamera: the follow rig, its leaning child and the camera below with
    /// the opening fly-through) put in the scene.
    /// </summary>
    protected virtual void InitMainCamera()
    {
        mMainCamera = GetComponentInChildren<GameCameraMainGame>();
        if (mMainCamera != null)
        {
            return;
        }
        Camera TargetCamera = Camera.main;
        if (TargetCamera == null)
        {
            GameObject CameraObj = Instantiate(ResourcesManager.Singleton().LoadGameCarObj("MainCamera", true)) as GameObject;
            CameraObj.name = "MainCamera";
            CameraObj.transform.parent = transform;
            TargetCamera = CameraObj.GetComponentInChildren<Camera>();
            TargetCamera.gameObject.tag = "MainCamera";
        }
        mMainCamera = TargetCamera.GetComponentInParent<GameCameraMainGame>();
        if (mMainCamera == null)
        {
            mMainCamera = TargetCamera.gameObject.AddComponent<GameCameraMainGame>();
        }
    }

    public virtual void InitSceneStart(object pSender)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_START, this);
    }

    public virtual void InitSceneOver()
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, m_MainType);
    }

    /// <summary>
    /// At level start (EVENT_FIGHT_INIT_LEVEL_START): an offline race does not watch the network
    /// while it runs.
    /// </summary>
    public void SetIsConnectNet()
    {
        SendEvent(GameEvent.WebEvent.EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK, IsConnectNet);
    }

    /// <summary>
    /// At game over: the network is watched again, since the result goes to the server now.
    /// </summary>
    public void InitConnectNet()
    {
        SendEvent(GameEvent.WebEvent.EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK, true);
    }
}

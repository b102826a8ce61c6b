/*
 * Loads and replaces the level scene in response to fighting events, as a single instance that
 * other code reaches through Singleton(). An init or reinit request goes through StartLoadScene
 * into the WaitCreateLevel coroutine. That coroutine locks out further loads, shows the loading
 * block, destroys the old level and frees its assets, then instantiates the new map prefab. It
 * gives the map a GameSceneBase chosen by main and sub type, attaches its track mesh and small
 * map, and hands the request to InitSceneStart before unlocking. Changing user or clearing the
 * scene stops any load, drops the lock and destroys the level; a user change also shows the login
 * UI after a frame-counted delay in Update.
 */
using UnityEngine;
using System;
using System.Collections;
using static GameEvent;

//场景管理，在此管理只加载新场景前的一些事项，控制场景加载
public class GameSceneManager : Controller
{
    /// <summary>
    /// Race a result screen came from (UIResultRewardInfo.m_RaceType, the level's main type), by
    /// the competition types (CompetitionType). The weekly distance challenge has none, so its
    /// value lies above them.
    /// </summary>
    public enum GameSceneType
    {
        RACE_CAREER = 0, RACE_CARMASTER = 1, RACE_GOLDENCHALLENGE = 2, RACE_TEAM = 6, RACE_ONLINE = 7,
        RACE_BIG_REWARD = 8, RACE_DISTANCE_CHALLENGE = 9, RACE_DRIFTCHALLENGE = 10, RACE_CRAZY_MEN = 11,
        RACE_CARTEAM_CHALLENGE = 13, RACE_WEEK_GOLDENCHALLENGE = 14, RACE_WORLD_LEAGUE = 16,
        RACE_WEEK_DISTANCECHALLENGE = 100,
    }

    /// <summary>
    /// Set in Awake, so Singleton() returns null until this component has woken.
    /// </summary>
    private static GameSceneManager m_Instance;

    /// <summary>
    /// The last level request; a reinit reloads it, and an init with a null argument keeps it and
    /// loads it again.
    /// </summary>
    private DataLevelSendInfo m_DataLevelSendInfo;
    /// <summary>
    /// True from just after the same-map check in WaitCreateLevel until InitSceneStart returns; the
    /// user-change and clear-scene handlers reset it because StopAllCoroutines would otherwise
    /// leave it set.
    /// </summary>
    private bool IsLock;
    /// <summary>
    /// Root component of the loaded level; its game object carries the map prefab name, which the
    /// same-map check compares, and GameSceneTimerManager reads its main and sub types.
    /// </summary>
    public GameSceneBase mCurrentLevel;

    public static GameSceneManager Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    void OnEnable()
    {
        // Each handler registered here is removed in OnDisable with the same event and delegate
        // pair.
        RegistEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL, OnHandleInitLevel);
        RegistEvent(FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleGameOver);
        RegistEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL_START, OnHandleInitLevelStart);
        RegistEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
        RegistEvent(FightingEvent.EVENT_FIGHT_REINIT_LEVEL, OnHandleReInitLevel);
		RegistEvent(FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleChangleUser);
		RegistEvent(FightingEvent.EVENT_FIGHT_CLEAR_SCENE, OnHandleClearScene);
    }

    void OnDisable()
    {
        UnRegistEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL, OnHandleInitLevel);
        UnRegistEvent(FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleGameOver);
        UnRegistEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL_START, OnHandleInitLevelStart);
        UnRegistEvent(FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
        UnRegistEvent(FightingEvent.EVENT_FIGHT_REINIT_LEVEL, OnHandleReInitLevel);
		UnRegistEvent(FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleChangleUser);
		UnRegistEvent(FightingEvent.EVENT_FIGHT_CLEAR_SCENE, OnHandleClearScene);
    }

    object OnHandleInitLevel(object arg)
    {
        //在此处做新场景加载前的各种准备，比如音效，图片，读取关卡配置等（先清除原场景？先清除原图片？清除动画？清除计时器？）
        if (arg != null)
        {
            // The request is also copied into the global cache before the load starts, so it is
            // kept there even if the load is later skipped as the same map.
            m_DataLevelSendInfo = (DataLevelSendInfo)arg;
            GlobalCacheValueManager.m_LastDataLevelSendInfo = arg;
        }

        //停止当前音效
        SoundManager.Singleton().StopAllSafety();

        // Sound is stopped before the load, so nothing from the old level keeps playing during the
        // loading screens.
        StartLoadScene(m_DataLevelSendInfo);
        return null;
    }

    object OnHandleReInitLevel(object pSender)
    {
        StartLoadScene(m_DataLevelSendInfo);
        return null;
    }
    /// <summary>
    /// 调用基础场景的退出连接服务器
    /// </summary>
    object OnHandleGameOver(object pSender)
    {
        // Needs a loaded level; between the destroy and the instantiate steps of a load,
        // mCurrentLevel is null.
        mCurrentLevel.InitConnectNet();
        return null;
    }
    /// <summary>
    /// 调用基础场景的开始连接服务器
    /// </summary>
    object OnHandleInitLevelStart(object pSender)
    {
        mCurrentLevel.SetIsConnectNet();
        return null;
    }
    /// <summary>
    ///通知进入游戏-(开始比赛)
    /// </summary>
    object OnHandleInitLevelFinish(object pSender)
    {
        SendEvent(UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, 0.1f);
        return null;
    }

    #region Load Game Level

    /// <summary>
    /// Announces the coming load before the coroutine starts, so listeners hear it even when
    /// WaitCreateLevel then bails out on the same-map check; a request made while a load is under
    /// way (the lock) is not announced again, so the screens shown along with that load stay.
    /// </summary>
    void StartLoadScene(DataLevelSendInfo vDataLevelSendInfo)
    {
        if (!IsLock)
        {
            SendEvent(SceneEvent.EVENT_SCENE_WILL_LOAD, null);
        }
        StartCoroutine(WaitCreateLevel(vDataLevelSendInfo));
    }


    /// <summary>
    /// Runs the load as timed steps with 0.1 second waits between them, so UI events sent in one
    /// step take effect before the next heavier step begins.
    /// </summary>
    IEnumerator WaitCreateLevel(DataLevelSendInfo pSender)
    {
        //上一个场景未销毁用完时，阻塞接下来的场景切换
        if (IsLock)
        {
            Debug.LogError("[SceneError]:Create Scene When Lock");
            yield break;
        }
        // A request for the map already loaded ends here, before the lock or loading block is set,
        // though EVENT_SCENE_WILL_LOAD has already been sent.
        if (mCurrentLevel != null && mCurrentLevel.gameObject.name == pSender.MapPrefab)
        {
            yield break;
        }
        // Locked only after both early exits, so a refused or skipped request never leaves the
        // lock set.
        IsLock = true;
        
        SendEvent(UIEvent.EVENT_UI_SHOW_LOADING_BLOCK);

        // Lets the loading block show before the old level is destroyed.
        yield return new WaitForSeconds(0.1f);

        //切换场景时添加加载状态提示
        SendEvent(UIEvent.EVENT_UI_SHOW_LOADING_GAMESTATE_CHANGE, 2);

        // C# allows no yield inside a try that has a catch, so only the teardown is guarded; if it
        // throws, a tip shows the exception and the load still goes on.
        try
        {
            if (mCurrentLevel != null)
            {
                // DestroyImmediate removes the old level at once, so UnloadUnusedAssets no longer
                // sees its assets as referenced; a deferred Destroy would keep it alive until the
                // end of the frame.
                DestroyImmediate(mCurrentLevel.gameObject);
                mCurrentLevel = null;
                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
        }
        catch (Exception ex)
        {
            //弹出提示
            SendEvent(UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), "遇到致命BUG：" + ex.ToString(), new string[] { Localization.Get("COMMON_KNOW") }));
        }
        yield return new WaitForSeconds(0.1f);

        //退出AR场景时，清除敌车和女郎材质
        if (pSender.ID > 10000 && CarResourcesManager.Singleton() != null)
        {
            CarResourcesManager.Singleton().DeleteAll();
            GirlResourcesManager.Singleton().DeleteAllGirl();
        }
        yield return new WaitForSeconds(0.1f);
        //激活网络状态检查
        SendEvent(WebEvent.EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK, true);

        //切换场景时添加加载状态提示
        SendEvent(UIEvent.EVENT_UI_SHOW_LOADING_GAMESTATE_CHANGE, 3);
       
        // The name logged here is the same one that becomes the level's name for the same-map
        // check.
        LogManager.LogWarning("MapPrefab" + pSender.MapPrefab);

        //初始化新场景
        GameObject rootObj = Instantiate(ResourcesManager.Singleton().LoadGameSceneObj(pSender.MapPrefab, true, pSender.ID)) as GameObject;
        // A GameSceneBase already on the prefab is used as is; only when none is present is one
        // added below.
        mCurrentLevel = rootObj.GetComponent<GameSceneBase>();

        //挂脚本
        if (mCurrentLevel == null)
        {
            // The component is chosen by main type, and for career, classics and mad-man by sub
            // type as well; for example MainType_0_Carrer with Scenario_40_Pursue gets
            // GameSceneMainCarrerPursue. Any unlisted main type, and a mad-man level that is not
            // Scenario_19_Pursue, gets GameSceneMainGame.
            switch ((GameMainType)pSender.MainType)
            {
                case GameMainType.MainType_0_Carrer: //常规赛
                    switch ((CarrerScenarioEnum)pSender.SubType) 
                    {
                        case CarrerScenarioEnum.Scenario_40_Pursue:
                            mCurrentLevel = rootObj.AddComponent<GameSceneMainCarrerPursue>();
                            break;
                        default:
                            mCurrentLevel = rootObj.AddComponent<GameSceneMainCarrer>();
                            break;
                    }
                    break;
                case GameMainType.MainType_7_Competition:   //竞速赛
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainPVP>();
                    break;
                case GameMainType.MainType_4_Relay:         //组队接力
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainRelay>();
                    break;
                case GameMainType.MainType_5_Rob:           //纯净模式
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainRob>();
                    break;
                case GameMainType.MainType_6_Team:          //2v2
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainTeam>();
                    break;
                case GameMainType.MainType_8_Great:         //大师赛
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainGreat>();
                    break;
                case GameMainType.MainType_12_ChallengeMaster:  //追风挑战
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainChallengeMaster>();
                    break;
                case GameMainType.MainType_2_Gold:      //黄金赛
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainGold>();
                    break;
                case GameMainType.MainType_13_ChallengeTeam:    //血拼挑战
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainChallengeTeam>();
                    break;
                case GameMainType.MainType_15_League:   //腕带赛
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainLeague>();
                    break;
                case GameMainType.MainType_16_Qualifying:   //淘汰赛
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainQualifying>();
                    break;
                case GameMainType.MainType_3_Classics:  //动作竞速
                    switch ((ClassicsScenarioEnum)pSender.SubType)
                    {
                        case ClassicsScenarioEnum.Scenario_13_Pursue:
                            mCurrentLevel = rootObj.AddComponent<GameSceneMainClassicsPursue>();
                            break;
                        default:
                            mCurrentLevel = rootObj.AddComponent<GameSceneMainClassics>();
                            break;
                    }
                    break;
                case GameMainType.MainType_11_Mad://狂人模式剧情
                    switch ((MadManScenarioEnum)pSender.SubType)
                    {
                        case MadManScenarioEnum.Scenario_19_Pursue:
                            mCurrentLevel = rootObj.AddComponent<GameSceneMainMadManPursue>();
                            break;
                        default:
                            mCurrentLevel = rootObj.AddComponent<GameSceneMainGame>();
                            break;
                    }
                    break;
                case GameMainType.MainType_14_Material://金币车库
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainMaterial>();
                    break;
               default:            
                    mCurrentLevel = rootObj.AddComponent<GameSceneMainGame>();
                    break;
            }

        }


        // The level is parented under this manager before its name and type fields are filled in,
        // and those fields are set before the extra objects are attached.
        GameObjectTool.AttachToFatherWithRestore(rootObj, this.gameObject);
        // Setting the component's name renames its game object, which is what the next same-map
        // check compares.
        mCurrentLevel.name = pSender.MapPrefab;
        mCurrentLevel.m_ID = pSender.ID;
        mCurrentLevel.m_MainType = pSender.MainType;
        mCurrentLevel.m_SubType = pSender.SubType;

        // The track mesh is loaded with the resources flag false on Android and iPhone and true
        // elsewhere, and it is deactivated as soon as it is made; a missing mesh is skipped.
        GameObject temp = GameObjectAttachToRoot("SceneStuff/" + pSender.MapPrefab + "_Mesh", Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? false : true, rootObj, "Track");
        if (temp != null)
        {
            temp.SetActive(false);
        }
        // The small map always loads with the resources flag true and stays active; if it is
        // missing, nothing is attached.
        GameObjectAttachToRoot("SceneStuff/" + pSender.MapPrefab + "_SmallMap", true, rootObj,"SmallMap");

        //等待下一个场景初始化
        yield return new WaitForSeconds(0.1f);

        //等待
        mCurrentLevel.InitSceneStart(pSender);

        //解除锁定
        IsLock = false;
    }

    /// <summary>
    /// Loads the object with ID 0, instantiates it under the given root and names it from the hint,
    /// for example "Track(Create)"; returns null and attaches nothing when the load fails.
    /// </summary>
    GameObject GameObjectAttachToRoot(string vPath, bool vInResources,GameObject vRoot,string vHintStr="")
    {
        GameObject child = ResourcesManager.Singleton().LoadGameSceneObj(vPath, vInResources, 0);
        if (child != null)
        {
            GameObject tempObj = Instantiate(child) as GameObject;
            tempObj.name = vHintStr + "(Create)";
            GameObjectTool.AttachToFatherWithRestore(tempObj, vRoot);
            return tempObj;
        }
        return null;
    }

    #endregion

    #region Change User Remove All Scene

    object OnHandleChangleUser(object arg)
    {
        // The lock is cleared and coroutines are stopped first, so a load that is half done
        // neither finishes over the new state nor blocks the next load.
        IsLock = false;
        StopAllCoroutines();
        if (mCurrentLevel != null)
        {
            // Destroy is deferred to the end of the frame, unlike the DestroyImmediate used during
            // a load.
            Destroy(mCurrentLevel.gameObject);
            mCurrentLevel = null;
        }

        //NOTICE 如果为请求场景，则不清理界面(直接播放登陆界面动画)，如果进入正常游戏，则清理
        string loginUI = GamePlatformManager.Singleton().GetCurrentLoginUI();
        // If the login UI is already current, music and UI are left alone; otherwise all sound
        // stops and every UI is destroyed.
        if (UIManager.Singleton().GetCurrentUIWithName(loginUI) == null)
        {
            LogManager.Log("shut down music");
            SoundManager.Singleton().StopAll();
            SendEvent(UIEvent.EVENT_UI_DESTROY_ALL_UI);
        }
        
        SendEvent(UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);

        //延迟显示登陆界面
        mIsStartDelay = true;
        // Update counts this down; the transparent loading screen shown above stays until
        // DelayShowLogin hides it.
        mStartDelayTime = 1.2f;
        mStartDelayArg = arg;

        // Set on every user change, before the login UI shows.
        GlobalConst.isFirstEnter = true;
        return null;
    }

    //清理当场景及界面，播放开始动画
    object OnHandleClearScene(object pSender)
    {
        // Same teardown as a user change, except sound and all UI are always cleared and no login
        // screen is scheduled.
        IsLock = false;
        StopAllCoroutines();
        if (mCurrentLevel != null)
        {
            Destroy(mCurrentLevel.gameObject);
            mCurrentLevel = null;
        }
        SoundManager.Singleton().StopAll();
        SendEvent(UIEvent.EVENT_UI_DESTROY_ALL_UI);

        return null;
    }

    #endregion

    #region Start Delay

    /// <summary>
    /// Delay state for showing the login UI after a user change; only OnHandleChangleUser starts
    /// it.
    /// </summary>
    bool mIsStartDelay;
    float mStartDelayTime;
    object mStartDelayArg;
    
    void Update()
    {
        if (mIsStartDelay)
        {
            // A fixed 0.016 per frame is subtracted, not deltaTime, so the delay counts frames and
            // ignores Time.timeScale; 1.2 runs out after about 75 frames, roughly 1.25 seconds at
            // 60 fps.
            mStartDelayTime -= 0.016f;
            if (mStartDelayTime < 0)
            {
                mIsStartDelay = false;
                DelayShowLogin();
            }
        }
    }

    void DelayShowLogin()
    {
        SendEvent(UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1f);
        ShowLogin(mStartDelayArg);
        // Time scale is forced back to 1 when the login UI shows.
        Time.timeScale = 1;
    }

    void ShowLogin(object arg)
    {
        // The login UI is shown only if it is not already the current UI, so it never opens twice.
        if (UIManager.Singleton().GetCurrentUIWithName(GamePlatformManager.Singleton().GetCurrentLoginUI()) == null)
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo(GamePlatformManager.Singleton().GetCurrentLoginUI(), arg));
        }
    }

    #endregion
}

/*
 * Main UI scene that waits for the car port and the user data to be ready, then finishes setup,
 * sends the list requests and shows any queued screens. The car port is built in InitSceneStart if
 * car-port data is already loaded, or else when the race car list message arrives. Update polls
 * both conditions and raises an error tip after 15 seconds. Afterwards the scene camera is
 * switched between rendering into mTargetRT, rendering to screen, or culling everything, following
 * the current UI's IsShowUIScene setting.
 */
using static zenvodor.protocol.ss2c;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UI场景
/// </summary>
public class GameSceneMainUI : GameSceneBase
{
    public UICarPort m_CarPort;
    public Camera m_SceneCamera;
    public bool IsInitScene;
    public RenderTexture mTargetRT;
    private int mOriginSceneCull;

    protected override void Awake()
    {
        IsConnectNet = true;
        // The camera's starting mask is kept so it can be restored after being set to 0.
        mOriginSceneCull = m_SceneCamera.cullingMask;
    }

    public override void InitSceneStart(object pSender)
    {
        // The screens a result screen asked to see once the main scene is back (shown in InitSceneOver),
        // of the level sent last: the count screen under a mode's result asks for the main scene first,
        // with none, and the mode result's request after it is dropped while this load runs.
        DataLevelSendInfo vInfo = GlobalCacheValueManager.m_LastDataLevelSendInfo as DataLevelSendInfo;
        mCacheShowUIInfo = vInfo == null ? null : vInfo.mCacheShowUIInfo;
        // If car-port data is ready, the port is built now. Otherwise OnListenCarList builds it
        // once, guarded by IsInitInListen.
        if (DataUserManager.Singleton().GetUserCarPort().GetIsInit())
        {
            IsInitScene = true;
            m_CarPort.InitCarPortWithPos(-1);
        }
        else
        {
            IsInitInListen = true;
        }
        // Restarts the 15-second wait that Update measures.
        mInitTimer = 0;

        base.InitSceneStart(pSender);
    }
    bool IsInitInListen;
    List<object> mCacheShowUIInfo;
    object OnListenCarList(object pSender)
    {
        if (!IsInitInListen) { return null; }
        IsInitInListen = false;
        IsInitScene = true;
        m_CarPort.InitCarPortWithPos(-1);
        return null;
    }
    public override void InitSceneOver()
    {
        base.InitSceneOver();
        // Sets the physics step to 0.025 s, which is 40 steps per second.
        Time.fixedDeltaTime = 25.0f / 1000;
        EmailDataManager.Singleton().SendMailListMsg();
        EmailAwardsDataManager.Singleton().SendMailListMsg();
        NoticeDataManager.Singleton().SendNoticeListMsg();
        // The rune bag and cells UIRune and the world league start read (RuneDataManager.mCellList).
        RuneDataManager.Instance.ReqRuneList();
        RuneDataManager.Instance.ReqRuneCell();
        // Only on first login: if the client version check fails, the upgrade tip is shown and
        // ShowNotice is scheduled 10 s later; otherwise ShowNotice runs now. The flag is then
        // cleared, so later loads of this scene skip this block.
        if (GlobalConst.IsFirstLogin)
        {
            if (!DataConfigAppMaster.Singleton().ValidateClient(GlobalValueManager.GetClientVersion(false)))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("NET_6", true),
new string[] { Localization.Get("UITIP_UPGRADE", true) },
null, OnHandleFailInValidClientVersionBaseOnConfig, null, true, true));

                Invoke("ShowNotice", 10f);
            }
            else
            {
                ShowNotice();
            }
            GlobalConst.IsFirstLogin = false;
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UILogin");
        // Queued screens are shown in list order, then the list is dropped so they show only once.
        if (mCacheShowUIInfo != null)
        {
            foreach (object vShow in mCacheShowUIInfo)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShow);
            }
            mCacheShowUIInfo = null;
        }
        
        // If the timeout tip was raised, it is hidden here by the tag 361 that Update set on it.
        if (IsHint)
        {
            IsHint = false;
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIP_BY_TAG, 361);
        }
        GamePlatformManager.Singleton().ShowVideoTape();
    }
    private void ShowNotice()
    {
    }
    public void OnHandleFailInValidClientVersionBaseOnConfig(int vIndex, object vObj)
    {
        switch (vIndex)
        {
            case 0:
                break;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_QUERYBAG, OnListenReceiveUserInfo);
        RegistListen(GameEvent.UIEvent.EVENT_UI_SHOW_UI, OnHandleShowUIScene);
        RegistListen(GameEvent.UIEvent.EVENT_UI_HIDE_UI, OnHandleHideUIScene);
        RegistListen(GameEvent.WebEvent.kMSGIDX_RACE_CAR_LIST, OnListenCarList);


        //interface
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleLogOut);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_QUERYBAG, OnListenReceiveUserInfo);
        UnRegistListen(GameEvent.UIEvent.EVENT_UI_SHOW_UI, OnHandleShowUIScene);
        UnRegistListen(GameEvent.UIEvent.EVENT_UI_HIDE_UI, OnHandleHideUIScene);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_RACE_CAR_LIST, OnListenCarList);

        //interface
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleLogOut);
    }

    EShowUIScene IsShowUIScene;
    private object OnHandleShowUIScene(object pSender)
    {
        CheckIsShowUIScene();
        return null;
    }
    private object OnHandleHideUIScene(object pSender)
    {
        CheckIsShowUIScene();
        return null;
    }

    private void OnDestroy()
    {
        m_SceneCamera = null;
        StopCoroutine("WaitToSceneOver");
    }

    private void CheckIsShowUIScene()
    {
        // Nothing changes when no UI is current or when OnDestroy has already cleared the camera.
        if (UIManager.Singleton().GetCurrentUI() == null || m_SceneCamera == null)
        {
            return;
        }
        IsShowUIScene = UIManager.Singleton().GetCurrentUI().m_Property.IsShowUIScene;


        // Show2D renders into mTargetRT with TargetRender set to 2. LateUpdate takes it to 1 and
        // then to 0, at which point it detaches the texture and sets the mask to 0. Show3D renders
        // straight to the screen with no countdown, and any other value culls everything.
        if (IsShowUIScene == EShowUIScene.Show2D)
        {
            m_SceneCamera.cullingMask = mOriginSceneCull;
            m_SceneCamera.targetTexture = mTargetRT;
            TargetRender = 2;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_MAINUISCENE_AUTO_ROTATE, false);
        }
        else if (IsShowUIScene == EShowUIScene.Show3D)
        {
            m_SceneCamera.cullingMask = mOriginSceneCull;
            m_SceneCamera.targetTexture = null;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_MAINUISCENE_AUTO_ROTATE, true);
        }
        else
        {
            m_SceneCamera.cullingMask = 0;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ENABLE_MAINUISCENE_AUTO_ROTATE, false);
        }
    }
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            // After regaining focus and waiting 0.1 s, a Show2D state restores the mask and
            // texture with a fresh countdown of 2.
            StartCoroutine(WaitRenderTexture());
        }
    }
    IEnumerator WaitRenderTexture()
    {
        yield return new WaitForSeconds(0.1f);
        if (IsShowUIScene == EShowUIScene.Show2D)
        {
            m_SceneCamera.cullingMask = mOriginSceneCull;
            m_SceneCamera.targetTexture = mTargetRT;
            TargetRender = 2;
        }

    }
    void LateUpdate()
    {
        // TargetRender drops every frame. It only matters while a texture is attached and the
        // counter has reached 0 or below.
        TargetRender--;
        if (m_SceneCamera.targetTexture != null && TargetRender <= 0)
        {
            m_SceneCamera.targetTexture = null;
            m_SceneCamera.cullingMask = 0;
        }
    }
    int TargetRender;
    object OnListenReceiveUserInfo(object pSender)
    {
        //登陆的流程是 这2个协议收到才开始下一步

        //用户信息
        DataUserManager.Singleton().SetUserInfoLoaded();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REQ_GLOBAL_REFLASH_SCENE_INFO, OnListenReceiveUserInfo);

        return null;
    }
    //is enter game finished?
    bool IsInitOver = false;
    float mInitTimer = 0;
    bool IsHint = false;
    float  mCurrentFPS;
    int IsHigh;
    int  StartFrame = -1;
    int TargetFrame = -1;
    protected override void Update()
    {
        base.Update();
        UpdateFPS();
        if (IsInitOver)
        {
            return;
        }
        // Entry succeeds once the car port is built and the user data is initialised. The enter
        // event is sent, IsInitOver stops further checks, and InitSceneOver runs 0.2 s later.
        if (IsInitScene && DataUserManager.Singleton().GetIsInit())
        {
            LogManager.Log("IsInitScene && IsReceiveUserInfo");
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SUCCESS_ENTER_GAME_SCENE, null);
            IsInitOver = true;
            StartCoroutine(WaitToSceneOver(0.2f));
        }
        else if (!IsHint)
        {
            // Time accumulates only while no tip is shown. Past 15 s, the timer resets, a full
            // logout is sent, and the tip is shown with the init debug info. The first branch is
            // still polled, so a late success finishes and hides this tip.
            mInitTimer += Time.deltaTime;
            if (mInitTimer > 15)
            {
                mInitTimer = 0;
                IsHint = true;
                UITipShowInfo mHintInfo = new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("NET_ERROR_1", true) + DataUserManager.Singleton().DebugInitInfo(),
    new string[] { Localization.Get("MainGameHint_0", true) },
     null, CloseGame, null, true, true);
                mHintInfo.m_Depth = 100;
                mHintInfo.m_Tag = 361;
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, mHintInfo);

            }
        }
    }
    void CloseGame(int index, object vObj)
    {
        // Clearing IsHint lets the timer run again from 0 and raise the tip anew. Button 0 also
        // sends a logout.
        IsHint = false;
        if (index == 0)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
        }
    }

    object OnHandleLogOut(object pSender)
    {
        // On a user change before entry has finished, the loading block is hidden, passing 0.1.
        if (!IsInitOver)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, 0.1f);
        }
        return null;
    }
    IEnumerator WaitToSceneOver(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        InitSceneOver();
    }

    void UpdateFPS()
    {
    }
}

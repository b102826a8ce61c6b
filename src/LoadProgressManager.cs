/*
 * Runs the client's startup loading once a download-finished event arrives. An error string opens
 * a retry tip; anything else starts the Load coroutine. Load first reads the language and platform
 * tables, then runs a client-version check that can end loading early, then stores package MD5
 * values. After that it loads each game table in turn, reporting a step count through
 * m_DelegateLoadedCB, then 100, then calling m_DelegateAllLoadedCB. The enter-list event handler
 * stores a status in mIsInEnterList, which that version check polls. StartLoadSyn reloads most
 * tables through LoadSyn with no progress reports and no completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UIClientUpdate;

public class LoadProgressManager : Controller
{
    /// <summary>
    /// Receives whatever ShowLoadedCB is given. During Load that is the number of finished steps (1
    /// up to 81) and then 100, so listeners should not assume even percent increments.
    /// </summary>
    public delegate void LoadedCB(uint percent);
    /// <summary>
    /// Optional listener; ShowLoadedCB skips the call when it is null, so no subscriber is
    /// required.
    /// </summary>
    public LoadedCB m_DelegateLoadedCB;

    public delegate void AllLoadedCB();
    /// <summary>
    /// Invoked once, at the very end of Load, after 100 has been reported. It is not invoked when
    /// the version check ends Load early, and LoadSyn never invokes it.
    /// </summary>
    public AllLoadedCB m_DelegateAllLoadedCB;
    /// <summary>
    /// Set in Awake, so Singleton returns null until this component has awoken, and a later
    /// instance replaces an earlier one.
    /// </summary>
    private static LoadProgressManager m_Instance;
    /// <summary>
    /// StartLoad and Load reset this to 0, and each ShowLoadedCB(++m_Progress) in Load raises it by
    /// one. StartLoadSyn also resets it to 0, but LoadSyn never advances it.
    /// </summary>
    private uint m_Progress = 101; //初始状况默认是完成，第一次请求后自动赋值成0

    public static LoadProgressManager Singleton()
    {
        return m_Instance;
    }
    /// <summary>
    /// Unity runs Awake before OnEnable and Start, so the instance is published before the event
    /// handlers are registered.
    /// </summary>
    protected void Awake()
    {
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Handlers are registered only while the component is enabled, so a download-finished event
    /// raised while it is disabled never starts loading here.
    /// </summary>
    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_FINISH, OnHandleDownloadFinish);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECEIVE_ENTER_LIST, OnHandleReceiveEnterList);
    }

    /// <summary>
    /// Removes the same two event/handler pairs that OnEnable added, so a disabled or destroyed
    /// component is not called back.
    /// </summary>
    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_FINISH, OnHandleDownloadFinish);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECEIVE_ENTER_LIST, OnHandleReceiveEnterList);
    }

    //启动手机下载后回调
    object OnHandleDownloadFinish(object arg)
    {
        // Only a non-empty string counts as a failure; null, an empty string or a non-string
        // argument all fall through to StartLoad.
        if (arg is string)
        {
            string err = arg as string;
            if (!string.IsNullOrEmpty(err))
            {
                //下载失败 弹窗提示重试
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo("Error",
                    Localization.Get("NET_10"), new string[] { Localization.Get("NET_11") }, null, OnTipComfirmReDownload));
                // Returns without loading. The tip's button only re-enables DownLoadManager, so
                // within this class loading begins only when a later finish event arrives without
                // an error string.
                return null;
            }
        }
        StartLoad();
        return null;
    }

    //重新下载资源
    void OnTipComfirmReDownload(int vIndex, object vUserInfo)
    {
        // If that component is already enabled, this assignment has no effect in Unity.
        DownLoadManager.Singleton().enabled = true;
    }

    /// <summary>
    /// The counter is reset before the coroutine starts so that the first ShowLoadedCB in Load
    /// reports 1; Load resets it again itself.
    /// </summary>
    public void StartLoad()
    {
        m_Progress = 0;
        StartCoroutine(Load());
    }

    /// <summary>
    /// Every table load is awaited with yield return StartCoroutine, so steps run strictly one
    /// after another. The language, platform and AppMaster tables come first because the version
    /// check below reads AppMaster data and calls into GamePlatformManager.
    /// </summary>
    IEnumerator Load()
    {
        float fTime = Time.time;
        m_Progress = 0;

        // Each ShowLoadedCB(++m_Progress) raises the counter by one before reporting it: 1 here, 2
        // after Language, 3 after AppPlat, 4 after AppMaster, 5 after the version check, 6 after
        // Car, and so on up to 81 after MysticUnit.
        ShowLoadedCB(++m_Progress);

        yield return StartCoroutine(UILanguage.Singleton().InitWithName("Language", false));

        ShowLoadedCB(++m_Progress);

        yield return StartCoroutine(DataConfigAppPlatform.Singleton().InitWithName("AppPlat", false, false));
        // Platform initialisation runs only after the AppPlat coroutine above has finished, and
        // before AppMaster starts loading.
        GamePlatformManager.Singleton().Init();

        ShowLoadedCB(++m_Progress);

        // AppMaster is awaited before the voice and record-path events and before the version
        // check, which reads it through ValidateClientBeforeLogin and m_Info.
        yield return StartCoroutine(DataConfigAppMaster.Singleton().InitWithName("AppMaster", false, false));

        //语音
        SendEvent(GameEvent.SysEvent.EVENT_SYS_VOICERECORD_INIT);

        //战报路径
        SendEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_INIT);

        // Fourth step, reported after AppMaster has loaded and the voice and record-path events
        // have been sent.
        ShowLoadedCB(++m_Progress);
        //Incremental Update
        yield return StartCoroutine(IncrementalUpdateDataConfig.Singleton().InitWithName("IncrementalConfig", false, false));

        //解决版本，策划会发新用户id，旧用户id一样，客户端版本不一样
        if (!DataConfigAppMaster.Singleton().ValidateClientBeforeLogin(GlobalValueManager.GetClientVersion()))
        {
            // Reached only when AppMaster rejects the current client version, and InitUpdate then
            // decides what happens. 0, or any value other than 1 or 2, ends Load at once. 1
            // carries on as if the version were accepted. 2 waits for the enter-list status before
            // deciding.
            int iValidate = GamePlatformManager.Singleton().InitUpdate();
            //热更新判断，可1.局部更新2.app下载可更新3.曝光的某些平台需要跳转app下载界面
            switch (iValidate)
            {
                case 0:
                    yield break;
                case 1:
                    break;
                case 2:
                    //避免这时网络下载 进入list还没回来 getstate状态还是没收到 一直等待
                    while (mIsInEnterList == 0)
                    {
                        // Polls once a second. The loop ends only after OnHandleReceiveEnterList
                        // has stored a nonzero value, so until that event arrives, Load stays here
                        // with progress at 4.
                        yield return new WaitForSeconds(1f);
                    }
                    // Read after the wait, from AppMaster data already loaded; it is only
                    // consulted when the status is Passive.
                    int updateType = DataConfigAppMaster.Singleton().m_Info.GetPlatformUpdateType();

                    // A Normal status ends Load here without reporting 100 or calling
                    // m_DelegateAllLoadedCB.
                    if (mIsInEnterList == (int)UpdateType.Normal)
                        yield break;
                    // For a Passive status the platform update type decides. NormalUpdate opens
                    // the URL hint and SaveUpdate shows a single-button hint tip; both end Load.
                    // Any other type falls through and loading continues.
                    if (mIsInEnterList == (int)UpdateType.Passive)
                    {
                        if (updateType == (int)UIClientUpdate.UpdateType.NormalUpdate)
                        {
                            GamePlatformManager.Singleton().OpenURLHint();
                            yield break;
                        }
                        else if (updateType == (int)UIClientUpdate.UpdateType.SaveUpdate)
                        {
                            // The coroutine breaks right after sending this tip, so nothing in
                            // Load resumes once the tip is dismissed.
                            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                DataConfigAppMaster.Singleton().m_Info.GetPlatformNormalUpdateHint(),
                                new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                            yield break;
                        }
                    }
                    // Reached for a status other than Normal or Passive, or for Passive with
                    // another update type; execution continues to the MD5 step.
                    break;
                default:
                    yield break;
            }
        }

        // Runs on the accepted-version path and on every case that breaks out of the switch. The
        // cached package MD5 is stored first because the validation on the next line takes it as
        // input.
        GlobalCacheValueManager.mCacheMD5 = IncrementalUpdateManager.Singleton().GetPackageMD5();//standalone 或者Update管理类
        GlobalCacheValueManager.mValidateMD5 = DataConfigAppMaster.Singleton().ValidateClientMD5(GlobalCacheValueManager.mCacheMD5);

        //需要等上面的判断完成才能初始化 因为要取之前收到的玩家数据
        //因为第三方sdk需要每次登陆升级验证 避免cur被刷掉
        CrashListener.Singleton().Init(DataConfigAppMaster.Singleton().m_Info.Crash_Type);

        GamePlatformManager.Singleton().InitVideoTape();

        // Fifth step, reported once the version check has passed. From here on, each table load is
        // followed by one step, except the last table, MysticTree.
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCar.Singleton().InitWithName("Car", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigDriver.Singleton().InitWithName("Driver", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigItem.Singleton().InitWithName("Item", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigModel.Singleton().InitWithName("Model", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigMainUnit.Singleton().InitWithName("MainUnit", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigGoldRace.Singleton().InitWithName("GoldRace", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigMaterialRace.Singleton().InitWithName("MaterialRace", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigMasterRace.Singleton().InitWithName("MasterRace", false, false));
        ShowLoadedCB(++m_Progress);

        //debug
        Debug_Crash.Singleton().Init();

        // Debug_Crash.Init just above runs between the MasterRace and LoginReward tables and has
        // no step of its own.
        yield return StartCoroutine(DataConfigLoginReward.Singleton().InitWithName("LoginReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLoginRewardVip.Singleton().InitWithName("VIPLoginReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigShop.Singleton().InitWithName("ShopExchangeRule", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigChapter.Singleton().InitWithName("Career", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLevel.Singleton().InitWithName("Instance", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigScene.Singleton().InitWithName("Scene", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigRank.Singleton().InitWithName("Rank", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigSubUnit.Singleton().InitWithName("SubUnit", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigEmail.Singleton().InitWithName("Email", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigNotice.Singleton().InitWithName("Notice", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigAchievement.Singleton().InitWithName("Achievement", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigVip.Singleton().InitWithName("VIP", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigUpdateBuff.Singleton().InitWithName("UpdateBuff", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigVipGift.Singleton().InitWithName("VIPGift", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigTask.Singleton().InitWithName("Task", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigForbidden.Singleton().InitWithName("ForbiddenStr", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigClassicsReward.Singleton().InitWithName("ClassicsReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigPlayer.Singleton().InitWithName("PlayerDate", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigMaterialReward.Singleton().InitWithName("MaterialRaceReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigGame.Singleton().InitWithName("DataSet", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLottery2.Singleton().InitWithName("Tiger", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigGuide.Singleton().InitWithName("Guide", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigPVPCost.Singleton().InitWithName("PVPCost", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigPVPMatch.Singleton().InitWithName("PVPMatch", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigPVPReward.Singleton().InitWithName("PVPReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigModelSpeak.Singleton().InitWithName("ModelSpeak", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigRace.Singleton().InitWithName("Race", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigTitle.Singleton().InitWithName("Title", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigTip.Singleton().InitWithName("Tips", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigPay.Singleton().InitWithName("Pay", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigScore.Singleton().InitWithName("Score", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCareerTip.Singleton().InitWithName("CareerTips", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigInstanceGift.Singleton().InitWithName("InstanceGift", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigChapterGift.Singleton().InitWithName("ChaterGift", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCarPaintColor.Singleton().InitWithName("CarPaintColour", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(dataConfigCarPaintGraph.Singleton().InitWithName("CarPaintGraph", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCarPaint.Singleton().InitWithName("CarPaint", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCarPaintDefault.Singleton().InitWithName("CarPaintDefault", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigActivity.Singleton().InitWithName("Campaign", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigPush.Singleton().InitWithName("Push", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigStory.Singleton().InitWithName("CareerStory", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLotteryStyle.Singleton().InitWithName("TigerCost", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigInstanceReward.Singleton().InitWithName("InstanceReward", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLottery.Singleton().InitWithName("Indiana", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigActive.Singleton().InitWithName("Active", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigActiveReward.Singleton().InitWithName("ActiveReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCompose.Singleton().InitWithName("Compose", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigDoubleCost.Singleton().InitWithName("DoubleCost", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigFleetLv.Singleton().InitWithName("Team", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigFleetSkill.Singleton().InitWithName("TeamTech", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigFleetBuild.Singleton().InitWithName("TeamBuilding", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigFleetShop.Singleton().InitWithName("TeamShop", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigCarSpeed.Singleton().InitWithName("Speed", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLeagueAI.Singleton().InitWithName("LeagueAI", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigTeamRace.Singleton().InitWithName("TeamRace", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigUnitOrder.Singleton().InitWithName("UnitOrder", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigAnnouncement.Singleton().InitWithName("Announcement", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigVIPRace.Singleton().InitWithName("VIPRace", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigLanbetecReward.Singleton().InitWithName("LanbetecReward", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigMainUintAgent.Singleton().InitWithName("MainUnitAgent", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigActiveCode.Singleton().InitWithName("ActiveCode", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigWorth.Singleton().InitWithName("Morale", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigDriverLv.Singleton().InitWithName("DriverLv", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigDriverLvCost.Singleton().InitWithName("DriverLvCost", false, true));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigWorldMatch.Singleton().InitWithName("LeagueMatch", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigBigLeagueRecord.Singleton().InitWithName("BigRewardRecord", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigHonor.Singleton().InitWithName("Honor", false, false));
        ShowLoadedCB(++m_Progress);
        yield return StartCoroutine(DataConfigMysticUnit.Singleton().InitWithName("MysticUnit", false, false));
        ShowLoadedCB(++m_Progress);
        // MysticTree, the last table, has no step of its own. After it the counter stands at 81,
        // and the next report jumps straight to 100.
        yield return StartCoroutine(DataConfigMysticTree.Singleton().InitWithName("MysticTree", false, false));

        // This call sits after the final table load; moving a table below it would load that table
        // after the clearing call.
        ResourcesManager.Singleton().ClearConfigAssetBundle();

        WebViewManager.Singleton().Init();

        LoadingPortraitToLocation.Singleton().DeleteInactivePortrait();

        // The success-load event is sent before 100 is reported, so its listeners run while
        // listeners of m_DelegateLoadedCB have last seen 81.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SUCCESS_LOAD, null);

        ShowLoadedCB(100);

        // This flag comes from the AppMaster table loaded before step 4.
        if (DataConfigAppMaster.Singleton().m_Info.GetPlatformMonitorLogin())
        {
            U3DMonitor.InitMonitor();
        }

        // The completion callback comes last, so its listeners see every table loaded, the config
        // bundle cleared and progress already at 100.
        if (m_DelegateAllLoadedCB != null)
        {
            m_DelegateAllLoadedCB();
        }
    }

    /// <summary>
    /// Stores the given value as the current progress and passes it to the listener, if any. Load
    /// uses ShowLoadedCB(++m_Progress) for single steps and ShowLoadedCB(100) for the final jump.
    /// </summary>
    void ShowLoadedCB(uint TargetProgress)
    {
        m_Progress = TargetProgress;

        if (m_DelegateLoadedCB != null)
        {
            m_DelegateLoadedCB(m_Progress);
        }
    }

    //解决版本，策划会发新用户id，旧用户id一样，客户端版本不一样
    public IEnumerator StartLoadSyn(bool IsLocal = false)
    {
        // This is an iterator method, so even this reset happens only when the returned enumerator
        // is first advanced; callers must run it with StartCoroutine or yield it from another
        // coroutine. Since LoadSyn never calls ShowLoadedCB, the counter stays 0 afterwards.
        m_Progress = 0;
        yield return StartCoroutine(LoadSyn(IsLocal));
    }

    /// <summary>
    /// Enter-list status written by OnHandleReceiveEnterList. 0 means no status has arrived yet,
    /// which keeps the wait in Load polling.
    /// </summary>
    int mIsInEnterList = 0;
    object OnHandleReceiveEnterList(object pSender)
    {
        // Unboxes the event argument: a null payload throws NullReferenceException and a
        // non-integer payload throws InvalidCastException here.
        mIsInEnterList = (int)(pSender);

        return null;
    }
    /// <summary>
    /// Reloads tables with no version check, no progress steps and no completion delegate. IsLocal
    /// is forwarded as the second InitWithName argument of every call, where Load always passes
    /// false. It also loads Apprunconfig, which Load does not, and leaves out Language,
    /// IncrementalConfig and several other tables that Load reads.
    /// </summary>
    IEnumerator LoadSyn(bool IsLocal = false)
    {
        yield return StartCoroutine(DataConfigCar.Singleton().InitWithName("Car", IsLocal, true));
        yield return StartCoroutine(DataConfigDriver.Singleton().InitWithName("Driver", IsLocal, true));
        yield return StartCoroutine(DataConfigDriverLv.Singleton().InitWithName("DriverLv", IsLocal, false));
        yield return StartCoroutine(DataConfigDriverLvCost.Singleton().InitWithName("DriverLvCost", IsLocal, true));
        yield return StartCoroutine(DataConfigWorldMatch.Singleton().InitWithName("LeagueMatch", IsLocal, false));
        yield return StartCoroutine(DataConfigBigLeagueRecord.Singleton().InitWithName("BigRewardRecord", IsLocal, false));
        yield return StartCoroutine(DataConfigHonor.Singleton().InitWithName("Honor", IsLocal, false));
        yield return StartCoroutine(DataConfigMysticUnit.Singleton().InitWithName("MysticUnit", IsLocal, false));
        yield return StartCoroutine(DataConfigMysticTree.Singleton().InitWithName("MysticTree", IsLocal, false));

        yield return StartCoroutine(DataConfigItem.Singleton().InitWithName("Item", IsLocal, true));
        yield return StartCoroutine(DataConfigModel.Singleton().InitWithName("Model", IsLocal, true));
        yield return StartCoroutine(DataConfigMainUnit.Singleton().InitWithName("MainUnit", IsLocal, true));
        yield return StartCoroutine(DataConfigLoginReward.Singleton().InitWithName("LoginReward", IsLocal, false));
        yield return StartCoroutine(DataConfigLoginRewardVip.Singleton().InitWithName("VIPLoginReward", IsLocal, false));
        yield return StartCoroutine(DataConfigShop.Singleton().InitWithName("ShopExchangeRule", IsLocal, false));
        yield return StartCoroutine(DataConfigChapter.Singleton().InitWithName("Career", IsLocal, false));
        yield return StartCoroutine(DataConfigLevel.Singleton().InitWithName("Instance", IsLocal, true));
        yield return StartCoroutine(DataConfigScene.Singleton().InitWithName("Scene", IsLocal, false));
        yield return StartCoroutine(DataConfigRank.Singleton().InitWithName("Rank", IsLocal, true));
        yield return StartCoroutine(DataConfigSubUnit.Singleton().InitWithName("SubUnit", IsLocal, true));
        yield return StartCoroutine(DataConfigEmail.Singleton().InitWithName("Email", IsLocal, true));
        yield return StartCoroutine(DataConfigAchievement.Singleton().InitWithName("Achievement", IsLocal, true));
        yield return StartCoroutine(DataConfigNotice.Singleton().InitWithName("Notice", IsLocal, false));
        yield return StartCoroutine(DataConfigVip.Singleton().InitWithName("VIP", IsLocal, false));
        yield return StartCoroutine(DataConfigUpdateBuff.Singleton().InitWithName("UpdateBuff", IsLocal, false));
        yield return StartCoroutine(DataConfigVipGift.Singleton().InitWithName("VIPGift", IsLocal, false));
        yield return StartCoroutine(DataConfigTask.Singleton().InitWithName("Task", IsLocal, true));
        yield return StartCoroutine(DataConfigForbidden.Singleton().InitWithName("ForbiddenStr", IsLocal, true));
        yield return StartCoroutine(DataConfigClassicsReward.Singleton().InitWithName("ClassicsReward", IsLocal, false));
        yield return StartCoroutine(DataConfigPlayer.Singleton().InitWithName("PlayerDate", IsLocal, false));
        yield return StartCoroutine(DataConfigGame.Singleton().InitWithName("DataSet", IsLocal, false));
        yield return StartCoroutine(DataConfigLottery2.Singleton().InitWithName("Tiger", IsLocal, false));
        yield return StartCoroutine(DataConfigLotteryStyle.Singleton().InitWithName("TigerCost", IsLocal, false));
        yield return StartCoroutine(DataConfigLottery.Singleton().InitWithName("Indiana", IsLocal, false));
        yield return StartCoroutine(DataConfigGuide.Singleton().InitWithName("Guide", IsLocal, true));
        yield return StartCoroutine(DataConfigPVPCost.Singleton().InitWithName("PVPCost", IsLocal, false));
        yield return StartCoroutine(DataConfigPVPMatch.Singleton().InitWithName("PVPMatch", IsLocal, false));
        yield return StartCoroutine(DataConfigPVPReward.Singleton().InitWithName("PVPReward", IsLocal, false));
        yield return StartCoroutine(DataConfigModelSpeak.Singleton().InitWithName("ModelSpeak", IsLocal, false));
        yield return StartCoroutine(DataConfigRace.Singleton().InitWithName("Race", IsLocal, true));
        yield return StartCoroutine(DataConfigTitle.Singleton().InitWithName("Title", IsLocal, false));
        yield return StartCoroutine(DataConfigTip.Singleton().InitWithName("Tips", IsLocal, false));
        yield return StartCoroutine(DataConfigAppRun.Singleton().InitWithName("Apprunconfig", IsLocal, false));
        yield return StartCoroutine(DataConfigPay.Singleton().InitWithName("Pay", IsLocal, false));
        yield return StartCoroutine(DataConfigScore.Singleton().InitWithName("Score", IsLocal, false));
        yield return StartCoroutine(DataConfigCareerTip.Singleton().InitWithName("CareerTips", IsLocal, true));
        yield return StartCoroutine(DataConfigInstanceGift.Singleton().InitWithName("InstanceGift", IsLocal, false));
        yield return StartCoroutine(DataConfigChapterGift.Singleton().InitWithName("ChaterGift", IsLocal, false));
        yield return StartCoroutine(DataConfigCarPaintColor.Singleton().InitWithName("CarPaintColour", IsLocal, false));
        yield return StartCoroutine(dataConfigCarPaintGraph.Singleton().InitWithName("CarPaintGraph", IsLocal, false));
        yield return StartCoroutine(DataConfigCarPaint.Singleton().InitWithName("CarPaint", IsLocal, false));
        yield return StartCoroutine(DataConfigDoubleCost.Singleton().InitWithName("DoubleCost", IsLocal, false));
        yield return StartCoroutine(DataConfigCarPaintDefault.Singleton().InitWithName("CarPaintDefault", IsLocal, true));
        yield return StartCoroutine(DataConfigActivity.Singleton().InitWithName("Campaign", IsLocal, false));
        yield return StartCoroutine(DataConfigActive.Singleton().InitWithName("Active", IsLocal, false));
        yield return StartCoroutine(DataConfigActiveReward.Singleton().InitWithName("ActiveReward", IsLocal, false));
        yield return StartCoroutine(DataConfigInstanceReward.Singleton().InitWithName("InstanceReward", IsLocal, true));
        yield return StartCoroutine(DataConfigCarSpeed.Singleton().InitWithName("Speed", IsLocal, false));
        yield return StartCoroutine(DataConfigTeamRace.Singleton().InitWithName("TeamRace", IsLocal, true));
        yield return StartCoroutine(DataConfigUnitOrder.Singleton().InitWithName("UnitOrder", IsLocal, false));
        yield return StartCoroutine(DataConfigFleetLv.Singleton().InitWithName("Team", IsLocal, false));
        yield return StartCoroutine(DataConfigFleetSkill.Singleton().InitWithName("TeamTech", IsLocal, true));
        yield return StartCoroutine(DataConfigFleetBuild.Singleton().InitWithName("TeamBuilding", IsLocal, false));
        yield return StartCoroutine(DataConfigFleetShop.Singleton().InitWithName("TeamShop", IsLocal, false));
        yield return StartCoroutine(DataConfigMainUintAgent.Singleton().InitWithName("MainUintAgent", IsLocal, true));

        yield return StartCoroutine(DataConfigMaterialReward.Singleton().InitWithName("MaterialRaceReward", IsLocal, false));
        yield return StartCoroutine(DataConfigLeagueAI.Singleton().InitWithName("LeagueAI", IsLocal, false));
        yield return StartCoroutine(DataConfigMasterRace.Singleton().InitWithName("MasterRace", IsLocal, false));

        // AppPlat and AppMaster load last here, while Load reads them first because its version
        // check needs them; nothing in this method reads them afterwards.
        yield return StartCoroutine(DataConfigAppPlatform.Singleton().InitWithName("AppPlat", IsLocal, false));
        yield return StartCoroutine(DataConfigAppMaster.Singleton().InitWithName("AppMaster", IsLocal, false));
    }
}

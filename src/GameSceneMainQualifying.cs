/*
 * Runs a qualifying race tied to the world-league activity. When the race ends while the activity
 * is open, OnListenGameOver either sends the result directly or first uploads the recorded driving
 * path. Upload success or failure events then call OnGameOver, which adds the returned address to
 * the instance-result request. If the activity has closed by result time, UpdateInstanceResult
 * shows a tip instead, and its button asks the server for a transfer. The later enter-scene reply
 * loads the main scene.
 */
using System;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;
using LitJson;
using zenvodor.app.activity;
using ICSharpCode.SharpZipLib.Core;

public class GameSceneMainQualifying : GameSceneMainGame
{
    private bool IsOverQualifyingActivity = false;
    /// <summary>
    /// Set once the activity-closed tip is shown so it is not shown again. Relogin clears it
    /// together with mIsSendTransferScene.
    /// </summary>
    private bool mIsOpenTransferScene = false;
    /// <summary>
    /// Set by the tip's button. OnHandleEnterScene acts only when this is true.
    /// </summary>
    private bool mIsSendTransferScene = false;
    /// <summary>
    /// Empty until an upload succeeds; sent as the qualifying address in OnGameOver.
    /// </summary>
    private string RecordURL = string.Empty;

    public GameSceneMainQualifying()
        : base()
    { }
	
    /// <summary>
    /// Handlers are registered before base.OnEnable and removed before base.OnDisable.
    /// </summary>
    protected override void OnEnable()
    {
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD_FAILED, OnHandleRecordPathUploadFailed);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD_SUCCESS, OnHandleRecordPathUploadSuccess);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        base.OnEnable();
    }
    
    protected override void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD_FAILED, OnHandleRecordPathUploadFailed);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_RECORDPATH_UPLOAD_SUCCESS, OnHandleRecordPathUploadSuccess);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        base.OnDisable();
    }

    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove , int CharacterLevel)
    {
        try {
            GameCarPlayer mNewCar = ((GameObject)UnityEngine.Object.Instantiate(
                ResourcesManager.Singleton().LoadGameCarObj("Car", true))).
                    GetComponent<GameCarPlayer>();
            // Returns without adding a car if the prefab lacks GameCarPlayer or Info is null.
            if (mNewCar == null || Info == null) {
                return;
            }

            // ActiveNet 0 anchors to the player position, and anything else to the AI start
            // anchor. Zeroing local values, then reparenting to the scene root keeps the anchor's
            // world pose.
            mNewCar.transform.parent = Info.ActiveNet == 0 ? this.GetPlayerPosWithIndex(Pos) : StartAIPosList[Pos];
            mNewCar.transform.localPosition = Vector3.zero;
            mNewCar.transform.localEulerAngles = Vector3.zero;
            mNewCar.transform.localScale = Vector3.one;
            mNewCar.transform.parent = this.transform;
            mNewCar.name = "Car_" + Pos;
            mNewCar.InitCar(Info.CarID, Pos, Info.UserID, Number, Info.UnitInfo, Info.ModelID, LapLimit, LapTime, true, IsAutoDrive, Info.ActiveNet == 0 ? GlobalConst.CAR_START_MOVE_SPEED : -1, IsSupple, Info.ActiveNet, false, CharacterLevel, false);
            mNewCar.SetControlLevel(Info.ControlLevel);
            mNewCar.SetDriverLevel(Info.DriveLevel);
            mNewCar.SetDriftLevel(Info.DriftLevel);
            mNewCar.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
            mNewCar.SetNo2MaxSpeedLevel_3(Info.No2Level_3);

            mNewCar.mParameter.SetTeamSkillLevel(Info.FleetSkill);
            mNewCar.mParameter.SetRuneInfo(Info.mRuneList);

            mNewCar.mRotateFixFactor = FixRotateFactor;
            mNewCar.SetIsEnableRecord(Info.IsRecordPath);
            
            mNewCar.SetIsEnablePlayRecord(Info.PlayRecordPath);

            m_UserCarList.Add(mNewCar);
        } catch (Exception e) {
            // Any setup exception shows a tip whose button triggers a full logout through
            // ClickQuit.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("RACE_CONTROL_12"),
                        Localization.Get("WorldLeague_3"),
                        new string[] { Localization.Get("COMMON_KNOW") },
                        null,
                        ClickQuit));
        }
    }
    void ClickQuit(int index, object vObj) {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
    }

    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime,bool IsCouldOverTake,float PropertyFixFactor, int CharacterLevel)
    {
        try {
            // The added car is read back from the end of m_GameCarList. If it is not a GameCarAI,
            // the null result throws and is caught below.
            base.InitEnemy(EnemyCount, Pos, Number, Info, LapLimit, LapTime, IsCouldOverTake, PropertyFixFactor, CharacterLevel);
            (m_GameCarList[m_GameCarList.Count - 1] as GameCarAI).SetIsEnablePlayRecord(Info.PlayRecordPath);
            (m_GameCarList[m_GameCarList.Count - 1] as GameCarAI).SetEnableHeadWithPictureID(Info.PictureId);
        } catch (Exception e) {
		
            // On failure the object named AI_ plus Pos is hidden and a tip is shown with no button
            // callback.
            GameObject mAI_POS = GameObject.Find("AI_" + Pos);
            if (mAI_POS != null) {
                mAI_POS.SetActive(false);
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("RACE_CONTROL_12"),
                        Localization.Get("WorldLeague_2"),
                        new string[] { Localization.Get("COMMON_KNOW") },
                        null,
                        null));
        }
    }

    protected override object OnHandleReLogin (object pSender)
    {
        // If the transfer tip was open, both flags are cleared so the tip can reappear and a stale
        // enter-scene reply is ignored. Otherwise a result already sent is resent.
        if (mIsOpenTransferScene) {
            mIsOpenTransferScene = false;
            mIsSendTransferScene = false;
        } else {
            if (ka == null && mCacheIsSendResultToServer) {
                OnGameOver();
            }
        }
        return null;
    }

    protected override void UpdateInstanceResult()
    {
        // The activity state is checked on every call. The transfer tip appears only after game
        // end, once, and not during relogin; otherwise base handling builds the results.
        IsOverQualifyingActivity = !(DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE));


        if (IsOverQualifyingActivity && ka == null) {
            if(mIsGameEnd && !mIsOpenTransferScene && !NetReLoginFlow.Singleton().GetIsRelogin())
            {
                mIsOpenTransferScene = true;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                                Localization.Get("RACE_CONTROL_12"),
                                Localization.Get("MainGameHint_3"),
                                new string[] { Localization.Get("COMMON_KNOW") },
                                null,
                                ClickReturn));
            }

        } else {
            base.UpdateInstanceResult();
        }
    }

    private void ClickReturn(int index, object vObj)
    {
        mIsSendTransferScene = true;
        ReqTransfer pReqData = new ReqTransfer();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, pReqData);
    }

    protected override object OnListenGameOver(object pSender)
    {
        
        if (DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE)) {
            mIsRefreshRank = false;
            RefreshCarRanck();
            RefreshCarRanckBaseOnlyDistance();
            mIsSuccess = (bool)pSender;
            // The result is sent at once when recording is off, the run exceeds
            // RecordCarPathMaxTime, or uploading is disabled. Otherwise the upload events finish
            // the flow. Recorded data is cleared either way.
            if(!m_GameCarPlayer.GetIsEnableRecordPath() || m_GameCarPlayer.mCurrentMoveTime > DataConfigGame.RecordCarPathMaxTime || !GlobalConst.UpLoadRecordPath)
            {
                DataPathRecord.Singleton().Clear();
                OnGameOver();
            }
            else
            {
                DataPathRecord.Singleton().UploadRecordPath();
                DataPathRecord.Singleton().Clear();
            }
        }
        return null;
    }

    private object OnHandleRecordPathUploadFailed(object pSender)
    {
        OnGameOver();
        return null;
    }

    private object OnHandleRecordPathUploadSuccess(object pSender)
    {
        // The URL is stored before OnGameOver so it goes into the request.
        RecordURL = (string)pSender;
        OnGameOver();
        if(GlobalConst.AutoDownloadPathWhenUpload)
        {
            DataPathRecord.Singleton().DownloadRecordPath(pSender as string);
        }
        return null;
    }

    private void OnGameOver()
    {
        // Marks the result as sent, which lets OnHandleReLogin resend it after a reconnect.
        mCacheIsSendResultToServer = true;
        //发服务器数据
        ReqCalcInstanceResult pReqData = GetSendResultStruct();
        pReqData.result.unionQualifying = new InstanceResult.UnionQualifying();
        pReqData.result.unionQualifying.address = RecordURL;
        SendReportCarState();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, pReqData);
    }

    private object OnHandleEnterScene(object pSender)
    {
        // Ignored during relogin or unless the player pressed the transfer tip's button.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        if (!mIsSendTransferScene)
        {
            return null;
        }
        DataLevelSendInfo mSendInfo = new DataLevelSendInfo();
        mSendInfo.ID = 1000;
        mSendInfo.MainType = 13;
        mSendInfo.SubType = 0;
        mSendInfo.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mSendInfo);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,"UIMainInterface");
        return null;
    }


}

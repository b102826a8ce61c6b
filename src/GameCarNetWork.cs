/*
 * Synchronizes one car's movement and race state over the network, in both directions. Cars driven
 * on this device (MainCharacter or MainCharacterRobot) call UpdateNetValue each tick. It compares
 * nitro level, HP, wheel angle, super-speed level and drift with the last values sent, and calls
 * SendToServer when any of them changed or mSendSpaceTime has passed. SendToServer builds one
 * ReqSyncCarInfo addressed to other cars, with per-target rates from GetIsSendToTarget. Incoming
 * RepInstanceCarInfo packets for this car are queued by OnHandleReceiveSysCarInfo and drained by
 * NetControl, which steers the rigidbody toward each reported position and replays the operation
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;

public class GameCarNetWork : GameCarProps {
    /// <summary>
    /// Set by SetEnableHeadWithPictureID so that Start does not initialize the rank UI a second
    /// time.
    /// </summary>
    private bool IsInitServerInfo = false;

    /// <summary>
    /// Starts true, so the car counts as disconnected until InitWithPosID runs or the first packet
    /// arrives.
    /// </summary>
    private bool mIsNetBreak = true;

    private int CacheRecCount = 0;

    private uint mCacheServerSceneID = 0;

    /// <summary>
    /// Starts at -1, below -0.04, so the first processed packet is treated as arriving 0.03 s after
    /// the previous one.
    /// </summary>
    private float mCacheReceiveTimer = -1;

    protected bool IsDebugInfo = false;

    /// <summary>
    /// Received packets for this car, in arrival order; the event handler appends, NetControl
    /// drains, and SetNetIsBreak(true) clears.
    /// </summary>
    private List<zenvodor.protocol.ss2c.RepInstanceCarInfo> mCommandCache = new List<zenvodor.protocol.ss2c.RepInstanceCarInfo>();

    /// <summary>
    /// Running lag estimate: local real time between processed packets minus the sender's
    /// package_timer, floored at 0.00001.
    /// </summary>
    private float mCacheReceiveTime = 0;
    private int mTmpRecCount = 0;
    private float mTmpFirstTime = -1;

    /// <summary>
    /// Starts at -1, so the first send always carries a nitro flag.
    /// </summary>
    private int mLastNo2Level = -1;

    /// <summary>
    /// Seconds with an empty queue, counted only while throttle is enabled and reset when a packet
    /// arrives.
    /// </summary>
    private float mCacheUnReceiveTime = 0;

    private bool mLastBreak = false;

    private int mLastPropsID = -1;

    /// <summary>
    /// Seconds since the last actual send; once it exceeds mSendSpaceTime, a send is forced even if
    /// nothing changed.
    /// </summary>
    private float mLastSendTime = 0;

    private float mLastWheelAngle = 0;

    private float mLastHP = 0;

    private int mLastSuperSpeedUpLevel = 0;

    /// <summary>
    /// Level captured in StartSuperSpeedUp and reset to 0 once skill 106 is gone.
    /// </summary>
    private int mCacheSuperSpeedUpLevel = 0;

    public float SendWheelAngle = 0.04f;

    /// <summary>
    /// One message instance reused for every send; UpdateNetValue clears its operation flags at
    /// each send tick.
    /// </summary>
    private zenvodor.protocol.c2ss.ReqSyncCarInfo tmpSend = new zenvodor.protocol.c2ss.ReqSyncCarInfo();

    public float mSendSpaceTime = 1f;

    public float mSendTime = 0.01f;

    /// <summary>
    /// Starts at 1, so the first UpdateNetValue call passes the mSendTime check.
    /// </summary>
    private float mSendTimer = 1;

    private int mCurrentSendCound = 0;
    /// <summary>
    /// Real time of the previous send; -1 makes the first package_timer 0.
    /// </summary>
    private float mCacheSendTime = -1;

    /// <summary>
    /// Running total of package_timer values already sent.
    /// </summary>
    private float mCacheSendTime_B = 0;

    private float mCacheSendTime_C = -1;

    /// <summary>
    /// Real time of the first send; package_timer totals are measured from this point.
    /// </summary>
    private float mCacheSendTime_D = -1;

    public int DebugTargetPos = 0;

    private GameSceneMainGame m_GameScene;

    private List<GameCarPathNode> mRoundPlayerPosIDList = new List<GameCarPathNode>();

    private float SendDistance = 800 * 800;

    /// <summary>
    /// Per-target seconds since that car was last included; seeded with 9999.
    /// </summary>
    private Dictionary<GameCarPathNode, float> mCacheCarSendTime = new Dictionary<GameCarPathNode, float>();

    protected int DebugCount = 0;

    public GameCarNetWork() : base() { }

    protected override void OnEnable() {
        base.OnEnable();
        // Registered in OnEnable and removed in OnDisable, so a disabled car ignores sync packets.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_CAR_INFO, this.OnHandleReceiveSysCarInfo);
    }

    protected override void OnDisable() {
        base.OnDisable();
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_CAR_INFO, this.OnHandleReceiveSysCarInfo);
    }

    public override void Start() {
        base.Start();
        // Skips initialization when SetEnableHeadWithPictureID has already set up the rank UI.
        if (m_UIRank != null && !IsInitServerInfo) {
            m_UIRank.SetIsEnableNetWork(GetIsNetEnable());
            if (GetIsNetEnable()) {
                m_UIRank.InitWithUserID(mPictureId);
            }
        }
    }

    protected void InitWithPosID(int PosID,uint UserID,string UserName) {
        mPosID = PosID;
        mUserID = UserID;
        mUserName = UserName;
        mIsNetBreak = false;
    }

    public void SetPictureID(byte ID) {
        mPictureId = ID;
    }

    public void SetEnableHeadWithPictureID(byte ID) {
        if (m_UIRank != null) {
            IsInitServerInfo = true;
            mPictureId = ID;
            // Turns networking on in the rank UI whether or not GetIsNetEnable is true.
            m_UIRank.SetIsEnableNetWork(true);
            m_UIRank.InitWithUserID(mPictureId);
        }
    }

    public void SetNetIsBreak(bool IsBreak) {
        mIsNetBreak = IsBreak;
        if (m_UIRank != null) {
            m_UIRank.SetNetIsBreak(IsBreak);
        }
        // Dropping queued packets on a break keeps stale positions from being replayed after
        // reconnecting.
        if (IsBreak) {
            mCommandCache.Clear();
        }
    }

    object OnHandleReceiveSysCarInfo(object pSender) {
        zenvodor.protocol.ss2c.RepInstanceCarInfo tRep = (zenvodor.protocol.ss2c.RepInstanceCarInfo)pSender;
        // Every car instance receives this event, so each keeps only packets whose char_idx equals
        // its own mUserID.
        if (tRep.pvp_info.char_idx != mUserID) {
            return null;
        }
        CacheRecCount++;
        mCommandCache.Add(tRep);
        return null;
    }

    object OnHandleCarNetControl(object pSender) {
        if (this.mCarNetType != JalvoLiaCarNetType.AI) {
            return null;
        }
        return null;
    }

    protected override void SetNetType(JalvoLiaCarNetType TargetType) {
        base.SetNetType(TargetType);
        // The cast throws unless the current level is a GameSceneMainPVP.
        mCacheServerSceneID = ((GameSceneMainPVP)GameSceneManager.Singleton().mCurrentLevel).Server_Scene_Object_ID;
    }

    public void SetControlByID(uint ControlID) {
        mControlID = ControlID;
    }

    protected void NetControl(float DeltaTime) {
        if(mCommandCache.Count <= 0) {
            if (mIsEnableThrottle) {
                mCacheUnReceiveTime += DeltaTime;
            }

            // Example: after 2.5 s without packets with DeltaTime 0.02, the factor is
            // 1-(1.0*0.02)=0.98 per frame; below 1.5 s the term is negative and Clamp01 keeps the
            // factor at 1, so a break alone does not slow the car.
            if (mCacheUnReceiveTime > 1.5f || mIsNetBreak) {
                mRigidBody.velocity *= Mathf.Clamp01(1 - (mCacheUnReceiveTime - 1.5f) * DeltaTime);
            }
            return;
        }

        mCacheUnReceiveTime = 0;

        // Any arriving packet ends the break state and updates the rank UI.
        if (mIsNetBreak) {
            SetNetIsBreak(false);
        }

        if(mTmpFirstTime < 0) {
            mTmpFirstTime = Time.realtimeSinceStartup;
        }
        mTmpRecCount += mCommandCache.Count;
        while (mCommandCache.Count > 0) {
            IsDebugInfo = true;
            float tCacheRecTime = mCacheReceiveTime;
            // Adds the real time since the previous processed packet; packets handled in the same
            // call add almost nothing, because the timer was just set.
            mCacheReceiveTime += Time.realtimeSinceStartup - (mCacheReceiveTimer < -0.04 ? Time.realtimeSinceStartup-0.03f: mCacheReceiveTimer);
            mCacheReceiveTimer = Time.realtimeSinceStartup;
            mCacheReceiveTime -= mCommandCache[0].pvp_info.package_timer;
            if(mCacheReceiveTime < 0.00001) {
                mCacheReceiveTime = 0.00001f;
            }
            // Catch-up speed from the lag: a lag of 0.05 gives 1; a lag of 0.2 gives 0.125,
            // clamped to 0.5; a lag of 0.01 gives about 11.2, clamped to 7.
            float tSpeedUpRatio = Mathf.Clamp(Mathf.Pow(0.05f /mCacheReceiveTime, 1.5f), 0.5f, 7);
            if(GlobalConst.IsDebugReceive && mCarNetType == JalvoLiaCarNetType.OtherRobot) {
                LogManager.Log("Receive:" + this.gameObject.name + (Time.realtimeSinceStartup - mTmpFirstTime) +" "+mCacheReceiveTime + " " + tSpeedUpRatio+" " + tCacheRecTime+" "+ mCommandCache[0].pvp_info.package_timer);
            }
            // Moves part of the way toward the reported position each packet instead of snapping
            // to it, scaled by Time.deltaTime times the ratio.
            mRigidBody.MovePosition(Vector3.Lerp(m_CurrentTransform.position, mCommandCache[0].pvp_info.position, Time.deltaTime* tSpeedUpRatio));
            mLastPos = m_CurrentTransform.position;
            mCurrenMoveSpeed = mCommandCache[0].pvp_info.speed.magnitude;
            // Unit direction: the reported velocity divided by its own magnitude.
            mCarMoveDirector = mCommandCache[0].pvp_info.speed / mCurrenMoveSpeed;
            mWheelAngle = mCommandCache[0].pvp_info.wheel_angle;
            // The sender packs HP into param, see SendToServer.
            mHP = mCommandCache[0].pvp_info.param;
            ApplyRotate(DeltaTime);
            ApplyPosition();
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eDIRIFT)) {
                mIsDrift = true;
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eDIRIFT_STOP)) {
                mIsDrift = false;
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eTRIGGER_N2_STOP)) {
                m_No2RunningList.Clear();
                m_No2CacheList.Clear();
            }
            // The sender encodes nitro level as the length of m_No2RunningList, so both lists are
            // padded with 9999 entries or trimmed from the front to exactly that length.
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eTRIGGER_N2_LEVEL_1)) {
                while (m_No2RunningList.Count < 1) {
                    m_No2RunningList.Add(9999);
                    m_No2CacheList.Add(9999);
                }
                while (m_No2RunningList.Count > 1) {
                    m_No2RunningList.RemoveAt(0);
                    m_No2CacheList.RemoveAt(0);
                }
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eTRIGGER_N2_LEVEL_2)) {
                while (m_No2RunningList.Count < 2) {
                    m_No2RunningList.Add(9999);
                    m_No2CacheList.Add(9999);
                }
                while (m_No2RunningList.Count > 2) {
                    m_No2RunningList.RemoveAt(0);
                    m_No2CacheList.RemoveAt(0);
                }
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eSUPER_SPEED_UP_1)) {
                // Applies skill 106 at level 1, passing the configured values for that level at
                // index 1 and then index 0.
                SetOwnSkill(106, 1, DataConfigGame.GetSuperSpeedValue(1)[1], DataConfigGame.GetSuperSpeedValue(1)[0]);
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eSUPER_SPEED_UP_2)) {
                SetOwnSkill(106, 2, DataConfigGame.GetSuperSpeedValue(2)[1], DataConfigGame.GetSuperSpeedValue(2)[0]);
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eSUPER_SPEED_UP_STOP)) {
                RemoveTargetSkill(106);
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.eTRIGGER_N2_LEVEL_3)) {
                while (m_No2RunningList.Count < 3) {
                    m_No2RunningList.Add(9999);
                    m_No2CacheList.Add(9999);
                }
                while (m_No2RunningList.Count > 3) {
                    m_No2RunningList.RemoveAt(0);
                    m_No2CacheList.RemoveAt(0);
                }
            }
            if (mCommandCache[0].pvp_info.GetIsContainsOperate(CarOPType.ePICK_UP_PVP_ITEM)) {
               
            }
            // The loop removes each packet once handled, so the whole queue is applied in one
            // call, oldest first.
            mCommandCache.RemoveAt(0);
        }
    }

    void LateUpdate() {

    }

    public override void StartSuperSpeedUp() {
        mCacheSuperSpeedUpLevel = GetSuperSpeedUPLevel();
        if (mAudio != null)
            mAudio.PlaySuperSpeedUpEffect(mCacheSuperSpeedUpLevel);
        base.StartSuperSpeedUp();
    }

    protected void UpdateNetValue(float DeltaTime) {
        // Only locally driven cars send state.
        if (this.mCarNetType != JalvoLiaCarNetType.MainCharacter && this.mCarNetType != JalvoLiaCarNetType.MainCharacterRobot) {
            return;
        }

        mSendTimer += DeltaTime;

        mLastSendTime += DeltaTime;
        if (mSendTimer < mSendTime) {
            return;
        }

        // Subtracting rather than zeroing keeps the cadence: with mSendTime 0.01 and DeltaTime
        // 0.016, the timer is left at 0.006.
        mSendTimer -= mSendTime;

        bool IsNeedSend = false;
        tmpSend.pvp_info.ClearOperate();

        // Nitro level is sent as a flag only when the running count changes; counts above 3 are
        // sent as STOP.
        if (m_No2RunningList.Count != mLastNo2Level) {
            IsNeedSend = true;
            mLastNo2Level = m_No2RunningList.Count;
            switch (mLastNo2Level) {
                case 0:
                    tmpSend.pvp_info.AddOperate(CarOPType.eTRIGGER_N2_STOP);
                    break;
                case 1:
                    tmpSend.pvp_info.AddOperate(CarOPType.eTRIGGER_N2_LEVEL_1);
                    break;
                case 2:
                    tmpSend.pvp_info.AddOperate(CarOPType.eTRIGGER_N2_LEVEL_2);
                    break;
                case 3:
                    tmpSend.pvp_info.AddOperate(CarOPType.eTRIGGER_N2_LEVEL_3);
                    break;
                default:
                    tmpSend.pvp_info.AddOperate(CarOPType.eTRIGGER_N2_STOP);
                    break;
            }
        }
        if (Mathf.Abs(mLastHP - mHP) > 1) {
            mLastHP = mHP;
            IsNeedSend = true;
        }
        if (Mathf.Abs(mLastWheelAngle - mWheelAngle) > 0.04f) {
            mLastWheelAngle = mWheelAngle;
            IsNeedSend = true;
        }
        // Once skill 106 ends, the level drops to 0, and the switch below sends
        // SUPER_SPEED_UP_STOP.
        if (mCacheSuperSpeedUpLevel != 0 && !GetIsOwnSkill(106)) {
            mCacheSuperSpeedUpLevel = 0;
        }
        if (mCacheSuperSpeedUpLevel != mLastSuperSpeedUpLevel) {
            IsNeedSend = true;
            mLastSuperSpeedUpLevel = mCacheSuperSpeedUpLevel;
            switch (mLastSuperSpeedUpLevel) {
                case 1:
                    tmpSend.pvp_info.AddOperate(CarOPType.eSUPER_SPEED_UP_1);
                    break;
                case 2:
                    tmpSend.pvp_info.AddOperate(CarOPType.eSUPER_SPEED_UP_2);
                    break;
                default:
                    tmpSend.pvp_info.AddOperate(CarOPType.eSUPER_SPEED_UP_STOP);
                    break;
            }

        }
        if (mLastBreak != mIsDrift) {
            IsNeedSend = true;
            mLastBreak = mIsDrift;
            tmpSend.pvp_info.AddOperate(mLastBreak ? CarOPType.eDIRIFT : CarOPType.eDIRIFT_STOP);
        }
        
        if(mLastSendTime > mSendSpaceTime) {
            IsNeedSend = true;
        }

        // mLastSendTime is reset only when a send actually happens, so the heartbeat keeps firing
        // until one goes out.
        if (IsNeedSend&& mIsEnableThrottle && !m_IsOver) {
            mLastSendTime = 0;
            mCurrentSendCound++;
            SendToServer(DeltaTime);
        }
    }

    protected void SendToServer(float DeltaTime) {
        if (mCacheSendTime_D < 0)
            mCacheSendTime_D = Time.realtimeSinceStartup;
        IsDebugInfo = true;

        UpdateRoundPlayer();

        // With no recipients, nothing is sent and mCacheSendTime keeps its old value.
        if(mRoundPlayerPosIDList.Count <= 0) {
            return;
        }
        string debugLog="";
        for (int i = 0; i < mRoundPlayerPosIDList.Count; i++) {
            // Each candidate is added only when its own distance-based interval has elapsed.
            if (GetIsSendToTarget(mRoundPlayerPosIDList[i], DeltaTime)) {
                tmpSend.AddPlayer(mRoundPlayerPosIDList[i].mPosID);
                if(DebugTargetPos == mRoundPlayerPosIDList[i].mPosID) {
                    debugLog+= mRoundPlayerPosIDList[i].mPosID+" ";
                }
            }
        }

        Vector3 tmpSpeed = mCarMoveDirector.normalized;

        tmpSend.pvp_info.char_idx = mUserID;
        // Sends the speed predicted 1.9 ticks ahead, or 0.1 when the car is almost stopped.
        tmpSend.pvp_info.speed =mCarMoveDirector.normalized * (mCurrenMoveSpeed < 0.1f ? 0.1f : GetNextMoveSpeedValue(DeltaTime * 1.9f, mCurrenMoveSpeed));
        // The position is extrapolated 2.05 ticks ahead along the sent speed.
        tmpSend.pvp_info.position = m_CurrentTransform.position + tmpSend.pvp_info.speed * DeltaTime * 2.05f;
        tmpSend.pvp_info.AddOperate(CarOPType.eTURN_DIRECTION);
        tmpSend.pvp_info.wheel_angle = mWheelAngle;
        tmpSend.pvp_info.package_timer = mCacheSendTime < 0 ? 0 : (Time.realtimeSinceStartup - mCacheSendTime);
        
        mCacheSendTime_B += tmpSend.pvp_info.package_timer;
  
        // Adds the drift between real time since the first send and the total already sent; after
        // the next line mCacheSendTime_B equals now minus mCacheSendTime_D, so the sum of all
        // package_timer values tracks real elapsed time.
        tmpSend.pvp_info.package_timer += Time.realtimeSinceStartup - mCacheSendTime_D - mCacheSendTime_B;

        mCacheSendTime_B += Time.realtimeSinceStartup - mCacheSendTime_D - mCacheSendTime_B;
        tmpSend.pvp_info.param = mHP;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_SYNC_CAR_INFO, tmpSend);
        if (GlobalConst.IsDebugSend && mCarNetType == JalvoLiaCarNetType.MainCharacterRobot) {
            LogManager.Log(this.gameObject.name + (Time.realtimeSinceStartup- mCacheSendTime_D)+":Send Syc:"+mCacheSendTime_B);
        }
        mLastPropsID = -1;
        mCacheSendTime = Time.realtimeSinceStartup;
    }

    private void UpdateRoundPlayer() {
        mRoundPlayerPosIDList.Clear();
        if(m_GameScene == null) {
            m_GameScene = (GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel;
        }

        for (int i = 0; i < m_GameScene.m_GameCarList.Count; i++) {
            // Skips this car, the car of the user controlling it, and cars this user controls.
            if (m_GameScene.m_GameCarList[i].mPosID == mPosID || mControlID == m_GameScene.m_GameCarList[i].mUserID || m_GameScene.m_GameCarList[i].mControlID ==mUserID) {
                continue;
            }
            // Cars that share this car's non-zero controller are skipped as well.
            if(m_GameScene.m_GameCarList[i].mControlID != 0 && m_GameScene.m_GameCarList[i].mControlID == mControlID) {
                continue;
            }
            mRoundPlayerPosIDList.Add(m_GameScene.m_GameCarList[i]);
        }

        return;
    }

    protected void DebugCarInfo(float DeltaTime) {
        if (!GlobalConst.IsDebugTranslate)
            return;
    }

    bool GetIsSendToTarget(GameCarPathNode TargetCar,float DeltaTime) {
        if (!mCacheCarSendTime.ContainsKey(TargetCar)) {
            mCacheCarSendTime.Add(TargetCar, 9999);
        }
        float tBaseIime = mSendTime;
        float tAccumulation = 1.0f;
        float mDynamicTime;
        Vector3 tmpDistanceVector = TargetCar.transform.position - m_CurrentTransform.position;
        // The interval grows with distance: within 150 units it is mSendTime; at a squared
        // distance of 52500 (about 229 units) it is 2x; from 82500 (about 287 units) the factor
        // floors at 0.05, giving 20x, or 0.2 s with mSendTime 0.01.
        mDynamicTime = tBaseIime / (Mathf.Clamp(tAccumulation - Mathf.Clamp((tmpDistanceVector.sqrMagnitude - 150 * 150) / 60000, 0, 1),0.05f,1));

        // Time builds up only on ticks that reach SendToServer, by that tick's DeltaTime.
        mCacheCarSendTime[TargetCar] += DeltaTime;
        if (mCacheCarSendTime[TargetCar] > mDynamicTime) {
            mCacheCarSendTime[TargetCar] = 0;
            return true;
        }
        return false;
    }
}

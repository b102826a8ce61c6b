/*
 * Runs a driving tutorial race. The player is built by the base class with SetIsPlayGrilEffect and
 * auto drift off, and auto No2 is turned off when the start UI arrives. A registered event can put
 * the car back at a ResumePosList point. On game over the ExitID guide flag is cleared and, only
 * when mIsSendResult is set, an instance result is sent. Update ramps the time scale down or up
 * while mIsUpdateStopTimer or mIsUpdateContinueTimer is set.
 */
using UnityEngine;

using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;
/// <summary>
/// 场景 新手引导---Driver教学
/// </summary>
public class GameSceneGreenHand_0 : GameSceneMainGame
{
    #region 通用
    public bool mIsSendResult = false;
    public bool mIsOverMove = false;
    public int EnterID;
    public int ExitID;
    protected override void Awake()
    {
        IsConnectNet = true;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_RESUME_GREENHAND_POS, OnHandleResumeLastPos);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_RESUME_GREENHAND_POS, OnHandleResumeLastPos);
    }
    /// <summary>
    /// pSender is a boxed int index into ResumePosList. The car takes that point's rotation and
    /// position, moves along its forward at 140 with no spin, and InitPathNode and InitSupply are
    /// rerun for the new place.
    /// </summary>
    private object OnHandleResumeLastPos(object pSender)
    {
        m_GameCarPlayer.transform.eulerAngles = ResumePosList[(int)pSender].eulerAngles;
        m_GameCarPlayer.transform.position = ResumePosList[(int)pSender].position;
        m_GameCarPlayer.mCarMoveDirector = ResumePosList[(int)pSender].forward;
        m_GameCarPlayer.rigidbody.velocity = m_GameCarPlayer.mCarMoveDirector * 140f;
        m_GameCarPlayer.rigidbody.angularVelocity = Vector3.zero;
        m_GameCarPlayer.InitPathNode();
        m_GameCarPlayer.InitSupply();
        return null;
    }
    protected override object OnListenStartUI(object pSender)
    {
        m_GameCarPlayer.SetIsAutoDrift(false);
        m_GameCarPlayer.SetIsAutoNo2(false);
        base.OnListenStartUI(pSender);
        return null;
    }
    #endregion
    #region 构建主角
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        // Passes the mIsOverMove field in place of the IsOverMove argument. The last m_UserCarList
        // entry is taken to be the car just built.
        base.InitMainCharacter(Pos, Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, mIsOverMove, CharacterLevel);
        m_UserCarList[m_UserCarList.Count - 1].SetIsPlayGrilEffect(false);
        m_UserCarList[m_UserCarList.Count - 1].SetIsAutoDrift(false);
    }
    #endregion
    #region 游戏结束
    protected override object OnListenGameOver(object pSender)
    {
        UIGuideManager.Singleton().setGuideInCareerFlag(ExitID, false);
        mIsRefreshRank = false;

        if (mIsSendResult)
        {
            mCacheIsSendResultToServer = true;
            mIsSuccess = (bool)pSender;

            ReqCalcInstanceResult noe = GetSendResultStruct();
            noe.result.unionCarrer = new InstanceResult.UnionCarrer();
            // The ushort cast drops the fraction, e.g. an mCurrentMinHP of 0.756 gives 75.
            noe.result.unionCarrer.left_hp = (ushort)(m_GameCarPlayer.mCurrentMinHP * 100);
            noe.result.unionCarrer.total_N2_times = (ushort)m_GameCarPlayer.mCurrentNo2Times;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, noe);
        }

        return null;
    }
    #endregion

    #region 暂停更新
    private bool mIsUpdateStopTimer = false;
    private bool mIsUpdateContinueTimer = false;
    Counter mStopCounter = new Counter();

    private void UpdateStopTimer()
    {
        if (!mIsUpdateStopTimer)
            return;
        // Takes 0.05 off per frame. From 1 it reaches 0.05 after 19 frames, which is under 0.08,
        // so time then snaps to 0 and the ramp stops.
        Time.timeScale = Mathf.Clamp01(Time.timeScale - 0.05f);
        if (Time.timeScale < 0.08f)
        {
            Time.timeScale = 0;
            mIsUpdateStopTimer = false;
        }
    }

    private void UpdateContinueTimer()
    {
        if (!mIsUpdateContinueTimer)
            return;
        // Moves 12% of the way to 1 each frame. From 0 it passes 0.92 after 20 frames (1 - 0.88^20
        // ≈ 0.9225), then snaps to 1.
        Time.timeScale = Mathf.Lerp(Time.timeScale, 1.0f, 0.12f);
        if (Time.timeScale > 0.92f)
        {
            Time.timeScale = 1f;
            mIsUpdateContinueTimer = false;
        }
    }
    #endregion

    #region 刷新游戏数据
    public List<Transform> ResumePosList = new List<Transform>();
    #endregion

    #region Unity函数
    protected override void Update()
    {
        base.Update();


        UpdateStopTimer();
        UpdateContinueTimer();
    }
    #endregion

    public override void InitSceneStart(object pSender)
    {
        UIGuideManager.Singleton().setGuideInCareerFlag(EnterID, false);
        base.InitSceneStart(pSender);
    }
}

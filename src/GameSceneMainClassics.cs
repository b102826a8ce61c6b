/*
 * Runs a classical competition race whose result comes from a classical-specific server reply. On
 * a successful game over, it records the player's current rank and sends a result request that
 * carries the picked-up copper and the destroyed count. OnListenReceiveInstanceResult caches the
 * first reply marked finished. Once that reply is cached and mIsGameEnd is set,
 * UpdateInstanceResult updates the stored competition info, sends the game-end event and opens the
 * result-count UI.
 */
using UnityEngine;
using zenvodor.protocol;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class GameSceneMainClassics : GameSceneMainGame
{
    #region 属性

    /// <summary>
    /// Holds -1 when no rank info exists; it is passed to the result UI as m_old_rank.
    /// </summary>
    private int m_CacheOldRanking = 0;
    /// <summary>
    /// Stays null until a finished reply arrives; GetIsReceiveResult reports whether it is set.
    /// </summary>
    private RepClassicalInstnaceResultList mCacheClassicsResult;

    #endregion

    #region life circle

    public GameSceneMainClassics()
        : base()
    {

    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Runs after base.OnEnable, so any registration of OnHandleReceiveInstanceResult for the
        // generic result message made there is removed, and only the classical result listener
        // remains.
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT, OnHandleReceiveInstanceResult);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT, OnListenReceiveInstanceResult);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT, OnListenReceiveInstanceResult);
    }

    #endregion

    #region override
    protected override object OnListenGameOver(object pSender)
    {
        // Cleared on every game over, even when the flag is false and nothing is sent.
        mIsRefreshRank = false;
        if ((bool)pSender)
        {
            mCacheIsSendResultToServer = true;
            mIsSuccess = (bool)pSender;
            ReqCalcInstanceResult ReqCalcInfo = GetSendResultStruct();
            ReqCalcInfo.result.unionClassiacal = new zenvodor.app.scene.InstanceResult.UnionClassiacal();
            ReqCalcInfo.result.unionClassiacal.pickup_copper = (uint)m_GameCarPlayer.mCurrentGold;
            // The byte cast keeps only the low 8 bits, e.g. 300 becomes 44.
            ReqCalcInfo.result.unionClassiacal.destory_sp = (byte)m_GameCarPlayer.mCurrentDestroyCarRob;

            // Read before the request goes out, so it holds the rank from before this run.
            m_CacheOldRanking = rankInfo == null ? -1 : rankInfo.GetRankWithID(DataUserManager.Singleton().GetUserInfo().ID);

            SendReportCarState();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, ReqCalcInfo);
        }
        return null;
    }

    #endregion

    #region 事件

    protected object OnListenReceiveInstanceResult(object pSender)
    {
		// Only the first reply with is_finish 1 is kept; unfinished and later replies are ignored.
		if(mCacheClassicsResult == null && ((RepClassicalInstnaceResultList)pSender).is_finish == 1)
        		mCacheClassicsResult = (RepClassicalInstnaceResultList)pSender;
        return null;
    }
    #endregion

    #region 杂项

    protected override bool GetIsReceiveResult()
    {
        return mCacheClassicsResult != null;
    }

    protected override void UpdateInstanceResult()
    {
        // Does nothing until both the cached reply and mIsGameEnd are present.
        if (!GetIsReceiveResult() || !mIsGameEnd)
        {
            return;
        }
        DataUserManager.Singleton().GetUserInstance().UpdateCompetitionEleInfo((CompetitionType)(byte)m_MainType, m_ID, (byte)mCacheClassicsResult.integral, 0, 0);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END);

        // Cleared here, so any later call returns early and the result screen opens once.
        mIsGameEnd = false;
        StructResult_Info ResultInfo = new StructResult_Info();
        ResultInfo.m_ID = m_ID;
        ResultInfo.m_MainType = m_MainType;
        ResultInfo.m_SubType = m_SubType;
        ResultInfo.m_LevelIndex = levelIndex;
        ResultInfo.m_PlayerInfo.Name = m_GameCarPlayer.mParameter.m_Info.Name;
        ResultInfo.m_PlayerInfo.m_Number = m_GameCarPlayer.mCurrentRankNumber;
        // Stored in hundredths of a second: 12.345 s becomes 1234.
        ResultInfo.m_PlayerInfo.m_CostTime = (int)(m_GameCarPlayer.mCurrentMoveTime * 100);
        ResultInfo.m_PlayerInfo.m_CollideTimes = m_GameCarPlayer.mCollideTimes;
        ResultInfo.m_PlayerInfo.m_CurrentNo2Times = m_GameCarPlayer.mCurrentNo2Times;
        ResultInfo.m_PlayerInfo.m_CurrentMaxSpeed = (int)m_GameCarPlayer.mCurrentMaxSpeed;

        ResultInfo.rankInfo = DataUserManager.Singleton().GetUserInstance().GetRankInfo(m_ID, CompetitionType.eCLASSICAL_COMPETITION, false);

        ClassicResult_info ClassicInfo = new ClassicResult_info();
        ClassicInfo.carPlayerInfo = m_GameCarPlayer;
        ClassicInfo.resultInfo = ResultInfo;
        ClassicInfo.m_old_rank = m_CacheOldRanking;
        ClassicInfo.m_repResult = mCacheClassicsResult;
        ClassicInfo.m_repInstanceResult = ka;

        ResultCountInfo CountInfo = new ResultCountInfo();
        CountInfo.m_RaceType = m_MainType;
        CountInfo.m_ResultInfo = ResultInfo;
        CountInfo.carPlayerInfo = m_GameCarPlayer;
        CountInfo.m_ClassicInfo = ClassicInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCount", CountInfo));
    }
    #endregion
}

/*
 * Team-instance race scene that, once the team activity has closed, swaps the normal result flow
 * for a tip whose button requests a transfer. The matching enter-scene reply then loads a fixed
 * level and shows the main interface. mIsOpenTransferScene keeps the tip from opening twice, and
 * mIsSendTransferScene marks that a transfer was requested. A relogin while the tip is open clears
 * both flags and skips the base relogin handling.
 */
using static zenvodor.protocol.ss2c;
using UnityEngine;
using zenvodor.app.team;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;


public class GameSceneMainTeam : GameSceneMainGame
{
    private bool IsOverTeamActivity = false;
    private bool mIsOpenTransferScene = false;
    private bool mIsSendTransferScene = false;
    private float m_QuitTimer;						// 错误退出计时器
    private bool m_IsTimerOut = false;					// 是否超过30秒的判断

    /// <summary>
    /// Game-over reaches the base only while the team activity is open; otherwise it is dropped.
    /// </summary>
    protected override object OnListenGameOver(object pSender)
    {
        if (DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE))
        {
            base.OnListenGameOver(pSender);
        }
        return null;
    }

    protected override object OnHandleReLogin(object pSender)
    {
        if (mIsOpenTransferScene)
        {
            mIsOpenTransferScene = false;
            mIsSendTransferScene = false;
            return null;
        }
        else
        {
            return base.OnHandleReLogin(pSender);
        }
    }

    protected override void UpdateInstanceResult()
    {
        IsOverTeamActivity = !DataUserManager.Singleton().GetUserActivity().
                IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE);

        // The base result runs while the activity is open or ka is non-null. Otherwise, once the
        // game has ended and no relogin is underway, the tip is opened a single time.
        if (!IsOverTeamActivity || ka != null)
        {
            base.UpdateInstanceResult();
        }
        else if (mIsGameEnd && !mIsOpenTransferScene && !NetReLoginFlow.Singleton().GetIsRelogin())
        {
            mIsOpenTransferScene = true;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("RACE_CONTROL_12", true), Localization.Get("MainGameHint_2", true), new string[] { Localization.Get("COMMON_KNOW", true) },
    null, ClickReturn, null, true, true));
        }
    }

    private void ClickReturn(int index, object vObj)
    {
        // Marks the transfer as requested so that OnHandleEnterScene acts on the next enter-scene
        // reply.
        mIsSendTransferScene = true;
        m_IsTimerOut = false;
        m_QuitTimer = 0;
        ReqTransfer rt = new ReqTransfer();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, rt);
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {
        // Enter-scene replies are ignored during relogin and whenever this scene has not requested
        // a transfer.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }

        if (!mIsSendTransferScene)
        {
            return null;
        }

        m_IsTimerOut = false;

        // A fresh level request with a fixed ID, types and map is sent to load that level.
        DataLevelSendInfo mDataLevelSendInfo = new DataLevelSendInfo();
        mDataLevelSendInfo.ID = 1000;
        mDataLevelSendInfo.MainType = 13;
        mDataLevelSendInfo.SubType = 0;
        mDataLevelSendInfo.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, mDataLevelSendInfo);

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,"UIMainInterface");
        return null;
    }

    protected override void Update()
    {
        base.Update();
    }

    private void ClickExit(int index, object vObj)
    {
        if (m_IsTimerOut)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
        }
    }
}

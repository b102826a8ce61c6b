/*
 * Drives the friend scene's load completion. InitSceneStart sets IsInitScene and schedules
 * InitSceneOver after 0.15 s. The first Update after that sets IsInitOver, which makes later
 * frames return early, and schedules InitSceneOver again after 0.4 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

public class GameSceneMainFriend : GameSceneBase
{
    public UIFriendCarPort m_CarPort;

    private bool IsInitScene = false;
    private bool IsInitOver = false;

    public GameSceneMainFriend()
        : base()
    {

    }

    public override void InitSceneStart(object pSender)
    {
        IsInitScene = true;
        base.InitSceneStart(pSender);
        StartCoroutine(WaitToSceneOver(0.15f));
    }

    public override void InitSceneOver()
    {
        base.InitSceneOver();
    }

    protected override void Update()
    {
        base.Update();

        if (IsInitOver)
        {
            return;
        }

        if (IsInitScene)
        {
            LogManager.Log("IsInitScene && m_CarPort.mIsInit");
            IsInitOver = true;
            StartCoroutine(WaitToSceneOver(0.4f));
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a zero timeScale holds back the call.
    /// </summary>
    IEnumerator WaitToSceneOver(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        InitSceneOver();
    }
}

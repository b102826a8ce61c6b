/*
 * Previews a car. InitSceneStart sets IsInitScene and starts a 0.15 s timer, and the first Update
 * after that sets IsInitOver and starts a 0.4 s timer. Both timers end by calling InitSceneOver.
 */
using UnityEngine;


using System.Collections.Generic;
using System.Collections;


public class GameSceneMainCarPreview : GameSceneBase
{
    #region 通用
    public UICarPreviewPort m_CarPort;

    private bool IsInitScene = false;
    private bool IsInitOver = false;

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
        // IsInitOver keeps the second timer from starting again on later frames.
        base.Update(); if (IsInitOver) return;
        if (IsInitScene)
        {
            LogManager.Log("IsInitScene && m_CarPort.mIsInit");
            IsInitOver = true;
            StartCoroutine(WaitToSceneOver(0.4f));
        }
    }

    IEnumerator WaitToSceneOver(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        InitSceneOver();
    }
    #endregion
}

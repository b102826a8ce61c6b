using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 商店场景
/// </summary>
public class GameSceneMainShop : GameSceneBase
{
    public UIShopCarPort m_CarPort;
    bool IsInitScene;
    protected override void Awake()
    {
        IsConnectNet = true;
    }

    public override void InitSceneStart(object pSender)
    {
        // Set before the base call, so the flag is already true while base initialisation runs.
        IsInitScene = true;
        base.InitSceneStart(pSender);
        // Parm must hold a boxed int, because unboxing any other type throws; here it is the table id
        // of the car to show (0 = none).
        m_CarPort.InitCarPortWithPos((int)((DataLevelSendInfo)pSender).Parm);
        // Finishes the scene after a short delay rather than in the same frame.
        StartCoroutine(WaitToSceneOver(0.15f));
    }
    public override void InitSceneOver()
    {
        base.InitSceneOver();
    }
    System.Collections.IEnumerator WaitToSceneOver(float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        InitSceneOver();
    }
}

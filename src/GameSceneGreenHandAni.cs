/*
 * Shows a scripted car. InitSceneStart starts a coroutine that waits 0.5 s, then activates m_Car
 * as a local car not driven by AI, aims both cameras at it and ends scene setup. SetWheelAngle,
 * SetNo2 and SetDrift let other code drive the car afterwards.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections;

public class GameSceneGreenHandAni : GameSceneBase
{
    #region 通用

    public GameCarPlayer m_Car;
    public GameCameraFix m_CameraFix;
    public GameCameraMainGame m_CameraNo2;

    public override void InitSceneStart(object pSender)
    {
        StartCoroutine(Init());
        base.InitSceneStart(pSender);
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.5f);
        InitCarPlayer();
    }
    void InitCarPlayer()
    {
        m_Car.gameObject.SetActive(true);
        m_Car.InitCar(1017, 1, 0, 0, null, null, 1, 600, false, false, 140f, false, JalvoLiaCarNetType.None, true, 0, true);
        m_Car.SetIsStop(false);
        m_Car.SetIsControlByAI(false);
        m_CameraFix.mCameraFixFactor = 1.5f;
        m_CameraFix.IsFixRotate = true;

        m_CameraNo2.mCar = m_Car;
        m_CameraNo2.IsRefresh = true;
        m_CameraNo2.mDistanceToCar = 6;
        InitSceneOver();
    }
    public void SetWheelAngle(float TargetAngle)
    {
        m_Car.SetWheelAngle(TargetAngle);
    }
    public void SetNo2()
    {
        m_Car.SetNo2Level(1, 0.6f);
    }
    /// <summary>
    /// Switching drift off also calls EndDrift, while switching it on only sets mIsDrift.
    /// </summary>
    public void SetDrift(bool IsDrift)
    {
        m_Car.mIsDrift = IsDrift;
        if (!IsDrift)
        {
            m_Car.EndDrift();
        }
    }
    #endregion
}

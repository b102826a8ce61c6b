/*
 * Gates a debug drawer: non-release builds, or a session already unlocked, open it at start;
 * otherwise a click opens it when the label matches a configured string.
 */
using System;
using UnityEngine;

/// <summary>
/// 封装Debug  悬浮抽屉组件
/// 
/// </summary>
/// 
public class UIDebugLock : global::Controller
{
    public UILabel m_Lable;
    /// <summary>
    /// Static, so an unlock lasts across instances and scene loads for the rest of the session.
    /// </summary>
    public static bool unLock = false;
    public GameObject m_VisibleRoot = null;

    void Start()
    {
        if (!GlobalConst.IsRelease || unLock)
        {
            gameObject.SetActive(false);
            m_VisibleRoot.SetActive(true);
        }
    }

    public void OnButtonClick()
    {
        if (DataConfigGame.CarTeam_gameStartTimeTxt == m_Lable.text.Trim())
        {
            unLock = true;
            m_VisibleRoot.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
}

/*
 * Keeps an NGUI UIPanel's widgets static, except for about a second after the app pauses or
 * changes focus; a pause also forces an immediate Refresh.
 */
using UnityEngine;

public class Force_Refresh_Panel : MonoBehaviour
{
    UIPanel mCachePanel;
    /// <summary>
    /// Seconds left before widgets are made static again; below zero means no countdown is running.
    /// </summary>
    float mWaitRefresh = -1;
    void Awake()
    {
        mCachePanel = this.gameObject.GetComponent<UIPanel>();
    }

    void OnApplicationPause(bool IsPause)
    {
        mWaitRefresh = 1;
        mCachePanel.widgetsAreStatic = false;
        mCachePanel.Refresh();
    }
    void OnApplicationFocus(bool IsPause)
    {
        mWaitRefresh = 1;
        mCachePanel.widgetsAreStatic = false;
    }
    void Update()
    {
        if (mWaitRefresh < 0)
            return;
        mWaitRefresh -= Time.deltaTime;
        if (mWaitRefresh < 0)
        {
            mCachePanel.widgetsAreStatic = true;
        }
    }
}

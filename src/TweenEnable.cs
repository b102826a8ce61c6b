/*
 * Replays one of two NGUI scale tweens, chosen by mIsPlayClick, each time the object is enabled,
 * and resets it on disable.
 */
using UnityEngine;

public class TweenEnable : MonoBehaviour {
    public TweenScale m_TweenScaleClick;
    public TweenScale m_TweenScalePress;
    public bool mIsPlayClick = true;
    void Awake()
    {
    }
    void OnEnable()
    {
        // PlayForward enables the tween and ResetToBeginning then rewinds it, so it plays from its
        // start every time.
        if (mIsPlayClick)
        {
            m_TweenScaleClick.PlayForward();
            m_TweenScaleClick.ResetToBeginning();
        }
        else
        {
            m_TweenScalePress.PlayForward();
            m_TweenScalePress.ResetToBeginning();
        }
    }
    void OnDisable()
    {
        if (mIsPlayClick)
        {
            // Resetting on disable leaves the object at the tween's start pose for the next
            // enable.
            m_TweenScaleClick.ResetToBeginning();
        }
        else
        {
            m_TweenScalePress.ResetToBeginning();
        }
    }
    public void OnTweenFinish()
    {
        return;
    }
}

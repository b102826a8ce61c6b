// Stand-in for the FingerGestures input plug-in: a subclass says how many fingers there are and reads
// each finger's phase and position every frame; the base turns two fingers pressed together into
// two-finger tap (with a tap count) and two-finger swipe events.
using UnityEngine;

public enum FingerPhase
{
    None,
    Began,
    Moved,
    Stationary,
    Ended,
}

/// <summary>
/// One finger (or mouse button): its index, its phase and its position last frame.
/// </summary>
public class Finger
{
    int m_Index;
    FingerPhase m_Phase = FingerPhase.None;
    Vector2 m_Position;

    public Finger(int index)
    {
        m_Index = index;
    }

    public int Index
    {
        get { return m_Index; }
    }

    internal FingerPhase Phase
    {
        get { return m_Phase; }
    }

    public Vector2 Position
    {
        get { return m_Position; }
    }

    internal bool IsDown
    {
        get { return m_Phase == FingerPhase.Began || m_Phase == FingerPhase.Moved || m_Phase == FingerPhase.Stationary; }
    }

    internal void Set(FingerPhase phase, Vector2 position)
    {
        m_Phase = phase;
        m_Position = position;
    }
}

public abstract class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down,
    }

    public delegate void TwoFingerTapHandler(Vector2 fingerPos, int tapCount);

    public delegate void TwoFingerSwipeHandler(Vector2 startPos, SwipeDirection direction, float velocity);

    public static event TwoFingerTapHandler OnTwoFingerTap;

    public static event TwoFingerSwipeHandler OnTwoFingerSwipe;

    // A tap moves less than this many pixels and lasts less than MaxTapTime; taps closer together
    // than MaxTapInterval count up.
    const float TapMoveTolerance = 5f;
    const float MaxTapTime = 0.5f;
    const float MaxTapInterval = 0.3f;
    const float MinSwipeDistance = 20f;

    Finger[] m_Fingers;
    bool m_Tracking;
    float m_StartTime;
    Vector2 m_StartPos;
    Vector2 m_LastPos;
    bool m_Moved;
    int m_TapCount;
    float m_LastTapTime = -1f;

    public abstract int MaxFingers { get; }

    protected abstract FingerPhase GetPhase(Finger finger);

    protected abstract Vector2 GetPosition(Finger finger);

    protected virtual void Start()
    {
        m_Fingers = new Finger[MaxFingers];
        for (int i = 0; i < m_Fingers.Length; ++i)
        {
            m_Fingers[i] = new Finger(i);
        }
    }

    protected virtual void Update()
    {
        if (m_Fingers == null)
        {
            return;
        }
        int down = 0;
        Vector2 sum = Vector2.zero;
        foreach (Finger finger in m_Fingers)
        {
            // GetPhase may compare the new position with the one of last frame, so it runs first.
            FingerPhase phase = GetPhase(finger);
            finger.Set(phase, GetPosition(finger));
            if (finger.IsDown)
            {
                down++;
                sum += finger.Position;
            }
        }
        float now = Time.realtimeSinceStartup;
        if (down == 2)
        {
            Vector2 center = sum / 2f;
            if (!m_Tracking)
            {
                m_Tracking = true;
                m_StartTime = now;
                m_StartPos = center;
                m_Moved = false;
            }
            m_LastPos = center;
            if ((center - m_StartPos).magnitude > TapMoveTolerance)
            {
                m_Moved = true;
            }
        }
        else if (m_Tracking)
        {
            m_Tracking = false;
            EndTwoFingerGesture(now);
        }
    }

    void EndTwoFingerGesture(float now)
    {
        float duration = now - m_StartTime;
        if (!m_Moved)
        {
            if (duration > MaxTapTime)
            {
                return;
            }
            m_TapCount = (m_LastTapTime >= 0f && now - m_LastTapTime <= MaxTapInterval) ? m_TapCount + 1 : 1;
            m_LastTapTime = now;
            if (OnTwoFingerTap != null)
            {
                OnTwoFingerTap(m_StartPos, m_TapCount);
            }
            return;
        }
        Vector2 move = m_LastPos - m_StartPos;
        if (move.magnitude < MinSwipeDistance)
        {
            return;
        }
        SwipeDirection direction;
        if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
        {
            direction = move.x > 0f ? SwipeDirection.Right : SwipeDirection.Left;
        }
        else
        {
            direction = move.y > 0f ? SwipeDirection.Up : SwipeDirection.Down;
        }
        float velocity = duration > 0f ? move.magnitude / duration : 0f;
        if (OnTwoFingerSwipe != null)
        {
            OnTwoFingerSwipe(m_StartPos, direction, velocity);
        }
    }
}

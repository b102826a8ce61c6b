// Stand-in for the iTween animation library: MoveTo (to a position or along a path, by time or speed,
// with easing, orient-to-path and start/update/complete callbacks sent as messages), ScaleFrom,
// PointOnPath (a smooth curve through the points) and DrawPath (editor gizmo: nothing to draw here).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        /// <summary>
        /// Only three ease types exist here, while iTween offers many more (such as easeOutExpo and
        /// easeInQuad); any other name given as a string in args["easeType"] makes Enum.Parse
        /// throw.
        /// </summary>
        linear,
        easeOutSine,
        easeInOutSine,
    }

    enum Kind
    {
        Move,
        Scale,
    }

    Kind m_Kind;
    Vector3[] m_Path;
    Vector3 m_ScaleFrom;
    Vector3 m_ScaleTo;
    float m_Time = 1f;
    float m_Speed = 0f;
    float m_Delay = 0f;
    /// <summary>
    /// When args give no easeType, this stub eases with easeOutSine, whereas iTween's default ease
    /// is easeOutExpo.
    /// </summary>
    EaseType m_Ease = EaseType.easeOutSine;
    bool m_OrientToPath;
    bool m_IsLocal;
    Hashtable m_Args;
    float m_Elapsed;
    bool m_Started;

    /// <summary>
    /// Moves target to args["position"] or along args["path"] over args["time"] seconds (or at
    /// args["speed"] units per second).
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.m_Kind == Kind.Move)
            {
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_Kind = Kind.Move;
        tween.m_Args = args;
        tween.ReadCommonArgs();
        tween.m_OrientToPath = args.Contains("orienttopath") && (bool)args["orienttopath"];
        tween.m_IsLocal = args.Contains("islocal") && (bool)args["islocal"];
        if (args.Contains("path"))
        {
            object path = args["path"];
            if (path is Transform[])
            {
                Transform[] ts = (Transform[])path;
                tween.m_Path = new Vector3[ts.Length];
                for (int i = 0; i < ts.Length; ++i)
                {
                    tween.m_Path[i] = ts[i].position;
                }
            }
            else
            {
                tween.m_Path = (Vector3[])((Vector3[])path).Clone();
            }
        }
        else if (args.Contains("position"))
        {
            object pos = args["position"];
            tween.m_Path = new Vector3[] { pos is Transform ? ((Transform)pos).position : (Vector3)pos };
        }
        else
        {
            tween.m_Path = new Vector3[0];
        }
    }

    /// <summary>
    /// Sets target's scale to 'scale' and brings it back to its present scale over 'time' seconds.
    /// </summary>
    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        if (target == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_Kind = Kind.Scale;
        tween.m_Args = new Hashtable();
        tween.m_Time = time;
        tween.m_ScaleTo = target.transform.localScale;
        tween.m_ScaleFrom = scale;
        target.transform.localScale = scale;
    }

    /// <summary>
    /// The point at 'percent' (0..1) along a smooth curve through the path's points.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path == null || path.Length == 0)
        {
            return Vector3.zero;
        }
        if (path.Length == 1)
        {
            return path[0];
        }
        int n = path.Length;
        Vector3[] pts = new Vector3[n + 2];
        Array.Copy(path, 0, pts, 1, n);
        pts[0] = path[0] + (path[0] - path[1]);
        pts[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
        percent = Mathf.Clamp01(percent);
        int sections = n - 1;
        int current = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
        float u = percent * sections - current;
        Vector3 a = pts[current];
        Vector3 b = pts[current + 1];
        Vector3 c = pts[current + 2];
        Vector3 d = pts[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    /// <summary>
    /// The point at 'percent' (0..1) along a smooth curve through the transforms' positions.
    /// </summary>
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        return PointOnPath(Positions(path), percent);
    }

    /// <summary>
    /// Draws the path as an editor gizmo; there is no editor view here.
    /// </summary>
    public static void DrawPath(Vector3[] path)
    {
    }

    /// <summary>
    /// Draws the path through the transforms as an editor gizmo; there is no editor view here.
    /// </summary>
    public static void DrawPath(Transform[] path)
    {
    }

    static Vector3[] Positions(Transform[] path)
    {
        if (path == null)
        {
            return null;
        }
        Vector3[] positions = new Vector3[path.Length];
        for (int i = 0; i < path.Length; ++i)
        {
            positions[i] = path[i].position;
        }
        return positions;
    }

    void ReadCommonArgs()
    {
        // Only time, speed and delay are read here (easeType below); other iTween arguments such
        // as looptype, ignoretimescale and lookahead are ignored, so a tween never loops and
        // always runs on scaled Time.deltaTime.
        if (m_Args.Contains("time"))
        {
            m_Time = Convert.ToSingle(m_Args["time"]);
        }
        if (m_Args.Contains("speed"))
        {
            m_Speed = Convert.ToSingle(m_Args["speed"]);
        }
        if (m_Args.Contains("delay"))
        {
            m_Delay = Convert.ToSingle(m_Args["delay"]);
        }
        if (m_Args.Contains("easeType"))
        {
            object ease = m_Args["easeType"];
            m_Ease = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease) : (EaseType)ease;
        }
    }

    Vector3 Position
    {
        get { return m_IsLocal ? transform.localPosition : transform.position; }
        set
        {
            if (m_IsLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    void Begin()
    {
        m_Started = true;
        if (m_Kind == Kind.Move)
        {
            // The move starts where the object is now.
            Vector3[] path = new Vector3[m_Path.Length + 1];
            path[0] = Position;
            Array.Copy(m_Path, 0, path, 1, m_Path.Length);
            m_Path = path;
            if (m_Speed > 0f)
            {
                float length = 0f;
                for (int i = 1; i < m_Path.Length; ++i)
                {
                    length += Vector3.Distance(m_Path[i - 1], m_Path[i]);
                }
                m_Time = length / m_Speed;
            }
        }
        Callback("onstart");
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
        {
            return;
        }
        if (!m_Started)
        {
            Begin();
        }
        float percent = m_Time > 0f ? Mathf.Clamp01((m_Elapsed - m_Delay) / m_Time) : 1f;
        Apply(Ease(percent));
        Callback("onupdate");
        if (percent >= 1f)
        {
            Callback("oncomplete");
            Destroy(this);
        }
    }

    void Apply(float t)
    {
        if (m_Kind == Kind.Scale)
        {
            transform.localScale = m_ScaleFrom + (m_ScaleTo - m_ScaleFrom) * t;
            return;
        }
        if (m_Path.Length == 0)
        {
            return;
        }
        Vector3 pos = m_Path.Length == 2 ? m_Path[0] + (m_Path[1] - m_Path[0]) * t : PointOnPath(m_Path, t);
        Position = pos;
        if (m_OrientToPath && t < 1f)
        {
            // The look-ahead for orienttopath is fixed at 0.01 of the path here, unlike iTween,
            // which takes args["lookahead"] and uses 0.05 when it is absent.
            Vector3 ahead = m_Path.Length == 2 ? m_Path[1] : PointOnPath(m_Path, Mathf.Min(1f, t + 0.01f));
            if ((ahead - pos).sqrMagnitude > 0f)
            {
                transform.LookAt(m_IsLocal && transform.parent != null ? transform.parent.TransformPoint(ahead) : ahead);
            }
        }
    }

    float Ease(float t)
    {
        switch (m_Ease)
        {
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case EaseType.easeInOutSine:
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            default:
                return t;
        }
    }

    /// <summary>
    /// Sends args[name] as a message (with args[name + "params"]) to args[name + "target"], or to
    /// this object.
    /// </summary>
    void Callback(string name)
    {
        if (!m_Args.Contains(name))
        {
            return;
        }
        string method = m_Args[name] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject target = m_Args.Contains(name + "target") ? m_Args[name + "target"] as GameObject : gameObject;
        if (target == null)
        {
            target = gameObject;
        }
        object param = m_Args.Contains(name + "params") ? m_Args[name + "params"] : null;
        if (param != null)
        {
            target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }
}

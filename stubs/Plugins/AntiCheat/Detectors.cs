// Stand-in for the CodeStage anti-cheat toolkit's detectors (speed hack, injection, obscured-value
// tampering) and the ObscuredCache marker attribute. A detector keeps the callback it is started with;
// the stand-in has no way to watch the process from outside, so it never reports cheating.
using System;

namespace CodeStage
{
    public abstract class CheatDetector
    {
        protected Action m_OnDetected;

        protected void Start(Action callback)
        {
            m_OnDetected = callback;
        }
    }

    public class SpeedHackDetector : CheatDetector
    {
        public static SpeedHackDetector Instance = new SpeedHackDetector();

        public static void StartDetection(Action callback)
        {
            Instance.Start(callback);
        }
    }

    public class InjectionDetector : CheatDetector
    {
        public static InjectionDetector Instance = new InjectionDetector();

        public static void StartDetection(Action callback)
        {
            Instance.Start(callback);
        }
    }

    public class ObscuredCheatingDetector : CheatDetector
    {
        public static ObscuredCheatingDetector Instance = new ObscuredCheatingDetector();

        public static void StartDetection(Action callback)
        {
            Instance.Start(callback);
        }
    }
}

/// <summary>
/// Marks a field whose value the game keeps in obscured form.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ObscuredCacheAttribute : Attribute
{
}

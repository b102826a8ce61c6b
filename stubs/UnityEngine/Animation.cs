// Stand-in for the Unity engine's animation and particle types: they keep their state (what is playing,
// parameters) and move nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Legacy Animation, Animator and ParticleSystem keep only bookkeeping. A state counts as
    /// playing from the Time.time at which Play was called until its clip length (or, for
    /// particles, duration plus lifetime) has passed, and this is checked lazily whenever isPlaying
    /// is read. AnimationCurve evaluates its keys; clips, blending, fading and events record or
    /// ignore their input.
    /// </summary>
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public WrapMode preWrapMode;
        public WrapMode postWrapMode;

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public int length { get { return keys.Length; } }

        public Keyframe this[int index] { get { return keys[index]; } }

        // Linear between the keys, clamped at both ends.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : Mathf.Lerp(a.value, b.value, (time - a.time) / span);
                }
            }
            return keys[keys.Length - 1].value;
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        /// <summary>
        /// Inserts after any keys with the same time, where Unity returns -1 for a duplicate time.
        /// Keys stay sorted only if the array given to the constructor was sorted.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            List<Keyframe> list = new List<Keyframe>(keys);
            int index = list.FindIndex(k => k.time > key.time);
            if (index < 0)
            {
                index = list.Count;
            }
            list.Insert(index, key);
            keys = list.ToArray();
            return index;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Gives a straight line, unlike Unity, whose ease-in-out curve starts and ends with
            // flat tangents.
            return Linear(timeStart, valueStart, timeEnd, valueEnd);
        }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
        }

        public void AddEvent(AnimationEvent evt)
        {
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal float m_StartTime;
        internal bool m_Playing;

        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }

        public float time
        {
            // Derived from Time.time, so in Loop mode it keeps growing past length instead of
            // wrapping. Setting it moves the start back; for example, 1.5 at speed 2 puts the
            // start 0.75 seconds earlier.
            get { return m_Playing ? (Time.time - m_StartTime) * speed : 0f; }
            set { m_StartTime = Time.time - (speed == 0f ? 0f : value / speed); }
        }

        public float normalizedTime
        {
            get { return length <= 0f ? 0f : time / length; }
            set { time = value * length; }
        }

        internal bool IsPlaying
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                WrapMode mode = wrapMode == WrapMode.Default ? m_Owner.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
                {
                    return true;
                }
                // A Once or Clamp state stops after length/|speed| seconds, e.g. a 2-second clip
                // at speed 0.5 stops after 4 seconds, and at speed 0 it plays forever. A Default
                // wrapMode falls back to the owning Animation's.
                if (speed != 0f && Time.time - m_StartTime >= length / Mathf.Abs(speed))
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        public void AddMixingTransform(Transform mix)
        {
        }

        public void AddMixingTransform(Transform mix, bool recursive)
        {
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;
        public AnimationCullingType cullingType;
        List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return m_States.Exists(s => s.IsPlaying); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.IsPlaying;
        }

        AnimationState StateFor(AnimationClip c, string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                state = new AnimationState();
                state.m_Owner = this;
                state.name = name;
                state.clip = c;
                m_States.Add(state);
            }
            return state;
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            return Play(clip.name);
        }

        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null && clip != null && clip.name == animation)
            {
                state = StateFor(clip, animation);
            }
            if (state == null)
            {
                return false;
            }
            // The PlayMode overloads end here too, so StopAll stops only the states on the same
            // layer, unlike Unity.
            foreach (AnimationState s in m_States)
            {
                if (s != state && s.layer == state.layer)
                {
                    s.m_Playing = false;
                }
            }
            state.m_Playing = true;
            state.enabled = true;
            state.m_StartTime = Time.time;
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        /// <summary>
        /// Queued and cross-faded variants start the clip now, not after the current one or with a
        /// fade. A name that has no state returns null.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { Play(animation); return this[animation]; }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Blend(string animation, float targetWeight, float fadeLength) { }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.m_Playing = false;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state.m_Playing = false;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in m_States)
            {
                s.m_StartTime = Time.time;
            }
        }

        public void Rewind(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state.m_StartTime = Time.time;
            }
        }

        public void Sample()
        {
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            StateFor(clip, newName).clip = clip;
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            m_States.RemoveAll(s => s.clip == clip);
        }

        public int GetClipCount()
        {
            return m_States.Count;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_NormalizedTime;

        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
        public int nameHash { get { return m_Name; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return 0f; } }
        public bool loop { get { return false; } }
        public bool IsTag(string tag) { return false; }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public sealed class Animator : Behaviour
    {
        Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        int m_State;
        float m_StateStart;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name)
        {
            // Uses string.GetHashCode, so ids differ from Unity's and can differ between runs;
            // hashes stored as constants will not match.
            return name == null ? 0 : name.GetHashCode();
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Layer and normalizedTime are ignored, and the state always starts at the current
            // time.
            m_State = stateNameHash;
            m_StateStart = Time.time;
        }

        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_Name = m_State;
            // Seconds since Play, not a fraction of the state's length as in Unity, which also
            // reports a real length and loop flag.
            info.m_NormalizedTime = Time.time - m_StateStart;
            return info;
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        T Get<T>(int id)
        {
            object v;
            return m_Parameters.TryGetValue(id, out v) && v is T ? (T)v : default(T);
        }

        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        /// <summary>
        /// A trigger stays set until ResetTrigger or Rebind, because no transition consumes it as
        /// in Unity.
        /// </summary>
        public void SetTrigger(string name) { m_Parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Parameters[id] = true; }
        public void ResetTrigger(string name) { m_Parameters.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Parameters.Remove(id); }
        public void Rebind() { m_Parameters.Clear(); }
        public void Update(float deltaTime) { }
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startRotation;
        public Color startColor = Color.white;
        public float gravityModifier;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public float playbackSpeed = 1f;
        public int maxParticles = 1000;
        public uint randomSeed;
        public ParticleSystemSimulationSpace simulationSpace;
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;

        public bool isPlaying
        {
            get
            {
                // A non-looping system stops duration plus startLifetime seconds after Play, which
                // is 10 with the defaults of 5 and 5; a looping one plays until Stop. Time spent
                // paused still counts.
                if (m_Playing && !loop && Time.time - m_StartTime >= duration + startLifetime)
                {
                    m_Playing = false;
                }
                return m_Playing && !m_Paused;
            }
        }

        public bool isStopped { get { return !m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public float time { get { return m_Playing ? Time.time - m_StartTime : 0f; } set { m_StartTime = Time.time - value; } }
        /// <summary>
        /// Always 0, since no particles are simulated.
        /// </summary>
        public int particleCount { get { return 0; } }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (!m_Playing || m_Paused)
            {
                if (!m_Paused)
                {
                    m_StartTime = Time.time;
                }
                m_Playing = true;
                m_Paused = false;
            }
            if (withChildren)
            {
                foreach (ParticleSystem ps in Children())
                {
                    ps.Play(false);
                }
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            m_Paused = false;
            if (withChildren)
            {
                foreach (ParticleSystem ps in Children())
                {
                    ps.Stop(false);
                }
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            m_Paused = m_Playing;
            if (withChildren)
            {
                foreach (ParticleSystem ps in Children())
                {
                    ps.Pause(false);
                }
            }
        }

        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Emit(int count) { }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            if (isPlaying)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem ps in Children())
                {
                    if (ps.isPlaying)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        List<ParticleSystem> Children()
        {
            List<ParticleSystem> list = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
            list.Remove(this);
            return list;
        }
    }

    public sealed class ParticleRenderer : Renderer
    {
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize;
        public float maxSize;
        public float minEnergy;
        public float maxEnergy;
        public float minEmission;
        public float maxEmission;

        public void ClearParticles() { }
        public void Emit() { }
        public void Emit(int count) { }
    }
}

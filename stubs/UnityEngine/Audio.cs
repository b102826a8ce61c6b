// Stand-in for the Unity engine's audio: sources keep clip, volume and playing state; nothing is heard.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public sealed class AudioClip : Object
    {
        internal float m_Length;

        public float length { get { return m_Length; } }
        public int samples { get { return (int)(m_Length * frequency); } }
        public int channels { get { return 1; } }
        /// <summary>
        /// The rate is fixed at 44100 and channels at 1, so the frequency given to Create is
        /// ignored, while a Unity clip reports its own rate.
        /// </summary>
        public int frequency { get { return 44100; } }
        public bool isReadyToPlay { get { return true; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }

        /// <summary>
        /// The array is left untouched though true is returned, while Unity fills it with the
        /// clip's samples.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;
        public bool ignoreListenerPause;
        public bool bypassEffects;
        public int priority = 128;
        public float panLevel = 1f;
        public float pan;
        public float spread;
        public float dopplerLevel = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        bool m_Playing;
        float m_StartTime;

        // Playing lasts for the clip's length, or until stopped when looping.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                if (!loop && clip != null && clip.length > 0f && Time.time - m_StartTime >= clip.length)
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        public float time
        {
            get { return m_Playing ? Time.time - m_StartTime : 0f; }
            set { m_StartTime = Time.time - value; }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_StartTime = Time.time;
        }

        /// <summary>
        /// The delay is ignored and play starts at once, while Unity waits out the delay first.
        /// </summary>
        public void Play(ulong delay)
        {
            Play();
        }

        public void PlayDelayed(float delay)
        {
            Play();
        }

        /// <summary>
        /// Nothing starts and isPlaying is left as it was, while Unity plays the clip over whatever
        /// the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class Microphone
    {
        public static string[] devices
        {
            get { return new string[0]; }
        }

        // No microphone on this machine: nothing is recorded.
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            return null;
        }

        public static void End(string deviceName)
        {
        }

        public static bool IsRecording(string deviceName)
        {
            return false;
        }

        public static int GetPosition(string deviceName)
        {
            return 0;
        }

        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = 0;
            maxFreq = 0;
        }
    }
}

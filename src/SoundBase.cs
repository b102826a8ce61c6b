using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One channel of sound (effects, background music, car-girl voices) on its own AudioSource.
/// Clips are loaded once from Resources "Sound/&lt;name&gt;". The channel volume is set from the
/// settings (total x channel volume); a Play volume of -1 means the channel volume.
/// </summary>
public class SoundBase : MonoBehaviour
{
    public const string SOUND_PATH = "Sound/";

    protected float m_Volume = 1f;
    protected AudioSource m_AudioSource;
    private Dictionary<string, AudioClip> m_ClipMap = new Dictionary<string, AudioClip>();

    protected virtual void Awake()
    {
        m_AudioSource = gameObject.GetComponent<AudioSource>();
        if (m_AudioSource == null)
        {
            m_AudioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    protected AudioClip LoadClip(string vName)
    {
        AudioClip vClip;
        if (!m_ClipMap.TryGetValue(vName, out vClip) || vClip == null)
        {
            vClip = Resources.Load(SOUND_PATH + vName, typeof(AudioClip)) as AudioClip;
            if (vClip == null)
            {
                LogManager.LogWarning("no sound " + vName);
                return null;
            }
            m_ClipMap[vName] = vClip;
        }
        return vClip;
    }

    public float GetVolume()
    {
        return m_Volume;
    }

    public virtual void SetVolume(float vVolume)
    {
        m_Volume = vVolume;
        m_AudioSource.volume = vVolume;
    }

    public virtual void Stop()
    {
        m_AudioSource.Stop();
    }
}

/// <summary>
/// Sound names used as constants beside SoundID.
/// </summary>
public class SoundInfo
{
    public const string Button_StartGame = "Button_StartGame";
}

/// <summary>
/// Background music ids that are not scene ids (PlaySoundBackground takes either).
/// </summary>
public enum GameSoundPath
{
    SOUND_BACK_GROUND_LOGIN = 1,
}

using UnityEngine;

/// <summary>
/// The car girls' voice lines; a new line cuts the one still playing.
/// </summary>
public class SoundGirls : SoundBase
{
    public void Play(string vName, float vVolume = -1f)
    {
        AudioClip vClip = LoadClip(vName);
        if (vClip == null)
        {
            return;
        }
        m_AudioSource.Stop();
        m_AudioSource.clip = vClip;
        m_AudioSource.loop = false;
        m_AudioSource.volume = vVolume < 0f ? m_Volume : vVolume;
        m_AudioSource.Play();
    }
}

using UnityEngine;

/// <summary>
/// Short effect sounds (buttons, rewards, race events); several may sound at once.
/// </summary>
public class SoundEffect : SoundBase
{
    /// <summary>
    /// vVolume -1 plays at the channel volume; vPitch changes the speed (engine and overtake sounds).
    /// </summary>
    public void Play(string vName, float vVolume = -1f, float vPitch = 1f)
    {
        AudioClip vClip = LoadClip(vName);
        if (vClip == null)
        {
            return;
        }
        m_AudioSource.pitch = vPitch;
        m_AudioSource.PlayOneShot(vClip, vVolume < 0f ? m_Volume : vVolume);
    }

    /// <summary>
    /// Stops once the effects still sounding have had their time (SoundManager waits 2 s first).
    /// </summary>
    public void StopSafety()
    {
        m_AudioSource.Stop();
    }
}

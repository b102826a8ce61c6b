using UnityEngine;

/// <summary>
/// Looping background music: one track per scene id ("Sound/Background/&lt;id&gt;"; 1000 is the
/// main menu), plus the car-girl and car-upgrade screens' tracks. Asking for the track already
/// playing does not restart it.
/// </summary>
public class SoundBackground : SoundBase
{
    private string m_CurrentName = string.Empty;

    private void PlayLoop(string vName)
    {
        if (vName == m_CurrentName && m_AudioSource.isPlaying)
        {
            return;
        }
        AudioClip vClip = LoadClip(vName);
        if (vClip == null)
        {
            return;
        }
        m_CurrentName = vName;
        m_AudioSource.clip = vClip;
        m_AudioSource.loop = true;
        m_AudioSource.volume = m_Volume;
        m_AudioSource.Play();
    }

    public void PlaySoundBackground(long vID)
    {
        PlayLoop("Background/" + vID);
    }

    public void PlayGrilSoundBackground()
    {
        PlayLoop("Background/Girl");
    }

    public void PlayUnitSoundBackground()
    {
        PlayLoop("Background/Unit");
    }

    public override void Stop()
    {
        base.Stop();
        m_CurrentName = string.Empty;
    }
}

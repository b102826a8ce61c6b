/*
 * Stops the effect and background sound channels, either both at once or with effects stopped
 * after a delay.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : Controller {
	private static SoundManager m_Instance;
	public SoundEffect m_SoundEffect;
	public SoundBackground m_SoundBackground;
	public SoundGirls m_SoundGirls;
	
	
	public static SoundManager Singleton(){
		
		return m_Instance;
	}
	
	void Awake(){
		m_Instance = this;
		
		
	}
	
	public void StopAll(){
		m_SoundEffect.Stop();
		
		m_SoundBackground.Stop();
	}
	
	/// <summary>
	/// Stops background music immediately, but effects only after a two-second coroutine, so a
	/// sound already playing can finish. The girls channel is left playing.
	/// </summary>
	public void StopAllSafety(){
		
		StartCoroutine(StopSoundEffectSafety());
			
		m_SoundBackground.Stop();
		
	}
	
	IEnumerator StopSoundEffectSafety(){
		yield return new WaitForSeconds(2.0f);
		
		m_SoundEffect.StopSafety();
		
		yield break;
	}
}

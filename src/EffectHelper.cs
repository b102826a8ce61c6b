/*
 * Helpers that apply one operation to every active ParticleSystem under a GameObject, the object
 * itself included.
 */
using UnityEngine;

public class EffectHelper {

	/// <summary>
	/// Calls SetActive only when activeInHierarchy differs, and returns whether it did. An object
	/// inactive only because of its parent still gets SetActive(true) and a true result.
	/// </summary>
	public static bool setActive(GameObject target, bool on)
	{
        	if(target.activeInHierarchy != on)
		{
			target.SetActive(on);
			return true;
		}
		return false;
	}
	
	public static void play(GameObject target)
	{
		ParticleSystem[] t = target.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in t)
		{
			// Play(true) and Stop(true) also act on child systems.
			p.Play(true);
		}
	}
	
	/// <summary>
	/// True as soon as any system is playing; false for an object with no systems.
	/// </summary>
	public static bool isPlaying(GameObject target)
	{
		ParticleSystem[] t = target.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in t)
		{
			if(p.isPlaying)
			{
				return true;
			}
		}
		return false;
	}

	public static void stop(GameObject target)
	{
		ParticleSystem[] t = target.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in t)
		{
			p.Stop(true);
		}
	}

	/// <summary>
	/// Returns -1 if any system loops, 0 if there are no systems, and otherwise the longest
	/// duration: durations 1.5 and 2 give 2.
	/// </summary>
	public static float getDuration(GameObject target)
	{
		ParticleSystem[] t = target.GetComponentsInChildren<ParticleSystem>();
		float duration = 0;
		float[] array = new float[t.Length];
		for(int i=0; i < t.Length; i++)
		{
			if(t[i].loop)
			{
				duration = -1;
				break;
			}
			else
			{
				array[i] = t[i].duration;
			}
			duration = getMaxValue(array);
		}

		return duration;
	}

	public static void scaleStartSize(GameObject target, float scale)
	{
		ParticleSystem[] array = target.GetComponentsInChildren<ParticleSystem>();
		for(int i=0; i<array.Length; i++)
			array[i].startSize *= scale;

	}

	private static float getMaxValue(float[] array)
	{
		float temp = array[0];
		for(int i = 0; i < array.Length; i++)
		{
			if(temp < array[i])
				temp = array[i];
		}
		return temp;
	}
} 

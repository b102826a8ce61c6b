/*
 * Serializable grouping of an audio clip, its volume and the source playing it.
 */
using System;
using UnityEngine;
[Serializable]
public class StructAudioEngine
{
	public AudioClip Target;
	public float Volume;
	public AudioSource AudioPlayer;
}

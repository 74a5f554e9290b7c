/*
 * Starts an AudioSource, taken from a given object or passed directly, and does nothing when no
 * source is there.
 */
using UnityEngine;

public static class SoundControl
{
	public static void PlayEffects(GameObject obj)
	{
		AudioSource src = (AudioSource)obj.GetComponent(typeof(AudioSource));
		if (src != null)
		{
			src.Play();
		}
	}

	public static void PlaySound2D(AudioSource src)
	{
		if (src != null)
		{
			src.Play();
		}
	}
}

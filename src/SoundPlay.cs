/*
 * Plays the sound effects attached to its object when it starts.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
	public virtual void Start()
	{
		SoundControl.PlayEffects( gameObject );
	}

	public virtual void Main() {  }
}

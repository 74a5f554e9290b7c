using UnityEngine;

public partial class EnemyControl
{
	/// <summary>
	/// Turns on or off what an unseen enemy need not run: its Animator.
	/// </summary>
	void EnableComponents(bool yes)
	{
		Animator a = (Animator)GetComponentInChildren(typeof(Animator));
		if (a != null) a.enabled = yes;
	}
}

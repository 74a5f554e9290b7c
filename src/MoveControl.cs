using System;
using UnityEngine;

[Serializable]
public class MoveControl : MonoBehaviour
{
	public LayerMask colliderMask;

	/// <summary>
	/// Moves by speed * speedMove * Time.deltaTime unless a collider of the mask stands in that
	/// step. The step is tested from half a unit above the object's base and half a unit further,
	/// so the floor it stands on does not stop a level step but does stop it from sinking, and it
	/// keeps that far from walls.
	/// </summary>
	public virtual void Run(Vector3 speed, float speedMove)
	{
		Vector3 step = speed * speedMove * Time.deltaTime;
		RaycastHit hit;
		if (step == Vector3.zero)
		{
			return;
		}
		if (!Physics.Raycast(transform.position + Vector3.up * 0.5f, step, out hit, step.magnitude + 0.5f, colliderMask))
		{
			transform.position += step;
		}
	}
}

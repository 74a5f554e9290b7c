using System;
using UnityEngine;

[Serializable]
public class GUIBarControl : MonoBehaviour
{
	private Vector3 fullScale;

	public virtual void Awake()
	{
		Init();
	}

	/// <summary>
	/// Keeps the bar's full size; ScaleProgressBar shortens it from there.
	/// </summary>
	public virtual void Init()
	{
		fullScale = transform.localScale;
	}

	public virtual void ScaleProgressBar(float percent)
	{
		Vector3 scale = fullScale;
		scale.x = fullScale.x * Mathf.Clamp(percent, 0, 100) / 100;
		transform.localScale = scale;
	}
}

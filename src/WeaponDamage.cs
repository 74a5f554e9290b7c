using System;
using UnityEngine;

[Serializable]
public class WeaponDamage
{
	public float minValue = 1;
	public float maxValue = 1;
	public int magical;
	internal float power = 1;

	public virtual void SetValues(WeaponDamage other)
	{
		minValue = other.minValue;
		maxValue = other.maxValue;
		magical = other.magical;
	}

	/// <summary>
	/// Multiplies what this damage deals; the shown minimum and maximum stay as they are.
	/// </summary>
	public virtual void SetPower(float p)
	{
		power = p;
	}

	public virtual float GetMinValue()
	{
		return minValue;
	}

	public virtual float GetMaxValue()
	{
		return maxValue;
	}

	/// <summary>
	/// What one hit deals: a value between the minimum and the maximum, times the power.
	/// </summary>
	public virtual float GetValue()
	{
		return UnityEngine.Random.Range(minValue, maxValue) * power;
	}
}

using System;
using System.Globalization;
using UnityEngine;

public static class GameUtils
{
	/// <summary>
	/// Stored numbers carry a set feature: a number v goes through a setter as -v - 1, so the sign
	/// marks it. A plain non-negative value, such as a declared start value, reads back as itself.
	/// </summary>
	public static int SetInt(int v)
	{
		return -v - 1;
	}

	public static int GetInt(int s)
	{
		return (s < 0) ? (-s - 1) : s;
	}

	public static float SetFloat(float v)
	{
		return -v - 1;
	}

	public static float GetFloat(float s)
	{
		return (s < 0) ? (-s - 1) : s;
	}

	public static int FloatToInt(float f)
	{
		return (int) f;
	}

	public static string LongFloatToStr(float f)
	{
		return ((long) f).ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Seconds as "m:ss"; 75 gives "1:15".
	/// </summary>
	public static string TimeToStr(float seconds)
	{
		int s = FloatToInt(seconds);
		return (s / 60) + ":" + (s % 60).ToString("00");
	}

	public static void SetVisible(GameObject obj, bool visible)
	{
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
	}

	public static GameObject CloneGameObject(GameObject obj)
	{
		GameObject clone = null;
		if (obj == null)
		{
			return null;
		}
		clone = UnityEngine.Object.Instantiate(obj, obj.transform.position, obj.transform.rotation);
		clone.transform.SetParent(obj.transform.parent);
		clone.name = obj.name;
		return clone;
	}
}

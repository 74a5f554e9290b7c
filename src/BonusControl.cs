using UnityEngine;

/// <summary>
/// Booster bonuses and their timers. Bonuses 1 to 7 are timed; the others act at once.
/// </summary>
public static class BonusControl
{
	const float bonusTime = 300;
	static float[] timers = new float[8];
	static int selectedBonus = -1;

	public static void SelectBonus(int bonus)
	{
		selectedBonus = bonus;
	}

	public static void ActivateSelectedBonus()
	{
		if (IsBonusTimer(selectedBonus))
		{
			timers[selectedBonus] = bonusTime;
		}
	}

	public static bool IsBonusTimer(int bonus)
	{
		return bonus >= 1 && bonus < timers.Length;
	}

	public static bool IsBonusActive(int bonus)
	{
		return IsBonusTimer(bonus) && timers[bonus] > 0;
	}

	public static bool IsSelectedBonusActivated()
	{
		return IsBonusActive(selectedBonus);
	}

	/// <summary>
	/// Seconds left of the selected bonus.
	/// </summary>
	public static float GetSelectedBonusTimer()
	{
		return IsBonusActive(selectedBonus) ? timers[selectedBonus] : 0;
	}

	/// <summary>
	/// Runs the timers down by the game time that passed.
	/// </summary>
	public static void RunTimers(float seconds)
	{
		for (int i = 0; i < timers.Length; i++)
		{
			timers[i] = Mathf.Clamp(timers[i] - seconds, 0, bonusTime);
		}
	}
}

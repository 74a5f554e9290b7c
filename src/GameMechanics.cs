public static class GameMechanics
{
	/// <summary>
	/// XP at which a level ends: 100 for level 1, 300 for level 2, 600 for level 3.
	/// </summary>
	public static float GetPlayerXP(int level)
	{
		return (level <= 0) ? 0 : 100 * level * (level + 1) / 2;
	}

	public static float GetStartMoney()
	{
		return 100;
	}

	public static float GetStartBlueDiamonds()
	{
		return 2;
	}

	public static int GetStartPlayerLevel()
	{
		return 1;
	}

	/// <summary>
	/// One rank for every 5 stars.
	/// </summary>
	public static int GetPlayerRank(int stars)
	{
		return stars / 5;
	}
}

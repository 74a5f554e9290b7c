using UnityEngine;

public static class GameDebug
{
	public static bool IsDebugBuild()
	{
		return Debug.isDebugBuild;
	}

	public static bool IsBetaBuild()
	{
#if BETA
		return true;
#else
		return false;
#endif
	}
}

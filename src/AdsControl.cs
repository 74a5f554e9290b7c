using UnityEngine;

/// <summary>
/// Video ad counters for the analytics; no ad is shown here.
/// </summary>
public static class AdsControl
{
	public static int showedCount;
	public static int finishedCount;
	public static int notReadyCount;
	public static int skippedCount;
	public static int failedCount;

	public static void ResetStats()
	{
		showedCount = 0;
		finishedCount = 0;
		notReadyCount = 0;
		skippedCount = 0;
		failedCount = 0;
	}

	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}

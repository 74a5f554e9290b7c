/*
 * Reports an achievement as fully complete through Unity's Social API.
 */
using UnityEngine;

public static class AndroidGameServices
{
	public static void UnlockAchievement(string id)
	{
		Social.ReportProgress(id, 100.0, null);
	}
}

// Stand-in for the game template's analytics reporter (AnalyticsManager): each report is written
// to the log.
using UnityEngine;

public static class AnalyticsManager
{
	public static void KupioMoc(int world, int level, string power)
	{
		Debug.Log("AnalyticsManager.KupioMoc " + world + "," + level + " " + power);
	}

	public static void LevelPassed(int world, int level, int result, int score, int left, bool timeMission)
	{
		Debug.Log("AnalyticsManager.LevelPassed " + world + "," + level + " " + result + " score " + score + " left " + left + " time " + timeMission);
	}

	public static void NewStar(int world, int level, int stars)
	{
		Debug.Log("AnalyticsManager.NewStar " + world + "," + level + " " + stars);
	}
}

using UnityEngine;

/// <summary>
/// Settings and state shared by the scenes. GlobalDataFile saves the cross-world values.
/// </summary>
public static class GlobalData
{
	public static int seed;

	public static int worldID;

	public static bool isTutorial;

	/// <summary>
	/// Bought map size, 0 to 2: a world is (mapSizeLevel + 2) * 4 chunks wide.
	/// </summary>
	public static int mapSizeLevel;

	public static InterludeType interludeType;

	public static bool firstOpenGame = true;

	public static int coins;

	public static int gems;

	public static bool[] mountUnlockArray = new bool[8];

	public static AchievementManager achievementManager;

	public static DailyBonusController dailyBonusController = new DailyBonusController();

	public static LimitSalesController limitSalesController = new LimitSalesController();

	public static int resetTimes;

	public static bool isOnline;

	public static bool isAdFree;

	public static bool showIndicator = true;

	public static bool showNotification = true;

	public static bool soundSwitch = true;

	/// <summary>
	/// Reads the values kept in PlayerPrefs: the first-open flag and the skill reset count.
	/// </summary>
	public static void InitialSettings()
	{
		firstOpenGame = PlayerPrefs.GetInt("FirstOpen", 1) != 0;
		resetTimes = PlayerPrefs.GetInt("Reset", 0);
	}
}

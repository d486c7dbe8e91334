using System;
using System.Collections.Generic;

/// <summary>
/// Reads the Achievements table into a new GlobalData.achievementManager. A record is
/// "Kind|name|typeParam|3 targets|3 MoneyTypes|3 bonuses|description", Kind being Kill, Fabricate
/// or BlockBreak; the lists are comma-separated.
/// </summary>
public static class AchievementFileReader
{
	/// <summary>
	/// False when the table is missing. The counters start at zero; GlobalDataFile.Init restores
	/// the saved ones.
	/// </summary>
	public static bool SetAchievementAttribute()
	{
		List<string> lines = DataReader.ReadLines("Achievements");
		if (lines == null)
		{
			return false;
		}
		AchievementManager manager = new AchievementManager(lines.Count);
		for (int i = 0; i < lines.Count; i++)
		{
			string[] f = lines[i].Split('|');
			int typeParam = int.Parse(f[2]);
			int[] amounts = Array.ConvertAll(f[3].Split(','), int.Parse);
			MoneyType[] moneyTypes = Array.ConvertAll(f[4].Split(','), s => (MoneyType)Enum.Parse(typeof(MoneyType), s));
			int[] bonuses = Array.ConvertAll(f[5].Split(','), int.Parse);
			switch (f[0])
			{
			case "Kill":
				manager.achievementArray[i] = new AchievementKill(f[1], f[6], typeParam, amounts, moneyTypes, bonuses);
				break;
			case "Fabricate":
				manager.achievementArray[i] = new AchievementFabricate(f[1], f[6], typeParam, amounts, moneyTypes, bonuses);
				break;
			default:
				manager.achievementArray[i] = new AchievementBlockBreak(f[1], f[6], typeParam, amounts, moneyTypes, bonuses);
				break;
			}
		}
		GlobalData.achievementManager = manager;
		return true;
	}
}

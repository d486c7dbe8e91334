/*
 * Init and SaveData mirror each other: every tag SaveData writes is read back by Init under the
 * same name, and the arrays keep a fixed slot order, so a new value means changing both. Init
 * reads tags without checking they exist, except the achievement group, which SaveData writes only
 * when an achievement manager exists.
 */
using System;
using System.IO;
using LibNbt;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Keeps the values shared by all worlds (money, bought map size, settings, unlocked mounts,
/// achievement tiers and counters) in the NBT file GlobalData.dat under
/// Application.persistentDataPath.
/// </summary>
public static class GlobalDataFile
{
	private static string FilePath
	{
		// Kept beside SaveHelper's "saves" folder, not inside it, so it is separate from every
		// world.
		get { return Path.Combine(Application.persistentDataPath, "GlobalData.dat"); }
	}

	/// <summary>
	/// Loads the file into GlobalData and the achievement manager; without a file the current
	/// values stay.
	/// </summary>
	public static void Init()
	{
		if (!File.Exists(FilePath))
		{
			return;
		}
		NbtFile file = new NbtFile();
		file.LoadFile(FilePath);
		NbtCompound root = file.RootTag;
		GlobalData.coins = root.Get<NbtInt>("coins").Value;
		GlobalData.gems = root.Get<NbtInt>("gems").Value;
		GlobalData.mapSizeLevel = root.Get<NbtInt>("mapSizeLevel").Value;
		byte[] settings = root.Get<NbtByteArray>("settings").Value;
		// The slot order isAdFree, showIndicator, showNotification, soundSwitch must match the
		// array built in SaveData. Any non-zero byte means on.
		GlobalData.isAdFree = settings[0] != 0;
		GlobalData.showIndicator = settings[1] != 0;
		GlobalData.showNotification = settings[2] != 0;
		GlobalData.soundSwitch = settings[3] != 0;
		byte[] mounts = root.Get<NbtByteArray>("mounts").Value;
		// Bounded by both lengths, so a file with more or fewer mounts than mountUnlockArray still
		// loads. Extra saved entries are ignored, and missing ones keep their current value.
		for (int i = 0; i < mounts.Length && i < GlobalData.mountUnlockArray.Length; i++)
		{
			GlobalData.mountUnlockArray[i] = mounts[i] != 0;
		}
		AchievementManager manager = GlobalData.achievementManager;
		// The levels tag stands for the whole group: kills, crafts and breaks are written together
		// with it, and Init reads them without a check.
		if (manager != null && root.Get<NbtIntArray>("achievementLevels") != null)
		{
			int[] levels = root.Get<NbtIntArray>("achievementLevels").Value;
			for (int i = 0; i < levels.Length && i < manager.achievementArray.Length; i++)
			{
				manager.achievementArray[i].Level = levels[i];
			}
			Copy(root.Get<NbtIntArray>("kills").Value, manager.killAmountArray);
			Copy(root.Get<NbtIntArray>("crafts").Value, manager.craftItemAmountArray);
			Copy(root.Get<NbtIntArray>("breaks").Value, manager.breakedBlockAmountArray);
		}
	}

	public static void SaveData()
	{
		NbtCompound root = new NbtCompound("global");
		root.Tags.Add(new NbtInt("coins", GlobalData.coins));
		root.Tags.Add(new NbtInt("gems", GlobalData.gems));
		root.Tags.Add(new NbtInt("mapSizeLevel", GlobalData.mapSizeLevel));
		root.Tags.Add(new NbtByteArray("settings", new byte[4]
		{
			(byte)(GlobalData.isAdFree ? 1 : 0),
			(byte)(GlobalData.showIndicator ? 1 : 0),
			(byte)(GlobalData.showNotification ? 1 : 0),
			(byte)(GlobalData.soundSwitch ? 1 : 0)
		}));
		// One byte per mount in mountUnlockArray order, 1 for unlocked.
		root.Tags.Add(new NbtByteArray("mounts", Array.ConvertAll(GlobalData.mountUnlockArray, b => (byte)(b ? 1 : 0))));
		AchievementManager manager = GlobalData.achievementManager;
		if (manager != null)
		{
			root.Tags.Add(new NbtIntArray("achievementLevels", Array.ConvertAll(manager.achievementArray, a => a.Level)));
			root.Tags.Add(new NbtIntArray("kills", manager.killAmountArray));
			root.Tags.Add(new NbtIntArray("crafts", manager.craftItemAmountArray));
			root.Tags.Add(new NbtIntArray("breaks", manager.breakedBlockAmountArray));
		}
		// Makes sure the folder exists before the file is created. It changes nothing when the
		// folder is already there.
		Directory.CreateDirectory(Application.persistentDataPath);
		new NbtFile(root).SaveFile(FilePath);
	}

	private static void Copy(int[] saved, int[] counters)
	{
		// Copies only the overlap. Five saved values into eight counters fill the first five and
		// leave three unchanged; eight into five drop the last three.
		Array.Copy(saved, counters, Math.Min(saved.Length, counters.Length));
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the tables the game scene needs when a world starts, and splits the text files in
/// Resources into records for every table reader.
/// </summary>
public static class DataReader
{
	/// <summary>
	/// Experience needed to pass each level, indexed by level 0 to SkillManager.MAX_LEVEL.
	/// </summary>
	public static int[] levelUpExperience;

	/// <summary>
	/// False when a table is missing. The experience table also goes to the player's skill manager,
	/// the mount table to the world's mount slots, the dungeon table to the world's portals.
	/// </summary>
	public static bool ReadInitialData()
	{
		List<string> lines = ReadLines("LevelExperience");
		if (lines == null || lines.Count <= SkillManager.MAX_LEVEL)
		{
			return false;
		}
		levelUpExperience = new int[lines.Count];
		foreach (string line in lines)
		{
			string[] f = Split(line);
			levelUpExperience[int.Parse(f[0])] = int.Parse(f[1]);
		}
		World world = MonoInstance<World>.instance;
		if (world != null && world.player != null && world.player.skillManager != null)
		{
			world.player.skillManager.SetLevelUpExperience(levelUpExperience);
		}
		List<DungeonInfo> dungeons = ReadDungeonInfos();
		if (dungeons == null)
		{
			return false;
		}
		if (world != null && world.portalController != null)
		{
			world.portalController.SetDungeonInfos(dungeons);
		}
		return world == null || world.tamedEntityManager == null || ReadTamedEntitys(world.tamedEntityManager.entitiesCanBeTamed);
	}

	/// <summary>
	/// The mount table ("slot AnimalType price MoneyType maxFavor succeedFavor feedItems", the feed
	/// item ids comma-separated) into the slots, each with its FeedController. False when missing.
	/// </summary>
	public static bool ReadTamedEntitys(TamedEntity[] slots)
	{
		List<string> lines = ReadLines("Mounts");
		if (lines == null)
		{
			return false;
		}
		foreach (string line in lines)
		{
			string[] f = Split(line);
			TamedEntity entity = new TamedEntity();
			entity.id = (int)(AnimalType)System.Enum.Parse(typeof(AnimalType), f[1]);
			entity.price = int.Parse(f[2]);
			entity.moneyType = (MoneyType)System.Enum.Parse(typeof(MoneyType), f[3]);
			entity.maxSummoningFavorability = int.Parse(f[4]);
			entity.summoningSucceedFavorability = int.Parse(f[5]);
			entity.feedController = new FeedController(entity, new List<int>(System.Array.ConvertAll(f[6].Split(','), int.Parse)));
			slots[int.Parse(f[0])] = entity;
		}
		return true;
	}

	/// <summary>
	/// The dungeon table ("description|biomeID|monsterID|levelLimit|id:count,...|id:count:percent,...
	/// |coinRewards|health|damage|defense ratio"); null when it is missing.
	/// </summary>
	public static List<DungeonInfo> ReadDungeonInfos()
	{
		List<string> lines = ReadLines("Dungeons");
		if (lines == null)
		{
			return null;
		}
		List<DungeonInfo> dungeons = new List<DungeonInfo>();
		foreach (string line in lines)
		{
			string[] f = line.Split('|');
			DungeonInfo dungeon = new DungeonInfo();
			dungeon.description = f[0];
			dungeon.biomeID = int.Parse(f[1]);
			dungeon.monsterID = int.Parse(f[2]);
			dungeon.levelLimit = int.Parse(f[3]);
			dungeon.consumableItems = new List<DungeonInfo.ItemUnion>();
			foreach (string item in f[4].Split(','))
			{
				string[] n = item.Split(':');
				dungeon.consumableItems.Add(new DungeonInfo.ItemUnion(int.Parse(n[0]), int.Parse(n[1])));
			}
			dungeon.dropoutItems = new List<DropoutUnion>();
			foreach (string item in f[5].Split(','))
			{
				string[] n = item.Split(':');
				dungeon.dropoutItems.Add(new DropoutUnion(int.Parse(n[0]), int.Parse(n[1]), int.Parse(n[2])));
			}
			dungeon.coinRewards = int.Parse(f[6]);
			dungeon.healthRadio = float.Parse(f[7], System.Globalization.CultureInfo.InvariantCulture);
			dungeon.damageRadio = float.Parse(f[8], System.Globalization.CultureInfo.InvariantCulture);
			dungeon.defenseRadio = float.Parse(f[9], System.Globalization.CultureInfo.InvariantCulture);
			dungeons.Add(dungeon);
		}
		return dungeons;
	}

	/// <summary>
	/// The shop catalog ("id itemID amount MoneyType price level", ids counting from 0 in order); an
	/// offer with a level above 0 waits for that player level.
	/// </summary>
	public static ShopEntry[] ReadShopEntrys()
	{
		List<string> lines = ReadLines("Shop");
		ShopEntry[] entrys = new ShopEntry[lines.Count];
		for (int i = 0; i < entrys.Length; i++)
		{
			string[] f = Split(lines[i]);
			int level = int.Parse(f[5]);
			IShopPrecondition precondition = level > 0 ? (IShopPrecondition)new ShopLevelPrecondition(level) : new ShopPrecondition();
			entrys[i] = new ShopEntry(int.Parse(f[0]), int.Parse(f[1]), int.Parse(f[2]), (MoneyType)System.Enum.Parse(typeof(MoneyType), f[3]), int.Parse(f[4]), precondition);
		}
		return entrys;
	}

	/// <summary>
	/// The records of the text file Resources/name: trimmed lines, without blank lines and lines
	/// starting with #. Null when the file is missing.
	/// </summary>
	public static List<string> ReadLines(string name)
	{
		TextAsset asset = Resources.Load(name) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		List<string> lines = new List<string>();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length > 0 && line[0] != '#')
			{
				lines.Add(line);
			}
		}
		return lines;
	}

	/// <summary>
	/// Fields of a record separated by spaces or tabs.
	/// </summary>
	public static string[] Split(string line)
	{
		return line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
	}
}

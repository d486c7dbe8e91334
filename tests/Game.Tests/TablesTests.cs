/*
 * Loads the data tables through the readers the world start uses and checks sample rows from each.
 * It also checks the block rules built from those tables, the counting and tiers of achievements,
 * the saving of money and achievement progress, and that items, blocks and recipes refer to one
 * another consistently. Every test calls Host.Reset first, so each one begins with no tables
 * loaded. LoadAll runs Readers in their listed order, and the missing-file check goes through that
 * same list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TablesTests
{
	// The readers in the order World.Awake (then World.Init) runs them, with the table each reads.
	static readonly (string table, Func<bool> read)[] Readers =
	{
		("Achievements", AchievementFileReader.SetAchievementAttribute),
		("Money", MoneyFileReader.SetConsumableMoney),
		("Items", ItemFileReader.SetItemDrawing),
		("Strings", GlobalStringManager.Initialize),
		("Blocks", () => { bool ok = Block.InitializeAllBlocks(); Block.InitBlockPropertys(); Item.Init(); return ok; }),
		("Recipes", CompundTable.Init),
		("LevelExperience", DataReader.ReadInitialData),
	};

	static void LoadAll()
	{
		// The table name labels the assertion, so a failure names the table whose reader returned
		// false.
		foreach (var r in Readers) Assert.True(r.read(), r.table);
	}

	[Fact]
	public void TablesLoadInWorldOrderAndFailWhenMissing()
	{
		Host.Reset();
		LoadAll();
		Assert.Equal(6, GlobalData.achievementManager.achievementArray.Length);
		Assert.Equal(8, Item.GetItemPrice(275));
		Assert.Equal("hoe", Item.itemList[265].name);
		Assert.Equal("You can only sleep at night.", GlobalStringManager.dict["error_sleep_day"]);
		Assert.Equal(BlockType.Dirt, Block.dirt.type);
		Assert.Equal("Dirt", Item.itemList[22].name); // Item.Init adds the plain blocks
		Assert.Equal(273, CompundTable.recipeList[2].productID);
		Assert.Equal(3100, DataReader.levelUpExperience[SkillManager.MAX_LEVEL]);
		foreach (var r in Readers)
		{
			Host.RegisterResource(r.table, null); // Resources.Load now returns null, as for a missing file
			// Each table is removed only after the earlier ones have loaded, so each false comes
			// from that table's own missing file.
			Assert.False(r.read(), r.table);
		}
	}

	[Fact]
	public void BlockRulesFollowTheirType()
	{
		Host.Reset();
		LoadAll();
		// Stone is solid, an obstacle and not replaceable; water is replaceable and neither solid
		// nor an obstacle.
		Assert.True(Block.IsSolid(BlockType.Stone) && Block.IsObstacle(BlockType.Stone));
		Assert.False(Block.stone.IsReplaceable());
		Assert.True(Block.air.IsReplaceable() && Block.blocks[(int)BlockType.Water].IsReplaceable());
		Assert.False(Block.IsSolid(BlockType.Water) || Block.IsObstacle(BlockType.Water));
		Assert.True(Block.blocks[(int)BlockType.WaterStill].NeedUpdate());
		Assert.False(Block.dirt.NeedUpdate());
		Assert.Equal(1, (int)Block.grassland.type);
		// Grassland drops item 22, which is dirt's block id, bedrock drops -1, and a door's top
		// drops the WoodDoor item.
		Assert.Equal(22, Block.grassland.GetDropItem(0));
		Assert.Equal(22, Block.dirt.blockID);
		Assert.Equal((int)BlockType.Stone, Block.stone.GetDropItem(0));
		Assert.Equal(-1, Block.bedrock.GetDropItem(0));
		Assert.Equal((int)BlockType.WoodDoor, Block.blocks[(int)BlockType.WoodDoorTop].GetDropItem(0));
	}

	static Achievement Find(string name) => Array.Find(GlobalData.achievementManager.achievementArray, a => a.name == name);

	[Fact]
	public void AchievementsCountKillsCraftsAndBreaks()
	{
		Host.Reset();
		Assert.True(AchievementFileReader.SetAchievementAttribute());
		AchievementManager m = GlobalData.achievementManager;
		// Seven of each event feed three separate counters; Spider Slayer stays at 0/10 because
		// only wolves were counted.
		m.AddKillCount((int)AnimalType.wolf, 7);
		m.AddCraftItemCount(27, 7);
		m.AddBreakedBlockCount((int)BlockType.Stone, 7);
		Assert.IsType<AchievementKill>(Find("Wolf Hunter"));
		Assert.Equal("7/10", Find("Wolf Hunter").GetProgressStr());
		Assert.Equal("0/10", Find("Spider Slayer").GetProgressStr());
		Assert.Equal("7/10", Find("Carpenter").GetProgressStr());
		Assert.Equal("7/50", Find("Miner").GetProgressStr());
		Assert.Equal(0.7f, Find("Wolf Hunter").GetProgress(), 3);
		// At 7 of 10 nothing is complete; three more wolves complete the tier and leave an
		// unchecked achievement.
		Assert.False(m.HasUnchecked());
		m.AddKillCount((int)AnimalType.wolf, 3);
		Assert.True(Find("Wolf Hunter").CheckComplete() && m.HasUnchecked());
	}

	[Fact]
	public void AchievementTierMovesTargetAndEndsAfterThird()
	{
		Host.Reset();
		AchievementFileReader.SetAchievementAttribute();
		Achievement baker = Find("Baker");
		GlobalData.achievementManager.AddCraftItemCount(273, 30);
		Assert.Equal(1f, baker.GetProgress()); // 30 of 5 reads as full
		// Level selects the tier: at level 1 the 30 crafts complete it, at level 2 the target is
		// 50, and level 3 is past the last tier, giving an empty progress string and no
		// completion.
		baker.Level = 1;
		Assert.True(baker.CheckComplete());
		baker.Level = 2;
		Assert.Equal("30/50", baker.GetProgressStr());
		Assert.False(baker.CheckComplete());
		baker.Level = 3;
		Assert.Equal("", baker.GetProgressStr());
		Assert.False(baker.CheckComplete());
	}

	[Fact]
	public void GlobalDataSaveThenInitRestoresMoneyAndAchievements()
	{
		Host.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "TablesTests-" + Guid.NewGuid());
		// Saves go to a unique temporary folder, which the finally block deletes after clearing
		// the path.
		Application.persistentDataPath = dir;
		try
		{
			AchievementFileReader.SetAchievementAttribute();
			GlobalData.coins = 123; GlobalData.gems = 4;
			Find("Miner").Level = 1;
			GlobalData.achievementManager.AddBreakedBlockCount((int)BlockType.Stone, 70);
			GlobalDataFile.SaveData();
			GlobalData.coins = 0; GlobalData.gems = 0;
			AchievementFileReader.SetAchievementAttribute(); // the next start: fresh counters
			GlobalDataFile.Init();
			Assert.Equal((123, 4), (GlobalData.coins, GlobalData.gems));
			// Init restores the saved break count into the fresh counters, so Miner at level 1
			// shows 70 against its 200 target.
			Assert.Equal("70/200", Find("Miner").GetProgressStr());
		}
		finally
		{
			Application.persistentDataPath = null;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void ItemTableAgreesWithBlocksAndHardCodedIds()
	{
		Host.Reset();
		LoadAll();
		int first = Item.indicator.id;
		// The three coloured indicators take the ids straight after Item.indicator.
		Assert.Equal(new[] { first + 1, first + 2, first + 3 }, new[] { Item.indicatorRed.id, Item.indicatorYellow.id, Item.indicatorBlue.id });
		Assert.Equal((int)BlockType.WaterStill, Item.waterBucket.id);
		Assert.Equal(15, Item.GetItemProperty(25).burnTime); // Item.Init keeps the table's rows
		// Every item below id 256 must have a block, and every recipe's product and materials must
		// be items.
		foreach (Item item in Item.itemList)
			if (item != null && item.id < 256) Assert.NotNull(Block.blocks[item.id]);
		foreach (CompundTable.Recipe r in CompundTable.recipeList)
		{
			Assert.NotNull(Item.itemList[r.productID]);
			Assert.All(r.materialIDs, id => Assert.NotNull(Item.itemList[id]));
		}
	}
}

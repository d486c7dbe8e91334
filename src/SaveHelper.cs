/*
 * Init must run before CreateWorldFolder, and CreateWorldFolder before any load or save, because
 * the private Load and Save build paths from worldPath. Each Load method changes nothing when its
 * file is absent or the world is a tutorial. Otherwise it reads tags by the names its matching
 * Save method writes, so both sides of each pair must change together. Loading also pushes values
 * into singletons reached through MonoInstance.
 */
using System.Collections.Generic;
using System.IO;
using LibNbt;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// The save folders and the per-world files, all NBT: world.dat (clock, seed, base camp, map
/// markers, missions, the shop's offers, the unlocked mounts' favour and feeding, the selected
/// mount), player.dat (position, health, inventory, armour, level and skills, the mount ridden) and
/// tiles.dat (converters, portals). The chunks are written by ChunkProvider into the world folder's
/// "chunks" folder.
/// </summary>
public static class SaveHelper
{
	/// <summary>
	/// Set by Init, and CreateWorldFolder builds worldPath on it.
	/// </summary>
	public static string savePath;

	/// <summary>
	/// Set by CreateWorldFolder and used by every per-world Load and Save, so it names the world
	/// that is currently open.
	/// </summary>
	public static string worldPath;

	public static string chunkPath;

	public static void Init()
	{
		SaveHelper.savePath = Path.Combine(Application.persistentDataPath, "saves");
		Directory.CreateDirectory(SaveHelper.savePath);
	}

	public static void CreateWorldFolder(int worldID)
	{
		SaveHelper.worldPath = Path.Combine(SaveHelper.savePath, "world" + worldID);
		SaveHelper.chunkPath = Path.Combine(SaveHelper.worldPath, "chunks");
		// CreateDirectory also makes missing parent folders, so the world folder is created here
		// too. Folders that already exist are left as they are.
		Directory.CreateDirectory(SaveHelper.chunkPath);
	}

	/// <summary>
	/// A new world keeps what World set (timeTicks 300, the seed drawn in Awake, no base camp).
	/// </summary>
	public static void LoadWorldData(World world)
	{
		NbtCompound root = SaveHelper.Load("world.dat");
		if (root == null)
		{
			return;
		}
		// These tags are read unchecked, so a world.dat must hold everything SaveWorldData writes.
		world.timeTicks = root.Get<NbtInt>("timeTicks").Value;
		GlobalData.seed = root.Get<NbtInt>("seed").Value;
		world.isBaseCampGenerated = root.Get<NbtByte>("isBaseCampGenerated").Value != 0;
		// Read only when the tag is present and the manager exists, matching the conditional write
		// in SaveWorldData.
		NbtList indicators = root.Get<NbtList>("indicator");
		if (indicators != null && MonoInstance<IndicatorManager>.instance != null)
		{
			MonoInstance<IndicatorManager>.instance.SetNbtCompound(indicators);
		}
		int[] missions = root.Get<NbtIntArray>("missions").Value;
		List<MissionProgressUnion> progress = new List<MissionProgressUnion>();
		// Flat pairs of id and progress: [3, 5, 7, 0] gives mission 3 at 5 and mission 7 at 0. The
		// array length must be even.
		for (int i = 0; i < missions.Length; i += 2)
		{
			progress.Add(new MissionProgressUnion(missions[i], missions[i + 1]));
		}
		MonoInstance<MissionController>.instance.SetMissionProgress(progress);
		// Rebuilt from the tick count that SaveWorldData stores.
		world.shop.LastRefreshTime = new System.DateTime(root.Get<NbtLong>("shopTime").Value);
		int[] sales = root.Get<NbtIntArray>("shopSales").Value;
		byte[] soldOut = root.Get<NbtByteArray>("shopSoldOut").Value;
		// shopSales and shopSoldOut are parallel by slot. A -1 marks an empty slot, which is
		// skipped and keeps the shop's current entry.
		for (int i = 0; i < sales.Length; i++)
		{
			if (sales[i] >= 0)
			{
				world.shop.ResetSalesByID(i, sales[i], soldOut[i] != 0);
			}
		}
		// Only unlocked mounts were saved, so the other mounts keep their current state.
		foreach (NbtTag tag in root.Get<NbtList>("mounts").Tags)
		{
			NbtCompound mount = (NbtCompound)tag;
			world.tamedEntityManager.SetTamedEntity(mount.Get<NbtInt>("id").Value, mount.Get<NbtFloat>("favorability").Value, mount.Get<NbtInt>("feedItem").Value, mount.Get<NbtInt>("feedCount").Value, mount.Get<NbtInt>("feedPercentage").Value);
		}
		world.tamedEntityManager.SetSelect(root.Get<NbtInt>("selectedMount").Value);
	}

	public static void SaveWorldData(World world)
	{
		NbtCompound root = new NbtCompound("world");
		root.Tags.Add(new NbtInt("timeTicks", world.timeTicks));
		root.Tags.Add(new NbtInt("seed", GlobalData.seed));
		root.Tags.Add(new NbtByte("isBaseCampGenerated", (byte)(world.isBaseCampGenerated ? 1 : 0)));
		if (MonoInstance<IndicatorManager>.instance != null)
		{
			root.Tags.Add(MonoInstance<IndicatorManager>.instance.GetNbtCompound());
		}
		List<int> missions = new List<int>();
		foreach (MissionProgressUnion union in MonoInstance<MissionController>.instance.GetMissionProgress())
		{
			missions.Add(union.id);
			missions.Add(union.progress);
		}
		root.Tags.Add(new NbtIntArray("missions", missions.ToArray()));
		root.Tags.Add(new NbtLong("shopTime", world.shop.LastRefreshTime.Ticks));
		ShopEntry[] sales = world.shop.foregroundSaleEntrys;
		// Both arrays cover every slot, writing empty ones as -1 and 0, so their indices still
		// line up when loading.
		root.Tags.Add(new NbtIntArray("shopSales", System.Array.ConvertAll(sales, e => e == null ? -1 : e.id)));
		root.Tags.Add(new NbtByteArray("shopSoldOut", System.Array.ConvertAll(sales, e => (byte)(e != null && e.isSoldOut ? 1 : 0))));
		NbtList mounts = new NbtList("mounts", NbtTagType.TAG_Compound);
		foreach (TamedEntity entity in world.tamedEntityManager.entitiesCanBeTamed)
		{
			if (entity != null && entity.isUnlocked)
			{
				NbtCompound mount = new NbtCompound();
				mount.Tags.Add(new NbtInt("id", entity.id));
				mount.Tags.Add(new NbtFloat("favorability", entity.summoningFavorability));
				mount.Tags.Add(new NbtInt("feedItem", entity.feedController.currentFeedItem));
				mount.Tags.Add(new NbtInt("feedCount", entity.feedController.currentFeedCount));
				mount.Tags.Add(new NbtInt("feedPercentage", entity.feedController.feedPercentage));
				mounts.Tags.Add(mount);
			}
		}
		root.Tags.Add(mounts);
		root.Tags.Add(new NbtInt("selectedMount", world.tamedEntityManager.selectedEntity));
		SaveHelper.Save("world.dat", root);
	}

	/// <summary>
	/// A saved player starts where they were: the world's spawn position becomes the saved one. A
	/// ridden mount is made again there, tamed; InitPlayerPos seats the player on it.
	/// </summary>
	public static void LoadPlayerData(EntityPlayer player, ItemPackage itemPackage)
	{
		NbtCompound root = SaveHelper.Load("player.dat");
		if (root == null)
		{
			return;
		}
		// The saved position becomes the spawn point instead of moving the player directly.
		MonoInstance<World>.instance.playerSpawnPosition = new Vector3(root.Get<NbtFloat>("x").Value, root.Get<NbtFloat>("y").Value, root.Get<NbtFloat>("z").Value);
		player.health = root.Get<NbtFloat>("health").Value;
		itemPackage.SetNbtData(root.Get<NbtCompound>("package"));
		SkillManager skillManager = player.skillManager;
		skillManager.ResetExperience(root.Get<NbtInt>("level").Value, root.Get<NbtInt>("experience").Value);
		skillManager.SkillPoints = root.Get<NbtInt>("skillPoints").Value;
		int[] skills = root.Get<NbtIntArray>("skills").Value;
		SkillRoutes combat = skillManager.skillTree.combatSkills;
		combat.selected = skills[0];
		skillManager.enchantType = (EnchantType)skills[1];
		skillManager.magicType = (ProjectileType)skills[2];
		skillManager.gainType = (GainType)skills[3];
		// Skills array layout, shared with SavePlayerData: selected route, enchantType, magicType,
		// gainType, then each combat node level route by route, then each passive level. Two
		// routes of three nodes plus two passives give 4 + 6 + 2 = 12 entries. The current tree
		// must have the same shape as the saved one.
		int next = 4;
		foreach (List<NodeCombat> route in combat.routes)
		{
			foreach (NodeCombat node in route)
			{
				node.level = skills[next++];
			}
		}
		foreach (SkillNode node in skillManager.skillTree.passiveSkills)
		{
			node.level = skills[next++];
		}
		player.equipPackage.SetNbtData(root.Get<NbtCompound>("equip"));
		int riding = root.Get<NbtInt>("riding").Value;
		// A -1 means the player was not riding.
		if (riding >= 0)
		{
			// The saved id only serves to find an existing entity and read its animal type. A new
			// creature of that type is then created at the spawn point.
			EntityLiving mount = MonoInstance<EntityFactory>.instance.GetEntityByID(riding) as EntityLiving;
			player.ridingEntity = MonoInstance<AnimalCreator>.instance.Create(new AnimalCreateRequest(mount.animalType, MonoInstance<World>.instance.playerSpawnPosition, Quaternion.identity, 100f, -1));
			player.ridingEntity.isTamed = true;
			player.isRiding = true;
		}
	}

	public static void SavePlayerData(EntityPlayer player, ItemPackage itemPackage)
	{
		// The scene position is shifted by centerAxis before saving. For example, transform (10,
		// 64, -3) with centerAxis (512, 0, 512) stores (522, 64, 509). LoadPlayerData uses the
		// stored value as the spawn position unchanged.
		Vector3 position = player.transform.position + (Vector3)MonoInstance<World>.instance.centerAxis;
		NbtCompound root = new NbtCompound("player");
		root.Tags.Add(new NbtFloat("x", position.x));
		root.Tags.Add(new NbtFloat("y", position.y));
		root.Tags.Add(new NbtFloat("z", position.z));
		root.Tags.Add(new NbtFloat("health", player.health));
		root.Tags.Add(itemPackage.GetNbtData("package"));
		SkillManager skillManager = player.skillManager;
		root.Tags.Add(new NbtInt("level", skillManager.Level));
		root.Tags.Add(new NbtInt("experience", skillManager.ExpValue));
		root.Tags.Add(new NbtInt("skillPoints", skillManager.SkillPoints));
		// The first four entries are fixed. The loops then append node levels in the order
		// LoadPlayerData reads them back.
		List<int> skills = new List<int> { skillManager.skillTree.combatSkills.selected, (int)skillManager.enchantType, (int)skillManager.magicType, (int)skillManager.gainType };
		foreach (List<NodeCombat> route in skillManager.skillTree.combatSkills.routes)
		{
			skills.AddRange(route.ConvertAll(node => node.level));
		}
		skills.AddRange(skillManager.skillTree.passiveSkills.ConvertAll(node => node.level));
		root.Tags.Add(new NbtIntArray("skills", skills.ToArray()));
		root.Tags.Add(player.equipPackage.GetNbtData("equip"));
		// Stores the ridden creature's entityID, which LoadPlayerData looks up again, or -1 when
		// not riding.
		root.Tags.Add(new NbtInt("riding", player.isRiding ? player.ridingEntity.entityID : -1));
		SaveHelper.Save("player.dat", root);
	}

	public static void LoadTileEntities(ItemConverterController itemConverterCtrl, PortalController portalController)
	{
		NbtCompound root = SaveHelper.Load("tiles.dat");
		if (root == null)
		{
			return;
		}
		itemConverterCtrl.SetNbtData(root.Get<NbtCompound>("converters"));
		portalController.SetNbtData(root.Get<NbtCompound>("portals"));
	}

	public static void SaveTileEntities(ItemConverterController itemConverterCtrl, PortalController portalController)
	{
		NbtCompound root = new NbtCompound("tiles");
		root.Tags.Add(itemConverterCtrl.GetNbtData());
		root.Tags.Add(portalController.GetNbtData());
		SaveHelper.Save("tiles.dat", root);
	}

	/// <summary>
	/// The file's root, or null when there is none. The tutorial world is never read.
	/// </summary>
	private static NbtCompound Load(string fileName)
	{
		string path = Path.Combine(SaveHelper.worldPath, fileName);
		// A tutorial world always starts as new, since every loader returns early on null.
		if (MonoInstance<World>.instance.isTutorial || !File.Exists(path))
		{
			return null;
		}
		NbtFile file = new NbtFile();
		file.LoadFile(path);
		return file.RootTag;
	}

	private static void Save(string fileName, NbtCompound root)
	{
		// No folder is created here; the code relies on CreateWorldFolder having made worldPath.
		new NbtFile(root).SaveFile(Path.Combine(SaveHelper.worldPath, fileName));
	}
}

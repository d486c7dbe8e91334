using System.IO;
using LibNbt;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// The save folders and the per-world files, all NBT: world.dat (clock, seed, base camp, map
/// markers), player.dat (position, health, inventory, armour) and tiles.dat (converters, portals). The
/// chunks are written by ChunkProvider into the world folder's "chunks" folder.
/// </summary>
public static class SaveHelper
{
	public static string savePath;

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
		world.timeTicks = root.Get<NbtInt>("timeTicks").Value;
		GlobalData.seed = root.Get<NbtInt>("seed").Value;
		world.isBaseCampGenerated = root.Get<NbtByte>("isBaseCampGenerated").Value != 0;
		NbtList indicators = root.Get<NbtList>("indicator");
		if (indicators != null && MonoInstance<IndicatorManager>.instance != null)
		{
			MonoInstance<IndicatorManager>.instance.SetNbtCompound(indicators);
		}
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
		SaveHelper.Save("world.dat", root);
	}

	/// <summary>
	/// A saved player starts where they were: the world's spawn position becomes the saved one.
	/// </summary>
	public static void LoadPlayerData(EntityPlayer player, ItemPackage itemPackage)
	{
		NbtCompound root = SaveHelper.Load("player.dat");
		if (root == null)
		{
			return;
		}
		MonoInstance<World>.instance.playerSpawnPosition = new Vector3(root.Get<NbtFloat>("x").Value, root.Get<NbtFloat>("y").Value, root.Get<NbtFloat>("z").Value);
		player.health = root.Get<NbtFloat>("health").Value;
		itemPackage.SetNbtData(root.Get<NbtCompound>("package"));
		if (root.Get<NbtCompound>("equip") != null)
		{
			player.equipPackage.SetNbtData(root.Get<NbtCompound>("equip"));
		}
	}

	public static void SavePlayerData(EntityPlayer player, ItemPackage itemPackage)
	{
		Vector3 position = player.transform.position + (Vector3)MonoInstance<World>.instance.centerAxis;
		NbtCompound root = new NbtCompound("player");
		root.Tags.Add(new NbtFloat("x", position.x));
		root.Tags.Add(new NbtFloat("y", position.y));
		root.Tags.Add(new NbtFloat("z", position.z));
		root.Tags.Add(new NbtFloat("health", player.health));
		root.Tags.Add(itemPackage.GetNbtData("package"));
		root.Tags.Add(player.equipPackage.GetNbtData("equip"));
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
		new NbtFile(root).SaveFile(Path.Combine(SaveHelper.worldPath, fileName));
	}
}

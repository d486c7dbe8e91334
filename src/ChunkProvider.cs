using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Reads and writes chunks, one gzipped NBT file per chunk in SaveHelper.chunkPath: block ids,
/// metadata, biomes, whether it was populated, its last tick, its chests and its entities. Light is
/// not stored; LightProcessor recomputes it. Nothing is read or written in the tutorial or the boss
/// stage. Saving and loading may run on World's chunk thread, so entities are recycled and created
/// in Update, on the main thread.
/// </summary>
public class ChunkProvider : MonoInstance<ChunkProvider>
{
	private readonly object fileLock = new object();

	private Queue<Entity> entitiesToRecycle = new Queue<Entity>();

	private Queue<NbtCompound> entitiesToCreate = new Queue<NbtCompound>();

	public void SaveChunks(List<Chunk> chunks, bool needRecycle)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			this.SaveChunk(chunks[i], needRecycle);
		}
	}

	/// <summary>
	/// Writes the chunk; needRecycle: it leaves the world, so its entities are taken out too.
	/// </summary>
	public void SaveChunk(Chunk chunk, bool needRecycle)
	{
		if (!ChunkProvider.IsSaving())
		{
			return;
		}
		NbtCompound root = new NbtCompound("chunk");
		root.Tags.Add(new NbtByteArray("blocks", chunk.blockIds));
		root.Tags.Add(new NbtByteArray("metadata", chunk.blockMetaDatas));
		byte[] biomes = new byte[chunk.biomeList.Length];
		for (int i = 0; i < biomes.Length; i++)
		{
			biomes[i] = (byte)chunk.biomeList[i];
		}
		root.Tags.Add(new NbtByteArray("biomes", biomes));
		root.Tags.Add(new NbtByte("populated", (byte)(chunk.isTerrainPopulated ? 1 : 0)));
		root.Tags.Add(new NbtInt("lastUpdateTicks", chunk.lastUpdateTicks));
		NbtList chests = new NbtList("chests", NbtTagType.TAG_Compound);
		foreach (KeyValuePair<Vector3i, ItemPackage> chest in chunk.chestList.ToArray())
		{
			NbtCompound compound = chest.Value.GetNbtData(null);
			compound.Tags.Add(new NbtInt("x", chest.Key.x));
			compound.Tags.Add(new NbtInt("y", chest.Key.y));
			compound.Tags.Add(new NbtInt("z", chest.Key.z));
			chests.Tags.Add(compound);
		}
		root.Tags.Add(chests);
		NbtList entities = new NbtList("entities", NbtTagType.TAG_Compound);
		Entity[] entityArray = chunk.entityList.ToArray();
		foreach (Entity entity in entityArray)
		{
			// A tamed creature is the player's summoned mount: btMount makes it again, so it is not saved as a wild one.
			EntityLiving living = entity as EntityLiving;
			if (living == null || !living.isTamed)
			{
				entities.Tags.Add(entity.GetNbtData());
			}
		}
		root.Tags.Add(entities);
		if (needRecycle)
		{
			chunk.entityList.Clear();
			lock (this.entitiesToRecycle)
			{
				foreach (Entity entity in entityArray)
				{
					this.entitiesToRecycle.Enqueue(entity);
				}
			}
		}
		lock (this.fileLock)
		{
			using (FileStream file = File.Create(ChunkProvider.GetChunkFilePath(chunk.chunkX, chunk.chunkZ)))
			using (GZipStream zip = new GZipStream(file, System.IO.Compression.CompressionLevel.Fastest))
			using (BufferedStream stream = new BufferedStream(zip))
			{
				root.WriteTag(stream);
			}
		}
		chunk.isBlockDirty = false;
	}

	/// <summary>
	/// Fills the chunk from its file when it was saved before (TerrainGenerator calls this before
	/// generating one). Returns false, leaving the chunk as it was, when there is no file.
	/// </summary>
	public bool LoadChunk(Chunk chunk)
	{
		string path = ChunkProvider.GetChunkFilePath(chunk.chunkX, chunk.chunkZ);
		if (!ChunkProvider.IsSaving() || !File.Exists(path))
		{
			return false;
		}
		NbtCompound root;
		lock (this.fileLock)
		{
			using (FileStream file = File.OpenRead(path))
			using (GZipStream zip = new GZipStream(file, CompressionMode.Decompress))
			using (BufferedStream stream = new BufferedStream(zip))
			{
				root = (NbtCompound)NbtTag.ReadTag(stream);
			}
		}
		chunk.SetBlockList(root.Get<NbtByteArray>("blocks").Value);
		System.Array.Copy(root.Get<NbtByteArray>("metadata").Value, chunk.blockMetaDatas, Chunk.BLOCKS_COUNT);
		System.Array.Clear(chunk.lights, 0, chunk.lights.Length);
		byte[] biomes = root.Get<NbtByteArray>("biomes").Value;
		for (int i = 0; i < biomes.Length; i++)
		{
			chunk.biomeList[i] = biomes[i];
		}
		chunk.isTerrainPopulated = root.Get<NbtByte>("populated").Value != 0;
		chunk.lastUpdateTicks = root.Get<NbtInt>("lastUpdateTicks").Value;
		chunk.updateBlockList.Clear();
		for (int i = 0; i < Chunk.BLOCKS_COUNT; i++)
		{
			Block block = Block.blocks[chunk.blockIds[i]];
			if (block != null && block.NeedUpdate())
			{
				chunk.updateBlockList.Add(i);
			}
		}
		chunk.UpdateHeightMap();
		chunk.chestList.Clear();
		foreach (NbtTag tag in root.Get<NbtList>("chests").Tags)
		{
			NbtCompound compound = (NbtCompound)tag;
			ItemPackage package = new ItemPackage();
			package.SetNbtData(compound);
			chunk.AddChestPackage(new Vector3i(compound.Get<NbtInt>("x").Value, compound.Get<NbtInt>("y").Value, compound.Get<NbtInt>("z").Value), package);
		}
		chunk.entityList.Clear();
		lock (this.entitiesToCreate)
		{
			foreach (NbtTag tag in root.Get<NbtList>("entities").Tags)
			{
				this.entitiesToCreate.Enqueue((NbtCompound)tag);
			}
		}
		chunk.isBlockDirty = false;
		return true;
	}

	/// <summary>
	/// Saved entities come back through their prototype in EntityFactory, which queues their
	/// creation at their own factory.
	/// </summary>
	private void Update()
	{
		lock (this.entitiesToRecycle)
		{
			while (this.entitiesToRecycle.Count > 0)
			{
				this.entitiesToRecycle.Dequeue().Recycle(false);
			}
		}
		lock (this.entitiesToCreate)
		{
			while (this.entitiesToCreate.Count > 0)
			{
				NbtCompound compound = this.entitiesToCreate.Dequeue();
				EntityFactory factory = MonoInstance<EntityFactory>.instance;
				Entity prototype = factory != null ? factory.GetEntityByID(compound.Get<NbtInt>("id").Value) : null;
				if (prototype != null)
				{
					prototype.Create(compound);
				}
			}
		}
	}

	private static bool IsSaving()
	{
		World world = MonoInstance<World>.instance;
		return SaveHelper.chunkPath != null && world != null && !world.isTutorial && !world.isInBossStage;
	}

	private static string GetChunkFilePath(int chunkX, int chunkZ)
	{
		return Path.Combine(SaveHelper.chunkPath, "c." + chunkX + "." + chunkZ + ".dat");
	}
}

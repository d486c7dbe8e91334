/*
 * Keeps a fixed-size rectangle of chunks in one flat array and turns world block coordinates into
 * a chunk plus a local position using 16-block chunks (x >> 4 and x & 0xF). The rectangle bounds
 * are kept in both chunk units and block units. IsBlockExist checks against the block bounds
 * before most reads and writes. InitializeGridChunks or ResetMapCenter centres the rectangle on a
 * chunk. The tick, spawn, mesh and save passes walk the whole array.
 * GetAllVisibleChunksInBossStage fills the list that SpawnMonster uses while the world is in the
 * boss stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map
{
	/// <summary>
	/// Flat grid of chunks with column-major slots: local (i, j) lives at i * chunkRectWidthZ + j.
	/// The constructor only allocates it, so slots stay null until InitializeGridChunks, SetChunk
	/// or SetRectLocalChunk fills them.
	/// </summary>
	private Chunk[] loadedChunks;

	/// <summary>
	/// Min bounds are inclusive and max bounds are exclusive, as IsChunkExist tests them; max
	/// always equals min plus the width.
	/// </summary>
	public int chunkRectMinX;

	public int chunkRectMinZ;

	public int chunkRectMaxX;

	public int chunkRectMaxZ;

	/// <summary>
	/// Block bounds are the chunk bounds times 16, so IsBlockExist can test world coordinates
	/// without shifting them.
	/// </summary>
	public int chunkRectMinBlockX;

	public int chunkRectMinBlockZ;

	public int chunkRectMaxBlockX;

	public int chunkRectMaxBlockZ;

	public int chunkRectWidthX = 16;

	public int chunkRectWidthZ = 16;

	public int chunkBlockCountX = 16;

	public int chunkBlockCountZ = 16;

	/// <summary>
	/// IsBlockExist accepts only y from 0 to maxHeight - 1; y is never split into chunks.
	/// </summary>
	public int maxHeight = 128;

	public Queue<Chunk> chunksNeedToMesh = new Queue<Chunk>();

	/// <summary>
	/// Filled only by GetAllVisibleChunksInBossStage and read by SpawnMonster, so the boss-stage
	/// spawn list is empty until that method has run.
	/// </summary>
	private List<Chunk> saveChunksInBossStage = new List<Chunk>();

	public Map(int widthX, int widthZ)
	{
		chunkRectWidthX = widthX;
		chunkRectWidthZ = widthZ;
		// Starts with the rectangle at chunk origin: the min fields keep their default 0, and max
		// block = width << 4, so a width of 16 gives block bounds 0..256.
		loadedChunks = new Chunk[chunkRectWidthX * chunkRectWidthZ];
		chunkRectMaxX = chunkRectWidthX;
		chunkRectMaxZ = chunkRectWidthZ;
		chunkRectMaxBlockX = chunkRectMaxX << 4;
		chunkRectMaxBlockZ = chunkRectMaxZ << 4;
	}

	public void InitializeGridChunks(int playerChunkX, int playerChunkZ)
	{
		// For a width of 16 and a player at chunk 10, min is 10 - 8 = 2 and max is 18; the block
		// bounds become 32 and 288.
		chunkRectMinX = playerChunkX - (chunkRectWidthX >> 1);
		chunkRectMaxX = chunkRectMinX + chunkRectWidthX;
		chunkRectMinZ = playerChunkZ - (chunkRectWidthZ >> 1);
		chunkRectMaxZ = chunkRectMinZ + chunkRectWidthZ;
		chunkRectMinBlockX = chunkRectMinX << 4;
		chunkRectMaxBlockX = chunkRectMaxX << 4;
		chunkRectMinBlockZ = chunkRectMinZ << 4;
		chunkRectMaxBlockZ = chunkRectMaxZ << 4;
		for (int i = 0; i < chunkRectWidthX; i++)
		{
			for (int j = 0; j < chunkRectWidthZ; j++)
			{
				// Each slot gets a new Chunk numbered with its world chunk coordinates, replacing
				// anything already there.
				loadedChunks[i * chunkRectWidthZ + j] = new Chunk(i + chunkRectMinX, j + chunkRectMinZ);
			}
		}
	}

	/// <summary>
	/// Recomputes the same bounds as InitializeGridChunks but keeps the existing Chunk objects. It
	/// only renumbers their chunkX/chunkZ to the new positions, so every slot must already hold a
	/// chunk.
	/// </summary>
	public void ResetMapCenter(int chunkX, int chunkZ)
	{
		chunkRectMinX = chunkX - (chunkRectWidthX >> 1);
		chunkRectMaxX = chunkRectMinX + chunkRectWidthX;
		chunkRectMinZ = chunkZ - (chunkRectWidthZ >> 1);
		chunkRectMaxZ = chunkRectMinZ + chunkRectWidthZ;
		chunkRectMinBlockX = chunkRectMinX << 4;
		chunkRectMaxBlockX = chunkRectMaxX << 4;
		chunkRectMinBlockZ = chunkRectMinZ << 4;
		chunkRectMaxBlockZ = chunkRectMaxZ << 4;
		for (int i = 0; i < chunkRectWidthX; i++)
		{
			for (int j = 0; j < chunkRectWidthZ; j++)
			{
				loadedChunks[i * chunkRectWidthZ + j].chunkX = chunkRectMinX + i;
				loadedChunks[i * chunkRectWidthZ + j].chunkZ = chunkRectMinZ + j;
			}
		}
	}

	public int GetHeight(int worldX, int worldZ)
	{
		// Only x and z matter for a column lookup; y = 1 merely passes the height test.
		if (!IsBlockExist(worldX, 1, worldZ))
		{
			return -1;
		}
		// Arithmetic shift floors negative coordinates: worldX = -17 gives chunk -2 and local -17
		// & 0xF = 15, since -2 * 16 + 15 = -17.
		int chunkX = worldX >> 4;
		int chunkZ = worldZ >> 4;
		int localX = worldX & 0xF;
		int localZ = worldZ & 0xF;
		return GetChunk(chunkX, chunkZ).GetHeight(localX, localZ);
	}

	public int GetPrecipitationHeight(int worldX, int worldZ)
	{
		if (!IsBlockExist(worldX, 1, worldZ))
		{
			return -1;
		}
		int chunkX = worldX >> 4;
		int chunkZ = worldZ >> 4;
		int localX = worldX & 0xF;
		int localZ = worldZ & 0xF;
		return GetChunk(chunkX, chunkZ).GetPrecipitationHeight(localX, localZ);
	}

	public int GetPrecipitationHeightInBossStage(int worldX, int worldZ)
	{
		if (!IsBlockExist(worldX, 1, worldZ))
		{
			return -1;
		}
		int chunkX = worldX >> 4;
		int chunkZ = worldZ >> 4;
		int localX = worldX & 0xF;
		int localZ = worldZ & 0xF;
		return GetChunk(chunkX, chunkZ).GetPrecipitationHeightInBossStage(localX, localZ);
	}

	public void MarkBlockUpdate(int x, int y, int z)
	{
		if (IsBlockExist(x, y, z))
		{
			int chunkX = x >> 4;
			int chunkZ = z >> 4;
			GetChunk(chunkX, chunkZ).markedUpdate = true;
		}
	}

	public void MarkBlockLightDirt(int x, int y, int z)
	{
		if (IsBlockExist(x, y, z))
		{
			int chunkX = x >> 4;
			int chunkZ = z >> 4;
			GetChunk(chunkX, chunkZ).isLightDirt = true;
		}
	}

	public Block GetBlock(int x, int y, int z)
	{
		if (!IsBlockExist(x, y, z))
		{
			return null;
		}
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetBlock(localX, localY, localZ);
	}

	/// <summary>
	/// Out-of-range coordinates are logged and read as air.
	/// </summary>
	public BlockType GetBlockType(int x, int y, int z)
	{
		if (!IsBlockExist(x, y, z))
		{
			Debug.LogWarning(x + "," + y + "," + z);
			return BlockType.Air;
		}
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetBlockType(localX, localY, localZ);
	}

	public void SetBlockType(int x, int y, int z, BlockType blockType)
	{
		if (IsBlockExist(x, y, z))
		{
			int chunkX = x >> 4;
			int chunkZ = z >> 4;
			int localX = x & 0xF;
			int localY = y;
			int localZ = z & 0xF;
			GetChunk(chunkX, chunkZ).SetBlockType(localX, localY, localZ, blockType);
		}
	}

	public void SetBlockMetaData(int x, int y, int z, int data)
	{
		if (IsBlockExist(x, y, z))
		{
			int chunkX = x >> 4;
			int chunkZ = z >> 4;
			int localX = x & 0xF;
			int localY = y;
			int localZ = z & 0xF;
			GetChunk(chunkX, chunkZ).SetBlockMetaData(localX, localY, localZ, data);
		}
	}

	public void SetSkyLight(int x, int y, int z, byte light)
	{
		if (IsBlockExist(x, y, z))
		{
			int chunkX = x >> 4;
			int chunkZ = z >> 4;
			int localX = x & 0xF;
			int localY = y;
			int localZ = z & 0xF;
			GetChunk(chunkX, chunkZ).SetSkyLight(localX, localY, localZ, light);
		}
	}

	/// <summary>
	/// Unlike the setters, this getter and the ones below do no IsBlockExist check, so callers must
	/// pass coordinates inside the rectangle and height.
	/// </summary>
	public byte GetSkyLight(int x, int y, int z)
	{
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetSkyLight(localX, localY, localZ);
	}

	public void SetBlockLight(int x, int y, int z, byte light)
	{
		if (IsBlockExist(x, y, z))
		{
			int chunkX = x >> 4;
			int chunkZ = z >> 4;
			int localX = x & 0xF;
			int localY = y;
			int localZ = z & 0xF;
			GetChunk(chunkX, chunkZ).SetBlockLight(localX, localY, localZ, light);
		}
	}

	public byte GetBlockLight(int x, int y, int z)
	{
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetBlockLight(localX, localY, localZ);
	}

	public byte GetBlockLightValue(int x, int y, int z)
	{
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetLightValue(localX, localY, localZ);
	}

	public int GetBlockMetaData(int x, int y, int z)
	{
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetBlockMetaData(localX, localY, localZ);
	}

	public int GetBiomeAt(int x, int z)
	{
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localZ = z & 0xF;
		return GetChunk(chunkX, chunkZ).GetBiomeAt(localX, localZ);
	}

	public bool IsAirBlock(int x, int y, int z)
	{
		if (!IsBlockExist(x, y, z))
		{
			return false;
		}
		// The bounds test above keeps GetBlockType's warning and air fallback from making an
		// out-of-range position count as air.
		return GetBlockType(x, y, z) == BlockType.Air;
	}

	public bool IsChunkExist(int chunkX, int chunkZ)
	{
		if (chunkX < chunkRectMinX || chunkX >= chunkRectMaxX || chunkZ < chunkRectMinZ || chunkZ >= chunkRectMaxZ)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// There is no bounds check here. A chunkZ outside the rectangle can land in a neighbouring
	/// column's slot or outside the array, so test IsChunkExist first.
	/// </summary>
	public Chunk GetChunk(int chunkX, int chunkZ)
	{
		return loadedChunks[(chunkX - chunkRectMinX) * chunkRectWidthZ + chunkZ - chunkRectMinZ];
	}

	public Chunk GetRectLocalChunk(int localX, int localZ)
	{
		return loadedChunks[localX * chunkRectWidthZ + localZ];
	}

	public void SetRectLocalChunk(Chunk chunk, int loclaX, int localZ)
	{
		loadedChunks[loclaX * chunkRectWidthZ + localZ] = chunk;
	}

	public void SetChunk(Chunk chunk)
	{
		loadedChunks[(chunk.chunkX - chunkRectMinX) * chunkRectWidthZ + chunk.chunkZ - chunkRectMinZ] = chunk;
	}

	public bool IsBlockExist(int x, int y, int z)
	{
		if (y < 0 || y >= maxHeight || x < chunkRectMinBlockX || x >= chunkRectMaxBlockX || z < chunkRectMinBlockZ || z >= chunkRectMaxBlockZ)
		{
			return false;
		}
		return true;
	}

	public int GetChunkRectCenterX()
	{
		// Integer midpoint; with min 2 and max 18 it returns 10, the chunk the rectangle was
		// centred on for an even width.
		return (chunkRectMaxX + chunkRectMinX) / 2;
	}

	public int GetChunkRectCenterZ()
	{
		return (chunkRectMaxZ + chunkRectMinZ) / 2;
	}

	public void SetBlockAfterDigging(int x, int y, int z, BlockFromDirection direction)
	{
		if (!IsBlockExist(x, y, z))
		{
			return;
		}
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 0xF;
		int localY = y;
		int localZ = z & 0xF;
		// The block decides what it becomes from the dig direction and its own metadata. Any
		// result other than the three cases below leaves the block unchanged.
		switch (GetChunk(chunkX, chunkZ).GetBlock(localX, localY, localZ).ConvertAfterDiggingAround(direction, GetChunk(chunkX, chunkZ).GetBlockMetaData(localX, localY, localZ)))
		{
		case DiggingConvertType.Air:
			// Removal goes through the world's blockRemover rather than setting the type directly.
			MonoInstance<World>.instance.blockRemover.RemoveBlockAt(x, y, z);
			break;
		case DiggingConvertType.WaterStill:
			GetChunk(chunkX, chunkZ).SetBlockType(localX, localY, localZ, BlockType.WaterStill);
			// OnBlockAdd is called on the newly set still-liquid block, so it runs its add-time
			// behaviour at the world position.
			GetChunk(chunkX, chunkZ).GetBlock(localX, localY, localZ).OnBlockAdd(MonoInstance<World>.instance, x, y, z);
			break;
		case DiggingConvertType.LavaStill:
			GetChunk(chunkX, chunkZ).SetBlockType(localX, localY, localZ, BlockType.LavaStill);
			GetChunk(chunkX, chunkZ).GetBlock(localX, localY, localZ).OnBlockAdd(MonoInstance<World>.instance, x, y, z);
			break;
		}
	}

	public List<Chunk> GetAllChunks()
	{
		List<Chunk> chunkList = new List<Chunk>();
		for (int i = 0; i < chunkRectWidthX; i++)
		{
			for (int j = 0; j < chunkRectWidthZ; j++)
			{
				chunkList.Add(GetRectLocalChunk(i, j));
			}
		}
		return chunkList;
	}

	/// <summary>
	/// Skips a one-chunk border on every side; a 16 x 16 rectangle yields 14 x 14 = 196 chunks.
	/// </summary>
	public List<Chunk> GetAllVisibleChunks()
	{
		List<Chunk> chunkList = new List<Chunk>();
		for (int i = 1; i < chunkRectWidthX - 1; i++)
		{
			for (int j = 1; j < chunkRectWidthZ - 1; j++)
			{
				chunkList.Add(GetRectLocalChunk(i, j));
			}
		}
		return chunkList;
	}

	public List<Chunk> GetAllChunksInBossStage()
	{
		// With mapSizeLevel 2 and width 16, gap is 4 and local indices 4..11 give an 8 x 8 block
		// of chunks.
		int gap = GlobalData.mapSizeLevel * 2;
		List<Chunk> chunkList = new List<Chunk>();
		for (int i = gap; i < chunkRectWidthX - gap; i++)
		{
			for (int j = gap; j < chunkRectWidthZ - gap; j++)
			{
				chunkList.Add(GetRectLocalChunk(i, j));
			}
		}
		return chunkList;
	}

	/// <summary>
	/// Also adds the area two chunks inside the gap to the boss spawn list, cleared first so that a
	/// second visit does not list the chunks twice.
	/// </summary>
	public List<Chunk> GetAllVisibleChunksInBossStage()
	{
		int gap = GlobalData.mapSizeLevel * 2;
		List<Chunk> chunkList = new List<Chunk>();
		// Same gap plus a one-chunk border; with gap 4 and width 16 this is indices 5..10, a 6 x 6
		// area.
		for (int i = gap + 1; i < chunkRectWidthX - gap - 1; i++)
		{
			for (int j = gap + 1; j < chunkRectWidthZ - gap - 1; j++)
			{
				chunkList.Add(GetRectLocalChunk(i, j));
			}
		}
		saveChunksInBossStage.Clear();
		// With gap 4 and width 16, the spawn list covers indices 6..9, 4 x 4 = 16 chunks.
		for (int k = gap + 2; k < chunkRectWidthX - gap - 2; k++)
		{
			for (int l = gap + 2; l < chunkRectWidthZ - gap - 2; l++)
			{
				saveChunksInBossStage.Add(GetRectLocalChunk(k, l));
			}
		}
		return chunkList;
	}

	public List<Chunk> GetAllUnusedChunksInBossStage()
	{
		// This gap is twice the other boss-stage gap. The two loops collect a gap x gap square at
		// the low-index corner and one at the high-index corner. With level 2 and width 16, that
		// is 0..7 and 8..15, 64 chunks each.
		int gap = GlobalData.mapSizeLevel * 4;
		List<Chunk> chunkList = new List<Chunk>();
		for (int i = 0; i < gap; i++)
		{
			for (int j = 0; j < gap; j++)
			{
				chunkList.Add(GetRectLocalChunk(i, j));
			}
		}
		for (int k = chunkRectWidthX - gap; k < chunkRectWidthX; k++)
		{
			for (int l = chunkRectWidthZ - gap; l < chunkRectWidthZ; l++)
			{
				chunkList.Add(GetRectLocalChunk(k, l));
			}
		}
		return chunkList;
	}

	public void UpdateTick(World world)
	{
		for (int i = 0; i < loadedChunks.Length; i++)
		{
			// Touches every slot, so the grid must be fully populated before ticking.
			loadedChunks[i].UpdateTick(world);
		}
	}

	public void RandomUpdateTick(World world)
	{
		for (int i = 0; i < loadedChunks.Length; i++)
		{
			// Next(50) returns 0..49, so each chunk gets a 1-in-50 chance of a random tick per
			// call.
			if (world.worldRandom.Next(50) == 0)
			{
				loadedChunks[i].RandomUpdateTick(world);
			}
		}
	}

	public void SpawnMonster(World world)
	{
		// In the boss stage, only the saved spawn list is rolled, each chunk at 1 in 300; the
		// loaded grid is skipped entirely.
		if (MonoInstance<World>.instance.isInBossStage)
		{
			for (int j = 0; j < saveChunksInBossStage.Count; j++)
			{
				if (world.worldRandom.Next(300) == 0)
				{
					saveChunksInBossStage[j].SpawnMonster(world);
				}
			}
			return;
		}
		for (int i = 0; i < loadedChunks.Length; i++)
		{
			if (world.worldRandom.Next(300) == 0)
			{
				loadedChunks[i].SpawnMonster(world);
			}
		}
	}

	public void GenMesh(World world)
	{
		for (int i = 0; i < loadedChunks.Length; i++)
		{
			if (!loadedChunks[i].markedUpdate)
			{
				continue;
			}
			Chunk chunk = loadedChunks[i];
			// The mark is cleared before the skip test below. A chunk skipped there stays unmarked
			// until another MarkBlockUpdate.
			chunk.markedUpdate = false;
			// A chunk already flagged needGenMesh is left alone while the world reports its
			// background thread as working.
			if (chunk.needGenMesh && world.IsBackgroundThreadWorking)
			{
				continue;
			}
			chunk.needGenMesh = true;
			// The mesh is generated first, then the chunk's game object is rebuilt from it and
			// moved to its newPos.
			world.meshGenerator.GenMesh(chunk);
			chunk.chunkGameObject.CreateFromChunk(chunk);
			chunk.chunkGameObject.transform.position = chunk.chunkGameObject.newPos;
		}
	}

	public void SaveDirtChunks()
	{
		for (int i = 0; i < loadedChunks.Length; i++)
		{
			// Only chunks whose isBlockDirty flag is set are handed to the ChunkProvider instance.
			if (loadedChunks[i].isBlockDirty)
			{
				MonoInstance<ChunkProvider>.instance.SaveChunk(loadedChunks[i], false);
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sky and block light (0..15, the two nibbles of Chunk.lights). Sky light is 15 from the top of a
/// column down to its first solid block; both lights then spread to non-solid neighbours, one
/// level less a block. LightChunks works inside each chunk, SpreadExtBoundarySkyLight brings in the
/// light of the neighbouring chunks, and the Recalculate calls relight the area around an edited
/// block.
/// </summary>
public class LightProcessor
{
	/// <summary>
	/// Light reaches at most 15 blocks, so an edit changes nothing further away.
	/// </summary>
	private const int RADIUS = 15;

	private BatchProcessor<Chunk> batchProcessor;

	private Map map;

	public LightProcessor(BatchProcessor<Chunk> batchProcessor, Map map)
	{
		this.batchProcessor = batchProcessor;
		this.map = map;
	}

	/// <summary>
	/// Light a block gives off by itself.
	/// </summary>
	public static int GetLightEmission(BlockType type)
	{
		switch (type)
		{
		case BlockType.Torch:
		case BlockType.Fire:
		case BlockType.LavaStill:
		case BlockType.LavaFlow:
			return 15;
		case BlockType.LightFlower:
		case BlockType.LightCorrodedDirt:
			return 11;
		}
		return 0;
	}

	/// <summary>
	/// Which block ids stop light, read from the block table at the start of each pass.
	/// </summary>
	private bool[] solid = new bool[256];

	private void LoadSolidTable()
	{
		bool[] table = new bool[256];
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = Block.blocks[i] != null && Block.blocks[i].IsSolid();
		}
		solid = table;
	}

	private bool IsSolid(byte id)
	{
		return solid[id];
	}

	public void LightChunks(List<Chunk> chunks)
	{
		LoadSolidTable();
		batchProcessor.Process(chunks, LightChunk, true);
	}

	private void LightChunk(Chunk chunk)
	{
		// First pass: the y of each column's top solid block (-1 for none) and the direct light.
		int[] tops = new int[Chunk.SIZE_X * Chunk.SIZE_Z];
		for (int x = 0; x < Chunk.SIZE_X; x++)
		{
			for (int z = 0; z < Chunk.SIZE_Z; z++)
			{
				int sky = 15;
				tops[x * Chunk.SIZE_Z + z] = -1;
				for (int y = Chunk.SIZE_Y - 1; y >= 0; y--)
				{
					int index = x << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | z;
					byte id = chunk.blockIds[index];
					if (sky > 0 && IsSolid(id))
					{
						sky = 0;
						tops[x * Chunk.SIZE_Z + z] = y;
					}
					chunk.lights[index] = (byte)(sky | GetLightEmission((BlockType)id) << 4);
				}
			}
		}
		// Second pass: seeds. Sky cells higher than every neighbouring column's top have nothing
		// darker beside them, so only the lower ones and the light sources are queued.
		Queue<int> queue = new Queue<int>();
		for (int x = 0; x < Chunk.SIZE_X; x++)
		{
			for (int z = 0; z < Chunk.SIZE_Z; z++)
			{
				int highest = -1;
				for (int d = 0; d < 4; d++)
				{
					int nx = x + (d == 0 ? -1 : (d == 1 ? 1 : 0));
					int nz = z + (d == 2 ? -1 : (d == 3 ? 1 : 0));
					if (nx >= 0 && nx < Chunk.SIZE_X && nz >= 0 && nz < Chunk.SIZE_Z)
					{
						highest = Mathf.Max(highest, tops[nx * Chunk.SIZE_Z + nz]);
					}
				}
				for (int y = 0; y < Chunk.SIZE_Y; y++)
				{
					int index = x << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | z;
					int light = chunk.lights[index];
					if ((light & 0xF) > 1 && y <= highest || (light >> 4) > 1)
					{
						queue.Enqueue(index);
					}
				}
			}
		}
		Spread(chunk, queue);
	}

	/// <summary>
	/// Pulls the light of the four neighbouring chunks (where loaded) over each chunk's border
	/// and spreads it inside the chunk. Light can cross several borders (round a chunk corner), so
	/// the passes repeat until no border cell rises.
	/// </summary>
	public void SpreadExtBoundarySkyLight(List<Chunk> chunks)
	{
		LoadSolidTable();
		Queue<int> queue = new Queue<int>();
		bool changed = true;
		while (changed)
		{
			changed = false;
			for (int c = 0; c < chunks.Count; c++)
			{
				Chunk chunk = chunks[c];
				for (int side = 0; side < 4; side++)
				{
					int dx = side == 0 ? -1 : (side == 1 ? 1 : 0);
					int dz = side == 2 ? -1 : (side == 3 ? 1 : 0);
					if (!map.IsChunkExist(chunk.chunkX + dx, chunk.chunkZ + dz))
					{
						continue;
					}
					Chunk other = map.GetChunk(chunk.chunkX + dx, chunk.chunkZ + dz);
					for (int i = 0; i < 16; i++)
					{
						// Own border cell and the touching cell of the neighbour.
						int x = dx < 0 ? 0 : (dx > 0 ? 15 : i);
						int z = dz < 0 ? 0 : (dz > 0 ? 15 : i);
						int otherX = dx == 0 ? x : 15 - x;
						int otherZ = dz == 0 ? z : 15 - z;
						for (int y = 0; y < Chunk.SIZE_Y; y++)
						{
							int index = x << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | z;
							if (IsSolid(chunk.blockIds[index]) || !Pull(chunk, index, other.lights[otherX << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | otherZ]))
							{
								continue;
							}
							queue.Enqueue(index);
							changed = true;
						}
					}
				}
				Spread(chunk, queue);
			}
		}
	}

	/// <summary>
	/// Raises the cell's sky and block light to the neighbour's minus one; true if either rose.
	/// </summary>
	private static bool Pull(Chunk chunk, int index, byte neighbourLight)
	{
		int light = chunk.lights[index];
		int sky = Mathf.Max(light & 0xF, (neighbourLight & 0xF) - 1);
		int block = Mathf.Max(light >> 4, (neighbourLight >> 4) - 1);
		chunk.lights[index] = (byte)(sky | block << 4);
		return chunk.lights[index] != light;
	}

	/// <summary>
	/// Flood fill inside one chunk from the queued cells.
	/// </summary>
	private void Spread(Chunk chunk, Queue<int> queue)
	{
		while (queue.Count > 0)
		{
			int index = queue.Dequeue();
			int x = index >> Chunk.SIZE_YZ_BITS & Chunk.SIZE_X_MASK;
			int y = index >> Chunk.SIZE_Z_BITS & Chunk.SIZE_Y_MASK;
			int z = index & Chunk.SIZE_Z_MASK;
			byte light = chunk.lights[index];
			for (int d = 0; d < 6; d++)
			{
				int nx = x + (d == 0 ? -1 : (d == 1 ? 1 : 0));
				int ny = y + (d == 2 ? -1 : (d == 3 ? 1 : 0));
				int nz = z + (d == 4 ? -1 : (d == 5 ? 1 : 0));
				if (nx < 0 || nx >= Chunk.SIZE_X || ny < 0 || ny >= Chunk.SIZE_Y || nz < 0 || nz >= Chunk.SIZE_Z)
				{
					continue;
				}
				int next = nx << Chunk.SIZE_YZ_BITS | ny << Chunk.SIZE_Z_BITS | nz;
				if (!IsSolid(chunk.blockIds[next]) && Pull(chunk, next, light))
				{
					queue.Enqueue(next);
				}
			}
		}
	}

	/// <summary>
	/// A solid block was put on top of the column (x, z), above the old height.
	/// </summary>
	public void RecalculateSkyLightAroundOnTop(int x, int z, int oldHeight, int newY)
	{
		Relight(x, newY, z, 0);
	}

	public void RecalculateSkyLightAround(int x, int y, int z, int light)
	{
		Relight(x, y, z, 0);
	}

	/// <summary>
	/// light is what the block at (x, y, z) gives off (15 torch or fire, 11 light flower, 0 solid).
	/// </summary>
	public void RecalculateBlockLightAround(int x, int y, int z, int light)
	{
		Relight(x, y, z, light);
	}

	/// <summary>
	/// Recomputes both lights in the columns within RADIUS of (cx, cz), taking the light at the
	/// area's rim from the cells outside it, and marks the chunks whose light changed isLightDirt.
	/// </summary>
	private void Relight(int cx, int cy, int cz, int emission)
	{
		int minX = Mathf.Max(cx - RADIUS, map.chunkRectMinBlockX);
		int maxX = Mathf.Min(cx + RADIUS, map.chunkRectMaxBlockX - 1);
		int minZ = Mathf.Max(cz - RADIUS, map.chunkRectMinBlockZ);
		int maxZ = Mathf.Min(cz + RADIUS, map.chunkRectMaxBlockZ - 1);
		if (minX > maxX || minZ > maxZ)
		{
			return;
		}
		LoadSolidTable();
		int sizeZ = maxZ - minZ + 1;
		byte[] old = new byte[(maxX - minX + 1) * sizeZ * Chunk.SIZE_Y];
		Queue<int> queue = new Queue<int>();
		for (int x = minX; x <= maxX; x++)
		{
			for (int z = minZ; z <= maxZ; z++)
			{
				Chunk chunk = map.GetChunk(x >> 4, z >> 4);
				int sky = 15;
				for (int y = Chunk.SIZE_Y - 1; y >= 0; y--)
				{
					int index = (x & 0xF) << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | (z & 0xF);
					int cell = ((x - minX) * sizeZ + z - minZ) * Chunk.SIZE_Y + y;
					old[cell] = chunk.lights[index];
					byte id = chunk.blockIds[index];
					if (IsSolid(id))
					{
						sky = 0;
					}
					int block = GetLightEmission((BlockType)id);
					if (x == cx && y == cy && z == cz)
					{
						block = Mathf.Max(block, emission);
					}
					chunk.lights[index] = (byte)(sky | block << 4);
					bool rim = x == minX || x == maxX || z == minZ || z == maxZ;
					if (rim && !IsSolid(id))
					{
						for (int d = 0; d < 4; d++)
						{
							int ox = x + (d == 0 ? -1 : (d == 1 ? 1 : 0));
							int oz = z + (d == 2 ? -1 : (d == 3 ? 1 : 0));
							if ((ox < minX || ox > maxX || oz < minZ || oz > maxZ) && map.IsBlockExist(ox, y, oz))
							{
								Pull(chunk, index, map.GetChunk(ox >> 4, oz >> 4).lights[(ox & 0xF) << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | (oz & 0xF)]);
							}
						}
					}
					if (chunk.lights[index] > 0)
					{
						queue.Enqueue(cell);
					}
				}
			}
		}
		while (queue.Count > 0)
		{
			int cell = queue.Dequeue();
			int y = cell % Chunk.SIZE_Y;
			int x = cell / Chunk.SIZE_Y / sizeZ + minX;
			int z = cell / Chunk.SIZE_Y % sizeZ + minZ;
			byte light = map.GetChunk(x >> 4, z >> 4).lights[(x & 0xF) << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | (z & 0xF)];
			for (int d = 0; d < 6; d++)
			{
				int nx = x + (d == 0 ? -1 : (d == 1 ? 1 : 0));
				int ny = y + (d == 2 ? -1 : (d == 3 ? 1 : 0));
				int nz = z + (d == 4 ? -1 : (d == 5 ? 1 : 0));
				if (nx < minX || nx > maxX || ny < 0 || ny >= Chunk.SIZE_Y || nz < minZ || nz > maxZ)
				{
					continue;
				}
				Chunk next = map.GetChunk(nx >> 4, nz >> 4);
				int index = (nx & 0xF) << Chunk.SIZE_YZ_BITS | ny << Chunk.SIZE_Z_BITS | (nz & 0xF);
				if (!IsSolid(next.blockIds[index]) && Pull(next, index, light))
				{
					queue.Enqueue(((nx - minX) * sizeZ + nz - minZ) * Chunk.SIZE_Y + ny);
				}
			}
		}
		for (int x = minX; x <= maxX; x++)
		{
			for (int z = minZ; z <= maxZ; z++)
			{
				Chunk chunk = map.GetChunk(x >> 4, z >> 4);
				for (int y = 0; y < Chunk.SIZE_Y && !chunk.isLightDirt; y++)
				{
					if (old[((x - minX) * sizeZ + z - minZ) * Chunk.SIZE_Y + y] != chunk.lights[(x & 0xF) << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | (z & 0xF)])
					{
						chunk.isLightDirt = true;
					}
				}
			}
		}
	}
}

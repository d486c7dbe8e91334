using UnityEngine;

/// <summary>
/// Seeded terrain for one chunk: a surface height and a biome per column from value noise, the
/// biome's surface layers over it, water up to sea level. In the boss stage and the tutorial the
/// ground is an arena or island whose edge comes from ErosionNoise. Populate runs the biomes'
/// decorators.
/// </summary>
public class ChunkTerrainGenerator
{
	public const int SEA_LEVEL = 63;

	/// <summary>
	/// The tutorial island's flat ground, a block over its sea: TamedEntityManagerInTutorial's
	/// summon points stand on it at y 33.
	/// </summary>
	public const int TUTORIAL_GROUND = 32;

	/// <summary>
	/// Open-world biome ids by temperature (cold, mild, hot): dry, wet and mountain variants.
	/// </summary>
	private static readonly int[] dryBiomes = { 4, 1, 3 };

	private static readonly int[] wetBiomes = { 5, 2, 6 };

	private static readonly int[] mountainBiomes = { 8, 7, 9 };

	private const int RIVER = 0;

	private const int PLAIN = 1;

	private const int CORRODED = 10;

	private int seed;

	private Map map;

	private ErosionNoise erosionNoise = new ErosionNoise();

	/// <summary>
	/// map defaults to World.instance.map when Populate runs.
	/// </summary>
	public ChunkTerrainGenerator(int seed, Map map = null)
	{
		this.seed = seed;
		this.map = map;
		// Builds the biome list on the calling (main) thread, before any worker thread needs it.
		Biome[] biomes = Biome.biomeList;
	}

	/// <summary>
	/// Returns the 32768 block ids (index x &lt;&lt; 11 | y &lt;&lt; 4 | z), writes the chunk's
	/// column biomes and clears the metadata a reused chunk still holds.
	/// </summary>
	public byte[] Generate(Chunk chunk)
	{
		byte[] blocks = new byte[Chunk.BLOCKS_COUNT];
		System.Array.Clear(chunk.blockMetaDatas, 0, chunk.blockMetaDatas.Length);
		World world = MonoInstance<World>.instance;
		bool bossStage = world != null && world.isInBossStage;
		bool tutorial = world != null && world.isTutorial && !bossStage;
		// Columns with -1 are eroded away: the arena edge (-3..2) and the tutorial island (2..5).
		float[] mask = null;
		int low = bossStage ? -3 : 2;
		int high = bossStage ? 2 : 5;
		int seaLevel = tutorial ? TUTORIAL_GROUND - 1 : SEA_LEVEL;
		if (bossStage || tutorial)
		{
			mask = new float[256];
			bool inside = chunk.chunkX >= low && chunk.chunkX <= high && chunk.chunkZ >= low && chunk.chunkZ <= high;
			for (int i = 0; i < 256; i++)
			{
				mask[i] = inside ? 1f : -1f;
			}
			if (inside && (chunk.chunkX == low || chunk.chunkX == high || chunk.chunkZ == low || chunk.chunkZ == high))
			{
				if (bossStage)
				{
					erosionNoise.Erosion(chunk.chunkX, chunk.chunkZ, mask);
				}
				else
				{
					erosionNoise.ErosionForTutorial(chunk.chunkX, chunk.chunkZ, mask);
				}
			}
		}
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				int wx = (chunk.chunkX << 4) + x;
				int wz = (chunk.chunkZ << 4) + z;
				int biomeID;
				int height = SEA_LEVEL + 3 + (int)(Fbm(wx / 48f, wz / 48f, seed + 6, 3) * 6f);
				if (mask == null)
				{
					biomeID = OpenWorldColumn(wx, wz, ref height);
				}
				else if (mask[x + z * 16] < 0f)
				{
					// Off the arena: invisible walls; off the island: sea over a sand floor.
					biomeID = bossStage ? world.bossDungeonInfo.biomeID : RIVER;
					height = bossStage ? -1 : seaLevel - 6;
				}
				else
				{
					biomeID = bossStage ? world.bossDungeonInfo.biomeID : PLAIN;
					height = tutorial ? TUTORIAL_GROUND : SEA_LEVEL + 2 + (int)(Fbm(wx / 24f, wz / 24f, seed + 6, 2) * 2f);
				}
				chunk.biomeList[x * 16 + z] = biomeID;
				Biome biome = Biome.biomeList[biomeID];
				int randomDepth = (Hash(wx, 0, wz, seed + 7) & 0xFFFF) % 4;
				int column = x << Chunk.SIZE_YZ_BITS | z;
				if (height < 0)
				{
					for (int y = 0; y < Chunk.SIZE_Y; y++)
					{
						blocks[column | y << Chunk.SIZE_Z_BITS] = (byte)BlockType.AirWall;
					}
					continue;
				}
				blocks[column] = Block.bedrock.blockID;
				for (int y = 1; y <= height; y++)
				{
					int depth = height - y;
					// Positive is solid; it grows with depth so carving stays near the surface (below
					// depth 17 it cannot fall under -0.25, so the noise is skipped there).
					float density = depth * 0.02f + (depth < 18 ? Noise(wx / 24f, y / 16f, wz / 24f, seed + 8) * 0.6f : 0f);
					blocks[column | y << Chunk.SIZE_Z_BITS] = biome.GetSurfaceBlock(depth, density, randomDepth);
				}
				for (int y = height + 1; y <= seaLevel; y++)
				{
					if (blocks[column | y << Chunk.SIZE_Z_BITS] == 0)
					{
						blocks[column | y << Chunk.SIZE_Z_BITS] = (byte)BlockType.Water;
					}
				}
			}
		}
		return blocks;
	}

	/// <summary>
	/// Biome from temperature, humidity, mountain and corrosion noise; rivers where the river
	/// noise crosses zero. Mountains raise and rivers lower the height.
	/// </summary>
	private int OpenWorldColumn(int wx, int wz, ref int height)
	{
		float temperature = Fbm(wx / 320f, wz / 320f, seed + 1, 2);
		float humidity = Fbm(wx / 240f, wz / 240f, seed + 2, 2);
		float mountain = Fbm(wx / 160f, wz / 160f, seed + 3, 2);
		float corrosion = Fbm(wx / 200f, wz / 200f, seed + 4, 2);
		float river = Mathf.Abs(Fbm(wx / 128f, wz / 128f, seed + 5, 2));
		if (mountain > 0.2f)
		{
			height += (int)((mountain - 0.2f) * 120f);
		}
		if (river < 0.08f)
		{
			height = (int)Mathf.Lerp(SEA_LEVEL - 4, height, river / 0.08f);
		}
		height = Mathf.Min(height, Chunk.SIZE_Y - 8);
		int temperatureIndex = temperature < -0.2f ? 0 : (temperature > 0.2f ? 2 : 1);
		if (river < 0.04f || height < SEA_LEVEL)
		{
			return RIVER;
		}
		if (corrosion > 0.45f)
		{
			return CORRODED;
		}
		if (mountain > 0.35f)
		{
			return mountainBiomes[temperatureIndex];
		}
		return humidity < 0f ? dryBiomes[temperatureIndex] : wetBiomes[temperatureIndex];
	}

	/// <summary>
	/// Runs the decorators of every biome found in the 16 x 16 area offset by 8 blocks into the
	/// +x/+z neighbours (which MyTerrainGenMethod makes sure exist), with a random seeded by the
	/// world seed and the chunk position.
	/// </summary>
	public void Populate(Chunk chunk)
	{
		Map map = this.map != null ? this.map : MonoInstance<World>.instance.map;
		System.Random random = new System.Random(seed ^ chunk.chunkX * 73428767 ^ chunk.chunkZ * 912931);
		int originX = (chunk.chunkX << 4) + 8;
		int originZ = (chunk.chunkZ << 4) + 8;
		Biome[] biomes = Biome.biomeList;
		bool[] present = new bool[biomes.Length];
		for (int i = 0; i < 16; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				if (map.IsBlockExist(originX + i, 0, originZ + j))
				{
					present[map.GetBiomeAt(originX + i, originZ + j)] = true;
				}
			}
		}
		for (int b = 0; b < biomes.Length; b++)
		{
			if (!present[b])
			{
				continue;
			}
			for (int d = 0; d < biomes[b].decoratorList.Count; d++)
			{
				biomes[b].decoratorList[d].Decorate(map, biomes[b], originX, originZ, random);
			}
		}
		chunk.isTerrainPopulated = true;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				if (map.IsChunkExist(chunk.chunkX + i, chunk.chunkZ + j))
				{
					map.GetChunk(chunk.chunkX + i, chunk.chunkZ + j).UpdateHeightMap();
					// Saved with what was decorated into it, so the chunk is not populated again.
					map.GetChunk(chunk.chunkX + i, chunk.chunkZ + j).isBlockDirty = true;
				}
			}
		}
	}

	private static int Hash(int x, int y, int z, int seed)
	{
		int h = x * 374761393 + y * 668265263 + z * 1274126177 + seed * 1911520717;
		h = (h ^ (h >> 13)) * 1274126177;
		return h ^ (h >> 16);
	}

	/// <summary>
	/// Hash of a lattice point in -1..1.
	/// </summary>
	private static float Lattice(int x, int y, int z, int seed)
	{
		return (Hash(x, y, z, seed) & 0xFFFF) / 32767.5f - 1f;
	}

	/// <summary>
	/// Value noise in -1..1, smoothly interpolated between the lattice points.
	/// </summary>
	private static float Noise(float x, float y, float z, int seed)
	{
		int x0 = Mathf.FloorToInt(x);
		int y0 = Mathf.FloorToInt(y);
		int z0 = Mathf.FloorToInt(z);
		float fx = Smooth(x - x0);
		float fy = Smooth(y - y0);
		float fz = Smooth(z - z0);
		float a = Mathf.Lerp(Mathf.Lerp(Lattice(x0, y0, z0, seed), Lattice(x0 + 1, y0, z0, seed), fx), Mathf.Lerp(Lattice(x0, y0 + 1, z0, seed), Lattice(x0 + 1, y0 + 1, z0, seed), fx), fy);
		float b = Mathf.Lerp(Mathf.Lerp(Lattice(x0, y0, z0 + 1, seed), Lattice(x0 + 1, y0, z0 + 1, seed), fx), Mathf.Lerp(Lattice(x0, y0 + 1, z0 + 1, seed), Lattice(x0 + 1, y0 + 1, z0 + 1, seed), fx), fy);
		return Mathf.Lerp(a, b, fz);
	}

	/// <summary>
	/// 2D fractal sum of value noise octaves (each twice the frequency and half the weight).
	/// </summary>
	private static float Fbm(float x, float z, int seed, int octaves)
	{
		float sum = 0f;
		float amplitude = 1f;
		float total = 0f;
		for (int i = 0; i < octaves; i++)
		{
			sum += Noise(x, 0f, z, seed + i * 31) * amplitude;
			total += amplitude;
			x *= 2f;
			z *= 2f;
			amplitude *= 0.5f;
		}
		return sum / total;
	}

	private static float Smooth(float t)
	{
		return t * t * (3f - 2f * t);
	}
}

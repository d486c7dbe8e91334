/// <summary>
/// Base of the biome decorators that ChunkTerrainGenerator.Populate runs. Decorate places features
/// in the 16 x 16 block area starting at originX/originZ (world coordinates), on the columns of
/// the given biome only, drawing from the chunk's seeded random.
/// </summary>
public abstract class TerrainDecorator
{
	public abstract void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random);

	/// <summary>
	/// Picks a random column of the area; false when it is outside the map or of another biome.
	/// y is the column's top non-air block.
	/// </summary>
	protected static bool PickColumn(Map map, Biome biome, int originX, int originZ, System.Random random, out int x, out int y, out int z)
	{
		x = originX + random.Next(16);
		z = originZ + random.Next(16);
		return IsColumnOf(map, biome, x, z, out y);
	}

	protected static bool IsColumnOf(Map map, Biome biome, int x, int z, out int y)
	{
		y = TopY(map, x, z);
		return y > 0 && y < Chunk.SIZE_Y - 1 && map.GetBiomeAt(x, z) == biome.id;
	}

	/// <summary>
	/// The y of the topmost non-air block, or -1 outside the map or in an empty column.
	/// </summary>
	protected static int TopY(Map map, int x, int z)
	{
		if (!map.IsBlockExist(x, 0, z))
		{
			return -1;
		}
		int y = Chunk.SIZE_Y - 1;
		while (y >= 0 && map.GetBlockType(x, y, z) == BlockType.Air)
		{
			y--;
		}
		return y;
	}

	/// <summary>
	/// Block type at a position; outside the map it reads as bedrock, so nothing builds there.
	/// </summary>
	protected static BlockType Get(Map map, int x, int y, int z)
	{
		return map.IsBlockExist(x, y, z) ? map.GetBlockType(x, y, z) : BlockType.Bedrock;
	}

	protected static void Set(Map map, int x, int y, int z, BlockType type, int metaData = 0)
	{
		map.SetBlockType(x, y, z, type);
		map.SetBlockMetaData(x, y, z, metaData);
	}

	/// <summary>
	/// Writes the block only into air (or plants standing in the way).
	/// </summary>
	protected static void SetIfFree(Map map, int x, int y, int z, BlockType type)
	{
		if (IsFree(map, x, y, z))
		{
			Set(map, x, y, z, type);
		}
	}

	protected static bool IsFree(Map map, int x, int y, int z)
	{
		BlockType type = Get(map, x, y, z);
		return type == BlockType.Air || type == BlockType.Grass || type == BlockType.Flower;
	}

	/// <summary>
	/// Grassland or dirt: the ground plants and trees grow on.
	/// </summary>
	protected static bool IsSoil(BlockType type)
	{
		return type == BlockType.GrassLand || type == BlockType.Dirt;
	}

	/// <summary>
	/// True when the square of the given size at (x, z) lies inside the area, so a building
	/// reaches no further than the populated chunk's +x/+z neighbours.
	/// </summary>
	protected static bool FitsInArea(int originX, int originZ, int x, int z, int size)
	{
		return x >= originX - 8 && z >= originZ - 8 && x + size <= originX + 24 && z + size <= originZ + 24;
	}
}

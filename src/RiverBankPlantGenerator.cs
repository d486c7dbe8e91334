/// <summary>
/// Plants along the water's edge (reeds): of the tries, those that pass chance percent and stand
/// on sand or soil within waterDistance of water grow a stalk of minHeight..maxHeight, and up to
/// clusterSize more stalks next to it.
/// </summary>
public class RiverBankPlantGenerator : TerrainDecorator
{
	private BlockType plant;

	private int minHeight;

	private int maxHeight;

	private int waterDistance;

	private int tries;

	private int clusterSize;

	private int chance;

	public RiverBankPlantGenerator(BlockType plant, int minHeight, int maxHeight, int waterDistance, int tries, int clusterSize, int chance)
	{
		this.plant = plant;
		this.minHeight = minHeight;
		this.maxHeight = maxHeight;
		this.waterDistance = waterDistance;
		this.tries = tries;
		this.clusterSize = clusterSize;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < tries; i++)
		{
			int x = originX + random.Next(16);
			int z = originZ + random.Next(16);
			if (random.Next(100) >= chance || !Grow(map, biome, x, z, random))
			{
				continue;
			}
			for (int j = 0; j < clusterSize; j++)
			{
				Grow(map, biome, x + random.Next(3) - 1, z + random.Next(3) - 1, random);
			}
		}
	}

	private bool Grow(Map map, Biome biome, int x, int z, System.Random random)
	{
		int y;
		if (!IsColumnOf(map, biome, x, z, out y))
		{
			return false;
		}
		BlockType ground = Get(map, x, y, z);
		if (ground != BlockType.Sand && !IsSoil(ground))
		{
			return false;
		}
		bool nearWater = false;
		for (int dx = -waterDistance; dx <= waterDistance && !nearWater; dx++)
		{
			for (int dz = -waterDistance; dz <= waterDistance && !nearWater; dz++)
			{
				nearWater = Get(map, x + dx, y, z + dz) == BlockType.Water;
			}
		}
		if (!nearWater)
		{
			return false;
		}
		int height = random.Next(minHeight, maxHeight + 1);
		for (int h = 1; h <= height && y + h < Chunk.SIZE_Y && map.IsAirBlock(x, y + h, z); h++)
		{
			Set(map, x, y + h, z, plant);
		}
		return true;
	}
}

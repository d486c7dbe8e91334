/// <summary>
/// Broadleaf trees on grassland or dirt: each of the tries succeeds with chance percent and grows
/// a trunk of minHeight..maxHeight with a round crown of leaves.
/// </summary>
public class TreeGenerator : TerrainDecorator
{
	protected int minHeight;

	protected int maxHeight;

	protected int tries;

	protected int chance;

	public TreeGenerator(int minHeight, int maxHeight, int tries, int chance)
	{
		this.minHeight = minHeight;
		this.maxHeight = maxHeight;
		this.tries = tries;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < tries; i++)
		{
			int x, y, z;
			bool picked = PickColumn(map, biome, originX, originZ, random, out x, out y, out z);
			int height = random.Next(minHeight, maxHeight + 1);
			if (random.Next(100) >= chance || !picked || !CanGrowOn(Get(map, x, y, z)) || y + height + 2 >= Chunk.SIZE_Y)
			{
				continue;
			}
			bool free = true;
			for (int h = 1; h <= height && free; h++)
			{
				free = IsFree(map, x, y + h, z);
			}
			if (free)
			{
				Grow(map, x, y, z, height, random);
			}
		}
	}

	protected virtual bool CanGrowOn(BlockType ground)
	{
		return IsSoil(ground);
	}

	/// <summary>
	/// Trunk from y + 1; leaves of radius 2 over the top two trunk blocks and radius 1 above,
	/// with the outer corners left out at random.
	/// </summary>
	protected virtual void Grow(Map map, int x, int y, int z, int height, System.Random random)
	{
		Set(map, x, y, z, BlockType.Dirt);
		int top = y + height;
		for (int ly = top - 1; ly <= top + 1; ly++)
		{
			int radius = ly < top ? 2 : 1;
			for (int dx = -radius; dx <= radius; dx++)
			{
				for (int dz = -radius; dz <= radius; dz++)
				{
					bool corner = (dx == radius || dx == -radius) && (dz == radius || dz == -radius);
					if (!corner || random.Next(2) == 0)
					{
						SetIfFree(map, x + dx, ly, z + dz, BlockType.Leaves);
					}
				}
			}
		}
		for (int h = 1; h <= height; h++)
		{
			Set(map, x, y + h, z, BlockType.Wood);
		}
	}
}

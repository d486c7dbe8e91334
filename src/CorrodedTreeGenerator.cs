/// <summary>
/// Dead trees on corroded ground: a bare trunk of minHeight..maxHeight (tinted by the biome's
/// wood colour) with one or two short branches.
/// </summary>
public class CorrodedTreeGenerator : TreeGenerator
{
	public CorrodedTreeGenerator(int minHeight, int maxHeight, int tries, int chance) : base(minHeight, maxHeight, tries, chance)
	{
	}

	protected override bool CanGrowOn(BlockType ground)
	{
		return ground == BlockType.CorrodedDirtSurface;
	}

	protected override void Grow(Map map, int x, int y, int z, int height, System.Random random)
	{
		for (int h = 1; h <= height; h++)
		{
			Set(map, x, y + h, z, BlockType.Wood);
		}
		int branches = 1 + random.Next(2);
		for (int i = 0; i < branches; i++)
		{
			int side = random.Next(4);
			int dx = side == 0 ? 1 : (side == 1 ? -1 : 0);
			int dz = side == 2 ? 1 : (side == 3 ? -1 : 0);
			int by = y + height - random.Next(2);
			SetIfFree(map, x + dx, by, z + dz, BlockType.Wood);
			SetIfFree(map, x + dx, by + 1, z + dz, BlockType.Wood);
		}
	}
}

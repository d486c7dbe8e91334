/// <summary>
/// Conifers: a trunk of minHeight..maxHeight wrapped in leaf rings that narrow to a tip.
/// </summary>
public class ConiferTreeGenerator : TreeGenerator
{
	public ConiferTreeGenerator(int minHeight, int maxHeight, int tries, int chance) : base(minHeight, maxHeight, tries, chance)
	{
	}

	protected override void Grow(Map map, int x, int y, int z, int height, System.Random random)
	{
		Set(map, x, y, z, BlockType.Dirt);
		int top = y + height;
		for (int ly = y + 2; ly <= top + 1; ly++)
		{
			// Radius 0 (the tip) above the trunk, 1 over the top two trunk blocks, 2 below.
			int radius = System.Math.Min(2, (top + 2 - ly) / 2);
			for (int dx = -radius; dx <= radius; dx++)
			{
				for (int dz = -radius; dz <= radius; dz++)
				{
					if (dx * dx + dz * dz <= radius * radius + 1)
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

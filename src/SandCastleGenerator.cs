/// <summary>
/// Rare sand castles in the desert (chance percent per chunk): a square of minSize..maxSize with
/// sand walls 3 high, corner towers 5 high, a gate and battlements.
/// </summary>
public class SandCastleGenerator : TerrainDecorator
{
	private int minSize;

	private int maxSize;

	private int chance;

	public SandCastleGenerator(int minSize, int maxSize, int chance)
	{
		this.minSize = minSize;
		this.maxSize = maxSize;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		int size = random.Next(minSize, maxSize + 1);
		int x0 = originX + random.Next(System.Math.Max(1, 17 - size));
		int z0 = originZ + random.Next(System.Math.Max(1, 17 - size));
		int y;
		if (random.Next(100) >= chance || !FitsInArea(originX, originZ, x0, z0, size) || !IsColumnOf(map, biome, x0 + size / 2, z0 + size / 2, out y) || Get(map, x0 + size / 2, y, z0 + size / 2) != BlockType.Sand || y + 7 >= Chunk.SIZE_Y)
		{
			return;
		}
		int baseY = y + 1;
		for (int dx = 0; dx < size; dx++)
		{
			for (int dz = 0; dz < size; dz++)
			{
				int x = x0 + dx;
				int z = z0 + dz;
				bool edgeX = dx == 0 || dx == size - 1;
				bool edgeZ = dz == 0 || dz == size - 1;
				// Foundation down to the ground, then walls; the inside is cleared.
				for (int fy = baseY - 1; fy > 0 && (IsFree(map, x, fy, z) || Get(map, x, fy, z) == BlockType.Water); fy--)
				{
					Set(map, x, fy, z, BlockType.Sand);
				}
				int wall = edgeX && edgeZ ? 5 : (edgeX || edgeZ ? (((dx + dz) % 2 == 0) ? 4 : 3) : 0);
				for (int h = 0; h < 6; h++)
				{
					bool gate = dz == 0 && dx == size / 2 && h < 2;
					Set(map, x, baseY + h, z, h < wall && !gate ? BlockType.Sand : BlockType.Air);
				}
			}
		}
	}
}

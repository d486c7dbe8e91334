/// <summary>
/// Rare cabins on the plain (chance percent per chunk): size x size, walls of planks height
/// blocks high with wooden corner posts, a door opening, a window and a flat plank roof.
/// </summary>
public class HouseGenerator : TerrainDecorator
{
	private int size;

	private int height;

	private int chance;

	public HouseGenerator(int size, int height, int chance)
	{
		this.size = size;
		this.height = height;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		int x0 = originX + random.Next(System.Math.Max(1, 17 - size));
		int z0 = originZ + random.Next(System.Math.Max(1, 17 - size));
		int y;
		if (random.Next(100) >= chance || !FitsInArea(originX, originZ, x0, z0, size) || !IsColumnOf(map, biome, x0 + size / 2, z0 + size / 2, out y) || !IsSoil(Get(map, x0 + size / 2, y, z0 + size / 2)) || y + height + 2 >= Chunk.SIZE_Y)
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
				for (int fy = baseY - 1; fy > 0 && (IsFree(map, x, fy, z) || Get(map, x, fy, z) == BlockType.Water); fy--)
				{
					Set(map, x, fy, z, BlockType.Dirt);
				}
				Set(map, x, baseY - 1, z, BlockType.Planks);
				for (int h = 0; h < height; h++)
				{
					bool door = dz == 0 && dx == size / 2 && h < 2;
					bool window = dz == size - 1 && dx == size / 2 && h == 1;
					BlockType type = edgeX && edgeZ ? BlockType.Wood : (edgeX || edgeZ ? BlockType.Planks : BlockType.Air);
					Set(map, x, baseY + h, z, door || window ? BlockType.Air : type);
				}
				Set(map, x, baseY + height, z, BlockType.Planks);
			}
		}
	}
}

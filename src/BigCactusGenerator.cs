/// <summary>
/// Rare branched cacti on sand (chance percent per chunk): a trunk of minHeight..maxHeight with up
/// to maxArms arms that go out one block and rise armLength blocks.
/// </summary>
public class BigCactusGenerator : TerrainDecorator
{
	private int minHeight;

	private int maxHeight;

	private int maxArms;

	private int armLength;

	private int chance;

	public BigCactusGenerator(int minHeight, int maxHeight, int maxArms, int armLength, int chance)
	{
		this.minHeight = minHeight;
		this.maxHeight = maxHeight;
		this.maxArms = maxArms;
		this.armLength = armLength;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		int x, y, z;
		bool picked = PickColumn(map, biome, originX, originZ, random, out x, out y, out z);
		int height = random.Next(minHeight, maxHeight + 1);
		if (random.Next(100) >= chance || !picked || Get(map, x, y, z) != BlockType.Sand || y + height + 1 >= Chunk.SIZE_Y)
		{
			return;
		}
		for (int h = 1; h <= height; h++)
		{
			SetIfFree(map, x, y + h, z, BlockType.Cactus);
		}
		int arms = random.Next(maxArms + 1);
		for (int i = 0; i < arms; i++)
		{
			int side = random.Next(4);
			int dx = side == 0 ? 1 : (side == 1 ? -1 : 0);
			int dz = side == 2 ? 1 : (side == 3 ? -1 : 0);
			int armY = y + 2 + random.Next(System.Math.Max(1, height - 2));
			for (int h = 0; h <= armLength && armY + h < Chunk.SIZE_Y; h++)
			{
				SetIfFree(map, x + dx, armY + h, z + dz, BlockType.Cactus);
			}
		}
	}
}

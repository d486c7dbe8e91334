/// <summary>
/// Cacti of minHeight..maxHeight on sand, on the tries whose four side neighbours are free.
/// </summary>
public class CactusGenerator : TerrainDecorator
{
	private int minHeight;

	private int maxHeight;

	private int tries;

	public CactusGenerator(int minHeight, int maxHeight, int tries)
	{
		this.minHeight = minHeight;
		this.maxHeight = maxHeight;
		this.tries = tries;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < tries; i++)
		{
			int x, y, z;
			bool picked = PickColumn(map, biome, originX, originZ, random, out x, out y, out z);
			// Next's upper bound is exclusive, so the +1 makes maxHeight reachable: min 1 and max
			// 3 give 1, 2 or 3. The height is drawn even on tries that are then rejected.
			int height = random.Next(minHeight, maxHeight + 1);
			// The pick must succeed on sand, and the whole cactus must fit: its top block at y +
			// height has to stay below Chunk.SIZE_Y.
			if (!picked || Get(map, x, y, z) != BlockType.Sand || y + height >= Chunk.SIZE_Y)
			{
				continue;
			}
			for (int h = 1; h <= height; h++)
			{
				// Checked level by level. The first blocked level stops growth and leaves a
				// shorter cactus rather than none.
				if (!map.IsAirBlock(x, y + h, z) || !map.IsAirBlock(x + 1, y + h, z) || !map.IsAirBlock(x - 1, y + h, z) || !map.IsAirBlock(x, y + h, z + 1) || !map.IsAirBlock(x, y + h, z - 1))
				{
					break;
				}
				Set(map, x, y + h, z, BlockType.Cactus);
			}
		}
	}
}

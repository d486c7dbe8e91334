/// <summary>
/// Glowing patches on corroded ground: each of the patches wanders over up to size surface blocks
/// and turns them into light corroded dirt.
/// </summary>
public class LightCorrodedDirtGenerator : TerrainDecorator
{
	private int patches;

	private int size;

	public LightCorrodedDirtGenerator(int patches, int size)
	{
		this.patches = patches;
		this.size = size;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < patches; i++)
		{
			int x = originX + random.Next(16);
			int z = originZ + random.Next(16);
			for (int j = 0; j < size; j++)
			{
				int y;
				if (IsColumnOf(map, biome, x, z, out y) && Get(map, x, y, z) == BlockType.CorrodedDirtSurface)
				{
					Set(map, x, y, z, BlockType.LightCorrodedDirt);
				}
				x += random.Next(3) - 1;
				z += random.Next(3) - 1;
			}
		}
	}
}

/// <summary>
/// Patches of a plant on grassland or dirt, or on corroded ground when onCorrodedGround is set:
/// each of the tries succeeds with chance percent and scatters up to 8 plants within 3 blocks.
/// </summary>
public class PlantGenerator : TerrainDecorator
{
	private BlockType plant;

	private int tries;

	private int metaData;

	private int chance;

	private bool onCorrodedGround;

	public PlantGenerator(BlockType plant, int tries, int metaData, int chance, bool onCorrodedGround)
	{
		this.plant = plant;
		this.tries = tries;
		this.metaData = metaData;
		this.chance = chance;
		this.onCorrodedGround = onCorrodedGround;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < tries; i++)
		{
			int centerX = originX + random.Next(16);
			int centerZ = originZ + random.Next(16);
			if (random.Next(100) >= chance)
			{
				continue;
			}
			for (int j = 0; j < 8; j++)
			{
				int x = centerX + random.Next(7) - 3;
				int z = centerZ + random.Next(7) - 3;
				int y;
				if (!IsColumnOf(map, biome, x, z, out y))
				{
					continue;
				}
				BlockType ground = Get(map, x, y, z);
				if (onCorrodedGround ? ground == BlockType.CorrodedDirtSurface : IsSoil(ground))
				{
					Set(map, x, y + 1, z, plant, metaData);
				}
			}
		}
	}
}

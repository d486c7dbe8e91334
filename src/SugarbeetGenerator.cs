/// <summary>
/// Rare wild sugarbeet beds (chance percent per chunk): patches rows of size sugarbeets on
/// farmland made from the soil.
/// </summary>
public class SugarbeetGenerator : TerrainDecorator
{
	private int size;

	private int patches;

	private int chance;

	public SugarbeetGenerator(int size, int patches, int chance)
	{
		this.size = size;
		this.patches = patches;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < patches; i++)
		{
			int x0 = originX + random.Next(16);
			int z0 = originZ + random.Next(16);
			if (random.Next(100) >= chance)
			{
				continue;
			}
			for (int j = 0; j < size; j++)
			{
				int y;
				if (IsColumnOf(map, biome, x0 + j, z0, out y) && IsSoil(Get(map, x0 + j, y, z0)))
				{
					Set(map, x0 + j, y, z0, BlockType.FarmLand);
					Set(map, x0 + j, y + 1, z0, BlockType.Sugarbeet);
				}
			}
		}
	}
}

/// <summary>
/// Plants floating on still water (lilies, lily pads): each of the tries succeeds with chance
/// percent and places the block above a Water surface.
/// </summary>
public class WaterPlantGenerator : TerrainDecorator
{
	private byte blockID;

	private int tries;

	private int chance;

	public WaterPlantGenerator(byte blockID, int tries, int chance)
	{
		this.blockID = blockID;
		this.tries = tries;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		for (int i = 0; i < tries; i++)
		{
			int x, y, z;
			bool picked = PickColumn(map, biome, originX, originZ, random, out x, out y, out z);
			if (random.Next(100) < chance && picked && Get(map, x, y, z) == BlockType.Water)
			{
				Set(map, x, y + 1, z, (BlockType)blockID);
			}
		}
	}
}

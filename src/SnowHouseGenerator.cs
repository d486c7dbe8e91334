/// <summary>
/// Rare igloos in the snow (chance percent per chunk): a hollow dome of solid snow, size blocks
/// across, with a doorway.
/// </summary>
public class SnowHouseGenerator : TerrainDecorator
{
	private int size;

	private int chance;

	public SnowHouseGenerator(int size, int chance)
	{
		this.size = size;
		this.chance = chance;
	}

	public override void Decorate(Map map, Biome biome, int originX, int originZ, System.Random random)
	{
		int radius = size / 2;
		// Keeps the dome inside the 16-block area. Size 7 gives radius 3, and the centre lands at
		// radius + Next(10), that is 3..12, so the dome spans offsets 0..15. Max keeps Next's
		// bound at least 1 for large sizes, where Next(1) always gives 0.
		int cx = originX + radius + random.Next(System.Math.Max(1, 16 - 2 * radius));
		int cz = originZ + radius + random.Next(System.Math.Max(1, 16 - 2 * radius));
		int y;
		// The chance roll comes first. Then the footprint must fit the area, the centre column
		// must end in soil, and y + radius + 2 must stay below Chunk.SIZE_Y.
		if (random.Next(100) >= chance || !FitsInArea(originX, originZ, cx - radius, cz - radius, size) || !IsColumnOf(map, biome, cx, cz, out y) || !IsSoil(Get(map, cx, y, cz)) || y + radius + 2 >= Chunk.SIZE_Y)
		{
			return;
		}
		int baseY = y + 1;
		for (int dx = -radius; dx <= radius; dx++)
		{
			for (int dz = -radius; dz <= radius; dz++)
			{
				// Fills downward from just under the floor through free blocks and water, so the
				// dome stands on a snow base instead of overhanging a slope.
				for (int fy = baseY - 1; fy > 0 && (IsFree(map, cx + dx, fy, cz + dz) || Get(map, cx + dx, fy, cz + dz) == BlockType.Water); fy--)
				{
					Set(map, cx + dx, fy, cz + dz, BlockType.SolidSnow);
				}
				for (int dy = 0; dy <= radius; dy++)
				{
					float distance = (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
					// The doorway is the centre column on the -z side: the outer two rings (dz ≤ 1
					// - radius), two blocks high.
					bool door = dx == 0 && dz <= -radius + 1 && dy < 2;
					// With radius 3, cells nearer than 2.5 are hollowed out and cells from 2.5 to
					// 3.5 become shell. Cells farther out are left untouched. Hollowing also
					// clears any terrain inside the dome.
					if (distance <= radius - 0.5f || door)
					{
						Set(map, cx + dx, baseY + dy, cz + dz, BlockType.Air);
					}
					else if (distance <= radius + 0.5f)
					{
						Set(map, cx + dx, baseY + dy, cz + dz, BlockType.SolidSnow);
					}
				}
			}
		}
	}
}

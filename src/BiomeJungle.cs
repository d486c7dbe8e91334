/*
 * Jungle biome with plant and tree generators. Its surface carves out air where density is below
 * -0.25 and otherwise layers grassland, dirt and stone.
 */
using UnityEngine;

public class BiomeJungle : Biome
{
 	public BiomeJungle (int id): base(id)
	{
		decoratorList.Add (new PlantGenerator (BlockType.Grass, 3, 0, 100, false));
		decoratorList.Add (new PlantGenerator (BlockType.Flower, 1, 0, 30, false));
		decoratorList.Add (new PlantGenerator (BlockType.Carnation, 1, 0, 40, false));
		decoratorList.Add (new PlantGenerator (BlockType.BerryTree, 2, 1, 40, false));
		decoratorList.Add(new TreeGenerator (4, 6, 1, 70));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		// This test comes before the depth checks, so low density gives air even at depth 0.
		if (density < -0.25f) {
			return Block.air.blockID;
		}

		if (depth == 0) {
			return Block.grassland.blockID;
		}
		else if (depth < 6 - randomDepth) {
			return Block.dirt.blockID;
		}else {
			return Block.stone.blockID;
		}
	}
}

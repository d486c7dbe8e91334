/*
 * Mountain biome with sparse plant and tree generators. Low density carves out air, and the dirt
 * layer is thin, ending at depth 4 - randomDepth.
 */
using UnityEngine;

public class BiomeMountain : Biome
{
 	public BiomeMountain (int id): base(id)
	{
		decoratorList.Add (new PlantGenerator (BlockType.Grass, 2, 0, 100, false));
		decoratorList.Add (new PlantGenerator (BlockType.Sunflower, 2, 0, 40, false));
		decoratorList.Add (new PlantGenerator (BlockType.Clove, 2, 0, 40, false));
		decoratorList.Add (new PlantGenerator (BlockType.BerryTree, 3, 1, 5, false));
		decoratorList.Add(new TreeGenerator (4, 6, 1, 2));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (density < -0.25f) {
			return Block.air.blockID;
		}
		// With randomDepth 3 or more the threshold is 1 or less, so stone lies directly under the
		// grassland.
		if (depth == 0) {
			return Block.grassland.blockID;
		}else if (depth < 4 - randomDepth) {
			return Block.dirt.blockID;
		}else {
			return Block.stone.blockID;
		}
	}

}

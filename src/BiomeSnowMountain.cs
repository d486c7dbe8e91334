/*
 * Snow-mountain biome with only a light-flower generator. Density below -0.25 gives air before any
 * depth check; otherwise a grassland and dirt cap ending at depth 4 - randomDepth sits over stone.
 */
using UnityEngine;

public class BiomeSnowMountain : Biome
{
 	public BiomeSnowMountain (int id): base(id)
	{
		decoratorList.Add (new PlantGenerator (BlockType.LightFlower, 1, 0, 1, false));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (density < -0.25f) {
			return Block.air.blockID;
		}
		
		if (depth == 0) {
			return Block.grassland.blockID;
		}else if (depth < 4 - randomDepth) {
			return Block.dirt.blockID;
		}else {
			return Block.stone.blockID;
		}
	}

}

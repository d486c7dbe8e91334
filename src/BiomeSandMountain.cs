/*
 * Sand-mountain biome with no decorators: air where density is below -0.25, and sand at every
 * depth otherwise.
 */
using UnityEngine;

public class BiomeSandMountain : Biome
{
 	public BiomeSandMountain (int id): base(id)
	{
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (density < -0.25f) {
			return Block.air.blockID;
		}else {
			return Block.sand.blockID;
		}
	}

}

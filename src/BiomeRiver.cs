/*
 * River biome that adds water lily and lily pad generators by block ID and a reed bank generator.
 * It has sand at depths 0–2 and stone below, regardless of randomDepth.
 */
using UnityEngine;

public class BiomeRiver : Biome
{
 	public BiomeRiver (int id): base(id)
	{
		decoratorList.Add (new WaterPlantGenerator(Block.waterLily.blockID,2, 20));	
		decoratorList.Add (new WaterPlantGenerator(Block.waterLilyPad.blockID,10, 20));	
		decoratorList.Add (new RiverBankPlantGenerator (BlockType.Reed, 2, 4, 1, 50, 2, 30));	

	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (depth < 3) {
			return Block.sand.blockID;
		}else {
			return Block.stone.blockID;
		}
	}
}

/*
 * Snow biome with conifer trees, snow houses, light flowers and sugarbeet. It has grassland at
 * depth 0, dirt until 5 - randomDepth, then stone; e.g. dirt at depths 1–3 for randomDepth 1.
 */
using UnityEngine;

public class BiomeSnow : Biome
{
 	public BiomeSnow (int id): base(id)
	{
		decoratorList.Add(new ConiferTreeGenerator (2, 4, 1, 3));
		decoratorList.Add(new SnowHouseGenerator (7, 3));
		decoratorList.Add (new PlantGenerator (BlockType.LightFlower, 1, 0, 1, false));
		decoratorList.Add (new SugarbeetGenerator (4, 1, 1));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		if (depth == 0) {
			return Block.grassland.blockID;
		}else if (depth < 5 - randomDepth) {
			return Block.dirt.blockID;
		}else {
			return Block.stone.blockID;
		}
	}
}

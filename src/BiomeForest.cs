/*
 * Forest biome that registers grass, flower, mushroom and berry-tree plant generators plus a tree
 * generator, and layers grassland over dirt over stone.
 */
using UnityEngine;

public class BiomeForest : Biome
{
 	public BiomeForest (int id): base(id)
	{
		decoratorList.Add (new PlantGenerator (BlockType.Grass, 3, 0, 100, false));
		decoratorList.Add (new PlantGenerator (BlockType.Flower, 1, 0, 30, false));
		decoratorList.Add (new PlantGenerator (BlockType.Carnation, 2, 0, 20, false));
		decoratorList.Add (new PlantGenerator (BlockType.Rose, 2, 0, 10, false));
		decoratorList.Add (new PlantGenerator (BlockType.Mushroom, 2, 0, 100, false));
		decoratorList.Add (new PlantGenerator (BlockType.BerryTree, 2, 1, 10, false));
		decoratorList.Add(new TreeGenerator (4, 6, 3, 70));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		// For randomDepth 2: grassland at depth 0, dirt at depths 1–4, and stone from depth 5.
		if (depth == 0) {
			return Block.grassland.blockID;
		}
		else if (depth < 7 - randomDepth) {
			return Block.dirt.blockID;
		}else {
			return Block.stone.blockID;
		}
	}
}

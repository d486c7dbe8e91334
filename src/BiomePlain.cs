/*
 * Plain biome with dense grass, several flower generators, rare berry trees and trees, and a house
 * generator. Its surface is grassland over a deep dirt layer over stone.
 */
using UnityEngine;

public class BiomePlain : Biome
{
 	public BiomePlain (int id): base(id)
	{
		decoratorList.Add (new PlantGenerator (BlockType.Grass, 10, 0, 100, false));
		decoratorList.Add (new PlantGenerator (BlockType.Flower, 2, 0, 20, false));	
		decoratorList.Add (new PlantGenerator (BlockType.Sunflower, 2, 0, 20, false));	
		decoratorList.Add (new PlantGenerator (BlockType.Carnation, 2, 0, 20, false));	
		decoratorList.Add (new PlantGenerator (BlockType.Clove, 2, 0, 20, false));	
		decoratorList.Add (new PlantGenerator (BlockType.BerryTree, 4, 1, 2, false));	
		decoratorList.Add (new TreeGenerator (4, 6, 1, 3));
		decoratorList.Add (new HouseGenerator (4, 4, 3));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		// For randomDepth 1: grassland at depth 0, dirt at depths 1–6, and stone from depth 7.
		if (depth == 0) {
			return Block.grassland.blockID;
		}else if (depth < 8 - randomDepth) {
			return Block.dirt.blockID;
		}else {
			return Block.stone.blockID;
		}
	}
}

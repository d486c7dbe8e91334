/*
 * Corroded biome that reads its grass and wood colors from
 * MonoInstance<GameSceneController>.instance at construction and registers dirt, plant and tree
 * generators in decoratorList.
 */
using UnityEngine;

public class BiomeCorroded : Biome
{
 
 	public BiomeCorroded (int id): base(id)
	{
		this.grassColor = MonoInstance<GameSceneController>.instance.corrodedGrassColor;
		this.woodColor = MonoInstance<GameSceneController>.instance.corrodedWoodColor;

		decoratorList.Add (new LightCorrodedDirtGenerator(2,10));
		decoratorList.Add (new PlantGenerator (BlockType.LightFlower, 2, 0, 10, true));	
		decoratorList.Add (new PlantGenerator (BlockType.Grass, 3, 0, 100, true));
		decoratorList.Add (new CorrodedTreeGenerator (2, 4, 3, 20));
	}

	public override byte GetSurfaceBlock (int depth, float density, int randomDepth)
	{
		// Depth 0 is tested first, so the top stays corroded dirt surface even when 5 -
		// randomDepth is 1 or less. For example, randomDepth 2 gives corroded dirt at depths 1–2
		// and stone from depth 3.
		if (depth == 0) {
			return Block.corrodedDirtSurface.blockID;
		}
		else if (depth < 5 - randomDepth) {
			return Block.corrodedDirt.blockID;
		} else {
			return Block.stone.blockID;
		}
	}
}

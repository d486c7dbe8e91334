/*
 * Tints wood with the biome's wood colour, either by looking up the biome at a world position or
 * directly from a given biome; the block type argument is ignored.
 */
using UnityEngine;

public class BlockWood : Block
{
	public BlockWood(BlockType type) : base(type) {}
	
	public BlockWood(BlockType type, DiggingType material) : base(type, material) {}
	
	[System.Obsolete("To avoid data race, directly get color from biome")]
	public override Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ)
	{
	    return Biome.biomeList[map.GetBiomeAt(worldX, worldZ)].GetWoodColor();
	}

    public override Color ColorMultiplier(Biome biome, BlockType type)
    {
        return biome.GetWoodColor();
    }
}

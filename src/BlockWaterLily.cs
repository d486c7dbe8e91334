/*
 * Defines a water lily drawn as crossed faces, with a fixed collision box, that can be placed only
 * against plain Water from the Down direction.
 */
using UnityEngine;

public class BlockWaterLily : Block
{
    /// <summary>
    /// Six fixed offsets returned for every metadata; callers receive this same array instance each
    /// time.
    /// </summary>
    private float[] waterLilyAABBOffset = new[] { 0.1f, 0, 0.1f, 0.9f, 0.4f, 0.9f};

    public BlockWaterLily(BlockType type) : base(type) {}

    public BlockWaterLily(BlockType type, DiggingType material) : base(type, material) {}

	
	public override void GenBlockMesh (MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
	    meshGenerator.AddCrossFace(chunk, type, blockX, blockY, blockZ, x, y, z, blockLight, 0);
	}

    public override float[] GetAABBOffset(int metaData)
	{ return waterLilyAABBOffset; }

    public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
    {
        return direction == BlockFromDirection.Down && attachBlock.type == BlockType.Water;
    }
}

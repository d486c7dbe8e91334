/*
 * Defines a lily pad drawn as one flat plane at offset -0.1. It can be placed only against plain
 * Water from the Down direction, and digging from Down turns it into air.
 */
using UnityEngine;

public class BlockWaterLilyPad : Block
{
    public BlockWaterLilyPad(BlockType type) : base(type) {}

    public BlockWaterLilyPad(BlockType type, DiggingType material) : base(type, material) {}

	
	public override void GenBlockMesh (MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
	{
	    meshGenerator.AddPlane(chunk, blockX, blockY, blockZ, x, y, z, type, -0.1f, true, blockLight);
	}

	public override bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
    {
        // WaterStill and WaterFlow attach blocks are rejected.
        return direction == BlockFromDirection.Down && attachBlock.type == BlockType.Water;
    }

    public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        if (direction == BlockFromDirection.Down)
            return DiggingConvertType.Air;
        return DiggingConvertType.None;
    }
}

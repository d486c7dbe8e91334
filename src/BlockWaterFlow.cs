/*
 * Simulates a flowing water block whose metadata holds its decay, a strength that drops by one for
 * each sideways step. Each UpdateTick first checks whether the block is still fed by water above,
 * still water beside it, or a stronger flowing neighbour; unfed water loses one decay per tick
 * until it becomes air. A block touching two or more still-water sources becomes still water.
 * Otherwise it falls into the cell below at full strength, or, when it cannot fall, spreads
 * sideways with one less decay.
 */
using UnityEngine;

/// <summary>
/// Block that represents flowing water
/// and extends BlockWaterStill
/// </summary>
public class BlockWaterFlow: BlockWaterStill
{
	public BlockWaterFlow(BlockType type) : base(type) {}
	
	public BlockWaterFlow(BlockType type, DiggingType material) : base(type, material) {}


	/// <summary>
	/// Is the water block cam flow to the given pos
    /// </summary>
	protected OccupyType IsBlockWaterCanFlowTo(Map map, Vector3i pos)
	{
	    // Classifies a target cell for falling water. Missing, solid, glass or entity-colliding
	    // cells give Forbid, still water gives None, lava gives Stone, and anything else gives
	    // Override. The decay of a flowing-water target is not compared here; UpdateTick checks it
	    // before overriding.
	    if (!map.IsBlockExist(pos.x, pos.y, pos.z)) return OccupyType.Forbid;

        Block block = map.GetBlock(pos.x, pos.y, pos.z);
        if (block.IsSolid() || block.type == BlockType.Glass || block.blockProperty.isCollideWithEntity)
            return OccupyType.Forbid;
	    
        if (block.type == BlockType.WaterStill || block.type == BlockType.Water)
            return OccupyType.None;

        if (block.type == BlockType.LavaFlow || block.type == BlockType.LavaStill)
            return OccupyType.Stone;
        
        return OccupyType.Override;
	}

    //need update while water is flowing
    public override bool NeedUpdate()
    { return true; }


    public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
    {
        // Chunks are 16 blocks wide, so local x 3 in chunk 2 is world x 35; y is already a world
        // height.
        int worldX = chunk.chunkX * 16 + x;
        int worldY = y;
        int worldZ = chunk.chunkZ * 16 + z;

        Vector3i pos = new Vector3i(worldX, worldY, worldZ);
        // Decay is maxDecay (5) for fresh or falling water and one less per sideways step.
        int currentDecay = chunk.GetBlockMetaData(x, y, z); 
		
        
        int getFromCount = 0;
	
        // Any water type directly above, flowing included, feeds this block.
        if (y < 126)
        {
            var tmp = chunk.GetBlockType(x, y + 1, z);
            if (tmp == BlockType.WaterStill || tmp == BlockType.WaterFlow || tmp == BlockType.Water)
                getFromCount++;
        }

		
        // foreach neighbours
        for (int i = 0; i < Block.directions.Length; i++)
        {
            // A neighbour feeds this block if it is still water, or flowing water with higher
            // decay: a neighbour at 4 feeds a block at 3, but one at 3 does not. A neighbour
            // outside the map also counts as a source, so such a block does not decay. The loop
            // stops at the first existing neighbour once a source has been found.
            Vector3i neighbourPos = pos + Block.directions[i];
            // skip max height block
            if (world.map.IsBlockExist(neighbourPos.x, neighbourPos.y, neighbourPos.z))
            {
                BlockType neighbourBlockType =
		            world.map.GetBlockType(neighbourPos.x, neighbourPos.y, neighbourPos.z);
                if (neighbourBlockType == BlockType.WaterStill || neighbourBlockType == BlockType.Water)
                    getFromCount++;

                if (neighbourBlockType == BlockType.WaterFlow)
                    if (world.map.GetBlockMetaData(neighbourPos.x, neighbourPos.y, neighbourPos.z) > currentDecay)
                        getFromCount++;
                
                if (getFromCount > 0) break;
            }
            else getFromCount++;
        }

        // Unfed water loses one decay per tick, so 3 becomes 2, and a block at 1 becomes air with
        // its metadata cleared.
        if (getFromCount == 0)
        {
            if (currentDecay - 1 < 1)
            {
                chunk.SetBlockType(x, y, z, BlockType.Air);
                chunk.SetBlockMetaData(x, y, z, 0);
            }
            else chunk.SetBlockMetaData(x, y, z, currentDecay - 1);
            
            chunk.markedUpdate = true;
            return;
        }
        


        // Only Water and WaterStill are counted here, not flowing water. With two or more of them
        // the block becomes still water, and OnBlockAdd resets its metadata to maxDecay.
        int flowCount = 0;
        if (y < world.map.maxHeight - 1)
        {
            BlockType tmp = chunk.GetBlockType(x, y + 1, z);
            flowCount += tmp != BlockType.Water && tmp != BlockType.WaterStill ? 0 : 1;
        }
        
        for (int i = 0; i < Block.directions.Length; i++)
        {
            Vector3i neighbourPos = pos + Block.directions[i];
            if (world.map.IsBlockExist(neighbourPos.x, neighbourPos.y, neighbourPos.z))
            {
                BlockType neighbourBlockType = world.map.GetBlockType(neighbourPos.x, neighbourPos.y, neighbourPos.z);
                flowCount += neighbourBlockType != BlockType.Water && neighbourBlockType != BlockType.WaterStill ? 0 : 1;
            }
            
            if (flowCount > 1) break;
        }

        if (flowCount > 1)
        {
            chunk.SetBlockType(x, y, z, BlockType.WaterStill);
            chunk.GetBlock(x, y, z).OnBlockAdd(MonoInstance<World>.instance, worldX, worldY, worldZ);
            chunk.markedUpdate = true;
            return;
        }


        // Falling takes priority; sideways spreading happens only when the cell below is blocked
        // or already holds still water.
        OccupyType occupyType = IsBlockWaterCanFlowTo(world.map, pos + Vector3i.Down);

        switch(occupyType)
        {
            case OccupyType.Override:
                // Flowing water below that is already at maxDecay is left alone. Anything else is
                // removed and replaced at full strength, so water at decay 2 that drops into air
                // still creates a block at 5.
                if (chunk.GetBlockType(x, y - 1, z) != BlockType.WaterFlow ||
                    chunk.GetBlockMetaData(x, y - 1, z) < maxDecay)
                {
                    world.blockRemover.RemoveBlockAt(pos.x, pos.y - 1, pos.z, true);
                    chunk.SetBlockType(x, y - 1, z, BlockType.WaterFlow);
                    chunk.SetBlockMetaData(x, y - 1, z, maxDecay);
                    chunk.markedUpdate = true;
                }
                break;
            
            case OccupyType.Stone:
                chunk.SetBlockType(x, y - 1, z, BlockType.Stone);
                chunk.markedUpdate = true;
                break;
            
            case OccupyType.Forbid:
            case OccupyType.None:
                
                // and flow to neighbours
                if (currentDecay >= 2)
                {
                    // Only blocks at decay 2 or more spread, and each neighbour gets one less, so
                    // a decay-5 block produces 4, 3, 2 and 1. IsBlockWaterCanOccupy overwrites a
                    // flowing neighbour only when its decay is strictly lower.
                    for (int i = 0; i < Block.directions.Length; i++)
                    {
                        Vector3i neighbourPos = pos + Block.directions[i];
                        occupyType = IsBlockWaterCanOccupy(world.map, neighbourPos, currentDecay - 1);
                        if (occupyType == OccupyType.Override)
                        {
                            world.blockRemover.RemoveBlockAt(neighbourPos.x, neighbourPos.y, neighbourPos.z, true);
                            world.map.SetBlockType(
                                neighbourPos.x, neighbourPos.y, neighbourPos.z, BlockType.WaterFlow);
                            world.map.SetBlockMetaData(
                                neighbourPos.x, neighbourPos.y, neighbourPos.z, currentDecay - 1);
                            
                            // The neighbour may lie in another chunk; x >> 4 divides by 16
                            // rounding down, so x = -1 maps to chunk -1.
                            Chunk c = world.map.GetChunk(neighbourPos.x >> 4, neighbourPos.z >> 4);
                            c.markedUpdate = true;
                        }
                        else if (occupyType == OccupyType.Stone)
                        {
                            world.map.SetBlockType(
                                neighbourPos.x, neighbourPos.y, neighbourPos.z, BlockType.Stone);
                            
                            Chunk c = world.map.GetChunk(neighbourPos.x >> 4, neighbourPos.z >> 4);
                            c.markedUpdate = true;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Flowing or still water directly above gives straight down. Otherwise each of the four
    /// horizontal neighbours holding WaterFlow or WaterStill adds its offset scaled by its decay
    /// minus this block's decay. For example, own decay 3 and a neighbour at x - 1 with decay 4 add
    /// (-1, 0, 0). Differences that cancel leave a zero vector, which Normalize keeps at zero.
    /// </summary>
    public UnityEngine.Vector3 GetFlowDirection(Map map, int worldX, int worldY, int worldZ)
    {
        UnityEngine.Vector3 direction = UnityEngine.Vector3.zero;
        int metaData = map.GetBlockMetaData(worldX, worldY, worldZ);

        if (map.IsBlockExist(worldX, worldY + 1, worldZ))
        {
            BlockType type = map.GetBlockType(worldX, worldY + 1, worldZ);
            if (type == BlockType.WaterFlow || type == BlockType.WaterStill)
                return new UnityEngine.Vector3(0, -1, 0);
        }

        for (int i = 0; i < 4; i++)
        {
            int newX = worldX;
            int newZ = worldZ;

            if (i == 0) newX = worldX - 1;
            if (i == 1) newZ = worldZ - 1;
            if (i == 2) newX++;
            if (i == 3) newZ++;

            if (!map.IsBlockExist(newX, worldY, newZ)) continue;
            
            BlockType type1 = map.GetBlockType(newX, worldY, newZ);
            
            if (type1 == BlockType.WaterFlow || type1 == BlockType.WaterStill)
            {
                int metaData1 = map.GetBlockMetaData(newX, worldY, newZ);
                int value = 0;
                value = metaData1 - metaData;
                direction += new UnityEngine.Vector3((newX - worldX) * value, 0, (newZ - worldZ) * value);
            }
        }

        direction.Normalize();

        return direction;
    }

    public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        meshGenerator.AddWaterFlow(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
    }

    public override int GetDropItem(int metaData)
    {
        return -1;
    }
}

/*
 * Implements still water and the rules that flowing water inherits from it. Each UpdateTick checks
 * whether the cell below and every existing side hold solid blocks or still water; if so, the
 * block becomes the Water type and returns. Otherwise it falls into the cell below at full decay,
 * or, if it cannot, spreads with one less decay into each neighbour that IsBlockWaterCanOccupy
 * allows. OnHit lets an empty bucket scoop the block up.
 */
using UnityEngine;

/// <summary>
/// Block that represents water still
/// </summary>
public class BlockWaterStill: Block
{
    /// <summary>
    /// Decay for new still water and for water falling from it; sideways flow gets one less, and
    /// BlockWaterFlow reads this field too.
    /// </summary>
    public int maxDecay = 5;
    
    public BlockWaterStill(BlockType type) : base(type) {}
	
	public BlockWaterStill(BlockType type, DiggingType material) : base(type, material) {}


    /// <summary>
    /// Acts only while the empty bucket is held and returns false otherwise. The hit position is
    /// shifted by centerAxis into world coordinates before the block is removed, and the block
    /// adder is switched to placing still water.
    /// </summary>
    public override bool OnHit(AABB hitAABB)
    {
        if (MonoInstance<World>.instance.handHolder.currentHoldItemId != Item.emptyBucket.id) return false;

        MonoInstance<AudioManager>.instance.PlayBlockWater();
        MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItem(Item.waterBucket.id);
        Vector3i hitPos = (Vector3i) hitAABB.getPos();
        hitPos += MonoInstance<World>.instance.centerAxis;
        MonoInstance<World>.instance.blockRemover.RemoveBlockAt(hitPos.x, hitPos.y, hitPos.z, false);
        MonoInstance<World>.instance.blockAdder.ChangeCurrentBlockType(BlockType.WaterStill);
        return true;
    }

    /// <summary>
    /// Also resets the metadata when flowing water turns into still water.
    /// </summary>
    public override void OnBlockAdd(World world, int worldX, int worldY, int worldZ)
    {
        world.map.SetBlockMetaData(worldX, worldY, worldZ, maxDecay);
    }

    //state of block occupy
	protected enum OccupyType
	{
        /// <summary>
        /// None means the cell already holds still water, Forbid means it cannot be entered,
        /// Override means flowing water may replace it, and Stone means lava that turns to stone.
        /// </summary>
        None,
		Forbid,
		Override,
		Stone
	}

	/// <summary>
	/// Is the water block cam isOccupyed to the given pos
    /// </summary>
	protected OccupyType IsBlockWaterCanOccupy(Map map, Vector3i pos, int metaData)
	{
	    // metaData is the decay the incoming water would have. A flowing block is replaced only
	    // when its own decay is strictly lower: 3 against an incoming 4 gives Override, while 4
	    // against 4 gives Forbid.
	    if (!map.IsBlockExist(pos.x, pos.y, pos.z)) return OccupyType.Forbid;

        Block block = map.GetBlock(pos.x, pos.y, pos.z);
        
	    if (block.type == BlockType.WaterFlow)
        {
            if (map.GetBlockMetaData(pos.x, pos.y, pos.z) < metaData)
                return OccupyType.Override;
            return OccupyType.Forbid;
        }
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
        int worldX = chunk.chunkX * 16 + x;
        int worldY = y;
        int worldZ = chunk.chunkZ * 16 + z;

        Vector3i pos = new Vector3i(worldX, worldY, worldZ);

        // Starts true, so at y = 0 the cell below counts as closed.
        bool isEnclosed = true;

        //important bag, without that will generate some water

        if (y > 0)
        {
            BlockType surroundBlockType = chunk.GetBlockType(x, y - 1, z);

            isEnclosed = Block.IsSolid(surroundBlockType) ||
                         surroundBlockType == BlockType.Water || surroundBlockType == BlockType.WaterStill;
        }

        if (isEnclosed)
        {
            for (int i = 0; i < Block.directions.Length; i++)
            {
                // Neighbours outside the map keep the previous result; only solid blocks, Water
                // and WaterStill keep the block enclosed.
                Vector3i neighbourPos = pos + Block.directions[i];
                // skip max height block
                if (world.map.IsBlockExist(neighbourPos.x, neighbourPos.y, neighbourPos.z))
                {
                    BlockType neighbourBlockType =
                        world.map.GetBlockType(neighbourPos.x, neighbourPos.y, neighbourPos.z);
                    isEnclosed = Block.IsSolid(neighbourBlockType) ||
                                 neighbourBlockType == BlockType.Water || neighbourBlockType == BlockType.WaterStill;
                }
                if (!isEnclosed) break;
            }
        }

        if (isEnclosed)
        {
            chunk.SetBlockType(x, y, z, BlockType.Water);
            chunk.markedUpdate = true;
            return;
        }

        // Passing maxDecay means flowing water below that is already at full decay is not
        // overwritten, so the water spreads sideways instead.
        OccupyType occupyType = IsBlockWaterCanOccupy(world.map, pos + Vector3i.Down, maxDecay);
        
        switch(occupyType)
        {
	        case OccupyType.Override:
	            world.blockRemover.RemoveBlockAt(pos.x, pos.y - 1, pos.z, true);
	            chunk.SetBlockType(x, y - 1, z, BlockType.WaterFlow);
	            chunk.SetBlockMetaData(x, y - 1, z, maxDecay);
	            chunk.markedUpdate = true;
	            break;
            
	        case OccupyType.Stone:
	            chunk.SetBlockType(x, y - 1, z, BlockType.Stone);
	            chunk.markedUpdate = true;
	            break;
            
	        case OccupyType.Forbid:
	        case OccupyType.None:
                // else then flow to neighbours
	            for (int i = 0; i < Block.directions.Length; i++)
	            {
	                Vector3i neighbourPos = pos + Block.directions[i];
	                // Neighbours get maxDecay - 1, which is 4 by default.
	                occupyType = IsBlockWaterCanOccupy(world.map, neighbourPos, maxDecay - 1);
	                if (occupyType == OccupyType.Override)
	                {
	                    world.blockRemover.RemoveBlockAt(neighbourPos.x, neighbourPos.y, neighbourPos.z, true);
	                    world.map.SetBlockType(
	                        neighbourPos.x, neighbourPos.y, neighbourPos.z, BlockType.WaterFlow);
	                    world.map.SetBlockMetaData(
	                        neighbourPos.x, neighbourPos.y, neighbourPos.z, maxDecay - 1);
	                    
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
	            break;
        }
    }

    public override void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        meshGenerator.AddWaterStill(chunk, blockX, blockY, blockZ, x, y, z, blockLight);
    }

    public override int GetDropItem(int metaData)
    {
        return -1;
    }
}

/// <summary>
/// Removes blocks from the map with their side effects: column height, light, remeshing of the
/// chunk and of the chunks whose faces touch the cell, and the reaction of the six neighbours.
/// </summary>
public class BlockRemover
{
	private World world;

	private Map map;

	/// <summary>
	/// Seen from the neighbour at BlockAdder.blockAdjacentOffset[i], the removed cell lies in direction opposite[i].
	/// </summary>
	private static BlockFromDirection[] opposite = new BlockFromDirection[6]
	{
		BlockFromDirection.Down,
		BlockFromDirection.Up,
		BlockFromDirection.Right,
		BlockFromDirection.Back,
		BlockFromDirection.Left,
		BlockFromDirection.Forward
	};

	public BlockRemover(World world, Map map)
	{
		this.world = world;
		this.map = map;
	}

	/// <summary>
	/// Turns the block at world position x, y, z into air. isReplaced: the caller puts another
	/// block there at once (flowing water, a placed block), so the neighbours do not react.
	/// </summary>
	public void RemoveBlockAt(int x, int y, int z, bool isReplaced = false)
	{
		if (!this.map.IsBlockExist(x, y, z))
		{
			return;
		}
		int chunkX = x >> 4;
		int chunkZ = z >> 4;
		int localX = x & 15;
		int localZ = z & 15;
		Chunk chunk = this.map.GetChunk(chunkX, chunkZ);
		Block block = chunk.GetBlock(localX, y, localZ);
		if (block.type == BlockType.Air)
		{
			return;
		}
		chunk.SetBlockType(localX, y, localZ, BlockType.Air);
		chunk.SetBlockMetaData(localX, y, localZ, 0);
		chunk.precipitationHeightMap[localX * Chunk.SIZE_Z + localZ] = -1;
		chunk.isBlockDirty = true;
		chunk.markedUpdate = true;
		// Light is recomputed only when the block shaded or lit the cells around it.
		int height = chunk.GetHeight(localX, localZ);
		if (block.RenderAsNormalBlock() && y >= height)
		{
			chunk.UpdateHeightMap(localX, localZ);
			this.world.lightProcessor.RecalculateSkyLightAroundOnTop(x, z, height, chunk.GetHeight(localX, localZ));
		}
		else if (block.RenderAsNormalBlock() || block.IsSolid22())
		{
			this.world.lightProcessor.RecalculateSkyLightAround(x, y, z, 0);
		}
		else if (LightProcessor.GetLightEmission(block.type) > 0)
		{
			this.world.lightProcessor.RecalculateBlockLightAround(x, y, z, 0);
		}
		// A cell on a chunk edge also shows faces of the chunk beside it.
		if (localX == 0 || localX == 15)
		{
			this.map.MarkBlockUpdate(localX == 0 ? x - 1 : x + 1, y, z);
		}
		if (localZ == 0 || localZ == 15)
		{
			this.map.MarkBlockUpdate(x, y, localZ == 0 ? z - 1 : z + 1);
		}
		foreach (Chunk lit in this.map.GetAllChunks())
		{
			if (lit.isLightDirt)
			{
				lit.isLightDirt = false;
				lit.markedUpdate = true;
			}
		}
		if (isReplaced)
		{
			return;
		}
		for (int i = 0; i < 6; i++)
		{
			this.map.SetBlockAfterDigging(x + BlockAdder.blockAdjacentOffset[i].x, y + BlockAdder.blockAdjacentOffset[i].y, z + BlockAdder.blockAdjacentOffset[i].z, opposite[i]);
		}
	}

	/// <summary>
	/// The block at scene position scenePos that the player is digging, or null outside the map.
	/// </summary>
	public Block Digging(Vector3i scenePos)
	{
		Vector3i pos = scenePos + this.world.centerAxis;
		return this.map.GetBlock(pos.x, pos.y, pos.z);
	}
}

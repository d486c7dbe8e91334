using UnityEngine;

/// <summary>
/// Digs blocks, and removes blocks from the map with their side effects: column height, light,
/// remeshing of the chunk and of the chunks whose faces touch the cell, and the reaction of the six
/// neighbours.
/// </summary>
public class BlockRemover
{
	private World world;

	private Map map;

	/// <summary>
	/// Seen from the neighbour at BlockAdder.blockAdjacentOffset[i], the removed cell lies in direction opposite[i];
	/// the offsets follow BlockFromDirection's order, so opposite[(int)d] is the direction opposite d.
	/// </summary>
	public static BlockFromDirection[] opposite = new BlockFromDirection[6]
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
		if (block is BlockPortal)
		{
			this.world.portalController.OnPortalBlockRemove(new Vector3i(x, y, z));
		}
		else if (block is BlockChest)
		{
			chunk.RemoveChestPackage(new Vector3i(x, y, z), this.world.chestPackageController.GetChestPackage(chunk, new Vector3i(x, y, z)));
		}
		else if (block is BlockOven)
		{
			this.world.itemConverterCtrl.converters.Remove(new Vector3i(x, y, z));
		}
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
		else if (block.RenderAsNormalBlock() || block.IsSolid())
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
	/// Seconds a bare hand takes to dig a block, by its DiggingType; None (air, liquids, bedrock)
	/// cannot be dug.
	/// </summary>
	private static float[] digSeconds = new float[9] { float.PositiveInfinity, 0.75f, 0.75f, 3f, 2f, 0.2f, 0.5f, 0.5f, 5f };

	private Vector3i diggingPos;

	private float digProgress;

	/// <summary>
	/// One frame of digging the block at scene position scenePos; returns it, or null outside the
	/// map. A new hold or another block starts from nothing. The progress shows on DiggingProgress;
	/// when it is full the block goes, and what it drops falls to be picked up.
	/// </summary>
	public Block Digging(Vector3i scenePos)
	{
		Vector3i pos = scenePos + this.world.centerAxis;
		Block block = this.map.GetBlock(pos.x, pos.y, pos.z);
		if (block == null)
		{
			return null;
		}
		DiggingProgress progress = MonoInstance<GameSceneController>.instance.diggingProgress;
		if (pos != this.diggingPos || !progress.IsPlaying())
		{
			this.digProgress = 0f;
		}
		this.diggingPos = pos;
		this.digProgress += Time.deltaTime * this.GetDigSpeed(block) / digSeconds[(int)block.material];
		if (this.digProgress < 1f)
		{
			progress.SetProgress(this.digProgress);
			return block;
		}
		this.digProgress = 0f;
		progress.SetProgress(0f);
		int dropItem = block.GetDropItem(this.map.GetBlockMetaData(pos.x, pos.y, pos.z));
		MonoInstance<AudioManager>.instance.PlayDigFinishAudio(block.material);
		this.RemoveBlockAt(pos.x, pos.y, pos.z);
		if (this.world.isTutorial)
		{
			MonoInstance<TutorialManager>.instance.CheckAndRevert(pos);
		}
		if (dropItem >= 0)
		{
			MonoInstance<FallObjectController>.instance.CreateFallObject(AABB.getAABBFromPool(scenePos.x, scenePos.y, scenePos.z, scenePos.x + 1, scenePos.y + 1, scenePos.z + 1), dropItem);
		}
		if (GlobalData.achievementManager != null)
		{
			GlobalData.achievementManager.AddBreakedBlockCount(block.blockID);
		}
		this.world.player.OnActionComplete(PlayerAction.Dig, 1f);
		return block;
	}

	/// <summary>
	/// A pickaxe digs stone and metal, a saw wood, faster by its material tier (wood twice as fast
	/// as a hand, each better tier once more) and the matching skill; anything else digs as a hand.
	/// </summary>
	private float GetDigSpeed(Block block)
	{
		ItemToolProperty tool = this.world.handHolder.handState.GetToolProperty();
		if (tool == null)
		{
			return 1f;
		}
		if (tool.toolType == ToolType.Pickaxe && (block.material == DiggingType.Stone || block.material == DiggingType.Metal))
		{
			return (1 + (int)tool.material) * this.world.player.skillManager.PickaxeSpeedUp;
		}
		if (tool.toolType == ToolType.Saw && block.material == DiggingType.Wood)
		{
			return (1 + (int)tool.material) * this.world.player.skillManager.SawSpeedUp;
		}
		return 1f;
	}
}

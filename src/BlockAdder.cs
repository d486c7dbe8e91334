/*
 * Places the currently selected block type into the map where a ray hit. AddBlockAt turns the hit
 * point into map cell indices and picks a target cell: the hit cell itself if it is replaceable,
 * otherwise the neighbour across the face that was hit. It then checks the target against the
 * player and entity boxes, door and bed space, a supporting neighbour and tutorial rules. If all
 * pass, it writes the type and metadata into the chunk, updates lighting and fence links, and
 * flags chunks for update. ChangeCurrentBlockType selects the type that later calls place.
 */
using UnityEngine;

public class BlockAdder
{
	private Map map;

	private World world;

	/// <summary>
	/// Stays GrassLand until ChangeCurrentBlockType sets another type.
	/// </summary>
	private BlockType addBlockType = BlockType.GrassLand;

	public BlockAdder(World _world, Map _map)
	{
		world = _world;
		map = _map;
	}

	/// <summary>
	/// Unit offsets indexed by direction: 0 up, 1 down, 2 -x, 3 +z, 4 +x, 5 -z; the same index is
	/// cast to BlockFromDirection.
	/// </summary>
	public static Vector3i[] blockAdjacentOffset = new Vector3i[6]
	{
		new Vector3i(0, 1, 0),
		new Vector3i(0, -1, 0),
		new Vector3i(-1, 0, 0),
		new Vector3i(0, 0, 1),
		new Vector3i(1, 0, 0),
		new Vector3i(0, 0, -1)
	};

	/// <summary>
	/// Metadata that directional blocks get, indexed by the direction of the neighbour they attach
	/// to.
	/// </summary>
	private static int[] blockAdjacentMetaData = new int[6]
	{
		6,
		5,
		4,
		2,
		3,
		1
	};

	/// <summary>
	/// Bit position plus one of a vine's mask, indexed by the same direction.
	/// </summary>
	private static int[] blockVineAdjacentMetaData = new int[6]
	{
		6,
		5,
		2,
		1,
		4,
		3
	};

	public void ChangeCurrentBlockType(BlockType type)
	{
		addBlockType = type;
	}

	public bool AddBlockAt(Vector3 rayHitPos)
	{
		// The fractions locate the hit inside its cell, e.g. x 3.9 gives hitX 3 and fracX 0.9.
		int hitX = MathHelper.FastFloor(rayHitPos.x);
		int hitY = MathHelper.FastFloor(rayHitPos.y);
		int hitZ = MathHelper.FastFloor(rayHitPos.z);
		float fracX = rayHitPos.x - hitX;
		float fracY = rayHitPos.y - hitY;
		float fracZ = rayHitPos.z - hitZ;
		hitX += MonoInstance<World>.instance.centerAxis.x;
		hitY += MonoInstance<World>.instance.centerAxis.y;
		hitZ += MonoInstance<World>.instance.centerAxis.z;
		if (!map.IsBlockExist(hitX, hitY, hitZ))
		{
			return false;
		}
		int targetX = hitX;
		int targetY = hitY;
		int targetZ = hitZ;
		Block block = map.GetBlock(hitX, hitY, hitZ);
		int metaData = 0;
		int fromDirection = 0;
		Block newBlock = Block.blocks[(uint)addBlockType];
		if (newBlock == null)
		{
			return false;
		}
		if (block.IsReplaceable() && newBlock.type == block.type)
		{
			return false;
		}
		// The hit point is rescaled into the block's own box (offsets 0-2 min, 3-5 max) and
		// centred to -0.5..0.5, and the largest axis picks the face. With a full box, frac (0.9,
		// 0.5, 0.2) becomes (0.4, 0, -0.3), so the target is x+1 with fromDirection 2. If the two
		// largest values tie, the code falls through to the z branch.
		if (!block.IsReplaceable() || newBlock.type == BlockType.Fire || newBlock.type == BlockType.WaterLily || newBlock.type == BlockType.WaterLilyPad)
		{
			float[] aabbOffset = block.GetAABBOffset(map.GetBlockMetaData(hitX, hitY, hitZ));
			fracX = (fracX - aabbOffset[0]) / (aabbOffset[3] - aabbOffset[0]) - 0.5f;
			fracY = (fracY - aabbOffset[1]) / (aabbOffset[4] - aabbOffset[1]) - 0.5f;
			fracZ = (fracZ - aabbOffset[2]) / (aabbOffset[5] - aabbOffset[2]) - 0.5f;
			float absX = Mathf.Abs(fracX);
			float absY = Mathf.Abs(fracY);
			float absZ = Mathf.Abs(fracZ);
			if (absX > absY && absX > absZ)
			{
				if (fracX > 0f)
				{
					targetX++;
					// fromDirection indexes the offset that points from the target back to the hit
					// block, e.g. x+1 pairs with direction 2 (-1,0,0).
					fromDirection = 2;
				}
				else
				{
					targetX--;
					fromDirection = 4;
				}
			}
			else if (absY > absX && absY > absZ)
			{
				if (fracY > 0f)
				{
					targetY++;
					fromDirection = 1;
				}
				else
				{
					targetY--;
					fromDirection = 0;
				}
			}
			else if (fracZ > 0f)
			{
				targetZ++;
				fromDirection = 5;
			}
			else
			{
				targetZ--;
				fromDirection = 3;
			}
		}
		if (!map.IsBlockExist(targetX, targetY, targetZ))
		{
			return false;
		}
		// The target cell must not overlap the player or any entity in the entity table.
		AABB blockAABB = PhysicsHelper.GetBlockAABB(targetX, targetY, targetZ, false);
		if (MonoInstance<World>.instance.player.aabb.intersectWith(blockAABB))
		{
			return false;
		}
		for (int i = 0; i < MonoInstance<AnimalCreator>.instance.usingEntityTable.Length; i++)
		{
			for (int j = 0; j < MonoInstance<AnimalCreator>.instance.usingEntityTable[i].Count; j++)
			{
				if (MonoInstance<AnimalCreator>.instance.usingEntityTable[i][j].aabb.intersectWith(blockAABB))
				{
					return false;
				}
			}
		}
		// Fire and lilies always take the shifted cell and need it empty.
		if (newBlock.type == BlockType.Fire || newBlock.type == BlockType.WaterLily || newBlock.type == BlockType.WaterLilyPad)
		{
			if (map.GetBlockType(targetX, targetY, targetZ) != 0)
			{
				return false;
			}
		}
		// A door top is only placed together with its door.
		if (newBlock.type == BlockType.WoodDoorTop || newBlock.type == BlockType.IronDoorTop)
		{
			return false;
		}
		// Doors need a free cell above for the top half, so none goes at the top level 127.
		if (newBlock.type == BlockType.WoodDoor || newBlock.type == BlockType.IronDoor)
		{
			if (targetY >= 127 || map.GetBlockType(targetX, targetY + 1, targetZ) != 0)
			{
				return false;
			}
		}
		// Neighbours are tried starting at fromDirection and wrapping, so the clicked block is
		// preferred; from 4 the order is 4,5,0,1,2,3. The first neighbour that CanPlaceBlockAt
		// accepts sets the metadata, and if none does the placement fails.
		for (int k = 0; k < 6; k++)
		{
			int direction = (fromDirection + k) % 6;
			if (!map.IsBlockExist(targetX + blockAdjacentOffset[direction].x, targetY + blockAdjacentOffset[direction].y, targetZ + blockAdjacentOffset[direction].z))
			{
				if (k == 5)
				{
					return false;
				}
				continue;
			}
			Block neighbor = map.GetBlock(targetX + blockAdjacentOffset[direction].x, targetY + blockAdjacentOffset[direction].y, targetZ + blockAdjacentOffset[direction].z);
			if (newBlock.CanPlaceBlockAt(neighbor, (BlockFromDirection)direction))
			{
				if (newBlock.IsDirectional())
				{
					metaData = blockAdjacentMetaData[direction];
				}
				else if (newBlock.type == BlockType.Vine)
				{
					// Subtraction binds first, so this is 1 << (value - 1); direction 0 gives 1 <<
					// 5 = 32.
					metaData = 1 << blockVineAdjacentMetaData[direction] - 1;
				}
				else if (newBlock.HasFrontFace())
				{
					Vector3 pos = MonoInstance<World>.instance.player.pos;
					int relX = targetX - MonoInstance<World>.instance.centerAxis.x;
					int relZ = targetZ - MonoInstance<World>.instance.centerAxis.z;
					float diffX = relX - pos.x;
					float diffZ = relZ - pos.z;
					// Front-facing blocks face along the larger horizontal gap between block and
					// player; a block 5 units further in +x than the player gets 4.
					if (Mathf.Abs(diffX) > Mathf.Abs(diffZ))
					{
						if (diffX > 0f)
						{
							metaData = 4;
						}
						else
						{
							metaData = 3;
						}
					}
					else if (diffZ > 0f)
					{
						metaData = 2;
					}
					else
					{
						metaData = 1;
					}
				}
				break;
			}
			if (k == 5)
			{
				return false;
			}
		}
		// Chunks are 16 cells wide in x and z, and y is not split: x 37 is chunk 2, local 5.
		int chunkX = targetX >> 4;
		int chunkZ = targetZ >> 4;
		int localX = targetX & 0xF;
		int localY = targetY;
		int localZ = targetZ & 0xF;
		Chunk chunk = map.GetChunk(chunkX, chunkZ);
		block = chunk.GetBlock(localX, localY, localZ);
		// The target can differ from the hit cell, so it is read again and must be replaceable and
		// of a different type.
		if (!block.IsReplaceable() || newBlock.type == block.type)
		{
			return false;
		}
		int bedDirection = 0;
		if (newBlock.type == BlockType.BedFeet)
		{
			// The bed head goes into the neighbour that HeadSide gives for the metadata, and that
			// cell must exist and be empty.
			bedDirection = (int)BlockBed.HeadSide(metaData);
			if (!map.IsBlockExist(targetX + blockAdjacentOffset[bedDirection].x, targetY + blockAdjacentOffset[bedDirection].y, targetZ + blockAdjacentOffset[bedDirection].z) || map.GetBlockType(targetX + blockAdjacentOffset[bedDirection].x, targetY + blockAdjacentOffset[bedDirection].y, targetZ + blockAdjacentOffset[bedDirection].z) != 0)
			{
				return false;
			}
		}
		if (world.isTutorial && !MonoInstance<TutorialManager>.instance.CheckBuildingComplete(addBlockType, new Vector3i(targetX, targetY, targetZ)))
		{
			return false;
		}
		// Water is cleared through the remover once the placement is sure, so its removal side
		// effects run before the cell is overwritten.
		if (block.type == BlockType.Water)
		{
			MonoInstance<World>.instance.blockRemover.RemoveBlockAt(targetX, targetY, targetZ, true);
		}
		if (newBlock.IsDirectional() || newBlock.type == BlockType.Vine || newBlock.HasFrontFace())
		{
			if (metaData < 0)
			{
				return false;
			}
			chunk.SetBlockMetaData(localX, localY, localZ, metaData);
			if (addBlockType == BlockType.WoodDoor || addBlockType == BlockType.IronDoor)
			{
				// The cell above a door gets the same metadata as the lower half.
				chunk.SetBlockMetaData(localX, localY + 1, localZ, metaData);
			}
		}
		else
		{
			chunk.SetBlockMetaData(localX, localY, localZ, 0);
		}
		MonoInstance<AudioManager>.instance.PlayDigFinishAudio(newBlock.material);
		chunk.SetBlockType(localX, localY, localZ, addBlockType);
		// Keeps maxPrecipitationHeight at or above the highest placed block.
		if (chunk.maxPrecipitationHeight < localY)
		{
			chunk.maxPrecipitationHeight = localY;
		}
		if (addBlockType == BlockType.WoodDoor)
		{
			chunk.SetBlockType(localX, localY + 1, localZ, BlockType.WoodDoorTop);
		}
		if (addBlockType == BlockType.IronDoor)
		{
			chunk.SetBlockType(localX, localY + 1, localZ, BlockType.IronDoorTop);
		}
		if (addBlockType == BlockType.BedFeet)
		{
			map.SetBlockType(targetX + blockAdjacentOffset[bedDirection].x, targetY + blockAdjacentOffset[bedDirection].y, targetZ + blockAdjacentOffset[bedDirection].z, BlockType.BedHead);
			map.SetBlockMetaData(targetX + blockAdjacentOffset[bedDirection].x, targetY + blockAdjacentOffset[bedDirection].y, targetZ + blockAdjacentOffset[bedDirection].z, metaData);
		}
		if (world.isTutorial)
		{
			MonoInstance<TutorialManager>.instance.InsertPlacedBlock(addBlockType);
			if (addBlockType == BlockType.Wheat)
			{
				MonoInstance<TutorialManager>.instance.WheatPos = new Vector3i(targetX, targetY, targetZ);
			}
			if (addBlockType == BlockType.Oven)
			{
				MonoInstance<TutorialManager>.instance.OvenPos = new Vector3i(targetX, targetY, targetZ);
			}
		}
		newBlock.OnBlockAdd(world, targetX, targetY, targetZ);
		if (newBlock.RenderAsNormalBlock())
		{
			// A normal block above the column height recalculates skylight from the old height up
			// to the new one and raises the height; lower placements recalculate around the cell.
			int height = chunk.GetHeight(localX, localZ);
			if (localY > height)
			{
				world.lightProcessor.RecalculateSkyLightAroundOnTop(targetX, targetZ, height, localY);
				chunk.SetHeight(localX, localZ, localY);
			}
			else
			{
				world.lightProcessor.RecalculateSkyLightAround(targetX, targetY, targetZ, 0);
			}
		}
		if (addBlockType == BlockType.Torch || addBlockType == BlockType.Fire)
		{
			// Torches and fire emit light level 15, and light flowers emit 11.
			world.lightProcessor.RecalculateBlockLightAround(targetX, targetY, targetZ, 15);
		}
		else if (addBlockType == BlockType.LightFlower)
		{
			world.lightProcessor.RecalculateBlockLightAround(targetX, targetY, targetZ, 11);
		}
		// Solid blocks clear block light around the cell and set their own skylight to zero.
		if (newBlock.IsSolid())
		{
			world.lightProcessor.RecalculateBlockLightAround(targetX, targetY, targetZ, 0);
			chunk.SetSkyLight(localX, localY, localZ, 0);
		}
		if (newBlock.IsSolid() || newBlock.type == BlockType.Fence || newBlock.type == BlockType.FenceGate)
		{
			if (newBlock.type == BlockType.Fence)
			{
				// Fence bits 0-3 mark links on sides 2+l. They are cleared first, so only current
				// neighbours set them.
				map.SetBlockMetaData(targetX, targetY, targetZ, 0);
			}
			for (int l = 0; l < 4; l++)
			{
				int side = 2 + l;
				if (!map.IsBlockExist(targetX + blockAdjacentOffset[side].x, targetY + blockAdjacentOffset[side].y, targetZ + blockAdjacentOffset[side].z))
				{
					continue;
				}
				Block sideBlock = map.GetBlock(targetX + blockAdjacentOffset[side].x, targetY + blockAdjacentOffset[side].y, targetZ + blockAdjacentOffset[side].z);
				if (newBlock.type == BlockType.Fence && (sideBlock.IsSolid() || sideBlock.type == BlockType.Fence || sideBlock.type == BlockType.FenceGate))
				{
					int blockMetaData = map.GetBlockMetaData(targetX, targetY, targetZ);
					// A fence links to solid blocks, fences and gates on each side.
					blockMetaData |= 1 << (l & 0x1F);
					map.SetBlockMetaData(targetX, targetY, targetZ, blockMetaData);
				}
				if (sideBlock.type == BlockType.Fence)
				{
					int sideMetaData = map.GetBlockMetaData(targetX + blockAdjacentOffset[side].x, targetY + blockAdjacentOffset[side].y, targetZ + blockAdjacentOffset[side].z);
					// A neighbouring fence gets the opposite bit; for l 0 (-x) that is bit 2,
					// which is side 4 (+x) and points back here.
					sideMetaData |= 1 << ((l + 2) % 4 & 0x1F);
					map.SetBlockMetaData(targetX + blockAdjacentOffset[side].x, targetY + blockAdjacentOffset[side].y, targetZ + blockAdjacentOffset[side].z, sideMetaData);
				}
			}
		}
		chunk.markedUpdate = true;
		chunk.isBlockDirty = true;
		int chunkOffsetX = 0;
		int chunkOffsetZ = 0;
		// A cell on a chunk edge also flags the chunk across that edge, and at a corner the
		// diagonal chunk as well.
		if ((targetX & 0xF) == 0)
		{
			map.GetChunk(chunkX - 1, chunkZ).markedUpdate = true;
			chunkOffsetX = -1;
		}
		else if ((targetX & 0xF) == 15)
		{
			map.GetChunk(chunkX + 1, chunkZ).markedUpdate = true;
			chunkOffsetX = 1;
		}
		if ((targetZ & 0xF) == 0)
		{
			map.GetChunk(chunkX, chunkZ - 1).markedUpdate = true;
			chunkOffsetZ = -1;
		}
		else if ((targetZ & 0xF) == 15)
		{
			map.GetChunk(chunkX, chunkZ + 1).markedUpdate = true;
			chunkOffsetZ = 1;
		}
		if (chunkOffsetX != 0 && chunkOffsetZ != 0)
		{
			map.GetChunk(chunkX + chunkOffsetX, chunkZ + chunkOffsetZ).markedUpdate = true;
		}
		// Every chunk with isLightDirt set has the flag cleared and is marked for update.
		System.Collections.Generic.List<Chunk> allChunks = map.GetAllChunks();
		for (int m = 0; m < allChunks.Count; m++)
		{
			Chunk otherChunk = allChunks[m];
			if (otherChunk.isLightDirt)
			{
				otherChunk.isLightDirt = false;
				otherChunk.markedUpdate = true;
			}
		}
		return true;
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of one block type. Block.blocks holds one shared instance per type id, built from the
/// Blocks table; the subclasses in src (water, lily, lily pad, wood, shop, oven, chest, portal) are the entries of their types.
/// </summary>
public class Block
{
	/// <summary>
	/// Indexed by block id; null for ids that the table does not list.
	/// </summary>
	public static Block[] blocks = new Block[256];

	/// <summary>
	/// The four horizontal neighbours; the water code looks at the block below on its own.
	/// </summary>
	public static Vector3i[] directions = new Vector3i[4]
	{
		new Vector3i(1, 0, 0),
		new Vector3i(-1, 0, 0),
		new Vector3i(0, 0, 1),
		new Vector3i(0, 0, -1)
	};

	public static Block air, airWall, bedrock, corrodedDirt, corrodedDirtSurface, dirt, grassland, sand, solidSnow, stone, waterLily, waterLilyPad;

	/// <summary>
	/// The whole cell, as min x, y, z then max x, y, z.
	/// </summary>
	private static readonly float[] fullAABBOffset = new float[6] { 0f, 0f, 0f, 1f, 1f, 1f };

	public BlockType type;

	public byte blockID;

	public DiggingType material;

	public BlockProperty blockProperty;

	/// <summary>
	/// Rule letters from the table: s solid, n normal opaque cube, c collides with entities, k hit by
	/// tap rays, r replaceable, d directional, f faces the player.
	/// </summary>
	private string flags = "";

	private int dropItemID = -1;

	public Block(BlockType type, DiggingType material = DiggingType.None)
	{
		this.type = type;
		this.blockID = (byte)type;
		this.material = material;
	}

	/// <summary>
	/// Builds one block per row of the Blocks table ("Name Digging flags drop", the drop being "-"
	/// for none, "=" for the block itself, a block name or an item id). False when it is missing.
	/// </summary>
	public static bool InitializeAllBlocks()
	{
		List<string> lines = DataReader.ReadLines("Blocks");
		if (lines == null)
		{
			return false;
		}
		blocks = new Block[256];
		foreach (string line in lines)
		{
			string[] f = DataReader.Split(line);
			BlockType type = (BlockType)Enum.Parse(typeof(BlockType), f[0]);
			DiggingType material = (DiggingType)Enum.Parse(typeof(DiggingType), f[1]);
			Block block;
			switch (type)
			{
			case BlockType.WaterStill: block = new BlockWaterStill(type, material); break;
			case BlockType.WaterFlow: block = new BlockWaterFlow(type, material); break;
			case BlockType.WaterLily: block = new BlockWaterLily(type, material); break;
			case BlockType.WaterLilyPad: block = new BlockWaterLilyPad(type, material); break;
			case BlockType.Wood: block = new BlockWood(type, material); break;
			case BlockType.Shop: block = new BlockShop(type, material); break;
			case BlockType.Oven: block = new BlockOven(type, material); break;
			case BlockType.Chest: block = new BlockChest(type, material); break;
			case BlockType.BedFeet: case BlockType.BedHead: block = new BlockBed(type, material); break;
			case BlockType.WoodDoor: case BlockType.WoodDoorTop: case BlockType.IronDoor: case BlockType.IronDoorTop: block = new BlockDoor(type, material); break;
			case BlockType.Portal: case BlockType.PortalBase: block = new BlockPortal(type, material); break;
			default: block = new Block(type, material); break;
			}
			block.flags = f[2];
			int id;
			if (f[3] == "-")
			{
				block.dropItemID = -1;
			}
			else if (f[3] == "=")
			{
				block.dropItemID = block.blockID;
			}
			else
			{
				block.dropItemID = int.TryParse(f[3], out id) ? id : (int)(BlockType)Enum.Parse(typeof(BlockType), f[3]);
			}
			blocks[block.blockID] = block;
		}
		air = blocks[(int)BlockType.Air];
		airWall = blocks[(int)BlockType.AirWall];
		bedrock = blocks[(int)BlockType.Bedrock];
		corrodedDirt = blocks[(int)BlockType.CorrodedDirt];
		corrodedDirtSurface = blocks[(int)BlockType.CorrodedDirtSurface];
		dirt = blocks[(int)BlockType.Dirt];
		grassland = blocks[(int)BlockType.GrassLand];
		sand = blocks[(int)BlockType.Sand];
		solidSnow = blocks[(int)BlockType.SolidSnow];
		stone = blocks[(int)BlockType.Stone];
		waterLily = blocks[(int)BlockType.WaterLily];
		waterLilyPad = blocks[(int)BlockType.WaterLilyPad];
		return true;
	}

	/// <summary>
	/// Gives every block its collision and ray flags; runs after InitializeAllBlocks.
	/// </summary>
	public static void InitBlockPropertys()
	{
		foreach (Block block in blocks)
		{
			if (block != null)
			{
				block.blockProperty = new BlockProperty(block.Has('c'), block.Has('k'));
			}
		}
	}

	/// <summary>
	/// Solid types stop water and light.
	/// </summary>
	public static bool IsSolid(BlockType type)
	{
		Block block = blocks[(int)type];
		return block != null && block.IsSolid();
	}

	/// <summary>
	/// Types that walking entities cannot pass.
	/// </summary>
	public static bool IsObstacle(BlockType type)
	{
		Block block = blocks[(int)type];
		return block != null && block.blockProperty.isCollideWithEntity;
	}

	private bool Has(char flag)
	{
		return flags.IndexOf(flag) >= 0;
	}

	/// <summary>
	/// A placed block may overwrite it (air, liquids, fire, tall grass, vines).
	/// </summary>
	public bool IsReplaceable() { return Has('r'); }

	/// <summary>
	/// Its metadata records the side it leans on (torches).
	/// </summary>
	public bool IsDirectional() { return Has('d'); }

	/// <summary>
	/// Its metadata 1 to 4 turns its front to the player who placed it (ovens, doors, beds).
	/// </summary>
	public bool HasFrontFace() { return Has('f'); }

	/// <summary>
	/// A full opaque cube: it bounds the column height and the sky light.
	/// </summary>
	public bool RenderAsNormalBlock() { return Has('n'); }

	/// <summary>
	/// Stops water and light; fences join to it.
	/// </summary>
	public bool IsSolid() { return Has('s'); }

	/// <summary>
	/// The block's box inside its cell (min x, y, z, max x, y, z); the whole cell unless overridden.
	/// </summary>
	public virtual float[] GetAABBOffset(int metaData) { return fullAABBOffset; }

	/// <summary>
	/// Whether the block may be placed leaning on attachBlock, which lies in that direction; any
	/// block that is not replaceable holds it.
	/// </summary>
	public virtual bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
	{
		return !attachBlock.IsReplaceable();
	}

	public virtual void OnBlockAdd(World world, int worldX, int worldY, int worldZ) { }

	/// <summary>
	/// A tap on the block (hitAABB in scene coordinates); true when the block used the tap up.
	/// Settled water is scooped like still water: the bucket's ray picks both.
	/// </summary>
	public virtual bool OnHit(AABB hitAABB) { return type == BlockType.Water && blocks[(int)BlockType.WaterStill].OnHit(hitAABB); }

	/// <summary>
	/// Kept in its chunk's update list and ticked every world tick.
	/// </summary>
	public virtual bool NeedUpdate() { return false; }

	/// <summary>
	/// Ticked when a random tick picks it.
	/// </summary>
	public virtual bool NeedRandomUpdate() { return false; }

	/// <summary>
	/// x and z are local to the chunk, y is the world height.
	/// </summary>
	public virtual void UpdateTick(World world, Chunk chunk, int x, int y, int z) { }

	/// <summary>
	/// The tick after the chunk was loaded from its file; an ordinary tick unless overridden.
	/// </summary>
	public virtual void UpdateTick(World world, Chunk chunk, int x, int y, int z, int worldTimeTicks)
	{
		UpdateTick(world, chunk, x, y, z);
	}

	/// <summary>
	/// Adds the geometry of blocks that are not plain cubes; MeshGenerator draws the cubes itself.
	/// </summary>
	public virtual void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight) { }

	/// <summary>
	/// The item id dug out of the block, -1 for none.
	/// </summary>
	public virtual int GetDropItem(int metaData) { return dropItemID; }

	public virtual Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ) { return Color.white; }

	public virtual Color ColorMultiplier(Biome biome, BlockType type) { return Color.white; }

	/// <summary>
	/// What the block turns into when the block in that direction is dug: settled water starts to
	/// flow again.
	/// </summary>
	public virtual DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
	{
		return type == BlockType.Water ? DiggingConvertType.WaterStill : DiggingConvertType.None;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a chunk's per-material mesh buffers (vertices in chunk-local block units). Normal blocks
/// are drawn here as cubes with only the faces that touch a block that is not a normal block (air,
/// water, plants...); the block subclasses draw themselves through Block.GenBlockMesh and the Add
/// calls below; the other table blocks are drawn here by kind (settled water and lava, plants as
/// crossed quads, the rest as see-through cubes; air walls stay invisible). Vertex colours carry the biome tint times World.lightValue of the light in front of the
/// face. Materials: 0 cubes, 1 plants and pads, 2 water; UVs pick the block id's tile of a 16 x 16
/// atlas.
/// </summary>
public class MeshGenerator : IMeshGenerator
{
	private const int CUBE_MATERIAL = 0;

	private const int CUTOUT_MATERIAL = 1;

	private const int WATER_MATERIAL = 2;

	/// <summary>
	/// Face directions in BlockAdder's order: up, down, -x, +z, +x, -z.
	/// </summary>
	private static readonly int[] directions = { 0, 1, 0, 0, -1, 0, -1, 0, 0, 0, 0, 1, 1, 0, 0, 0, 0, -1 };

	/// <summary>
	/// The four corners of each face (x, y, z per corner), clockwise seen from outside.
	/// </summary>
	private static readonly int[] faceCorners =
	{
		0, 1, 0, 0, 1, 1, 1, 1, 1, 1, 1, 0,
		0, 0, 1, 0, 0, 0, 1, 0, 0, 1, 0, 1,
		0, 0, 1, 0, 1, 1, 0, 1, 0, 0, 0, 0,
		1, 0, 1, 1, 1, 1, 0, 1, 1, 0, 0, 1,
		1, 0, 0, 1, 1, 0, 1, 1, 1, 1, 0, 1,
		0, 0, 0, 0, 1, 0, 1, 1, 0, 1, 0, 0
	};

	/// <summary>
	/// Fixed shading per face direction, so the sides of a lit block differ.
	/// </summary>
	private static readonly float[] faceShade = { 1f, 0.5f, 0.8f, 0.9f, 0.8f, 0.9f };

	private BatchProcessor<Chunk> batchProcessor;

	private Map map;

	private int skyLightReduce;

	/// <summary>
	/// Which block ids are normal blocks (hide the faces behind them), read from the block table
	/// for each build.
	/// </summary>
	private bool[] normal = new bool[256];

	public MeshGenerator(BatchProcessor<Chunk> batchProcessor, Map map)
	{
		this.batchProcessor = batchProcessor;
		this.map = map;
	}

	/// <summary>
	/// Builds the chunks flagged needGenMesh, then queues them on map.chunksNeedToMesh in list
	/// order for World to turn into Unity meshes.
	/// </summary>
	public void GenerateMeshes(List<Chunk> chunks)
	{
		List<Chunk> needMesh = new List<Chunk>();
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].needGenMesh)
			{
				needMesh.Add(chunks[i]);
			}
		}
		batchProcessor.Process(needMesh, GenMesh, true);
		lock (map.chunksNeedToMesh)
		{
			for (int i = 0; i < needMesh.Count; i++)
			{
				map.chunksNeedToMesh.Enqueue(needMesh[i]);
			}
		}
	}

	/// <summary>
	/// Rebuilds the chunk's buffers and clears needGenMesh.
	/// </summary>
	public void GenMesh(Chunk chunk)
	{
		skyLightReduce = DayNightCycleController.instance != null ? DayNightCycleController.instance.SkyLightReduce : 0;
		bool[] table = new bool[256];
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = Block.blocks[i] != null && Block.blocks[i].RenderAsNormalBlock();
		}
		normal = table;
		chunk.ResetGenMeshData();
		int originX = chunk.chunkX << 4;
		int originZ = chunk.chunkZ << 4;
		for (int x = 0; x < Chunk.SIZE_X; x++)
		{
			for (int z = 0; z < Chunk.SIZE_Z; z++)
			{
				Biome biome = Biome.biomeList[chunk.GetBiomeAt(x, z)];
				for (int y = 0; y < Chunk.SIZE_Y; y++)
				{
					Block block = Block.blocks[chunk.blockIds[x << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | z]];
					if (block == null || block.type == BlockType.Air)
					{
						continue;
					}
					int blockX = originX + x;
					int blockZ = originZ + z;
					if (normal[block.blockID])
					{
						AddBox(chunk, block, biome, CUBE_MATERIAL, blockX, y, blockZ, x, y, z, 1f, 0);
					}
					else if (block.GetType() != typeof(Block))
					{
						// The block classes in src (water, lily, lily pad) draw themselves.
						block.GenBlockMesh(this, map, blockX, y, blockZ, chunk, x, y, z, GetLight(blockX, y, blockZ));
					}
					else if (block.type == BlockType.Water || block.type == BlockType.LavaStill || block.type == BlockType.LavaFlow)
					{
						AddWaterStill(chunk, blockX, y, blockZ, x, y, z, GetLight(blockX, y, blockZ));
					}
					else if ((block.material == DiggingType.Plant && !block.IsSolid()) || block.type == BlockType.Fire)
					{
						AddCrossFace(chunk, block.type, blockX, y, blockZ, x, y, z, GetLight(blockX, y, blockZ), 0);
					}
					else if (block.type != BlockType.AirWall)
					{
						// Other table blocks (leaves, cactus, glass, doors...) as see-through cubes.
						AddBox(chunk, block, biome, CUTOUT_MATERIAL, blockX, y, blockZ, x, y, z, 1f, 0);
					}
				}
			}
		}
		chunk.needGenMesh = false;
	}

	/// <summary>
	/// Still water: a box whose top sits a little below the block when no water is above.
	/// (blockX, blockY, blockZ) is the world position, (x, y, z) the position in the chunk.
	/// </summary>
	public void AddWaterStill(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte light)
	{
		AddWater(chunk, blockX, blockY, blockZ, x, y, z, 0.875f, light);
	}

	/// <summary>
	/// Flowing water: the surface height follows the level in the metadata (5 = source).
	/// </summary>
	public void AddWaterFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte light)
	{
		AddWater(chunk, blockX, blockY, blockZ, x, y, z, (chunk.GetBlockMetaData(x, y, z) + 1) / 7f, light);
	}

	private void AddWater(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, float height, byte light)
	{
		if (IsWater(blockX, blockY + 1, blockZ))
		{
			height = 1f;
		}
		Block block = Block.blocks[chunk.blockIds[x << Chunk.SIZE_YZ_BITS | y << Chunk.SIZE_Z_BITS | z]];
		AddBox(chunk, block, Biome.biomeList[chunk.GetBiomeAt(x, z)], WATER_MATERIAL, blockX, blockY, blockZ, x, y, z, height, light);
	}

	/// <summary>
	/// Two crossed diagonal quads, drawn from both sides (plants, lilies). metaData shifts the
	/// atlas tile (growth stages).
	/// </summary>
	public void AddCrossFace(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte light, int metaData)
	{
		Color32 color = Tint(type, chunk, x, z, light, 1f);
		Rect uv = GetUV((byte)type + metaData);
		for (int i = 0; i < 2; i++)
		{
			float z0 = i == 0 ? 0f : 1f;
			Vector3 a = new Vector3(x, y, z + z0);
			Vector3 b = new Vector3(x, y + 1, z + z0);
			Vector3 c = new Vector3(x + 1, y + 1, z + 1 - z0);
			Vector3 d = new Vector3(x + 1, y, z + 1 - z0);
			AddQuad(chunk, CUTOUT_MATERIAL, a, b, c, d, uv, color);
			AddQuad(chunk, CUTOUT_MATERIAL, d, c, b, a, uv, color);
		}
	}

	/// <summary>
	/// A flat quad at the bottom of the block raised by yOffset (a lily pad lies at -0.1, on the
	/// water below), facing up, and also down when doubleSided.
	/// </summary>
	public void AddPlane(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, BlockType type, float yOffset, bool doubleSided, byte light)
	{
		Color32 color = Tint(type, chunk, x, z, light, 1f);
		Rect uv = GetUV((byte)type);
		float h = y + yOffset;
		Vector3 a = new Vector3(x, h, z);
		Vector3 b = new Vector3(x, h, z + 1);
		Vector3 c = new Vector3(x + 1, h, z + 1);
		Vector3 d = new Vector3(x + 1, h, z);
		AddQuad(chunk, CUTOUT_MATERIAL, a, b, c, d, uv, color);
		if (doubleSided)
		{
			AddQuad(chunk, CUTOUT_MATERIAL, d, c, b, a, uv, color);
		}
	}

	/// <summary>
	/// A box of the given height with the faces that are not hidden: a cube hides behind normal
	/// blocks, water also behind water. light > 0 lights every face with it; 0 takes the light in
	/// front of each face.
	/// </summary>
	private void AddBox(Chunk chunk, Block block, Biome biome, int material, int blockX, int blockY, int blockZ, int x, int y, int z, float height, byte light)
	{
		bool first = true;
		Color tint = Color.white;
		Rect uv = new Rect();
		for (int face = 0; face < 6; face++)
		{
			int dx = directions[face * 3];
			int dy = directions[face * 3 + 1];
			int dz = directions[face * 3 + 2];
			int lx = x + dx;
			int ly = y + dy;
			int lz = z + dz;
			bool inChunk = lx >= 0 && lx < Chunk.SIZE_X && ly >= 0 && ly < Chunk.SIZE_Y && lz >= 0 && lz < Chunk.SIZE_Z;
			bool hidden = inChunk ? normal[chunk.blockIds[lx << Chunk.SIZE_YZ_BITS | ly << Chunk.SIZE_Z_BITS | lz]] : IsHidden(blockX + dx, blockY + dy, blockZ + dz);
			bool topBelowBlock = face == 0 && height < 1f;
			if (!topBelowBlock && (hidden || (material == WATER_MATERIAL && IsWater(blockX + dx, blockY + dy, blockZ + dz))))
			{
				continue;
			}
			if (first)
			{
				first = false;
				tint = block.ColorMultiplier(biome, block.type);
				uv = GetUV(block.blockID);
			}
			int c = face * 12;
			Vector3 a = new Vector3(x + faceCorners[c], y + faceCorners[c + 1] * height, z + faceCorners[c + 2]);
			Vector3 b = new Vector3(x + faceCorners[c + 3], y + faceCorners[c + 4] * height, z + faceCorners[c + 5]);
			Vector3 d = new Vector3(x + faceCorners[c + 6], y + faceCorners[c + 7] * height, z + faceCorners[c + 8]);
			Vector3 e = new Vector3(x + faceCorners[c + 9], y + faceCorners[c + 10] * height, z + faceCorners[c + 11]);
			Color32 color = Shade(tint, light > 0 ? light : GetLight(blockX + dx, blockY + dy, blockZ + dz), faceShade[face]);
			AddQuad(chunk, material, a, b, d, e, uv, color);
		}
	}

	/// <summary>
	/// Appends a quad (corners clockwise seen from its front) as two triangles.
	/// </summary>
	private void AddQuad(Chunk chunk, int material, Vector3 a, Vector3 b, Vector3 c, Vector3 d, Rect uv, Color32 color)
	{
		material = Mathf.Min(material, chunk.verticeMap.Length - 1);
		int first = chunk.genMeshVerticeIndexList[material];
		chunk.verticeMap[material].Add(a);
		chunk.verticeMap[material].Add(b);
		chunk.verticeMap[material].Add(c);
		chunk.verticeMap[material].Add(d);
		chunk.uvMap[material].Add(new Vector2(uv.xMin, uv.yMin));
		chunk.uvMap[material].Add(new Vector2(uv.xMin, uv.yMax));
		chunk.uvMap[material].Add(new Vector2(uv.xMax, uv.yMax));
		chunk.uvMap[material].Add(new Vector2(uv.xMax, uv.yMin));
		for (int i = 0; i < 4; i++)
		{
			chunk.colorMap[material].Add(color);
		}
		chunk.indeiceMap[material].Add(first);
		chunk.indeiceMap[material].Add(first + 1);
		chunk.indeiceMap[material].Add(first + 2);
		chunk.indeiceMap[material].Add(first);
		chunk.indeiceMap[material].Add(first + 2);
		chunk.indeiceMap[material].Add(first + 3);
		chunk.genMeshVerticeIndexList[material] = first + 4;
	}

	/// <summary>
	/// A face is hidden behind a normal block, below the world and at the edge of the loaded rect.
	/// </summary>
	private bool IsHidden(int x, int y, int z)
	{
		if (y >= Chunk.SIZE_Y)
		{
			return false;
		}
		if (!map.IsBlockExist(x, y, z))
		{
			return true;
		}
		return normal[(byte)map.GetBlockType(x, y, z)];
	}

	private bool IsWater(int x, int y, int z)
	{
		if (!map.IsBlockExist(x, y, z))
		{
			return false;
		}
		BlockType type = map.GetBlockType(x, y, z);
		return type == BlockType.Water || type == BlockType.WaterStill || type == BlockType.WaterFlow;
	}

	/// <summary>
	/// Brighter of the sky light (less the day/night reduction) and the block light; full sky
	/// above the world and outside the loaded rect.
	/// </summary>
	private byte GetLight(int x, int y, int z)
	{
		if (y >= Chunk.SIZE_Y || !map.IsBlockExist(x, y, z))
		{
			return (byte)Mathf.Max(0, 15 - skyLightReduce);
		}
		return (byte)Mathf.Max(map.GetSkyLight(x, y, z) - skyLightReduce, map.GetBlockLight(x, y, z));
	}

	private Color32 Tint(BlockType type, Chunk chunk, int x, int z, byte light, float shade)
	{
		Block block = Block.blocks[(byte)type];
		Color tint = block != null ? block.ColorMultiplier(Biome.biomeList[chunk.GetBiomeAt(x, z)], type) : Color.white;
		return Shade(tint, light, shade);
	}

	private static Color32 Shade(Color tint, int light, float shade)
	{
		float f = World.lightValue[Mathf.Clamp(light, 0, 15)] * shade;
		return new Color(tint.r * f, tint.g * f, tint.b * f, tint.a);
	}

	private static Rect GetUV(int tile)
	{
		tile &= 0xFF;
		return new Rect((tile & 0xF) / 16f, 1f - ((tile >> 4) + 1) / 16f, 1f / 16f, 1f / 16f);
	}
}

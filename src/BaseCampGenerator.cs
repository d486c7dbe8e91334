using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the start camp once per world, near the spawn: a shop on the nearest dry ground 3 to 5
/// blocks away, facing the spawn, and lily-pad footholds on the nearest water (up to 4 spots, at
/// least 5 blocks apart, within 24 blocks).
/// </summary>
public class BaseCampGenerator
{
	private const int SEARCH_RADIUS = 24;

	private const int MAX_FOOTHOLDS = 4;

	private Map map;

	private System.Random random;

	private ShopGenerator shopGenerator;

	private RiverFootholdGenerator footholdGenerator;

	/// <summary>
	/// The chunks the camp changed; World saves them after the first build.
	/// </summary>
	public List<Chunk> populatedChunks = new List<Chunk>();

	public BaseCampGenerator(Map map, int seed)
	{
		this.map = map;
		this.random = new System.Random(seed);
		this.shopGenerator = new ShopGenerator(map);
		this.footholdGenerator = new RiverFootholdGenerator(map);
	}

	/// <summary>
	/// spawnPos is in world block coordinates. Searches square rings outward from the spawn.
	/// </summary>
	public void GenerateBuildings(Vector3 spawnPos)
	{
		int spawnX = MathHelper.FastFloor(spawnPos.x);
		int spawnZ = MathHelper.FastFloor(spawnPos.z);
		int shopDistance = 3 + random.Next(3);
		bool hasShop = false;
		List<Vector3i> footholds = new List<Vector3i>();
		for (int r = 0; r <= SEARCH_RADIUS; r++)
		{
			for (int x = spawnX - r; x <= spawnX + r; x++)
			{
				for (int z = spawnZ - r; z <= spawnZ + r; z++)
				{
					if (Mathf.Max(Mathf.Abs(x - spawnX), Mathf.Abs(z - spawnZ)) != r || !map.IsBlockExist(x, 1, z))
					{
						continue;
					}
					int height = map.GetHeight(x, z);
					if (height < 1 || height >= Chunk.SIZE_Y - 2)
					{
						continue;
					}
					Block top = map.GetBlock(x, height, z);
					if (!hasShop && r >= shopDistance && top.RenderAsNormalBlock())
					{
						// Faces the spawn, with BlockAdder's front-face metadata (4 +x, 3 -x, 2 +z, 1 -z
						// from the viewer).
						int dx = x - spawnX;
						int dz = z - spawnZ;
						int facing = Mathf.Abs(dx) > Mathf.Abs(dz) ? (dx > 0 ? 4 : 3) : (dz > 0 ? 2 : 1);
						AddChunk(shopGenerator.GenerateBuilding(x, height, z, facing));
						hasShop = true;
					}
					else if (top.type == BlockType.Water && footholds.Count < MAX_FOOTHOLDS && IsFarFrom(footholds, x, z))
					{
						Chunk chunk = footholdGenerator.GenerateBuilding(x, height + 1, z, 0);
						if (chunk != null)
						{
							footholds.Add(new Vector3i(x, height, z));
							// The 5 x 5 pads can reach into the neighbouring chunks.
							for (int i = -2; i <= 2; i += 4)
							{
								for (int j = -2; j <= 2; j += 4)
								{
									if (map.IsBlockExist(x + i, 1, z + j))
									{
										AddChunk(map.GetChunk(x + i >> 4, z + j >> 4));
									}
								}
							}
						}
					}
				}
			}
		}
		for (int i = 0; i < populatedChunks.Count; i++)
		{
			populatedChunks[i].UpdateHeightMap();
			populatedChunks[i].isBlockDirty = true;
		}
	}

	private static bool IsFarFrom(List<Vector3i> footholds, int x, int z)
	{
		for (int i = 0; i < footholds.Count; i++)
		{
			if (Mathf.Max(Mathf.Abs(footholds[i].x - x), Mathf.Abs(footholds[i].z - z)) < 5)
			{
				return false;
			}
		}
		return true;
	}

	private void AddChunk(Chunk chunk)
	{
		if (chunk != null && !populatedChunks.Contains(chunk))
		{
			populatedChunks.Add(chunk);
		}
	}
}

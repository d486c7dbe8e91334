using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the biomes: surface layers, the decorators run when a chunk is populated, grass and
/// wood tints, and the animal and monster spawn tables. biomeList holds one instance per id.
/// </summary>
public abstract class Biome
{
	private static Biome[] list;

	public int id;

	public string name;

	public List<TerrainDecorator> decoratorList = new List<TerrainDecorator>();

	public Color grassColor = Color.white;

	public Color woodColor = Color.white;

	/// <summary>
	/// Round-robin cursor over the monster list (Chunk.SpawnMonster).
	/// </summary>
	public int monsterSpawnIndex;

	private List<EntityGroupEntry> animalList = new List<EntityGroupEntry>();

	private List<EntityGroupEntry> monsterList = new List<EntityGroupEntry>();

	protected Biome(int id)
	{
		this.id = id;
	}

	/// <summary>
	/// Index = biome id. Built on first use; BiomeCorroded reads GameSceneController.instance, so
	/// a failed first build is retried on the next access.
	/// </summary>
	public static Biome[] biomeList
	{
		get
		{
			if (list == null)
			{
				Biome[] biomes = new Biome[]
				{
					new BiomeRiver(0), new BiomePlain(1), new BiomeForest(2), new BiomeDesert(3), new BiomeSnow(4),
					new BiomeTaiga(5), new BiomeJungle(6), new BiomeMountain(7), new BiomeSnowMountain(8),
					new BiomeSandMountain(9), new BiomeCorroded(10), new BiomeHellDesert(11), new BiomeHellSnow(12)
				};
				string[] names = { "River", "Plain", "Forest", "Desert", "Snow", "Taiga", "Jungle", "Mountain", "Snow Mountain", "Sand Mountain", "Corroded Land", "Hell Desert", "Hell Snow" };
				// Spawn tables: the animals, then the monsters, of each biome id (permille shares
				// sum to 1000 in each list).
				AnimalType[][] spawns =
				{
					new AnimalType[] { AnimalType.duck }, new AnimalType[] { AnimalType.skeleton, AnimalType.spider },
					new AnimalType[] { AnimalType.cow, AnimalType.pig, AnimalType.sheep, AnimalType.hen, AnimalType.cock, AnimalType.horse }, new AnimalType[] { AnimalType.skeleton, AnimalType.spider, AnimalType.werewolf },
					new AnimalType[] { AnimalType.pig, AnimalType.hen, AnimalType.cock, AnimalType.horse }, new AnimalType[] { AnimalType.spider, AnimalType.werewolf, AnimalType.vampire },
					new AnimalType[] { AnimalType.alpaca }, new AnimalType[] { AnimalType.mummy },
					new AnimalType[] { AnimalType.sheep, AnimalType.unicorn }, new AnimalType[] { AnimalType.snowman },
					new AnimalType[] { AnimalType.sheep, AnimalType.horse }, new AnimalType[] { AnimalType.wolf, AnimalType.werewolf },
					new AnimalType[] { AnimalType.tiger, AnimalType.pig }, new AnimalType[] { AnimalType.spider, AnimalType.vampire },
					new AnimalType[] { AnimalType.alpaca, AnimalType.sheep }, new AnimalType[] { AnimalType.skeleton, AnimalType.wolf },
					new AnimalType[] { AnimalType.unicorn }, new AnimalType[] { AnimalType.snowman },
					new AnimalType[] { AnimalType.alpaca }, new AnimalType[] { AnimalType.mummy },
					new AnimalType[0], new AnimalType[] { AnimalType.hag, AnimalType.pumpkin, AnimalType.vampire },
					new AnimalType[0], new AnimalType[] { AnimalType.mummy, AnimalType.skeleton },
					new AnimalType[0], new AnimalType[] { AnimalType.snowman, AnimalType.skeleton }
				};
				for (int i = 0; i < biomes.Length; i++)
				{
					biomes[i].name = names[i];
					AddSpawns(biomes[i].animalList, spawns[i * 2], 1, 3);
					AddSpawns(biomes[i].monsterList, spawns[i * 2 + 1], 1, 1);
				}
				list = biomes;
			}
			return list;
		}
	}

	private static void AddSpawns(List<EntityGroupEntry> entries, AnimalType[] types, int minCount, int maxCount)
	{
		for (int i = 0; i < types.Length; i++)
		{
			// The last entry takes the remainder, so the shares sum to 1000.
			int share = i < types.Length - 1 ? 1000 / types.Length : 1000 - 1000 / types.Length * (types.Length - 1);
			entries.Add(new EntityGroupEntry((int)types[i], share, minCount, maxCount));
		}
	}

	/// <summary>
	/// Block id at depth below the column's surface (0 = top block); density below -0.25 carves
	/// air in some biomes; randomDepth (0..3) varies the layer thickness per column.
	/// </summary>
	public abstract byte GetSurfaceBlock(int depth, float density, int randomDepth);

	public Color GetWoodColor()
	{
		return woodColor;
	}

	public List<EntityGroupEntry> GetSpawnListByType(EntityLivingType type)
	{
		return type == EntityLivingType.Monster ? monsterList : animalList;
	}
}

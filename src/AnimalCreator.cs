using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes, pools and counts the creatures by AnimalType. Requests may come from the terrain thread,
/// so they are queued under a lock and made in Update. A type counts toward its cap from the moment
/// it is requested; a type with no prototype in EntityFactory has a cap of 0.
/// </summary>
public class AnimalCreator : MonoInstance<AnimalCreator>
{
    public const int TYPE_COUNT = (int)AnimalType.NULL_END;

    /// <summary>
    /// Cap per type at map-size level 0; it grows with the map's side, (level + 2) / 2 times.
    /// </summary>
    public int baseMaxCount = 4;

    public List<EntityLiving>[] usingEntityTable = NewTable();

    public List<EntityLiving>[] storedEntityTable = NewTable();

    private int[] maxCount = new int[TYPE_COUNT];

    private int[] requestCount = new int[TYPE_COUNT];

    private Queue<AnimalCreateRequest> createRequest = new Queue<AnimalCreateRequest>();

    private List<Chunk> loadedChunks = new List<Chunk>();

    private static List<EntityLiving>[] NewTable()
    {
        List<EntityLiving>[] table = new List<EntityLiving>[TYPE_COUNT];
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            table[i] = new List<EntityLiving>();
        }
        return table;
    }

    private void Update()
    {
        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded)
        {
            return;
        }
        Chunk[] chunks;
        lock (loadedChunks)
        {
            chunks = loadedChunks.ToArray();
            loadedChunks.Clear();
        }
        for (int i = 0; i < chunks.Length; i++)
        {
            chunks[i].SpawnAnimal();
        }
        while (true)
        {
            AnimalCreateRequest request;
            lock (createRequest)
            {
                if (createRequest.Count == 0)
                {
                    break;
                }
                request = createRequest.Dequeue();
                requestCount[(int)request.animalType]--;
            }
            // A request whose chunk left the loaded square before it was served is dropped.
            if (world.map.IsChunkExist(MathHelper.FastFloor(request.pos.x) + world.centerAxis.x >> 4, MathHelper.FastFloor(request.pos.z) + world.centerAxis.z >> 4))
            {
                Create(request);
            }
        }
    }

    public void IncreaseMaxCountByMapSize(int level)
    {
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            maxCount[i] = baseMaxCount * (level + 2) / 2;
        }
    }

    public void AddCreateRequest(AnimalCreateRequest request)
    {
        lock (createRequest)
        {
            createRequest.Enqueue(request);
            requestCount[(int)request.animalType]++;
        }
    }

    /// <summary>
    /// May run on the terrain thread: the chunk gets its animal in the next Update once the world is
    /// loaded.
    /// </summary>
    public void SpawnRandomAnimalsOnChunkLoaded(Chunk chunk)
    {
        lock (loadedChunks)
        {
            loadedChunks.Add(chunk);
        }
    }

    /// <summary>
    /// Makes the creature now, from the pool or the prototype, calm and in the list of the chunk
    /// it stands in; null when the type has none.
    /// </summary>
    public EntityLiving Create(AnimalCreateRequest request)
    {
        int type = (int)request.animalType;
        EntityLiving entity;
        if (storedEntityTable[type].Count > 0)
        {
            entity = storedEntityTable[type][0];
            storedEntityTable[type].RemoveAt(0);
            entity.gameObject.SetActive(true);
        }
        else
        {
            EntityLiving prototype = GetPrototype(request.animalType);
            if (prototype == null)
            {
                return null;
            }
            entity = Object.Instantiate(prototype, request.pos, request.rot) as EntityLiving;
        }
        entity.transform.rotation = request.rot;
        entity.health = request.health;
        entity.lastTimeTick = request.lastTimeTick;
        entity.isTamed = false;
        // A pooled creature may come back from being a summoned mount.
        if (entity.saddle != null)
        {
            entity.saddle.enabled = false;
        }
        entity.favorability = 0;
        entity.hatred = 0;
        entity.rage = 0f;
        entity.buffController.SetBuff(BuffType.None, 0, 0f);
        entity.StopAllAction(false);
        entity.Transport(request.pos);
        entity.AddToChunk();
        usingEntityTable[type].Add(entity);
        return entity;
    }

    /// <summary>
    /// The boss prototype is looked up by monster id and scaled by the dungeon's ratios; null when
    /// the id has no boss.
    /// </summary>
    public EntityBoss SpawnBoss(int monsterID, Vector3 pos, List<DropoutUnion> dropoutItems, float healthRatio, float damageRatio, float defenseRatio)
    {
        EntityBoss prototype = MonoInstance<EntityFactory>.instance.GetEntityByID(monsterID) as EntityBoss;
        if (prototype == null)
        {
            return null;
        }
        EntityBoss boss = Object.Instantiate(prototype, pos, Quaternion.identity) as EntityBoss;
        boss.maxHealth = prototype.maxHealth * healthRatio;
        boss.health = boss.maxHealth;
        boss.dropoutItems = dropoutItems;
        boss.damage = prototype.damage * damageRatio;
        boss.damageRatio = damageRatio;
        boss.defenseRatio = defenseRatio;
        boss.Transport(pos);
        usingEntityTable[(int)boss.animalType].Add(boss);
        return boss;
    }

    public void Recycle(EntityLiving entity)
    {
        int type = (int)entity.animalType;
        if (!usingEntityTable[type].Remove(entity))
        {
            return;
        }
        entity.gameObject.SetActive(false);
        if (entity is EntityBoss)
        {
            Object.Destroy(entity.gameObject);
        }
        else
        {
            storedEntityTable[type].Add(entity);
        }
    }

    /// <summary>
    /// Like ParticleController's: every creature in use goes back to the pool, and queued requests
    /// are dropped.
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            EntityLiving[] entities = usingEntityTable[i].ToArray();
            for (int j = 0; j < entities.Length; j++)
            {
                entities[j].Recycle(true);
            }
        }
        lock (createRequest)
        {
            createRequest.Clear();
            System.Array.Clear(requestCount, 0, TYPE_COUNT);
        }
        lock (loadedChunks)
        {
            loadedChunks.Clear();
        }
    }

    public int GetCurrentCount(AnimalType type)
    {
        return usingEntityTable[(int)type].Count + requestCount[(int)type];
    }

    public int GetMaxCount(AnimalType type)
    {
        return GetPrototype(type) != null ? maxCount[(int)type] : 0;
    }

    /// <summary>
    /// Counts the passive animals only (prototype livingType Animal).
    /// </summary>
    public int GetCurrentAnimalCount()
    {
        int count = 0;
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            if (IsAnimal((AnimalType)i))
            {
                count += GetCurrentCount((AnimalType)i);
            }
        }
        return count;
    }

    public int GetMaxAnimalCount()
    {
        int count = 0;
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            if (IsAnimal((AnimalType)i))
            {
                count += maxCount[i];
            }
        }
        return count;
    }

    private bool IsAnimal(AnimalType type)
    {
        EntityLiving prototype = GetPrototype(type);
        return prototype != null && prototype.livingType == EntityLivingType.Animal;
    }

    private EntityLiving GetPrototype(AnimalType type)
    {
        EntityFactory factory = MonoInstance<EntityFactory>.instance;
        if (factory == null || factory.entityList == null)
        {
            return null;
        }
        for (int i = 0; i < factory.entityList.Length; i++)
        {
            EntityLiving living = factory.entityList[i] as EntityLiving;
            if (living != null && !(living is EntityBoss) && living.animalType == type)
            {
                return living;
            }
        }
        return null;
    }
}

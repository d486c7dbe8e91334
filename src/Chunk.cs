/*
 * Stores a 16×128×16 column of blocks as flat byte arrays for block ids, packed light and
 * metadata, indexed x<<11 | y<<4 | z, with per-column height, precipitation and biome arrays
 * indexed x*16+z. SetBlockType keeps updateBlockList in step with the blocks that need scheduled
 * ticks, and UpdateTick and UpdateTickAfterLoadFromFile walk that list. RandomUpdateTick and the
 * two spawn methods pick random columns and read heightMap, so heights should be computed first,
 * and all three return at once while needGenMesh is true. Per-material mesh buffers are allocated
 * in the constructor and emptied by ResetGenMeshData. Reset clears runtime lists and flags but
 * keeps block data, and Unload saves through ChunkProvider.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chunk
{

    /// <summary>
    /// The bit widths fix the flat index layout: z takes the low 4 bits, y the next 7 and x the top
    /// 4, so SIZE_YZ_BITS must equal SIZE_Y_BITS plus SIZE_Z_BITS for x to sit just above y.
    /// </summary>
    public const int SIZE_X_BITS = 4;
    public const int SIZE_Y_BITS = 7;
    public const int SIZE_Z_BITS = 4;
    public const int SIZE_YZ_BITS = 11;


    /// <summary>
    /// The sizes come to 16 by 128 by 16, so BLOCKS_COUNT is 32768 and the masks are 15, 127 and
    /// 15.
    /// </summary>
    public const int SIZE_X = 1 << SIZE_X_BITS;
    public const int SIZE_Y = 1 << SIZE_Y_BITS;
    public const int SIZE_Z = 1 << SIZE_Z_BITS;
    public const int SIZE_X_MASK = Chunk.SIZE_X - 1;
    public const int SIZE_Y_MASK = Chunk.SIZE_Y - 1;
    public const int SIZE_Z_MASK = Chunk.SIZE_Z - 1;

    public const int BLOCKS_COUNT = SIZE_X * SIZE_Y * SIZE_Z;

    /// <summary>
    /// While true, RandomUpdateTick, SpawnMonster and SpawnAnimal do nothing; Reset sets it back to
    /// true.
    /// </summary>
    public bool needGenMesh = true;
    /// <summary>
    /// The column arrays are indexed x*SIZE_X+z, which reaches all 256 columns only because SIZE_X
    /// equals SIZE_Z; heightMap holds the y of the top block found, or -1 for a column with none.
    /// </summary>
    public int[] heightMap;
    public int[] biomeList;
    /// <summary>
    /// A value of -1 means the column is not computed yet; otherwise it holds the first y above the
    /// top block of non-zero type.
    /// </summary>
    public int[] precipitationHeightMap;
    public List<Entity> entityList;
    /// <summary>
    /// Each entry pairs a block position with its package, and RemoveChestPackage needs both to
    /// match.
    /// </summary>
    public List<KeyValuePair<Vector3i, ItemPackage>> chestList;

    public int chunkX;
    public int chunkZ;

    public readonly List<Vector3i> TopSoilBlocks = new List<Vector3i>();

    /// <summary>
    /// The four buffer arrays and genMeshVerticeIndexList have one slot per material, and slot i
    /// belongs to material i.
    /// </summary>
    public BetterList<Vector3>[] verticeMap;
    public BetterList<int>[] indeiceMap;
    public BetterList<Vector2>[] uvMap;
    public BetterList<Color32>[] colorMap;
    public int[] genMeshVerticeIndexList;


    public int genTextureIndex;

    public ChunkGameObject chunkGameObject;
    public bool isBlockDirty;
    public bool markedUpdate;
    public bool isLightDirt = false;
    public bool isTerrainPopulated = false;



    public byte[] blockIds;
    /// <summary>
    /// Each byte packs sky light in the low four bits and block light in the high four.
    /// </summary>
    public byte[] lights;
    /// <summary>
    /// One byte per block; SetBlockMetaData keeps only the low 8 bits of the int it gets.
    /// </summary>
    public byte[] blockMetaDatas;

    /// <summary>
    /// Set to world.timeTicks by UpdateTick, and by UpdateTickAfterLoadFromFile only after its
    /// loop; Reset zeroes it.
    /// </summary>
    public int lastUpdateTicks;
    /// <summary>
    /// Holds flat block indices, not coordinates; SetBlockType adds and removes them as block types
    /// change.
    /// </summary>
    public BetterList<int> updateBlockList;

    /// <summary>
    /// Highest precipitation height computed so far; the methods here only ever raise it.
    /// </summary>
    public int maxPrecipitationHeight;

    public Chunk(int x, int z)
    {
        this.chunkX = x;
        this.chunkZ = z;
        this.InitializeBlocks();

        // Reads a singleton, so BlockMaterialController.instance must exist before any chunk is
        // built.
        int materialCount = BlockMaterialController.instance.materialCount;
        this.verticeMap = new BetterList<Vector3>[materialCount];
        this.indeiceMap = new BetterList<int>[materialCount];
        this.uvMap = new BetterList<Vector2>[materialCount];
        this.colorMap = new BetterList<Color32>[materialCount];
        this.genMeshVerticeIndexList = new int[materialCount];
        for (int i = 0; i < materialCount; i++)
        {
            this.verticeMap[i] = new BetterList<Vector3>();
            this.indeiceMap[i] = new BetterList<int>();
            this.uvMap[i] = new BetterList<Vector2>();
            this.colorMap[i] = new BetterList<Color32>();
        }
    }

    /// <summary>
    /// For every column, sets the precipitation cache to -1 so the next GetPrecipitationHeight
    /// rescans it, then stores in heightMap the top y with a non-zero block type, or -1 for an
    /// empty column.
    /// </summary>
    public void UpdateHeightMap()
    {
        for (int i = 0; i < SIZE_X; i++)
        {
            for (int j = 0; j < SIZE_Z; j++)
            {
                this.precipitationHeightMap[i * SIZE_X + j] = -1;

                int y = SIZE_Y_MASK;
                while (y >= 0)
                {
                    if (this.GetBlockType(i, y, j) != 0)
                        break;
                    y--;
                }
                this.heightMap[i * SIZE_X + j] = y;
            }
        }
    }

    /// <summary>
    /// Unlike the full pass, this one stops only at a block whose RenderAsNormalBlock is true, so
    /// it can give a lower height for the same column.
    /// </summary>
    public void UpdateHeightMap(int x, int z)
    {
        int y = SIZE_Y_MASK;
        while (y >= 0)
        {
            if (this.GetBlock(x, y, z).RenderAsNormalBlock())
                break;
            y--;
        }
        this.heightMap[x * SIZE_X + z] = y;
    }

    /// <summary>
    /// Always rescans and stores the cell above the top non-zero block: an empty column gives 0, a
    /// block at y 127 gives 128.
    /// </summary>
    public int UpdateAndGetPrecipitationHeight(int x, int z)
    {
        int y = SIZE_Y_MASK;
        while (y >= 0)
        {
            if (this.GetBlockType(x, y, z) != 0)
                break;
            y--;
        }

        this.precipitationHeightMap[x * SIZE_X + z] = y + 1;
        if (y + 1 > maxPrecipitationHeight)
            maxPrecipitationHeight = y + 1;

        return this.precipitationHeightMap[x * SIZE_X + z];
    }

    /// <summary>
    /// Scans only when the cached value is negative, as after InitializeBlocks or
    /// UpdateHeightMap(); otherwise it returns the cache as is.
    /// </summary>
    public int GetPrecipitationHeight(int x, int z)
    {
        int precipitationHeight = this.precipitationHeightMap[x * SIZE_X + z];
        if (precipitationHeight < 0)
        {
            int y = SIZE_Y_MASK;
            while (y >= 0)
            {
                if (this.GetBlockType(x, y, z) != 0)
                    break;
                y--;
            }
            this.precipitationHeightMap[x * SIZE_X + z] = y + 1;

            precipitationHeight = this.precipitationHeightMap[x * SIZE_X + z];
            if (precipitationHeight > maxPrecipitationHeight)
                maxPrecipitationHeight = precipitationHeight;

        }
        return precipitationHeight;
    }

    /// <summary>
    /// Treats AirWall blocks as empty too, but shares precipitationHeightMap with
    /// GetPrecipitationHeight, so whichever method fills a column first sets the value both return.
    /// </summary>
    public int GetPrecipitationHeightInBossStage(int x, int z)
    {
        int precipitationHeight = this.precipitationHeightMap[x * SIZE_X + z];
        if (precipitationHeight < 0)
        {
            int y = SIZE_Y_MASK;
            while (y >= 0)
            {
                if (this.GetBlockType(x, y, z) != 0 && this.GetBlockType(x, y, z) != BlockType.AirWall)
                    break;
                y--;
            }
            this.precipitationHeightMap[x * SIZE_X + z] = y + 1;

            precipitationHeight = this.precipitationHeightMap[x * SIZE_X + z];
            if (precipitationHeight > maxPrecipitationHeight)
                maxPrecipitationHeight = precipitationHeight;

        }
        return precipitationHeight;
    }

    

    public Block GetBlock(int x, int y, int z)
    {
        // Index example: (3, 10, 5) gives 3<<11 | 10<<4 | 5 = 6144 + 160 + 5 = 6309.
        return Block.blocks[this.blockIds[x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z]];
    }
    public BlockType GetBlockType(int x, int y, int z)
    {
        return (BlockType)this.blockIds[x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z];
    }

    public void SetBlockType(int x, int y, int z, BlockType type)
    {
        int index = x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z;
        // The outgoing block leaves the tick list before the id changes, and the incoming one
        // joins it after, so the list follows the block now in place.
        if (Block.blocks[this.blockIds[index]].NeedUpdate())
        {
            this.updateBlockList.Remove(index);
        }
        this.blockIds[index] = (byte)type;
        if (Block.blocks[(byte)type].NeedUpdate())
        {
            this.updateBlockList.Add(index);
        }
    }

    public void SetBlockList(byte[] blockIDList)
    {
        // Copies only the source length, so a shorter array leaves the rest of blockIds as it was
        // and a longer one makes Array.Copy throw; updateBlockList and the height maps are not
        // updated.
        System.Array.Copy(blockIDList, this.blockIds, blockIDList.Length);
    }

    public byte GetSkyLight(int x, int y, int z)
    {
        return (byte)(this.lights[x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z] & 0xF);
    }

    public void SetSkyLight(int x, int y, int z, byte light)
    {
        int index = x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z;
        byte origin = this.lights[index];
        // The new value is ORed into the cleared low nibble, so it must be 0 to 15 to leave block
        // light unchanged.
        origin &= 0xF0;
        origin |= light;
        this.lights[index] = origin;

    }

    public byte GetBlockLight(int x, int y, int z)
    {
        return (byte)(this.lights[x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z] >> 4);
    }

    public void SetBlockLight(int x, int y, int z, byte light)
    {
        int index = x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z;
        byte origin = this.lights[index];
        origin &= 0x0F;
        // The shift happens on a byte, so bits above the low four of light are lost.
        light <<= 4;
        origin |= light;
        this.lights[index] = origin;
    }

    public byte GetLightValue(int x, int y, int z)
    {
        int index = x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z;
        byte ligt = this.lights[index];
        int sky = ligt & 0x0F;
        // Example: stored sky 12 with SkyLightReduce 5 gives 7; with block light 9 the result is
        // 9.
        sky = Mathf.Max(0, sky - DayNightCycleController.instance.SkyLightReduce);
        int block = (ligt & 0xF0) >> 4;
        return (byte)(sky > block ? sky : block);
    }

    public int GetBlockMetaData(int x, int y, int z)
    {
        return this.blockMetaDatas[x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z];
    }

    public void SetBlockMetaData(int x, int y, int z, int data)
    {
        this.blockMetaDatas[x << SIZE_YZ_BITS | y << SIZE_Z_BITS | z] = (byte)data;
    }

    public void AddEntity(Entity entity)
    {
        this.entityList.Add(entity);
        // The entity is told which chunk holds it, and RemoveEntity undoes this only when the
        // entity was in the list.
        entity.SetSavedChunk(this);
    }

    public void RemoveEntity(Entity entity)
    {
        if (this.entityList.Remove(entity))
        {
            entity.SetUnsaved();
        }
    }

    public void AddChestPackage(Vector3i key, ItemPackage package)
    {
        this.chestList.Add(new KeyValuePair<Vector3i, ItemPackage>(key, package));
    }

    public void RemoveChestPackage(Vector3i key, ItemPackage package)
    {
        // Matches by KeyValuePair equality, so both position and package must equal the stored
        // entry.
        this.chestList.Remove(new KeyValuePair<Vector3i, ItemPackage>(key, package));
    }

    public int GetBiomeAt(int x, int z)
    {
        return this.biomeList[x * SIZE_X + z];
    }

    private void InitializeBlocks()
    {
        this.blockIds = new byte[BLOCKS_COUNT];
        this.lights = new byte[BLOCKS_COUNT];
        this.blockMetaDatas = new byte[BLOCKS_COUNT];

        this.lastUpdateTicks = 0;
        this.updateBlockList = new BetterList<int>();

        this.heightMap = new int[SIZE_X * SIZE_Z];
        this.biomeList = new int[SIZE_X * SIZE_Z];
        this.precipitationHeightMap = new int[SIZE_X * SIZE_Z];
        for (int i = 0; i < SIZE_X; i++)
        {
            for (int j = 0; j < SIZE_Z; j++)
            {
                // Every column starts with biome id 1 and an uncomputed precipitation height.
                this.biomeList[i * SIZE_X + j] = 1;
                this.precipitationHeightMap[i * SIZE_X + j] = -1;
            }
        }

        this.entityList = new List<Entity>();
        this.chestList = new List<KeyValuePair<Vector3i, ItemPackage>>();

    }

    public int GetHeight(int x, int z)
    {
        return this.heightMap[x * SIZE_X + z];
    }

    public void SetHeight(int x, int z, int height)
    {
        this.heightMap[x * SIZE_X + z] = height;
    }

    

    /// <summary>
    /// Clears flags, tick list, entities and chests but keeps block ids, lights, metadata and
    /// heights; chunkGameObject must be set or this throws.
    /// </summary>
    public void Reset()
    {
        this.needGenMesh = true;
        this.isTerrainPopulated = false;

        this.chunkGameObject.Reset();

        this.lastUpdateTicks = 0;
        this.updateBlockList.Clear();


        this.entityList.Clear();
        this.chestList.Clear();
    }

    public void Unload()
    {
        this.TopSoilBlocks.Clear();
        // TopSoilBlocks is cleared before the save call.
        ChunkProvider.instance.SaveChunk(this, true);
    }

    public void ResetGenMeshData()
    {
        // Zeroes each material's vertex counter and empties its buffers so the next mesh build
        // starts from nothing.
        for (int i = 0; i < genMeshVerticeIndexList.Length; i++)
        {
            genMeshVerticeIndexList[i] = 0;
        }
        for (int j = 0; j < verticeMap.Length; j++)
        {
            verticeMap[j].Clear();
            uvMap[j].Clear();
            colorMap[j].Clear();
            indeiceMap[j].Clear();
        }
    }

    public void SetPos(int x, int z)
    {
        this.chunkX = x;
        this.chunkZ = z;
    }

    public void SetX(int x)
    {
        this.chunkX = x;
    }

    public void SetZ(int z)
    {
        this.chunkZ = z;
    }

    public override string ToString()
    {
        return string.Format("Chunk_{0},{1}", chunkX, chunkZ);
    }

    public void UpdateTick(World world)
    {
        this.lastUpdateTicks = world.timeTicks;
        // Ticks the blocks listed when the tick starts: blocks added or removed by this tick
        // wait for the next one.
        int[] updateBlocks = this.updateBlockList.ToArray();
        for (int i = 0; i < updateBlocks.Length; i++)
        {
            int index = updateBlocks[i];
            // Decoding 6309: x = 6309 >> 11 & 15 = 3, y = 6309 >> 4 & 127 = 10, z = 6309 & 15 = 5.
            Block.blocks[this.blockIds[index]].UpdateTick(world, this, (index >> Chunk.SIZE_YZ_BITS) & Chunk.SIZE_X_MASK, (index >> Chunk.SIZE_Z_BITS) & Chunk.SIZE_Y_MASK, index & Chunk.SIZE_Z_MASK);
        }
    }

    public void RandomUpdateTick(World world)
    {
        if (needGenMesh)
            return;
        // Samples twice: i = 0 checks the top block of the column, i = 1 the cell above it.
        for (int i = 0; i < 2; i++)
        {
            int randomXZ = World.instance.worldRandom.Next(65536);
            // Example: 423 gives x = 423 & 15 = 7 and z = (423 >> 6) & 15 = 6.
            int localX = randomXZ & Chunk.SIZE_X_MASK;
            int localZ = (randomXZ >> 6) & Chunk.SIZE_Z_MASK;
            // A height of 127 plus 1 goes past SIZE_Y, and an empty column has height -1, so
            // those cells are skipped.
            int locaY = this.heightMap[localX * SIZE_X + localZ] + i;
            if (locaY < 0 || locaY >= SIZE_Y)
            {
                continue;
            }
            int index = localX << SIZE_YZ_BITS | locaY << SIZE_Z_BITS | localZ;
            Block block = Block.blocks[this.blockIds[index]];
            if (block.NeedRandomUpdate())
            {
                block.UpdateTick(world, this, localX, locaY, localZ);
            }
        }
    }

    public void SpawnMonster(World world)
    {
        if (needGenMesh)
            return;
        int randomXZ = World.instance.worldRandom.Next(65536);
        // Clamping to 2..15 keeps x-1 and z-1 inside the chunk for the 2×2 height scan below.
        int localX = Mathf.Clamp(randomXZ & SIZE_X_MASK, 2, 15);
        int localZ = Mathf.Clamp((randomXZ >> 6) & SIZE_Z_MASK, 2, 15);
        Biome spawnBiome = Biome.biomeList[this.biomeList[localX * SIZE_X + localZ]];
        List<EntityGroupEntry> monsterList = spawnBiome.GetSpawnListByType(EntityLivingType.Monster);
        if (monsterList.Count < 1)
            return;

        int difX = World.instance.playerInChunkX - this.chunkX;
        int difZ = World.instance.playerInChunkZ - this.chunkZ;

        // The product of chunk offsets picks the rate: offsets 3 and 2 give 6, so k = 2, while
        // offsets 10 and 0 give 0, so k = 1.
        int k = 1;
        if (Mathf.Abs(difX * difZ) > 4)
            k = 2;

        // The biome steps its shared index once per call, so monster types take turns across calls
        // rather than being picked at random.
        spawnBiome.monsterSpawnIndex = (spawnBiome.monsterSpawnIndex + 1) % monsterList.Count;
        // Integer division halves the chance when k = 2: a permillage of 25 becomes 12 in 1000.
        if (World.instance.worldRandom.Next(1000) < monsterList[spawnBiome.monsterSpawnIndex].probabilityPermillage / k)
        {
            EntityLiving entityLiving = EntityFactory.instance.GetEntityByID(monsterList[spawnBiome.monsterSpawnIndex].entityID) as EntityLiving;
            // A spawn is dropped when that animal type is already at its maximum count.
            if (AnimalCreator.instance.GetCurrentCount(entityLiving.animalType) >= AnimalCreator.instance.GetMaxCount(entityLiving.animalType))
            {
                return;
            }
            // Takes the highest of the four columns (x, x-1) × (z, z-1); starting at 0 means empty
            // columns at -1 never lower it.
            int heightest = 0;
            for (int i = 0; i < 2; i++)
            {
                int nextX = localX - i;
                for (int j = 0; j < 2; j++)
                {
                    int nextZ = localZ - j;
                    int height = this.heightMap[nextX * SIZE_X + nextZ];
                    if (heightest < height)
                        heightest = height;
                }
            }
            // World position is the local cell plus chunk origin (chunk × 16) minus the world's
            // center offset, one above the highest column; the entity is queued as a request, not
            // created here.
            Vector3 pos = new Vector3(localX + (this.chunkX << 4) - World.instance.centerAxis.x, heightest + 1, localZ + (this.chunkZ << 4) - World.instance.centerAxis.z);
            AnimalCreator.instance.AddCreateRequest(new AnimalCreateRequest(entityLiving.animalType, pos, Quaternion.identity, entityLiving.maxHealth, entityLiving.lastTimeTick));
        }
    }

    public void SpawnAnimal()
    {
        if (needGenMesh)
            return;
        // The global animal cap is checked before any random sampling.
        if (AnimalCreator.instance.GetCurrentAnimalCount() >= AnimalCreator.instance.GetMaxAnimalCount())
        {
            return;
        }
        int randomXZ = World.instance.worldRandom.Next(65536);
        int localX = Mathf.Clamp(randomXZ & SIZE_X_MASK, 2, 15);
        int localZ = Mathf.Clamp((randomXZ >> 6) & SIZE_Z_MASK, 2, 15);
        Biome spawnBiome = Biome.biomeList[this.biomeList[localX * SIZE_X + localZ]];
        List<EntityGroupEntry> animalList = spawnBiome.GetSpawnListByType(EntityLivingType.Animal);
        if (animalList.Count < 1)
            return;
        // Picks an animal type uniformly and spawns it with no probability roll.
        int rand = World.instance.worldRandom.Next(animalList.Count);
        EntityLiving entityLiving = EntityFactory.instance.GetEntityByID(animalList[rand].entityID) as EntityLiving;
        int heightest = 0;
        for (int i = 0; i < 2; i++)
        {
            int nextX = localX - i;
            for (int j = 0; j < 2; j++)
            {
                int nextZ = localZ - j;
                int height = this.heightMap[nextX * SIZE_X + nextZ];
                if (heightest < height)
                    heightest = height;
            }
        }
        Vector3 pos = new Vector3(localX + (this.chunkX << 4) - World.instance.centerAxis.x, heightest + 1, localZ + (this.chunkZ << 4) - World.instance.centerAxis.z);
        AnimalCreator.instance.AddCreateRequest(new AnimalCreateRequest(entityLiving.animalType, pos, Quaternion.identity, entityLiving.maxHealth, entityLiving.lastTimeTick));
    }

    /// <summary>
    /// Like UpdateTick, but passes the current world time while lastUpdateTicks still holds the
    /// stored tick, so blocks can handle the ticks that passed while the chunk was stored.
    /// </summary>
    public void UpdateTickAfterLoadFromFile(World world)
    {
        int worldTimeTicks = world.timeTicks;
        for (int i = 0; i < this.updateBlockList.size; i++)
        {
            int index = this.updateBlockList[i];
            Block.blocks[this.blockIds[index]].UpdateTick(world, this, (index >> Chunk.SIZE_YZ_BITS) & Chunk.SIZE_X_MASK, (index >> Chunk.SIZE_Z_BITS) & Chunk.SIZE_Y_MASK, index & Chunk.SIZE_Z_MASK, worldTimeTicks);
        }
        // Set after the loop so the blocks ticked above still saw the stored lastUpdateTicks.
        this.lastUpdateTicks = world.timeTicks;
    }
}

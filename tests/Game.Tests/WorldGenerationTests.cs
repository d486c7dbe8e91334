/*
 * Xunit tests that build small chunk maps, fill them by hand or through ChunkTerrainGenerator, and
 * check the blocks, sky light, mesh sizes and base camp placement that result. Each test begins
 * with Host.Reset() and builds its map through NewMap, which sets up the material and scene
 * singletons and the block tables before creating the Map. Generate runs terrain generation per
 * chunk, refreshing each height map, and can optionally call Populate. Populate decorates only
 * chunks whose +x, +z neighbour exists. Columns yields every block column of the map, and Blocks
 * flattens all block ids so two maps can be compared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldGenerationTests
{
    [Fact]
    public void SameSeedGivesTheSameBlocksAndAnotherSeedOthers()
    {
        Host.Reset();
        // Two runs with seed 42 must match byte for byte, and seed 43 on the same chunks must
        // differ somewhere.
        byte[] first = Blocks(Generate(42, 2, 10, -5));
        Assert.Equal(first, Blocks(Generate(42, 2, 10, -5)));
        Assert.NotEqual(first, Blocks(Generate(43, 2, 10, -5)));
    }

    // Chunks (8..11, -7..-4) of seed 42 hold River, Plain, Forest, Desert and Jungle columns.
    [Fact]
    public void ColumnsCarryTheirBiomesSurfaceAndDecorations()
    {
        Host.Reset();
        Map map = Generate(42, 4, 10, -5, false);
        foreach (var (x, z) in Columns(map))
        {
            // Scans down from y 127 past air and water to the topmost solid block of the column.
            int y = 127;
            while (map.GetBlockType(x, y, z) == BlockType.Air || map.GetBlockType(x, y, z) == BlockType.Water) y--;
            Biome biome = Biome.biomeList[map.GetBiomeAt(x, z)];
            if (biome.GetSurfaceBlock(0, -1f, 0) != 0) // biomes that carve caves may lose their top block
                Assert.Equal(biome.GetSurfaceBlock(0, 1f, 0), (byte)map.GetBlockType(x, y, z));
            // A column whose solid top lies below sea level must be covered with water up to
            // SEA_LEVEL.
            if (y < ChunkTerrainGenerator.SEA_LEVEL) Assert.Equal(BlockType.Water, map.GetBlockType(x, ChunkTerrainGenerator.SEA_LEVEL, z));
        }
        // Population runs only after the surface checks, so decorations never count as a column's
        // top block.
        Populate(map, 42);
        var found = new HashSet<BlockType>();
        foreach (var (x, z) in Columns(map))
            for (int y = 1; y < 127; y++)
            {
                BlockType type = map.GetBlockType(x, y, z), below = map.GetBlockType(x, y - 1, z);
                Biome biome = Biome.biomeList[map.GetBiomeAt(x, z)];
                // Reed and wood are checked only at the bottom of a stack, because their upper
                // blocks stand on their own kind.
                if (type == BlockType.Cactus) Assert.True(biome is BiomeDesert && (below == BlockType.Sand || below == BlockType.Cactus));
                else if (type == BlockType.WaterLilyPad || type == BlockType.WaterLily) Assert.True(biome is BiomeRiver && below == BlockType.Water);
                else if (type == BlockType.Reed && below != BlockType.Reed) Assert.True(biome is BiomeRiver && below == BlockType.Sand);
                else if (type == BlockType.Wood && below != BlockType.Wood) Assert.Contains(biome.decoratorList, d => d is TreeGenerator);
                else continue;
                found.Add(type);
            }
        // Every one of the four decoration types must turn up at least once in these chunks.
        Assert.Superset(new HashSet<BlockType> { BlockType.Cactus, BlockType.WaterLilyPad, BlockType.Reed, BlockType.Wood }, found);
    }

    [Fact]
    public void SkyLightIs15AboveTheSurfaceAndFallsOffUnderARoofAndAcrossTheChunkBorder()
    {
        Host.Reset();
        // Two chunks along x and one along z, with stone from y 0 to 10, so y 11 is the first air
        // layer.
        Map map = NewMap(2, 1, 1, 0);
        foreach (var (x, z) in Columns(map))
        {
            for (int y = 0; y <= 10; y++) map.SetBlockType(x, y, z, BlockType.Stone);
            if (x >= 12) map.SetBlockType(x, 12, z, BlockType.Stone); // a roof from x 12 on, over the border at 16
        }
        var light = new LightProcessor(new BatchProcessor<Chunk>(), map);
        light.LightChunks(map.GetAllChunks());
        // The asserted values from x 16 on depend on light that has to cross the chunk border.
        light.SpreadExtBoundarySkyLight(map.GetAllChunks());

        Assert.Equal(15, map.GetSkyLight(5, 100, 5));
        Assert.Equal(15, map.GetSkyLight(5, 11, 5));
        Assert.Equal(0, map.GetSkyLight(5, 10, 5));
        // Under the roof one less a block from the open edge at x 11, on into the next chunk.
        Assert.Equal(new[] { 14, 11, 10, 6, 0 }, new[] { 12, 15, 16, 20, 26 }.Select(x => (int)map.GetSkyLight(x, 11, 5)));
        // Above the roof, at y 13, the column is open sky again.
        Assert.Equal(15, map.GetSkyLight(20, 13, 5));
    }

    [Fact]
    public void SkyLightReachesRoundAChunkCorner()
    {
        Host.Reset();
        Map map = NewMap(2, 2, 1, 1);
        int minX = map.chunkRectMinBlockX, minZ = map.chunkRectMinBlockZ;
        foreach (var (x, z) in Columns(map))
        {
            for (int y = 0; y <= 10; y++) map.SetBlockType(x, y, z, BlockType.Stone);
            // The roofed region is the union of the first chunk column and the first chunk row, so
            // only the chunk at (min + 16, min + 16) sees the sky.
            if (x < minX + 16 || z < minZ + 16) map.SetBlockType(x, 12, z, BlockType.Stone); // open only over the last chunk
        }
        var light = new LightProcessor(new BatchProcessor<Chunk>(), map);
        light.LightChunks(map.GetAllChunks());
        light.SpreadExtBoundarySkyLight(map.GetAllChunks());

        // The corner block is one step in x and one in z from the open chunk at (minX + 16, minZ +
        // 16), so 15 - 2 = 13.
        Assert.Equal(13, map.GetSkyLight(minX + 15, 11, minZ + 15));
    }

    [Fact]
    public void MeshHasFacesOnlyWhereABlockMeetsAirOrWater()
    {
        Host.Reset();
        Map map = NewMap(2, 1, 1, 0);
        foreach (var (x, z) in Columns(map))
            for (int y = 0; y <= (x < 16 ? 10 : 9); y++) map.SetBlockType(x, y, z, BlockType.Stone);
        map.SetBlockType(8, 11, 8, BlockType.Stone);
        map.SetBlockType(3, 11, 3, BlockType.Water);
        map.SetBlockType(3, 11, 4, BlockType.Water);
        map.SetBlockType(3, 12, 3, BlockType.WaterLilyPad);
        map.SetBlockType(5, 11, 5, BlockType.Grass);
        Chunk chunk = map.GetChunk(0, 0);
        new MeshGenerator(new BatchProcessor<Chunk>(), map).GenerateMeshes(new List<Chunk> { chunk });

        // Cubes: 256 tops - 1 under the stone + its 5 faces + 16 sides at x 15 over the neighbour
        // chunk's lower ground; plants: pad 2 + grass 4; water: 2 x (top + 3 sides), not the shared one.
        Assert.Equal(new[] { 276, 6, 8 }, chunk.verticeMap.Select(v => v.size / 4));
        // Each cube quad takes 6 indices: 276 x 6.
        Assert.Equal(276 * 6, chunk.indeiceMap[0].size);
        Assert.False(chunk.needGenMesh);
        Assert.Equal(new[] { chunk }, map.chunksNeedToMesh);
    }

    [Fact]
    public void BaseCampPutsAShopAndLilyPadsNearTheSpawn()
    {
        Host.Reset();
        // A 3 x 3 chunk grid centred on chunk (1, 1), with a grass surface at y 63 and a small
        // pond at x 30..33, z 18..22.
        Map map = NewMap(3, 3, 1, 1);
        foreach (var (x, z) in Columns(map))
        {
            for (int y = 0; y < 63; y++) map.SetBlockType(x, y, z, BlockType.Stone);
            bool pond = x >= 30 && x <= 33 && z >= 18 && z <= 22;
            map.SetBlockType(x, 63, z, pond ? BlockType.Water : BlockType.GrassLand);
        }
        // The height maps are refreshed because the blocks above were set directly.
        foreach (Chunk c in map.GetAllChunks()) c.UpdateHeightMap();
        var camp = new BaseCampGenerator(map, 7);
        camp.GenerateBuildings(new Vector3(24.5f, 70, 20.5f));

        var shops = new List<Vector3i>();
        int pads = 0;
        foreach (var (x, z) in Columns(map))
        {
            if (map.GetBlockType(x, 64, z) == BlockType.Shop) shops.Add(new Vector3i(x, 64, z));
            if (map.GetBlockType(x, 64, z) != BlockType.WaterLilyPad) continue;
            pads++;
            Assert.Equal(BlockType.Water, map.GetBlockType(x, 63, z));
        }
        Vector3i shop = Assert.Single(shops);
        // The shop must lie 3 to 5 columns from (24, 20) along its larger axis.
        Assert.InRange(Mathf.Max(Mathf.Abs(shop.x - 24), Mathf.Abs(shop.z - 20)), 3, 5);
        Assert.Equal(BlockType.GrassLand, map.GetBlockType(shop.x, 63, shop.z));
        Assert.Equal(1, map.GetBlockMetaData(shop.x, 64, shop.z)); // facing the spawn (-z rule on a diagonal)
        // One foothold, centred on the nearest water (30, 63, 18) in chunk 1: its 3 x 3 pads reach
        // over x 32 into chunk 2, which is listed for saving and gets its height map updated.
        Assert.Equal(9, pads);
        Assert.Equal(BlockType.WaterLilyPad, map.GetBlockType(32, 64, 18));
        // The pad at x 32 lies in chunk 2, so the camp must record that chunk as populated.
        Assert.Contains(map.GetChunk(2, 1), camp.populatedChunks);
        // The height map of the crossed chunk now reaches the pad at y 64.
        Assert.Equal(64, map.GetHeight(32, 18));
    }

    private static Map NewMap(int widthX, int widthZ, int centreX, int centreZ)
    {
        // Scene objects are created only when no instance exists yet, so repeated calls reuse
        // them.
        if (BlockMaterialController.instance == null) new GameObject("materials").AddComponent<BlockMaterialController>();
        if (GameSceneController.instance == null) new GameObject("scene").AddComponent<GameSceneController>();
        // The block tables are set up before the Map is created, because the tests read block
        // properties through it.
        Block.InitializeAllBlocks();
        Block.InitBlockPropertys();
        Map map = new Map(widthX, widthZ);
        map.InitializeGridChunks(centreX, centreZ);
        return map;
    }

    private static Map Generate(int seed, int width, int centreX, int centreZ, bool populate = true)
    {
        Map map = NewMap(width, width, centreX, centreZ);
        var generator = new ChunkTerrainGenerator(seed, map);
        foreach (Chunk chunk in map.GetAllChunks())
        {
            // Each chunk receives its generated block list, and its height map is recomputed
            // before any population step.
            chunk.SetBlockList(generator.Generate(chunk));
            chunk.UpdateHeightMap();
        }
        if (populate) Populate(map, seed);
        return map;
    }

    /// <summary>Populates the chunks whose +x, +z neighbours exist, as MyTerrainGenMethod does.</summary>
    private static void Populate(Map map, int seed)
    {
        var generator = new ChunkTerrainGenerator(seed, map);
        foreach (Chunk chunk in map.GetAllChunks())
            if (map.IsChunkExist(chunk.chunkX + 1, chunk.chunkZ + 1)) generator.Populate(chunk);
    }

    private static IEnumerable<(int x, int z)> Columns(Map map)
    {
        // The max bounds are exclusive, so each column of every chunk is yielded once.
        for (int x = map.chunkRectMinBlockX; x < map.chunkRectMaxBlockX; x++)
            for (int z = map.chunkRectMinBlockZ; z < map.chunkRectMaxBlockZ; z++)
                yield return (x, z);
    }

    private static byte[] Blocks(Map map)
    {
        // The ids are concatenated in GetAllChunks order, so equal arrays mean equal blocks in the
        // same chunks.
        return map.GetAllChunks().SelectMany(c => c.blockIds).ToArray();
    }
}

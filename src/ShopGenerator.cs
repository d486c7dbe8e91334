/// <summary>
/// 生成一个地面商店
/// </summary>
public class ShopGenerator : IBaseCampGenerator
{
    private readonly Map map;

    public ShopGenerator(Map worldData) : base()
    {
        map = worldData;
    }

    public Chunk GenerateBuilding(int blockX, int blockY, int blockZ, int metaData)
    {
        // Shift and mask split a world coordinate into a 16-block chunk index and a local offset:
        // blockX 37 gives chunk 2, local 5; blockX -1 gives chunk -1, local 15.
        int chunkX = blockX >> 4, chunkZ = blockZ >> 4, x = blockX & 0x0f, z = blockZ & 0x0f;
        Chunk chunk = map.GetChunk(chunkX, chunkZ);
        int height = chunk.GetHeight(x, z);
        chunk.SetBlockType(x, height + 1, z, BlockType.Shop);
        chunk.SetBlockMetaData(x, height + 1, z, metaData);

        // A shop placed over water gets sand beneath it.
        if (chunk.GetBlockType(x, height, z) == BlockType.Water)
            chunk.SetBlockType(x, height, z, BlockType.Sand);

        return chunk;
    }
}

/// <summary>
/// 生成在水上的脚踏点
/// </summary>
public class RiverFootholdGenerator : IBaseCampGenerator
{
    private readonly Map map;

    public RiverFootholdGenerator(Map worldData) : base()
    {
        map = worldData;
    }

    public Chunk GenerateBuilding(int blockX, int blockY, int blockZ, int metaData)
    {
        // Splits the world position into a 16-block chunk and a local offset, e.g. blockX 37 gives
        // chunk 2, local x 5.
        int chunkX = blockX >> 4, chunkZ = blockZ >> 4, x = blockX & 0x0f, z = blockZ & 0x0f;
        Chunk chunk = map.GetChunk(chunkX, chunkZ);
        // Searches down from blockY, stopping above y 3; returns null if solid ground comes first
        // or no water is found.
        for (int y = blockY; y > 3; y--)
        {
            Block block = chunk.GetBlock(x, y, z);
            if (block.blockProperty.isCollideWithEntity)
            {
                // 如果从y往下搜索碰到了方块（非水）则返回
                return null;
            }
            else if (block.type == BlockType.Water)
            {
                // Covers a 5x5 square centred on the water block, placing a lily pad above each
                // water cell on the same level.
                for (int i = -2; i < 3; i++)
                    for (int j = -2; j < 3; j++)
                    {
                        if (chunk.GetBlockType(x + i, y, z + j) == BlockType.Water)
                        {
                            chunk.SetBlockType(x + i, y + 1, z + j, BlockType.WaterLilyPad);
                        }
                    }
                return chunk;
            }
        }

        return null;
    }
}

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
        // Searches down from blockY, stopping above y 3; returns null if solid ground comes first
        // or no water is found. The 5x5 square goes through the map in world coordinates, since it
        // can reach into the neighbouring chunks; the chunk of the centre is returned.
        for (int y = blockY; y > 3; y--)
        {
            if (!map.IsBlockExist(blockX, y, blockZ))
            {
                continue;
            }
            Block block = map.GetBlock(blockX, y, blockZ);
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
                        if (map.IsBlockExist(blockX + i, y + 1, blockZ + j) && map.GetBlockType(blockX + i, y, blockZ + j) == BlockType.Water)
                        {
                            map.SetBlockType(blockX + i, y + 1, blockZ + j, BlockType.WaterLilyPad);
                        }
                    }
                return map.GetChunk(blockX >> 4, blockZ >> 4);
            }
        }

        return null;
    }
}

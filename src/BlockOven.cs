/// <summary>
/// The oven: a tap opens its screen, and every world tick burns its fuel for its queue
/// (ItemConverterController keeps its state by world position).
/// </summary>
public class BlockOven : Block
{
    public BlockOven(BlockType type, DiggingType material) : base(type, material) {}

    public override bool OnHit(AABB hitAABB)
    {
        // The hit box is in render space, so centerAxis shifts it back to map coordinates.
        Vector3i pos = (Vector3i)hitAABB.getPos() + MonoInstance<World>.instance.centerAxis;
        MonoInstance<GameSceneController>.instance.uiConverter.Show(MonoInstance<World>.instance.itemConverterCtrl.GetConverter(pos));
        return true;
    }

    public override bool NeedUpdate() { return true; }

    public override void UpdateTick(World world, Chunk chunk, int x, int y, int z)
    {
        world.itemConverterCtrl.UpdateTick(new Vector3i((chunk.chunkX << 4) + x, y, (chunk.chunkZ << 4) + z));
    }
}

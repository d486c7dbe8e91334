/// <summary>
/// Either half of a bed: a tap sleeps through the night.
/// </summary>
public class BlockBed : Block
{
    public BlockBed(BlockType type, DiggingType material) : base(type, material) {}

    public override bool OnHit(AABB hitAABB)
    {
        MonoInstance<World>.instance.SkipNight();
        return true;
    }
}

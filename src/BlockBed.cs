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

    /// <summary>
    /// The side of the feet the head lies on, by the facing BlockAdder stores in both halves'
    /// metadata (1 to 4; any other: above).
    /// </summary>
    private static readonly BlockFromDirection[] headSide = { BlockFromDirection.Up, BlockFromDirection.Back, BlockFromDirection.Forward, BlockFromDirection.Left, BlockFromDirection.Right };

    private static readonly BlockFromDirection[] feetSide = { BlockFromDirection.Down, BlockFromDirection.Forward, BlockFromDirection.Back, BlockFromDirection.Right, BlockFromDirection.Left };

    /// <summary>
    /// A half goes when the other half is dug, so one bed comes back.
    /// </summary>
    public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        int facing = metaData >= 1 && metaData <= 4 ? metaData : 0;
        BlockFromDirection otherHalf = type == BlockType.BedFeet ? headSide[facing] : feetSide[facing];
        return direction == otherHalf ? DiggingConvertType.Air : DiggingConvertType.None;
    }
}

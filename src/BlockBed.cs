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

    private static readonly BlockFromDirection[] headSide = { BlockFromDirection.Up, BlockFromDirection.Back, BlockFromDirection.Forward, BlockFromDirection.Left, BlockFromDirection.Right };

    /// <summary>
    /// The side of the feet the head lies on, by the facing stored in both halves' metadata (1 to 4;
    /// any other: above). BlockAdder places the head there.
    /// </summary>
    public static BlockFromDirection HeadSide(int metaData)
    {
        return headSide[metaData >= 1 && metaData <= 4 ? metaData : 0];
    }

    /// <summary>
    /// A half goes when the other half is dug, so one bed comes back.
    /// </summary>
    public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        BlockFromDirection toHead = HeadSide(metaData);
        BlockFromDirection otherHalf = type == BlockType.BedFeet ? toHead : BlockRemover.opposite[(int)toHead];
        return direction == otherHalf ? DiggingConvertType.Air : DiggingConvertType.None;
    }
}

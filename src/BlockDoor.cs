/// <summary>
/// Either half of a door; BlockAdder puts the top over the bottom.
/// </summary>
public class BlockDoor : Block
{
    public BlockDoor(BlockType type, DiggingType material) : base(type, material) {}

    /// <summary>
    /// A half goes when the other half is dug, so one door comes back.
    /// </summary>
    public override DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        bool isTop = type == BlockType.WoodDoorTop || type == BlockType.IronDoorTop;
        return direction == (isTop ? BlockFromDirection.Down : BlockFromDirection.Up) ? DiggingConvertType.Air : DiggingConvertType.None;
    }
}

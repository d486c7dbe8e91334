/// <summary>
/// What a collision box belongs to: a block (id = block type, entity null) or an entity (id -1).
/// A struct, so a default RayHitInfo can have its fields written.
/// </summary>
public struct BlockEntityUnion
{
    public int id;
    public Entity entity;

    public BlockEntityUnion(int id, Entity entity)
    {
        this.id = id;
        this.entity = entity;
    }

    public bool IsBlock()
    {
        return id >= 0;
    }
}

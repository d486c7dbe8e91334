/// <summary>
/// The chest: a tap opens its contents beside the player's inventory.
/// </summary>
public class BlockChest : Block
{
    public BlockChest(BlockType type, DiggingType material) : base(type, material) {}

    public override bool OnHit(AABB hitAABB)
    {
        World world = MonoInstance<World>.instance;
        // The hit box is in render space, so centerAxis shifts it back to map coordinates.
        Vector3i pos = (Vector3i)hitAABB.getPos() + world.centerAxis;
        Chunk chunk = world.map.GetChunk(pos.x >> 4, pos.z >> 4);
        UIChest uiChest = MonoInstance<GameSceneController>.instance.uiChest;
        // The chest screen's close sprite has no script of its own.
        UIEventListener.Get(uiChest.imgClose.gameObject).onClick = delegate(UnityEngine.GameObject go)
        {
            uiChest.Hide();
        };
        uiChest.Show(world.chestPackageController.GetChestPackage(chunk, pos), chunk);
        return true;
    }
}

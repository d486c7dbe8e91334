/// <summary>
/// The portal frame block and the portal base: placing or breaking one tells PortalController, and
/// a tap on an active portal opens the portal screen.
/// </summary>
public class BlockPortal : Block
{
    public BlockPortal(BlockType type, DiggingType material) : base(type, material) {}

    public override void OnBlockAdd(World world, int worldX, int worldY, int worldZ)
    {
        world.portalController.OnPortalBlockAdd(new Vector3i(worldX, worldY, worldZ));
    }

    public override bool OnHit(AABB hitAABB)
    {
        World world = MonoInstance<World>.instance;
        // The hit box is in render space, so centerAxis shifts it back to map coordinates.
        if (world.portalController.GetActivePortalByBlock((Vector3i)hitAABB.getPos() + world.centerAxis) == null)
        {
            return false;
        }
        MonoInstance<GameSceneController>.instance.uiPortal.Show();
        return true;
    }
}

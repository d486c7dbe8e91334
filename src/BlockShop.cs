/// <summary>
/// The base camp's shop: tapping it opens the shop page.
/// </summary>
public class BlockShop : Block
{
    public BlockShop(BlockType type, DiggingType material) : base(type, material) {}

    public override bool OnHit(AABB hitAABB)
    {
        MonoInstance<GameSceneController>.instance.uiShop.Show();
        return true;
    }
}

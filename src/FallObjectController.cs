using UnityEngine;

/// <summary>
/// Drops of items (loot, wool). There is no falling pick-up object yet, so a drop goes straight
/// into the player's package.
/// </summary>
public class FallObjectController : MonoInstance<FallObjectController>
{
    public void CreateFallObject(AABB at, int itemId)
    {
        MonoInstance<World>.instance.itemPackage.AddItem(itemId, 1, -1);
    }

    /// <summary>
    /// Nothing is pooled while drops are picked up at once.
    /// </summary>
    public void RecycleAllUnused()
    {
    }
}

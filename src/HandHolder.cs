using UnityEngine;

/// <summary>
/// The player's hand: it keeps the selected package entry and uses it up through World's item
/// package. The hand states (HandState) are not wired to it yet.
/// </summary>
public class HandHolder : MonoBehaviour
{
    public EntityPlayer player;

    public PlayerAnimationController animationController;

    public Transform arrowSpawnPos;

    public int currentHoldItemId = -1;

    private ItemPackageEntry currentEntry;

    /// <summary>
    /// A null entry (or a negative id) empties the hand.
    /// </summary>
    public void SetHoldItem(ItemPackageEntry itemPackageEntry, bool refresh)
    {
        currentEntry = itemPackageEntry != null && itemPackageEntry.id >= 0 ? itemPackageEntry : null;
        currentHoldItemId = currentEntry != null ? currentEntry.id : -1;
    }

    public int GetCurrentHoldItemCount()
    {
        return currentEntry != null && currentEntry.id == currentHoldItemId ? currentEntry.count : 0;
    }

    /// <summary>
    /// Uses one held item; drop also lets it fall in front of the player. The hand empties with
    /// the stack.
    /// </summary>
    public void RemoveCurrentHoldItem(bool drop)
    {
        if (GetCurrentHoldItemCount() <= 0)
        {
            return;
        }
        int itemId = currentHoldItemId;
        MonoInstance<World>.instance.itemPackage.RemoveItem(currentEntry, 1);
        if (drop)
        {
            MonoInstance<FallObjectController>.instance.CreateFallObject(player.aabb, itemId);
        }
        if (currentEntry.count <= 0)
        {
            SetHoldItem(null, false);
        }
    }

    /// <summary>
    /// Turns one held item into another (a bucket filled, a bottle milked): a single item changes
    /// in place, one of a stack is swapped for the new item.
    /// </summary>
    public void ChangeCurrentHoldItem(int itemId)
    {
        if (GetCurrentHoldItemCount() <= 0)
        {
            return;
        }
        if (currentEntry.count > 1)
        {
            MonoInstance<World>.instance.itemPackage.RemoveItem(currentEntry, 1);
            MonoInstance<World>.instance.itemPackage.AddItem(itemId, 1, -1);
            return;
        }
        currentEntry.id = itemId;
        currentHoldItemId = itemId;
    }

    /// <summary>
    /// The swing of the hand.
    /// </summary>
    public void OnHit()
    {
        if (animationController != null)
        {
            animationController.PlayHitAnimation();
        }
    }

    /// <summary>
    /// The held item has no mesh yet, so there is no material to refresh for the enchant.
    /// </summary>
    public void ChangeCurrentHoldItemMaterial()
    {
    }

    /// <summary>
    /// No item drop is in progress without the hand states.
    /// </summary>
    public void CancelDropItem()
    {
    }

    /// <summary>
    /// Nothing to reset until the hand states are wired.
    /// </summary>
    public void ResetStates()
    {
    }
}

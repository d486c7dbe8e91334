using UnityEngine;

/// <summary>
/// The player's hand: it keeps the selected package entry, uses it up through World's item
/// package, and picks the HandState that the held item acts through.
/// </summary>
public class HandHolder : MonoBehaviour
{
    public EntityPlayer player;

    public PlayerAnimationController animationController;

    public Transform arrowSpawnPos;

    public int currentHoldItemId = -1;

    /// <summary>
    /// What the held item does with taps and holds; InputHandler hands the touches to it.
    /// </summary>
    [System.NonSerialized]
    public HandState handState;

    private ItemPackageEntry currentEntry;

    private void Awake()
    {
        HandState.InitializeAllHandStates(this);
    }

    /// <summary>
    /// The shared states let go of this hand when the scene goes.
    /// </summary>
    private void OnDestroy()
    {
        HandState.ReleaseAllStates();
    }

    private void Update()
    {
        if (animationController != null)
        {
            animationController.SetWalkSpeed(new Vector2(player.velocity.x, player.velocity.z).magnitude / player.moveSpeed);
        }
        if (handState != null)
        {
            handState.Update();
        }
    }

    /// <summary>
    /// A null entry (or a negative id) empties the hand. The state of the item held before stops
    /// what it was doing; a compass shows its arrows.
    /// </summary>
    public void SetHoldItem(ItemPackageEntry itemPackageEntry, bool refresh)
    {
        if (handState != null)
        {
            handState.InterruptCurrentAction();
        }
        currentEntry = itemPackageEntry != null && itemPackageEntry.id >= 0 ? itemPackageEntry : null;
        currentHoldItemId = currentEntry != null ? currentEntry.id : -1;
        // An id above 255 that the item table does not know gets no state of its own.
        handState = HandState.free.SetHoldItem(currentEntry) ?? HandState.free;
        if (handState == HandState.holdCompass)
        {
            MonoInstance<IndicatorManager>.instance.ShowCompass();
        }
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
        SetHoldItem(currentEntry, false);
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
    /// No hand state drops items over time, so there is no drop in progress to cancel.
    /// </summary>
    public void CancelDropItem()
    {
    }

    /// <summary>
    /// Stops what the hand was doing and takes up the held item afresh.
    /// </summary>
    public void ResetStates()
    {
        SetHoldItem(currentEntry, true);
    }
}

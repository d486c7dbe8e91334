using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops of items (dug blocks, loot, wool): each falls onto the blocks below it. After a short delay
/// a drop near the player flies to them and goes into the package, unless the package is full.
/// Drops are pooled.
/// </summary>
public class FallObjectController : MonoInstance<FallObjectController>
{
    /// <summary>
    /// Seconds before a new drop can be picked up.
    /// </summary>
    public float pickUpDelay = 0.5f;

    /// <summary>
    /// Distance from the player's middle at which a drop starts to fly to them.
    /// </summary>
    public float attractDistance = 3f;

    /// <summary>
    /// Blocks per second of a drop flying to the player.
    /// </summary>
    public float flySpeed = 8f;

    private List<Entity> fallObjects = new List<Entity>();

    private List<int> fallItemIds = new List<int>();

    private List<float> fallTimes = new List<float>();

    private List<Entity> storedObjects = new List<Entity>();

    public void CreateFallObject(AABB at, int itemId)
    {
        Entity fallObject;
        if (storedObjects.Count > 0)
        {
            fallObject = storedObjects[storedObjects.Count - 1];
            storedObjects.RemoveAt(storedObjects.Count - 1);
            fallObject.gameObject.SetActive(true);
        }
        else
        {
            fallObject = new GameObject("FallObject").AddComponent<Entity>();
            fallObject.transform.parent = transform;
            fallObject.width = fallObject.height = 0.25f;
            fallObject.gravity = 9.8f;
        }
        fallObject.Transport(at.center - Vector3.up * (fallObject.height * 0.5f));
        fallObjects.Add(fallObject);
        fallItemIds.Add(itemId);
        fallTimes.Add(Time.time);
    }

    private void Update()
    {
        World world = MonoInstance<World>.instance;
        if (world == null || !world.isLoaded)
        {
            return;
        }
        EntityPlayer player = world.player;
        Vector3 target = player.pos + Vector3.up * (player.height * 0.5f);
        for (int i = fallObjects.Count - 1; i >= 0; i--)
        {
            Entity fallObject = fallObjects[i];
            Vector3 toPlayer = target - fallObject.pos;
            if (Time.time - fallTimes[i] < pickUpDelay || toPlayer.magnitude > attractDistance || player.IsDead || world.itemPackage.CheckPackageCapacityForAddItem(fallItemIds[i], 1) > 0)
            {
                continue;
            }
            float step = flySpeed * Time.deltaTime;
            if (toPlayer.magnitude > step)
            {
                fallObject.Transport(fallObject.pos + toPlayer.normalized * step);
                continue;
            }
            world.itemPackage.AddItem(fallItemIds[i], 1, -1);
            Recycle(i);
        }
    }

    private void Recycle(int index)
    {
        fallObjects[index].gameObject.SetActive(false);
        storedObjects.Add(fallObjects[index]);
        fallObjects.RemoveAt(index);
        fallItemIds.RemoveAt(index);
        fallTimes.RemoveAt(index);
    }

    /// <summary>
    /// Drops still lying about are taken back into the pool.
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = fallObjects.Count - 1; i >= 0; i--)
        {
            Recycle(i);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes and pools projectiles from one prefab per ProjectileType. Saved projectiles come back as
/// queued create requests, and recycling is queued too; both are served in Update.
/// </summary>
public class ProjectileFactory : MonoInstance<ProjectileFactory>
{
    /// <summary>
    /// Indexed by ProjectileType; null where a type has no prefab.
    /// </summary>
    public EntityProjectile[] prefabList;

    private List<EntityProjectile> storedProjectiles = new List<EntityProjectile>();

    private List<EntityProjectile> usingProjectiles = new List<EntityProjectile>();

    private Queue<ProjectileCreateRequest> createRequest = new Queue<ProjectileCreateRequest>();

    private Queue<EntityProjectile> recycleRequest = new Queue<EntityProjectile>();

    /// <summary>
    /// Projectiles that Entity.Recycle switched off (arrows) are pooled here as well.
    /// </summary>
    private void Update()
    {
        for (int i = usingProjectiles.Count - 1; i >= 0; i--)
        {
            if (!usingProjectiles[i].gameObject.activeSelf)
            {
                recycleRequest.Enqueue(usingProjectiles[i]);
            }
        }
        while (recycleRequest.Count > 0)
        {
            Recycle(recycleRequest.Dequeue());
        }
        Vector3i centerAxis = MonoInstance<World>.instance.centerAxis;
        while (createRequest.Count > 0)
        {
            ProjectileCreateRequest r = createRequest.Dequeue();
            Vector3 offset = new Vector3(r.centerXZ.x - centerAxis.x, 0f, r.centerXZ.z - centerAxis.z);
            Create(r.type, r.pos + offset, r.rot, r.rot, r.speed, r.damage, r.targetLayer, r.sourcePos + offset, r.buffLevel);
        }
    }

    /// <summary>
    /// A projectile at spawnPos that turns toward targetRot, saved with the chunk it starts in; null
    /// when the type has no prefab.
    /// </summary>
    public EntityProjectile Create(ProjectileType type, Vector3 spawnPos, Quaternion spawnRot, Quaternion targetRot, float speed, float damage, Entity.CollideLayer targetLayer, Vector3 sourcePos, int buffLevel)
    {
        EntityProjectile projectile = storedProjectiles.Find(p => p.projectileType == type);
        if (projectile != null)
        {
            storedProjectiles.Remove(projectile);
            projectile.transform.position = spawnPos;
            projectile.transform.rotation = spawnRot;
            projectile.gameObject.SetActive(true);
        }
        else
        {
            if (prefabList == null || (int)type >= prefabList.Length || prefabList[(int)type] == null)
            {
                return null;
            }
            projectile = Object.Instantiate(prefabList[(int)type], spawnPos, spawnRot) as EntityProjectile;
        }
        projectile.targetRot = targetRot;
        projectile.moveSpeed = speed;
        projectile.damage = damage;
        projectile.targetCollideLayer = targetLayer;
        projectile.sourcePos = sourcePos;
        projectile.buffLevel = buffLevel;
        projectile.Reset();
        // Launched along its spawn facing; magic steers itself each frame, an arrow flies on.
        projectile.velocity = projectile.transform.forward * speed;
        projectile.AddToChunk();
        usingProjectiles.Add(projectile);
        return projectile;
    }

    public void AddCreateRequest(ProjectileCreateRequest request)
    {
        createRequest.Enqueue(request);
    }

    public void AddRecycleRequest(EntityProjectile projectile)
    {
        if (!recycleRequest.Contains(projectile))
        {
            recycleRequest.Enqueue(projectile);
        }
    }

    private void Recycle(EntityProjectile projectile)
    {
        if (!usingProjectiles.Remove(projectile))
        {
            return;
        }
        projectile.OnPostRecycle();
        projectile.gameObject.SetActive(false);
        storedProjectiles.Add(projectile);
    }

    /// <summary>
    /// Every projectile in flight goes back to the pool and queued work is dropped.
    /// </summary>
    public void RecycleAllUnused()
    {
        recycleRequest.Clear();
        createRequest.Clear();
        EntityProjectile[] projectiles = usingProjectiles.ToArray();
        for (int i = 0; i < projectiles.Length; i++)
        {
            Recycle(projectiles[i]);
        }
    }
}

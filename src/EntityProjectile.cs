/*
 * Moves a projectile through the world by clipping its box against colliding boxes, and saves or
 * restores it through NBT. On the first contact with a box that is not an air wall it becomes hit:
 * it damages a living entity or the player and is recycled, or it stays where a block stopped it.
 * The isHitted flag is shared by Reset, Update and MoveEntity. Once it is set, Update keeps the
 * projectile frozen with zero speed. Loading does not fill in this instance; it queues a creation
 * request to ProjectileFactory.
 */
using LibNbt.Tags;
using UnityEngine;

public class EntityProjectile : Entity
{
    public ProjectileType projectileType = ProjectileType.Arrow;

    /// <summary>
    /// Passed to PhysicsHelper to choose which boxes the projectile can collide with.
    /// </summary>
    public CollideLayer targetCollideLayer;
    public float damage = 0f;
    public Quaternion targetRot;
    public int buffLevel = 0;

    /// <summary>
    /// Only written to and read from NBT here; it passes through Create unchanged into the creation
    /// request.
    /// </summary>
    public Vector3 sourcePos = Vector3.zero;

    /// <summary>
    /// Set by MoveEntity on the first clipping box. It ends that call's collision loops and makes
    /// Update skip movement from then on.
    /// </summary>
    protected bool isHitted = false;

    public EntityProjectile()
    {

    }

    public override void Reset()
    {
        // One made with no speed was saved after it hit: it lies still as a hit one does.
        isHitted = moveSpeed == 0f;

        base.Reset();
    }

    /// <summary>
    /// Beyond half the loaded square from the player a projectile leaves. One that hit a block stays
    /// where it hit and is saved there with no speed, so it comes back lying there.
    /// </summary>
    protected override void Update()
    {
        // The shift multiplies by 8, so a chunkRectWidthX of 4 gives a limit of 32 units. The
        // check runs before the isHitted test, so projectiles stuck in blocks are also recycled
        // once the player moves away.
        if (GetDistanceFromPlayer() > MonoInstance<World>.instance.map.chunkRectWidthX << 3)
        {
            Recycle(true);
            return;
        }
        if (isHitted)
        {
            // GetNbtData saves lastPosition, so refreshing it here keeps the saved point at the
            // place where the projectile lies.
            lastPosition = transform.position;
            moveSpeed = 0f;
            return;
        }
        base.Update();
    }

    public override void MoveEntity(float x, float y, float z)
    {
        // Kept so the hit sound plays only on the call where the projectile first becomes hit.
        bool wasHitted = isHitted;

        float xOrg = x;
        float yOrg = y;
        float zOrg = z;

        // Boxes are gathered once for the box stretched over the whole move. The move is then
        // clipped one axis at a time (Y, X, Z), and each offset is applied before the next axis is
        // tested.
        var boxes = PhysicsHelper.GetCollidingAABBsByProjectile(this, aabb.AddCoord(x, y, z), targetCollideLayer);

        PhysicsHelper.CollideInfo collidedInfo = default(PhysicsHelper.CollideInfo);

        // If a box returns an offset different from the requested one, that box cut the move
        // short. The loop stops there, and the X and Z loops below do not run, so those axes keep
        // their full requested movement.
        for (int i = 0; i < boxes.Count && !isHitted; ++i)
        {
            // Air-wall boxes are skipped, so projectiles pass through them.
            if (boxes[i].blockEntityUnion.id == Block.airWall.blockID)
                continue;

            y = boxes[i].aabb.CalculateYOffset(aabb, y);
            if(!Mathf.Approximately(y, yOrg))
            {
                isHitted = true;
                collidedInfo = boxes[i];
            }
        }

        aabb.Offset(0, y, 0);

        for (int i = 0; i < boxes.Count && !isHitted; ++i)
        {
            if (boxes[i].blockEntityUnion.id == Block.airWall.blockID)
                continue;

            x = boxes[i].aabb.CalculateXOffset(aabb, x);
            if (!Mathf.Approximately(x, xOrg))
            {
                isHitted = true;
                collidedInfo = boxes[i];
            }
        }

        aabb.Offset(x, 0, 0);

        for (int i = 0; i < boxes.Count && !isHitted; ++i)
        {
            if (boxes[i].blockEntityUnion.id == Block.airWall.blockID)
                continue;

            z = boxes[i].aabb.CalculateZOffset(aabb, z);
            if (!Mathf.Approximately(z, zOrg))
            {
                isHitted = true;
                collidedInfo = boxes[i];
            }
        }

        aabb.Offset(0, 0, z);

        nextPosition = aabb.getPos();

        if(isHitted)
        {
            if(!wasHitted && projectileType == ProjectileType.Arrow)
            {
                MonoInstance<AudioManager>.instance.PlayArrowHitAudio();
            }

            // A non-null entity means an entity was hit. Otherwise the box was a block, and the
            // code falls through to OnPostHit.
            if (collidedInfo.blockEntityUnion.entity != null)
            {
                // Entity 충돌
                var entityLiving = collidedInfo.blockEntityUnion.entity as EntityLiving;
                if (entityLiving != null)
                {
                    // The flags are combined: a fireball deals Entity|Burning, an ice lance deals
                    // Entity|Frozen, and every other type deals plain Entity damage.
                    DamageType dmgType = DamageType.Entity;
                    if (projectileType == ProjectileType.Fireball)
                        dmgType |= DamageType.Burning;
                    else if (projectileType == ProjectileType.IceLance)
                        dmgType |= DamageType.Frozen;

                    entityLiving.OnDamage(dmgType, damage, buffLevel);

                    // The projectile is recycled before OnPostHit runs, so any override sees an
                    // instance that has already been recycled.
                    Recycle(true);

                    OnPostHit();
                    return;
                }
                else
                {
                    var entityPlayer = collidedInfo.blockEntityUnion.entity as EntityPlayer;
                    if (entityPlayer != null)
                    {
                        // The player gets plain Entity damage with no buffLevel. This path returns
                        // without calling OnPostHit.
                        entityPlayer.OnDamage(DamageType.Entity, damage);

                        if(projectileType == ProjectileType.Poison || projectileType == ProjectileType.Vampire || projectileType == ProjectileType.HagMagic)
                        {
                            MonoInstance<GameSceneController>.instance.uiGainMagic.PlayAnimScreenEffect(projectileType);
                        }

                        Recycle(true);

                        return;
                    }
                }
            }

            // Block 충돌 or Entity이지만 충돌하지 않은 경우 (EntityPlayer)
            OnPostHit();
        }
    }

    /// <summary>
    /// This is a square distance on the XZ plane that ignores height: dx = 10 and dz = -25 give 25.
    /// </summary>
    public float GetDistanceFromPlayer()
    {
        var projPos = pos;
        return Mathf.Max(Mathf.Abs(projPos.x - MonoInstance<World>.instance.player.pos.x),
            Mathf.Abs(pos.z - MonoInstance<World>.instance.player.pos.z));
    }

    /// <summary>
    /// The projectile type is not written. Create takes the type from the projectileType field of
    /// the instance it is called on.
    /// </summary>
    public override NbtCompound GetNbtData()
    {
        NbtCompound nbtData = new NbtCompound();

        nbtData.Tags.Add(new NbtInt("id", entityID));
        nbtData.Tags.Add(new NbtFloat("x", lastPosition.x));
        nbtData.Tags.Add(new NbtFloat("y", lastPosition.y));
        nbtData.Tags.Add(new NbtFloat("z", lastPosition.z));
        // Stores the world's old centre axis next to the position so that it goes into the
        // creation request when the projectile is loaded.
        nbtData.Tags.Add(new NbtInt("cx", MonoInstance<World>.instance.oldCenterAxis.x));
        nbtData.Tags.Add(new NbtInt("cz", MonoInstance<World>.instance.oldCenterAxis.z));
        nbtData.Tags.Add(new NbtFloat("rotX", lastRotation.x));
        nbtData.Tags.Add(new NbtFloat("rotY", lastRotation.y));
        nbtData.Tags.Add(new NbtFloat("rotZ", lastRotation.z));
        nbtData.Tags.Add(new NbtFloat("rotW", lastRotation.w));
        nbtData.Tags.Add(new NbtFloat("speed", moveSpeed));
        nbtData.Tags.Add(new NbtFloat("damage", damage));        
        nbtData.Tags.Add(new NbtInt("layer", (int)targetCollideLayer));
        nbtData.Tags.Add(new NbtFloat("sX", sourcePos.x));
        nbtData.Tags.Add(new NbtFloat("sY", sourcePos.y));
        nbtData.Tags.Add(new NbtFloat("sZ", sourcePos.z));
        nbtData.Tags.Add(new NbtInt("buffLevel", buffLevel));

        return nbtData;
    }

    public override void Create(NbtCompound entityCompound) {
        Vector3 pos = new Vector3(
            entityCompound.Get<NbtFloat>("x").Value,
            entityCompound.Get<NbtFloat>("y").Value,
            entityCompound.Get<NbtFloat>("z").Value
        );
        Vector3i cXZ = Vector3i.Zero;
        // Any exception while reading cx or cz is swallowed, and the centre axis stays at zero.
        try {
            cXZ = new Vector3i(
                entityCompound.Get<NbtInt>("cx").Value,
                0,
                entityCompound.Get<NbtInt>("cz").Value
            );
        } catch { }
        Quaternion rot = new Quaternion(
            entityCompound.Get<NbtFloat>("rotX").Value,
            entityCompound.Get<NbtFloat>("rotY").Value,
            entityCompound.Get<NbtFloat>("rotZ").Value,
            entityCompound.Get<NbtFloat>("rotW").Value
        );
        Vector3 sourcePos = new Vector3(
            entityCompound.Get<NbtFloat>("sX").Value,
            entityCompound.Get<NbtFloat>("sY").Value,
            entityCompound.Get<NbtFloat>("sZ").Value
        );
        // The saved values are handed to the factory instead of being set on this instance.
        MonoInstance<ProjectileFactory>.instance.AddCreateRequest(new ProjectileCreateRequest(
            projectileType,
            pos,
            rot,
            entityCompound.Get<NbtFloat>("speed").Value,
            entityCompound.Get<NbtFloat>("damage").Value,
            (Entity.CollideLayer)entityCompound.Get<NbtInt>("layer").Value,
            sourcePos,
            cXZ,
            entityCompound.Get<NbtInt>("buffLevel").Value
        ));
    }

    /// <summary>
    /// A hook called when a move ends with isHitted true, including later moves after the first
    /// hit, but not after a player is hit.
    /// </summary>
    protected virtual void OnPostHit()
    {

    }

    public virtual void OnPostRecycle()
    {
        
    }
}

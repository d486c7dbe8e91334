using UnityEngine;
using LibNbt.Tags;

public class EntityMagic : EntityProjectile {

    public ParticleSystem trailPariticle;
    public SimpleEffectType explorationEffect;

    public float maxDistance;
    private float sqrMaxDistance;

    protected override void StartInternal() {
        base.StartInternal();
        this.sqrMaxDistance = maxDistance * maxDistance;
    }

    public override void Reset() {
        if (this.particleSystem != null) {
            this.particleSystem.Play();
        }
        base.Reset();
    }

    protected void Update() {
        
        // Squared distances avoid a square root; with maxDistance 20 the projectile is recycled
        // once it is more than 400 squared units from where it was fired.
        if ((this.pos - sourcePos).sqrMagnitude > sqrMaxDistance) {
            this.Recycle(true);
            return;
        }

        // Positions are relative to the world centre, so the centre offset on x and z is added
        // before asking the map about the block; y is used unshifted.
        Vector3i blockPos = (Vector3i)pos;
        blockPos.x += World.instance.centerAxis.x;
        blockPos.z += World.instance.centerAxis.z;
        // Leaving loaded terrain recycles the projectile and clears its saved chunk.
        if (!World.instance.map.IsBlockExist(blockPos.x, blockPos.y, blockPos.z)) {
            this.Recycle(true);
            return;
        }

        // A hit is handled on the frame after it is flagged, so the checks above run first.
        if (isHitted) {
            Recycle(true);
            return;
        }

        // Turns part of the way toward targetRot each frame, then moves along the new facing at
        // moveSpeed.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * 2);
        velocity = transform.forward * moveSpeed;
        base.Update();
    }
    
    /// <summary>
    /// Rebuilds a saved projectile by queuing a create request with the factory rather than
    /// restoring this instance.
    /// </summary>
    public override void Create(NbtCompound entityCompound) {
        Vector3 pos = new Vector3(
            entityCompound.Get<NbtFloat>("x").Value,
            entityCompound.Get<NbtFloat>("y").Value,
            entityCompound.Get<NbtFloat>("z").Value
        );
        Vector3i cXZ = Vector3i.Zero;
        // Missing or unreadable "cx"/"cz" entries fall back to a zero chunk offset instead of
        // failing the load.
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
    /// Recycling is queued with the factory, not done at once.
    /// </summary>
    public override void Recycle(bool removeFromChunk = false) {
        if (removeFromChunk) {
            this.ResetSavedChunk();
        }
        MonoInstance<ProjectileFactory>.instance.AddRecycleRequest(this);
    }


    protected override void OnPostHit() {
        MonoInstance<AudioManager>.instance.PlayMagicHit(this.projectileType);
        if (explorationEffect != SimpleEffectType.None) {
            MonoInstance<SimpleEffectPool>.instance.CreateSimple(explorationEffect, this.transform);
        }
    }

    public override void OnPostRecycle() {
        if (this.particleSystem != null) {
            this.particleSystem.Stop();
        }
        if (trailPariticle != null) {
            this.trailPariticle.Stop();
            this.trailPariticle.Clear();
        }
    }


}

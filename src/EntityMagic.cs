/*
 * Flies a magic projectile that turns toward targetRot each frame and is queued for recycling once
 * it passes maxDistance from sourcePos, reaches a cell where the map reports no block, or has hit
 * something. StartInternal must run before Update so the squared range is set. OnPostHit plays the
 * hit sound and optional effect, and OnPostRecycle stops both particle systems.
 */
using UnityEngine;
using LibNbt.Tags;

public class EntityMagic : EntityProjectile {

    public ParticleSystem trailPariticle;
    public SimpleEffectType explorationEffect;

    public float maxDistance;
    /// <summary>
    /// Squared range cached so Update can compare against sqrMagnitude without a square root;
    /// maxDistance 10 gives 100.
    /// </summary>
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
        
        if ((this.pos - sourcePos).sqrMagnitude > sqrMaxDistance) {
            this.Recycle(true);
            return;
        }

        Vector3i blockPos = (Vector3i)pos;
        // The position is shifted by the world's centre axis in x and z to turn it into map
        // coordinates.
        blockPos.x += World.instance.centerAxis.x;
        blockPos.z += World.instance.centerAxis.z;
        if (!World.instance.map.IsBlockExist(blockPos.x, blockPos.y, blockPos.z)) {
            this.Recycle(true);
            return;
        }

        if (isHitted) {
            Recycle(true);
            return;
        }

        // Steering eases toward targetRot by Time.deltaTime * 2 per frame, and velocity is rebuilt
        // from the new facing so the projectile curves.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * 2);
        velocity = transform.forward * moveSpeed;
        base.Update();
    }
    
    public override void Recycle(bool removeFromChunk = false) {
        if (removeFromChunk) {
            this.ResetSavedChunk();
        }
        // Base Recycle is not called; the factory takes the projectile back, and chunk removal
        // happens only when requested.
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

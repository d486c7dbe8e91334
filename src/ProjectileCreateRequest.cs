using UnityEngine;

/// <summary>
/// A projectile waiting to be made by ProjectileFactory. pos and sourcePos are relative to the
/// centre axis centerXZ they were saved with.
/// </summary>
public class ProjectileCreateRequest
{
    public ProjectileType type;
    public Vector3 pos;
    public Quaternion rot;
    public float speed;
    public float damage;
    public Entity.CollideLayer targetLayer;
    public Vector3 sourcePos;
    public Vector3i centerXZ;
    public int buffLevel;

    public ProjectileCreateRequest(ProjectileType type, Vector3 pos, Quaternion rot, float speed, float damage, Entity.CollideLayer targetLayer, Vector3 sourcePos, Vector3i centerXZ, int buffLevel)
    {
        this.type = type;
        this.pos = pos;
        this.rot = rot;
        this.speed = speed;
        this.damage = damage;
        this.targetLayer = targetLayer;
        this.sourcePos = sourcePos;
        this.centerXZ = centerXZ;
        this.buffLevel = buffLevel;
    }
}

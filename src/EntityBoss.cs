using System.Collections.Generic;

/// <summary>
/// The dungeon boss, spawned by AnimalCreator.SpawnBoss with the dungeon's ratios and drops.
/// </summary>
public class EntityBoss : EntityLiving
{
    public List<DropoutUnion> dropoutItems;

    public float damageRatio = 1f;

    public float defenseRatio = 1f;

    public bool IsDead
    {
        get { return health <= 0f; }
    }

    /// <summary>
    /// Damage taken is divided by the dungeon's defence ratio.
    /// </summary>
    public override void OnDamage(DamageType type, float damage, int buffLevel = 0)
    {
        base.OnDamage(type, defenseRatio > 0f ? damage / defenseRatio : damage, buffLevel);
    }
}

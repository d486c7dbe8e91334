using UnityEngine;

/// <summary>
/// A creature's debuff (burning, frozen, asleep); it wears off after its duration. Burning hurts
/// the creature by 1 + level each second; EntityLiving halves a frozen creature's speed.
/// </summary>
public class EntityLivingBuffController
{
    /// <summary>
    /// Seconds that a fire or ice blow's debuff lasts.
    /// </summary>
    public const float BUFF_TIME = 3f;

    public BuffType buffType;

    public int buffLevel;

    private float endTime;

    private float burnTimeFlag;

    public void SetBuff(BuffType type, int level, float duration)
    {
        buffType = type;
        buffLevel = level;
        endTime = Time.time + duration;
        burnTimeFlag = 0f;
    }

    public BuffType GetBuff()
    {
        if (buffType != BuffType.None && Time.time >= endTime)
        {
            buffType = BuffType.None;
        }
        return buffType;
    }

    public void Update(EntityLiving entity, float deltaTime)
    {
        if (GetBuff() != BuffType.Burning)
        {
            return;
        }
        burnTimeFlag += deltaTime;
        if (burnTimeFlag >= 1f)
        {
            burnTimeFlag -= 1f;
            entity.OnDamage(DamageType.Burning, 1 + buffLevel);
        }
    }
}

using UnityEngine;

/// <summary>
/// A creature's debuff (burning, frozen, asleep); it wears off after its duration.
/// </summary>
public class EntityLivingBuffController
{
    public BuffType buffType;

    public int buffLevel;

    private float endTime;

    public void SetBuff(BuffType type, int level, float duration)
    {
        buffType = type;
        buffLevel = level;
        endTime = Time.time + duration;
    }

    public BuffType GetBuff()
    {
        if (buffType != BuffType.None && Time.time >= endTime)
        {
            buffType = BuffType.None;
        }
        return buffType;
    }
}

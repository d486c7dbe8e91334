/*
 * Holds one timed buff per player, timed against the TimeManager clock. SetBuff replaces any
 * current buff and restarts its timer. Update, called each frame, clears the buff on death or
 * expiry and applies healing while a Heal buff lasts.
 */
using UnityEngine;

public class EntityPlayerBuffController
{

    public GainType buffType;
    private EntityPlayer player;
    private float lastBuffChangeTime;
    public float buffAddition;
    public float buffDuration;

    /// <summary>
    /// Duration minus the time since the last change: duration 10 set at time 100 gives 6 at time
    /// 104. It can go negative before Update clears the buff. Setting it restarts the timer but
    /// keeps the type and addition.
    /// </summary>
    public float RestTime
    {
        get
        {
            if (buffType == GainType.None) return 0;
            return buffDuration - (MonoInstance<TimeManager>.instance.time - lastBuffChangeTime);
        }
        set
        {
            buffDuration = value;
            lastBuffChangeTime = MonoInstance<TimeManager>.instance.time;
        }
    }

    public float IceDefense
    {
        get
        {
            // This yields buffAddition only while the Defence buff is active.
            return buffType != GainType.Defence ? 0f : buffAddition;
        }
    }

    public EntityPlayerBuffController(EntityPlayer player)
    {
        this.player = player;
        buffType = GainType.None;
    }

    public void Update()
    {
        if (player.IsDead)
        {
            SetBuff(GainType.None, 0, 0);
        }
        
        if (buffType == GainType.Heal)
        {
            if (MonoInstance<TimeManager>.instance.time - lastBuffChangeTime >= buffDuration)
            {
                SetBuff(GainType.None, 0, 0);
                return;
            }

            // buffAddition is a rate, scaled here by the frame time.
            player.OnRecovery(buffAddition * Time.deltaTime);
        }
        else if (buffType == GainType.Defence)
        {
            if (MonoInstance<TimeManager>.instance.time - lastBuffChangeTime >= buffDuration)
            {
                SetBuff(GainType.None, 0, 0);
                return;
            }
        }
    }

    public void SetBuff(GainType buffType, float addition, float duration)
    {
        this.buffType = buffType;
        lastBuffChangeTime = MonoInstance<TimeManager>.instance.time;
        buffAddition = addition;
        buffDuration = duration;
    }
}

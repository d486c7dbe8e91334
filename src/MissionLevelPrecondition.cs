/*
 * The precondition is met once the player's skill level reaches the given level, counting that
 * level itself.
 */
using UnityEngine;

public class MissionLevelPrecondition : IMissionPrecondition {

    private int level;

    public MissionLevelPrecondition(int level)
    {
        this.level = level;
    }

    public bool CheckPrecondition()
    {
        return MonoInstance<World>.instance.player.skillManager.Level >= level;
    }
}

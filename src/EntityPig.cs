/*
 * Builds the pig's behaviour tree and its favour effect: under the root go a panic behaviour, a
 * looping selector that holds an escape behaviour, and a weighted random selector that picks
 * between wandering and idling. Favour is shown as a love effect at particleSpawnPos.
 */
using BehaviorTree;
using UnityEngine;

public class EntityPig : EntityLiving
{
    public EntityPig() : base()
    {

    }

    protected override void AddExtraBevTreeNode()
    {
        var panic = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(panic);

        var defaultSel = new BevNodeLoopSelector(bevRoot, 3, true);
        bevRoot.AddChildNode(defaultSel);

        var escape = new AnimalBehavior_Escape(defaultSel);
        defaultSel.AddChildNode(escape);

        var weightedRandomSel = new BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(weightedRandomSel);

        var wander = new AnimalBehavior_Wander(weightedRandomSel, new Vector2(3, 6));
        // Wander gets weight 2 and idle weight 1, the same 2-to-1 split EntitySnowMan uses.
        weightedRandomSel.AddChildNode(wander, 2f);

        var idle = new AnimalBehavior_Idle(weightedRandomSel, new Vector2(2, 4), AnimalBehavior_Idle.IdleAnimationType.Idle);
        weightedRandomSel.AddChildNode(idle, 1f);
    }

    protected override void SpawnFavorParticle()
    {
        MonoInstance<SimpleEffectPool>.instance.CreateSimple(SimpleEffectType.Love, particleSpawnPos);
    }
}

/*
 * Builds the snowman's behaviour tree by adding these children under the root in this order: a
 * rage attack on the player, panic, escape from sunlight, an attack on a target, a cooldown, a
 * move to a target, and a weighted random selector. The two attacks share the inherited hitTime,
 * attackDuration and cooltime values. The random selector picks wandering with weight 2 or idling
 * with weight 1.
 */
using BehaviorTree;
using UnityEngine;

public class EntitySnowMan : EntityLiving
{
    public EntitySnowMan() : base()
    {

    }

    protected override void AddExtraBevTreeNode()
    {
        // The rage attack receives a (2, 6, 2) vector, while the target attack below receives
        // Vector3.zero.
        var attackPlayer = new AnimalBehavior_RageAttack(bevRoot, MonoInstance<World>.instance.player,
            new Vector3(2, 6, 2), hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(attackPlayer);

        var panic = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(panic);

        var escape = new AnimalBehavior_EscapeForSunLight(bevRoot);
        bevRoot.AddChildNode(escape);

        var attackTarget = new AnimalBehavior_AttackTarget(bevRoot, MonoInstance<World>.instance.player,
            Vector3.zero, hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(attackTarget);

        var cooldown = new AnimalBehavior_CoolDown(bevRoot);
        bevRoot.AddChildNode(cooldown);

        // Constructed with a null target.
        var moveToTarget = new AnimalBehavior_MoveToTarget(bevRoot, null);
        bevRoot.AddChildNode(moveToTarget);

        var random = new BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(random);

        var wander = new AnimalBehavior_Wander(random, new Vector2(3, 6));
        random.AddChildNode(wander, 2f);

        var idle = new AnimalBehavior_Idle(random, new Vector2(2, 4), AnimalBehavior_Idle.IdleAnimationType.Idle);
        random.AddChildNode(idle, 1f);
    }
}

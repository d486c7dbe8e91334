/*
 * Gives the mummy its behaviour tree by adding nodes to bevRoot in a fixed order: rage attack,
 * panic, escaping sunlight, attacking the player, cooldown, moving to a target, then a weighted
 * random choice between wandering and idling.
 */
using UnityEngine;

public class EntityMummy : EntityLiving {

    protected override void AddExtraBevTreeNode() {
        // Rage attack uses a wider reach box (2, 6, 2) than the normal attack's (1, 4.5, 1); both
        // target the player with the same hit, duration and cooldown timings.
        BehaviorTree.BevNode rageAttackNode = new AnimalBehavior_RageAttack(bevRoot, World.instance.player, new Vector3(2f, 6f, 2f), hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(rageAttackNode);

        BehaviorTree.BevNode panicNode = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(panicNode);

        BehaviorTree.BevNode evadeNode = new AnimalBehavior_EscapeForSunLight(bevRoot);
        bevRoot.AddChildNode(evadeNode);

        BehaviorTree.BevNode attackTargetNode = new AnimalBehavior_AttackTarget(bevRoot, World.instance.player, new Vector3(1f, 4.5f, 1f), hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(attackTargetNode);

        BehaviorTree.BevNode cooldown = new AnimalBehavior_CoolDown(bevRoot);
        bevRoot.AddChildNode(cooldown);

        BehaviorTree.BevNode searchTarget = new AnimalBehavior_MoveToTarget(bevRoot, null);
        bevRoot.AddChildNode(searchTarget);

        BehaviorTree.BevNodeWeightedRandomSelector rSelector = new BehaviorTree.BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(rSelector);

        BehaviorTree.BevNode wanderNode = new AnimalBehavior_Wander(rSelector, new Vector2(3f, 6f));
        // Wander has weight 2 and idle weight 1, so with proportional weights wandering is picked
        // about two times in three.
        rSelector.AddChildNode(wanderNode, 2f);
        BehaviorTree.BevNode idleNode = new AnimalBehavior_Idle(rSelector, new Vector2(2f, 4f), AnimalBehavior_Idle.IdleAnimationType.Idle);
        rSelector.AddChildNode(idleNode, 1f);
    }

}

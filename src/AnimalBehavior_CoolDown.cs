/*
 * Behavior-tree leaf that keeps the creature where it is, facing the player, until its attack
 * cooldown runs out. Entering plays idle and sets the state label. Each tick turns it at zero
 * speed. Evaluate both decides whether the node may start and keeps Execute running.
 */
using UnityEngine;
using BehaviorTree;

/// <summary>
/// After an attack the creature stands still, turned toward the player, until its cooltime has
/// passed.
/// </summary>
public class AnimalBehavior_CoolDown : BevNodeTerminal
{
    public AnimalBehavior_CoolDown(BevNode _o_ParentNode) : base(_o_ParentNode) { }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        data.entity.animationController.Play("idle");
        data.curState = "CoolDown";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        EntityLiving entity = data.entity;
        Vector3 heading = data.entityPlayer.pos - entity.pos;
        // The y part is dropped so the heading lies flat even when the player stands higher or
        // lower.
        heading.y = 0f;
        entity.WalkAlong(heading, 0f, data.deltaTime);
        return _DoEvaluate(input) ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }

    protected override bool _DoEvaluate(object input)
    {
        BevInputData data = (BevInputData)input;
        // Example: lastAttackTime 10 and cooltime 1.5 give true at time 11, but false at 11.6. A
        // null input also gives false.
        return data != null && Time.time - data.entity.lastAttackTime < data.entity.cooltime;
    }
}

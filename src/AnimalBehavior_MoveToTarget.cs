/*
 * Chase leaf. _DoEvaluate lets it run only while the target's distance lies inside
 * moveToTargetRange, and _DoEnter starts the walk clip. _DoExecute steers toward the target on the
 * flat every tick. _DoExit stops horizontal motion when the selector switches away.
 */
using UnityEngine;
using BehaviorTree;

/// <summary>
/// Chases the target (the player when none is given) while it is farther than
/// moveToTargetRange.x and within moveToTargetRange.y; beyond that the creature loses interest
/// and its hatred is cleared. It never finishes by itself.
/// </summary>
public class AnimalBehavior_MoveToTarget : BevNodeTerminal
{
    protected Vector3 direction;

    private Entity target;

    public AnimalBehavior_MoveToTarget(BevNode _o_ParentNode, Entity _targetEntity) : base(_o_ParentNode)
    {
        target = _targetEntity;
    }

    private Entity GetTarget(BevInputData data)
    {
        // A null target falls back to data.entityPlayer, read again on every call.
        return target != null ? target : data.entityPlayer;
    }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        data.entity.animationController.PlayAnimWalk();
        data.curState = "MoveToTarget";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        EntityLiving entity = data.entity;
        direction = GetTarget(data).pos - entity.pos;
        // The heading is flattened before Normalize so it stays horizontal. A target straight
        // above gives a zero vector, and the creature walks nowhere.
        direction.y = 0f;
        direction.Normalize();
        entity.WalkAlong(direction, entity.moveSpeed, data.deltaTime);
        return BevRunningStatus.k_BRS_Executing;
    }

    protected override void _DoExit(object input, BevRunningStatus _ui_ExitID)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        data.entity.velocity.x = 0f;
        data.entity.velocity.z = 0f;
    }

    protected override bool _DoEvaluate(object input)
    {
        BevInputData data = (BevInputData)input;
        // The player's death blocks the chase even when a separate target was given.
        if (data == null || data.entityPlayer.IsDead)
            return false;
        // This distance is full 3D and includes height, unlike the flattened heading used in
        // _DoExecute.
        float distance = (GetTarget(data).pos - data.entity.pos).magnitude;
        if (distance > data.moveToTargetRange.y)
        {
            data.entity.hatred = 0;
            return false;
        }
        // With moveToTargetRange (2, 10): a distance of 12 clears hatred and fails, 5 runs, and
        // 1.5 fails but keeps hatred.
        return distance > data.moveToTargetRange.x;
    }
}

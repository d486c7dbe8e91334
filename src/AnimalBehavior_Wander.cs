/*
 * Wander leaf. _DoEnter picks a heading and a duration once. _DoExecute walks that heading at
 * moveSpeed, adding the frame time until the duration has passed. _DoExit clears horizontal
 * velocity whether the walk finished or was interrupted.
 */
using UnityEngine;
using BehaviorTree;

/// <summary>
/// Walks a random heading for a random time within wanderTimeRange (seconds), then finishes.
/// </summary>
public class AnimalBehavior_Wander : BevNodeTerminal
{
    protected Vector3 direction;
    protected float timeFlag;
    protected float wanderTime;
    private Vector2 wanderTimeRange;

    public AnimalBehavior_Wander(BevNode _o_ParentNode, Vector2 _wanderTimeRange) : base(_o_ParentNode)
    {
        wanderTimeRange = _wanderTimeRange;
    }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        float angle = Random.Range(0f, 2f * Mathf.PI);
        // Sin for x and cos for z give a unit vector in the horizontal plane: angle 0 heads along
        // +z, and π/2 along +x.
        direction = new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle));
        // Drawn on every entry, so each walk lasts a different time.
        wanderTime = Random.Range(wanderTimeRange.x, wanderTimeRange.y);
        timeFlag = 0f;
        data.entity.animationController.PlayAnimWalk();
        data.curState = "Wander";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        EntityLiving entity = data.entity;
        entity.WalkAlong(direction, entity.moveSpeed, data.deltaTime);
        timeFlag += data.deltaTime;
        // Strictly greater, so the node finishes on the first tick after wanderTime is passed.
        return timeFlag > wanderTime ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
    }

    protected override void _DoExit(object input, BevRunningStatus _ui_ExitID)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        data.entity.velocity.x = 0f;
        data.entity.velocity.z = 0f;
    }
}

/*
 * Leaf that makes the creature flee. On entry it fixes a flat unit direction away from the player
 * and resets a timer. Each tick it walks along that direction at moveSpeed until more than two
 * seconds have built up. On exit it stops horizontal motion and clears hatred, so evaluate fails
 * until hatred is raised again. The direction and timer fields carry state from enter to execute
 * for each node instance.
 */
using UnityEngine;
using BehaviorTree;

/// <summary>
/// A passive creature with hatred runs straight away from the player for two seconds; the hatred
/// is spent when it stops.
/// </summary>
public class AnimalBehavior_Escape : BevNodeTerminal
{
    private Vector3 direction;
    private float timeFlag;

    public AnimalBehavior_Escape(BevNode _o_ParentNode) : base(_o_ParentNode) { }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        direction = data.entity.pos - data.entityPlayer.pos;
        direction.y = 0f;
        // If the creature and player share x and z, the vector is zero and Normalize leaves it
        // zero, so the creature walks nowhere.
        direction.Normalize();
        timeFlag = 0f;
        data.entity.animationController.PlayAnimWalk();
        data.curState = "Escape";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        EntityLiving entity = data.entity;
        entity.WalkAlong(direction, entity.moveSpeed, data.deltaTime);
        timeFlag += data.deltaTime;
        // The test is strict. With deltaTime 0.5, four ticks reach exactly 2.0 and keep running,
        // and the fifth tick finishes.
        return timeFlag > 2f ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
    }

    protected override void _DoExit(object input, BevRunningStatus _ui_ExitID)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        // Only x and z are cleared, so any vertical velocity is left untouched.
        data.entity.velocity.x = 0f;
        data.entity.velocity.z = 0f;
        data.entity.hatred = 0;
    }

    protected override bool _DoEvaluate(object input)
    {
        BevInputData data = (BevInputData)input;
        return data != null && data.entity.hatred > 0;
    }
}

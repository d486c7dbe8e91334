/*
 * Flee leaf. A hit makes _DoEvaluate pass, and _DoEnter raises isPanicking so evaluation keeps
 * passing after the hit flag is gone. _DoExecute runs the creature until panicTime passes with no
 * new hit. _DoExit lowers the flag and stops horizontal motion.
 */
using UnityEngine;
using BehaviorTree;

/// <summary>
/// A hit creature runs away from the player at twice its speed for its panicTime; each new hit
/// turns it away again and restarts the time.
/// </summary>
public class AnimalBehavior_Panic : BevNodeTerminal
{
    private Vector3 direction;
    private float timeFlag;
    private bool isPanicking;

    public AnimalBehavior_Panic(BevNode _o_ParentNode) : base(_o_ParentNode) { }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        isPanicking = true;
        data.entity.animationController.PlayAnimWalk();
        data.curState = "Panic";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        EntityLiving entity = data.entity;
        // On entry isPanicking is still false, so evaluation passed on isHited. That means
        // direction and timeFlag are set on the first tick, and each later hit re-aims from where
        // the player is then.
        if (data.isHited)
        {
            timeFlag = 0f;
            direction = entity.pos - data.entityPlayer.pos;
            direction.y = 0f;
            direction.Normalize();
        }
        entity.WalkAlong(direction, entity.moveSpeed * 2f, data.deltaTime);
        timeFlag += data.deltaTime;
        // With panicTime 5, a second hit at 3 seconds resets the count, so the creature flees for
        // 8 seconds or more.
        return timeFlag > entity.panicTime ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
    }

    protected override void _DoExit(object input, BevRunningStatus _ui_ExitID)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        isPanicking = false;
        data.entity.velocity.x = 0f;
        data.entity.velocity.z = 0f;
    }

    protected override bool _DoEvaluate(object input)
    {
        BevInputData data = (BevInputData)input;
        return data != null && (data.isHited || isPanicking);
    }
}

/*
 * Idle leaf for the animal behaviour tree. _DoEnter draws a new duration, starts the clip and sets
 * the state name. Each _DoExecute then holds the creature still and adds the frame time until that
 * duration has passed.
 */
using UnityEngine;
using BehaviorTree;

/// <summary>
/// Stands still and plays the idle clip (named after the type, in lower case) for a random time
/// within idleTimeRange (seconds), then finishes.
/// </summary>
public class AnimalBehavior_Idle : BevNodeTerminal
{
    public enum IdleAnimationType
    {
        Idle
    }

    private Vector2 idleTimeRange;
    private IdleAnimationType animationType;
    private float timeFlag;
    private float idleTime;

    public AnimalBehavior_Idle(BevNode _o_ParentNode, Vector2 _idleTimeRange, IdleAnimationType _animationType) : base(_o_ParentNode)
    {
        idleTimeRange = _idleTimeRange;
        animationType = _animationType;
    }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        // A new duration is drawn on every entry, so one idle spell can last longer than the next:
        // a range of (2, 5) might give 3.7 seconds.
        idleTime = Random.Range(idleTimeRange.x, idleTimeRange.y);
        timeFlag = 0f;
        data.entity.animationController.Play(animationType.ToString().ToLower());
        data.curState = "Idle";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        // Only the horizontal components are cleared, and y is left unchanged.
        data.entity.velocity.x = 0f;
        data.entity.velocity.z = 0f;
        timeFlag += data.deltaTime;
        // The test is strictly greater. With idleTime 3 and deltaTime 0.5, timeFlag reaches 3.0 on
        // the sixth tick and the node keeps executing, then it finishes on the seventh tick at
        // 3.5.
        return timeFlag > idleTime ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
    }
}

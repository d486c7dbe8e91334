using BehaviorTree;
using UnityEngine;

/// <summary>
/// The mount preview stands still and plays its idle or eat clip (the type's name in lower case)
/// for a random time within timeRange (seconds), then finishes.
/// </summary>
public class MountAnimalBehavior_Idle : BevNodeTerminal
{
    public enum IdleAnimationType
    {
        Idle,
        Eat
    }

    private Vector2 timeRange;
    private IdleAnimationType animationType;
    private float timeFlag;
    private float idleTime;

    public MountAnimalBehavior_Idle(BevNode _o_ParentNode, Vector2 _timeRange, IdleAnimationType _animationType) : base(_o_ParentNode)
    {
        timeRange = _timeRange;
        animationType = _animationType;
    }

    protected override void _DoEnter(object input)
    {
        MountBevInputData data = (MountBevInputData)input;
        if (data == null)
            return;
        // TamedEntityModel moves by speed every frame; Wander sets it back to 1.
        data.entity.speed = 0f;
        idleTime = Random.Range(timeRange.x, timeRange.y);
        timeFlag = 0f;
        data.entity.animationController.Play(animationType.ToString().ToLower());
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        timeFlag += Time.deltaTime;
        return timeFlag > idleTime ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
    }
}

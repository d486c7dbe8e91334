/*
 * Hopping chase toward the player. Each tick the horizontal direction is recomputed from the
 * player position, ground speed is cut to a fifth, and a 0.6 regulator triggers jumps with
 * vertical speed 5. It returns Executing every tick unless the input is null.
 */
using UnityEngine;
using System;
using BehaviorTree;

public class AnimalBehavior_MoveToTarget_Box : AnimalBehavior_MoveToTarget
{
    private Regulator moveTimer;
    public AnimalBehavior_MoveToTarget_Box(BevNode _o_ParentNode, Entity _targetEntity) : base(_o_ParentNode, _targetEntity)
    {
        moveTimer = new Regulator(0.6f);
    }

    protected override void _DoEnter(object _oi_Input)
    {
        base._DoEnter(_oi_Input);
        moveTimer.Reset();
    }

    protected override BevRunningStatus _DoExecute(object _oi_Input, object _oio_Output)
    {
        BevInputData _o_TickInput = (BevInputData)_oi_Input;
        if (_o_TickInput == null)
            return BevRunningStatus.k_BRS_Finish;

        EntityLiving entity = _o_TickInput.entity;
        float deltaTime = _o_TickInput.deltaTime;

        // The inherited direction field is overwritten each tick, so the heading tracks the player
        // as it moves.
        direction = _o_TickInput.entityPlayer.pos - entity.pos;
        // Flattening before Normalize drops height, e.g. a player 2 above and 3 ahead gives
        // (0,2,3), then (0,0,3), then (0,0,1).
        direction.y = 0; direction.Normalize();

        entity.velocity.x = direction.x * _o_TickInput.entity.moveSpeed;
        entity.velocity.z = direction.z * _o_TickInput.entity.moveSpeed;

        if (entity.isGrounded)
        {
            entity.velocity.x *= 0.2f;
            entity.velocity.z *= 0.2f;
            if (moveTimer.IsReady(deltaTime))
                entity.velocity.y = 5f;
        }

        entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, Quaternion.LookRotation(direction), deltaTime * entity.rotateSpeed);
        return BevRunningStatus.k_BRS_Executing;
    }
}

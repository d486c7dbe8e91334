/*
 * Hopping version of the sunlight escape, reusing the base heading, entry animation, exit cleanup
 * and evaluate rule. While grounded, horizontal speed is cut to a fifth, and a 0.6 regulator sets
 * an upward velocity of 5 whenever it is ready. The run ends only when the entity is away from the
 * player; the map-edge check of the base class is not applied.
 */
using UnityEngine;
using BehaviorTree;

public class AnimalBehavior_EscapeForSunLight_Box : AnimalBehavior_EscapeForSunLight
{
    private Regulator moveTimer;

    public AnimalBehavior_EscapeForSunLight_Box(BevNode _o_ParentNode) : base(_o_ParentNode)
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

        float deltaTime = _o_TickInput.deltaTime;
        EntityLiving entity = _o_TickInput.entity;

        entity.velocity.x = escapeDirection.x * entity.moveSpeed;
        entity.velocity.z = escapeDirection.z * entity.moveSpeed;

        if (entity.isGrounded)
        {
            // For example, moveSpeed 4 gives 0.8 along the heading on the ground, while airborne
            // frames keep the full 4, so most distance is covered mid-hop.
            entity.velocity.x *= 0.2f;
            entity.velocity.z *= 0.2f;
            if (moveTimer.IsReady(deltaTime))
                entity.velocity.y = 5f;
        }

        entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, Quaternion.LookRotation(escapeDirection), deltaTime * entity.rotateSpeed);

        if (entity.IsAwayFromPlayer())
        {
            entity.Recycle(false);
            return BevRunningStatus.k_BRS_Finish;
        }
        else
        {
            return BevRunningStatus.k_BRS_Executing;
        }
    }
}

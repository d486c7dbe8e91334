/*
 * Drives a wander behaviour as a series of hops. Each tick sets horizontal velocity from the
 * inherited direction and the entity's move speed, cuts it to a fifth while grounded, and sets an
 * upward velocity of 5 whenever the move timer reports ready. The entity turns smoothly toward the
 * direction, and the node finishes once accumulated time passes the wander time.
 */
using UnityEngine;
using BehaviorTree;

public class AnimalBehavior_Wander_Box : AnimalBehavior_Wander
{

    private Regulator moveTimer ;
    public AnimalBehavior_Wander_Box(BevNode _o_ParentNode, Vector2 _wanderTimeRange) : base(_o_ParentNode, _wanderTimeRange)
    {
        moveTimer = new Regulator(0.6f);
    }

    protected override void _DoEnter(object input)
    {
        base._DoEnter(input);
        // Resetting on entry keeps timer state from an earlier run out of this wander.
        moveTimer.Reset();
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        float deltaTime = data.deltaTime;
        EntityLiving entityLiving = data.entity;

        entityLiving.velocity.x = direction.x * data.entity.moveSpeed;
        entityLiving.velocity.z = direction.z * data.entity.moveSpeed;
        if (entityLiving.isGrounded)
        {
            // Example: moveSpeed 5 and direction.x 1 give an x velocity of 5 in the air but 1 on
            // the ground, so most ground covered comes from the hops.
            entityLiving.velocity.x *= 0.2f;
            entityLiving.velocity.z *= 0.2f;
            if (moveTimer.IsReady(deltaTime))
            {
                entityLiving.velocity.y = 5;
            }
        }


        entityLiving.transform.rotation = Quaternion.Lerp(entityLiving.transform.rotation, Quaternion.LookRotation(direction) , deltaTime * entityLiving.rotateSpeed);
          timeFlag += deltaTime;

        // The comparison is strict, so the node keeps running while timeFlag equals wanderTime.
        if (timeFlag>wanderTime)
        {
            return BevRunningStatus.k_BRS_Finish;
        }
        return BevRunningStatus.k_BRS_Executing;
    }
}

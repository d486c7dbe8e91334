/*
 * Holds the entity still while its buff controller reports Sleep. Entry zeroes horizontal velocity
 * and stops all animation, and each tick zeroes that velocity again and keeps running.
 */
using UnityEngine;
using BehaviorTree;

//수면 상태
public class AnimalBehavior_Sleep : BevNodeTerminal
{
    public AnimalBehavior_Sleep(BevNode _o_ParentNode) : base(_o_ParentNode) { }

    protected override void _DoEnter(object _oi_Input)
    {
        BevInputData _o_EnterInput = (BevInputData)_oi_Input;
        if (_o_EnterInput == null)
            return;

        EntityLiving entity = _o_EnterInput.entity;
        entity.velocity.x = 0f;
        entity.velocity.z = 0f;
        entity.animationController.StopAllAnimation();
    }

    protected override BevRunningStatus _DoExecute(object _oi_Input, object _oio_Output)
    {
        BevInputData _o_TickInput = (BevInputData)_oi_Input;
        if (_o_TickInput == null)
            return BevRunningStatus.k_BRS_Finish;

        EntityLiving entity = _o_TickInput.entity;
        // Zeroed on every tick, not only on entry, so horizontal speed stays 0 for the whole
        // sleep; vertical velocity is left untouched.
        entity.velocity.x = 0;
        entity.velocity.z = 0;
        // The node never finishes by itself; with non-null input it always reports Executing.
        return BevRunningStatus.k_BRS_Executing;
    }

    protected override bool _DoEvaluate(object _oi_Input)
    {
        BevInputData _o_EvalInput = (BevInputData)_oi_Input;
        if (_o_EvalInput == null)
            return false;

        return _o_EvalInput.entity.buffController.GetBuff() == BuffType.Sleep;
    }
}

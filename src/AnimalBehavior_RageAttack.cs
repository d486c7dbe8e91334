/*
 * Attack node tagged as a rage attack: it is allowed only when the base attack check passes and
 * rage has reached maxRage, and it empties rage on exit.
 */
using UnityEngine;
using BehaviorTree;

public class AnimalBehavior_RageAttack : AnimalBehavior_AttackTarget
{
    public AnimalBehavior_RageAttack(BevNode _o_ParentNode, Entity _targetEntity, Vector3 _dashSpeed, float _hitTime, float _attackDuration, float _cooltime) : base(_o_ParentNode, _targetEntity, _dashSpeed, _hitTime, _attackDuration, _cooltime)
    {
        attackType = EntityAttackType.Rage;
    }

    protected override void _DoExit(object _oi_Input, BevRunningStatus _ui_ExitID)
    {
        // The base exit runs first; rage is then reset to 0 on any exit status, so the next rage
        // attack needs a full refill.
        base._DoExit(_oi_Input, _ui_ExitID);
        BevInputData _o_ExitInput = (BevInputData)_oi_Input;
        if (_o_ExitInput == null)
            return;

        _o_ExitInput.entity.rage = 0;
    }

    protected override bool _DoEvaluate(object _oi_Input)
    {
        // The base check comes first, so a rage attack also needs every condition of the ordinary
        // attack.
        if (!base._DoEvaluate(_oi_Input))
            return false;

        BevInputData _o_EvalInput = (BevInputData)_oi_Input;
        if (_o_EvalInput == null)
            return false;

        return _o_EvalInput.entity.rage >= _o_EvalInput.entity.maxRage;
    }
}

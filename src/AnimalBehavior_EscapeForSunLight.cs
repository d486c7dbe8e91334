/*
 * Moves an entity straight away from the player while it has zero hatred, it is not night and the
 * game is not in the tutorial. _DoEnter fixes a flat escape heading once, and _DoExecute reuses
 * that heading each tick to set velocity and turn the entity. The run ends when the entity is far
 * from the player or near the map edge; it is then recycled. _DoExit stops horizontal motion and
 * clears the panic flag.
 */
using UnityEngine;
using BehaviorTree;
//해는 켜진상태 + 플레이어 감지범위 인식 x -> 플레이어 피해 도망
public class AnimalBehavior_EscapeForSunLight : BevNodeTerminal
{
    /// <summary>
    /// A unit vector on the XZ plane, set only in _DoEnter and read by subclasses, so the heading
    /// does not follow the player's later moves.
    /// </summary>
    protected Vector3 escapeDirection;

    public AnimalBehavior_EscapeForSunLight(BevNode _o_ParentNode) : base(_o_ParentNode) { }

    protected override void _DoEnter(object _oi_Input)
    {
        BevInputData _o_EnterInput = (BevInputData)_oi_Input;
        if (_o_EnterInput == null)
            return;

        // Y is forced to 0 before normalizing, e.g. entity (3,5,4) and player (0,0,0) give
        // (3,0,4), then (0.6,0,0.8); if both positions share X and Z, normalized yields a zero
        // vector.
        escapeDirection = new Vector3(_o_EnterInput.entity.pos.x - _o_EnterInput.entityPlayer.pos.x, 0f, _o_EnterInput.entity.pos.z - _o_EnterInput.entityPlayer.pos.z).normalized;
        _o_EnterInput.entity.animationController.PlayAnimWalk();
        _o_EnterInput.curState = "Escape";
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
        // The factor deltaTime * rotateSpeed eases the entity toward the heading, and
        // Quaternion.Lerp clamps it to 1, so large frames snap fully.
        entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, Quaternion.LookRotation(escapeDirection), deltaTime * entity.rotateSpeed);

        if (entity.IsAwayFromPlayer() || entity.IsNearMapEdge())
        {
            // The entity is recycled with false before Finish is returned.
            entity.Recycle(false);
            return BevRunningStatus.k_BRS_Finish;
        }
        else
        {
            return BevRunningStatus.k_BRS_Executing;
        }
    }

    protected override void _DoExit(object _oi_Input, BevRunningStatus _ui_ExitID)
    {
        BevInputData _o_ExitInput = (BevInputData)_oi_Input;
        if (_o_ExitInput == null)
            return;

        _o_ExitInput.entity.velocity.x = 0f;
        _o_ExitInput.entity.velocity.z = 0f;
        // Cleared whatever _ui_ExitID says, so panic ends however the escape stops.
        _o_ExitInput.isPanic = false;
    }

    protected override bool _DoEvaluate(object _oi_Input)
    {
        BevInputData _o_EvalInput = (BevInputData)_oi_Input;
        if (_o_EvalInput == null)
            return false;

        if (World.instance.isTutorial)
            return false;

        // In a boss stage with a boss present, fleeing waits for the boss's death and skips the
        // day/night check.
        if (World.instance.isInBossStage && World.instance.boss != null)
            return World.instance.boss.IsDead && _o_EvalInput.entity.hatred == 0;

        return _o_EvalInput.entity.hatred == 0 && !DayNightCycleController.instance.IsAtNight();
    }
}

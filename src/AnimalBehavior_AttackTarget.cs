using UnityEngine;
using BehaviorTree;

/// <summary>
/// Attacks the target (the player when none is given) once it is within the attack radius and the
/// cooltime since the last attack has passed: a lunge of dashSpeed (along the heading on x and z,
/// upward on y) at the start, the blow at hitTime if the target is still in reach, the end at
/// attackDuration. A rage attack hits twice as hard.
/// </summary>
public class AnimalBehavior_AttackTarget : BevNodeTerminal
{
    public EntityAttackType attackType = EntityAttackType.Normal;

    private Entity target;
    private Vector3 dashSpeed;
    private float hitTime;
    private float attackDuration;
    private float cooltime;
    private float timeFlag;
    private bool isAttacking;
    private bool hasHit;

    public AnimalBehavior_AttackTarget(BevNode _o_ParentNode, Entity _targetEntity, Vector3 _dashSpeed, float _hitTime, float _attackDuration, float _cooltime) : base(_o_ParentNode)
    {
        target = _targetEntity;
        dashSpeed = _dashSpeed;
        hitTime = _hitTime;
        attackDuration = _attackDuration;
        cooltime = _cooltime;
    }

    private Entity GetTarget(BevInputData data)
    {
        return target != null ? target : data.entityPlayer;
    }

    private Vector3 GetHeading(BevInputData data)
    {
        Vector3 heading = GetTarget(data).pos - data.entity.pos;
        heading.y = 0f;
        return heading.normalized;
    }

    private bool IsInReach(BevInputData data)
    {
        return (GetTarget(data).pos - data.entity.pos).sqrMagnitude <= data.attackRadius * data.attackRadius;
    }

    protected override void _DoEnter(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        isAttacking = true;
        hasHit = false;
        timeFlag = 0f;
        Vector3 heading = GetHeading(data);
        data.entity.velocity = new Vector3(heading.x * dashSpeed.x, dashSpeed.y, heading.z * dashSpeed.z);
        data.entity.animationController.Play("attack");
        data.curState = "Attack";
    }

    protected override BevRunningStatus _DoExecute(object input, object output)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return BevRunningStatus.k_BRS_Finish;
        EntityLiving entity = data.entity;
        data.attackType = attackType;
        entity.transform.rotation = Quaternion.Lerp(entity.transform.rotation, Quaternion.LookRotation(GetHeading(data)), data.deltaTime * entity.rotateSpeed);
        timeFlag += data.deltaTime;
        if (!hasHit && timeFlag >= hitTime)
        {
            hasHit = true;
            if (IsInReach(data))
            {
                GetTarget(data).OnDamage(DamageType.Entity, attackType == EntityAttackType.Rage ? entity.damage * 2f : entity.damage);
            }
        }
        return timeFlag >= attackDuration ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
    }

    /// <summary>
    /// Finished or cut short, the attack starts the cooltime.
    /// </summary>
    protected override void _DoExit(object input, BevRunningStatus _ui_ExitID)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return;
        isAttacking = false;
        data.entity.lastAttackTime = Time.time;
        data.entity.velocity.x = 0f;
        data.entity.velocity.z = 0f;
    }

    /// <summary>
    /// A running attack goes on to its end; a new one needs a live player in reach and the cooltime
    /// past.
    /// </summary>
    protected override bool _DoEvaluate(object input)
    {
        BevInputData data = (BevInputData)input;
        if (data == null)
            return false;
        if (isAttacking)
            return true;
        return !data.entityPlayer.IsDead && Time.time - data.entity.lastAttackTime >= cooltime && IsInReach(data);
    }
}

/*
 * Behavior-tree pieces for animals. BevInputData is the shared input object handed to each node,
 * carrying the entity, the player, frame time and per-frame flags. AnimalBehaviorBase keeps a
 * reference to that object, while AnimalBehavior_Die casts the input on every call. The Die node
 * is chosen once the entity's health reaches zero and it is not tamed. It then stops the entity,
 * waits past disappearTime and recycles it.
 */
using System;
using UnityEngine;
using BehaviorTree;

[Serializable]
public class BevInputData
{
	public EntityLiving entity;
	public EntityPlayer entityPlayer;
	public float deltaTime;
	public bool isHited;
	public Vector2 moveToTargetRange;
	public float attackRadius;
	public EntityAttackType attackType;
	public bool isPanic;
	public string curState;

	public BevInputData()
	{

	}
	
	/// <summary>
	/// Clears only the attack type and the hit and panic flags; entity references, ranges and
	/// curState are kept.
	/// </summary>
	public void Reset()
	{
		attackType = EntityAttackType.None;
		isHited = false;
		isPanic = false;
	}
}

public class AnimalBehaviorBase : BevNodeTerminal
{
	protected BevInputData bevInputData;
	
	public AnimalBehaviorBase(BevNode _o_ParentNode, BevInputData _bevInputData)
		: base(_o_ParentNode)
	{
		bevInputData = _bevInputData;
	}
	
	public AnimalBehaviorBase(BevNode _o_ParentNode, BevInputData _bevInputData, BevNodePrecondition _o_NodePrecondition)
		: base(_o_ParentNode, _o_NodePrecondition)
	{
		bevInputData = _bevInputData;
	}
}

public class AnimalBehavior_Die : BevNodeTerminal
{
    private float timeFlag;
    
	public AnimalBehavior_Die(BevNode _o_ParentNode)
		: base(_o_ParentNode)
	{

	}
	
	protected override void _DoEnter(object input)
	{
		// A null input returns early, but an input of another type throws on this cast.
		BevInputData bevInputData = (BevInputData)input;
		
		if (bevInputData == null)
			return;
		
		EntityLiving m = bevInputData.entity;

        timeFlag = 0;
		
		m.velocity.x = 0;
		m.velocity.z = 0;
		
		m.animationController.PlayDieAnim();
        m.DropItems();
        m.AddPlayerExperience();
		
		bevInputData.curState = "Die";

        MonoInstance<AudioManager>.instance.PlayAnimalAudio(m.deathAudio);
	}
	
	protected override BevRunningStatus _DoExecute(object input, object output)
	{
		BevInputData bevInputData = (BevInputData)input;

		if (bevInputData == null)
			return BevRunningStatus.k_BRS_Finish;

		// Counts time since entering: with disappearTime 2 and steps of 0.5, the fifth step
		// reaches 2.5 and finishes, since 2.0 is not greater.
		timeFlag += bevInputData.deltaTime;

        if (timeFlag > bevInputData.entity.disappearTime)
        {
            bevInputData.entity.SpawnSmoke();
            bevInputData.entity.Recycle(true);
            return BevRunningStatus.k_BRS_Finish;
        }
		
		return BevRunningStatus.k_BRS_Executing;
	}
	
	protected override bool _DoEvaluate(object input)
	{
		BevInputData bevInputData = (BevInputData)input;

		if (bevInputData == null)
			return false;

        return bevInputData.entity.GetHealth() <= 0 && !bevInputData.entity.isTamed;
	}
}

/*
 * Behavior-tree leaf that makes a mount walk toward a random heading for a random time. On enter
 * it starts the walk animation and picks a duration within wanderTimeRange. It also picks a target
 * yaw that leans away from the entity's current local x and z offset. Each execute tick turns the
 * yaw toward that target and reports Finish once the time has passed.
 */
using BehaviorTree;
using UnityEngine;

public class MountAnimalBehavior_Wander : BevNodeTerminal
{
	private Vector2 wanderTimeRange;

	private float wanderTime;

	private float timeFlag;

	private float targetAngles;

	public MountAnimalBehavior_Wander(BevNode _o_ParentNode, Vector2 _wanderTimeRange)
		: base(_o_ParentNode)
	{
		wanderTimeRange = _wanderTimeRange;
	}

	protected override void _DoEnter(object input)
	{
		MountBevInputData mountBevInputData = (MountBevInputData)input;
		if (mountBevInputData != null)
		{
			mountBevInputData.entity.animationController.PlayAnimWalk();
			wanderTime = Random.Range(wanderTimeRange.x, wanderTimeRange.y);
			timeFlag = 0f;
			// Maps local x from -2..2 and z from -1..1 onto a 0..1 weight. For example, x = 2
			// gives weight 1, so the lerp takes the negative random value and the heading points
			// toward negative x.
			float xWeight = (mountBevInputData.entity.transform.localPosition.x / 2f + 1f) / 2f;
			float zWeight = (mountBevInputData.entity.transform.localPosition.z / 1f + 1f) / 2f;
			float x = Mathf.Lerp(Random.Range(1f, 0f), Random.Range(0f, -1f), xWeight);
			float y = Mathf.Lerp(Random.Range(1f, 0f), Random.Range(0f, -1f), zWeight);
			// Vector2.Angle is unsigned (0..180), so the sign is restored from x and the result is
			// wrapped into 0..360. For example, (-1, 0) gives 90, then -90, then 270.
			targetAngles = Vector2.Angle(new Vector2(x, y), Vector2.up);
			if (x < 0f)
			{
				targetAngles *= -1f;
			}
			targetAngles %= 360f;
			if (targetAngles < 0f)
			{
				targetAngles += 360f;
			}
			mountBevInputData.entity.speed = 1f;
		}
	}

	protected override BevRunningStatus _DoExecute(object input, object output)
	{
		MountBevInputData mountBevInputData = (MountBevInputData)input;
		if (mountBevInputData == null)
		{
			return BevRunningStatus.k_BRS_Finish;
		}
		float deltaTime = Time.deltaTime;
		TamedEntityModel entity = mountBevInputData.entity;
		Vector3 localEulerAngles = entity.transform.localEulerAngles;
		// LerpAngle takes the shorter way round and closes a fraction deltaTime * 2 of the
		// remaining gap each frame.
		localEulerAngles.y = Mathf.LerpAngle(localEulerAngles.y, targetAngles, deltaTime * 2f);
		entity.transform.localEulerAngles = localEulerAngles;
		timeFlag += deltaTime;
		if (timeFlag > wanderTime)
		{
			return BevRunningStatus.k_BRS_Finish;
		}
		return BevRunningStatus.k_BRS_Executing;
	}

	protected override bool _DoEvaluate(object input)
	{
		return true;
	}
}

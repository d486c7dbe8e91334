/*
 * Tutorial variant of the mount manager. Unlocking and taming change only the slots, without
 * writing GlobalData.mountUnlockArray or sending platform events, and ResetUnlock does nothing.
 * Summon skips the base checks and spawns the mount at one of thirteen fixed points, then stops it
 * and hands it to the TutorialManager.
 */
using System;
using UnityEngine;

public class TamedEntityManagerInTutorial : TamedEntityManager
{
	/// <summary>
	/// Candidate spawn points at one shared height. Summon re-sorts this array in place by distance
	/// to the player on every call.
	/// </summary>
	private Vector3[] posList = new Vector3[13]
	{
		new Vector3(52f, 33f, 50f),
		new Vector3(45f, 33f, 57f),
		new Vector3(51f, 33f, 69f),
		new Vector3(58f, 33f, 78f),
		new Vector3(66f, 33f, 73f),
		new Vector3(75f, 33f, 50f),
		new Vector3(52f, 33f, 68f),
		new Vector3(79f, 33f, 61f),
		new Vector3(61f, 33f, 70f),
		new Vector3(61f, 33f, 65f),
		new Vector3(65f, 33f, 59f),
		new Vector3(69f, 33f, 48f),
		new Vector3(78f, 33f, 47f)
	};

	public override void AddTamedEntity(EntityLiving target)
	{
		for (int i = 0; i < base.entitiesCanBeTamed.Length; i++)
		{
			if (base.entitiesCanBeTamed[i] != null && target.entityID == base.entitiesCanBeTamed[i].id)
			{
				base.entitiesCanBeTamed[i].isUnlocked = true;
				base.entitiesCanBeTamed[i].summonedEntity = target;
				if (selectedEntity < 0)
				{
					selectedEntity = i;
				}
				break;
			}
		}
	}

	public override void UnlockTamedEntity(int index)
	{
		if (index >= 0 && index < base.entitiesCanBeTamed.Length && base.entitiesCanBeTamed[index] != null)
		{
			base.entitiesCanBeTamed[index].isUnlocked = true;
		}
	}

	public override void ResetUnlock()
	{
	}

	public override void Summon()
	{
		// Requires a selected, filled slot, since nothing here checks the index range or for null.
		EntityLiving entityLiving = MonoInstance<EntityFactory>.instance.GetEntityByID(base.entitiesCanBeTamed[selectedEntity].id) as EntityLiving;
		if (entityLiving == null)
		{
			return;
		}
		// After sorting nearest first, index 2 is the third-nearest point to the player.
		Array.Sort(posList, CompareDistanceToPlayer);
		Vector3 spawnPosition = posList[2];
		if (base.entitiesCanBeTamed[selectedEntity].summonedEntity != null && base.entitiesCanBeTamed[selectedEntity].summonedEntity.gameObject.active && base.entitiesCanBeTamed[selectedEntity].summonedEntity.isTamed)
		{
			entityLiving = base.entitiesCanBeTamed[selectedEntity].summonedEntity;
			entityLiving.Transport(spawnPosition);
		}
		else
		{
			AnimalCreateRequest createRequest = new AnimalCreateRequest(entityLiving.animalType, spawnPosition, Quaternion.identity, 100f, -1);
			entityLiving = MonoInstance<AnimalCreator>.instance.Create(createRequest);
		}
		base.entitiesCanBeTamed[selectedEntity].summonedEntity = entityLiving;
		entityLiving.isTamed = true;
		if (entityLiving.saddle != null)
		{
			entityLiving.saddle.enabled = true;
		}
		// The mount is halted before being handed to the TutorialManager, whose IsSummoned flag is
		// set last.
		entityLiving.StopAllAction(true);
		MonoInstance<TutorialManager>.instance.entitySummoned = base.entitiesCanBeTamed[selectedEntity].summonedEntity;
		MonoInstance<TutorialManager>.instance.IsSummoned = true;
	}

	/// <summary>
	/// Comparison for Array.Sort that orders points by ascending distance to the player's current
	/// position.
	/// </summary>
	private int CompareDistanceToPlayer(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, MonoInstance<World>.instance.player.pos).CompareTo(Vector3.Distance(b, MonoInstance<World>.instance.player.pos));
	}
}

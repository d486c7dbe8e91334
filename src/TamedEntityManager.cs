/*
 * Manages an eight-slot array of tamable mounts and the selected slot index, with -1 meaning none.
 * Slots start null and every lookup skips null slots, so Initialize must run first. Unlocks by
 * taming, buying or loading change the selection only when none exists, and
 * GlobalData.mountUnlockArray records them by slot index for ResetUnlock. UpdateTick decays
 * favorability and advances feeding, and Summon spawns or moves the selected mount behind the
 * player.
 */
using UnityEngine;

public class TamedEntityManager
{
	public int selectedEntity;

	public NewUITabMount uiMount;

	public TamedEntity[] entitiesCanBeTamed;

	public void Initialize()
	{
		entitiesCanBeTamed = new TamedEntity[8];
		selectedEntity = -1;
	}

	public bool IsEntityTamed(int entityID)
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			// A slot with the matching id that is still locked answers false.
			if (entitiesCanBeTamed[i] != null && entitiesCanBeTamed[i].isUnlocked && entitiesCanBeTamed[i].id == entityID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unlocks the first slot matching the creature's id and links the creature to it. Only the
	/// first mount gained becomes the selection, and it shows the mount button when the playing UI
	/// is active.
	/// </summary>
	public virtual void AddTamedEntity(EntityLiving target)
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] == null || target.entityID != entitiesCanBeTamed[i].id)
			{
				continue;
			}
			entitiesCanBeTamed[i].isUnlocked = true;
			entitiesCanBeTamed[i].summonedEntity = target;
			GlobalData.mountUnlockArray[i] = true;
			Platform.FlurryMountTame(i);
			if (selectedEntity >= 0)
			{
				break;
			}
			selectedEntity = i;
			if (MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active)
			{
				MonoInstance<GameSceneController>.instance.uiPlaying.ShowMountButton();
			}
			break;
		}
	}

	/// <summary>
	/// Buy path that works by slot index rather than entity id; out-of-range or empty slots are
	/// ignored.
	/// </summary>
	public virtual void UnlockTamedEntity(int index)
	{
		if (index >= 0 && index < entitiesCanBeTamed.Length && entitiesCanBeTamed[index] != null)
		{
			entitiesCanBeTamed[index].isUnlocked = true;
			GlobalData.mountUnlockArray[index] = true;
			Platform.FlurryMountBuy(index);
			if (selectedEntity < 0)
			{
				selectedEntity = index;
			}
		}
	}

	/// <summary>
	/// Restores saved state for the slot with this id. Its feedController must already exist, and
	/// neither mountUnlockArray nor the selection changes.
	/// </summary>
	public void SetTamedEntity(int entityID, float favorability, int feedItem, int feedCount, int feedPercentage)
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] != null && entitiesCanBeTamed[i].id == entityID)
			{
				entitiesCanBeTamed[i].isUnlocked = true;
				entitiesCanBeTamed[i].summoningFavorability = favorability;
				entitiesCanBeTamed[i].feedController.currentFeedItem = feedItem;
				entitiesCanBeTamed[i].feedController.currentFeedCount = feedCount;
				entitiesCanBeTamed[i].feedController.feedPercentage = feedPercentage;
				break;
			}
		}
	}

	public void SetSelect(int index)
	{
		if (index >= 0 && index < entitiesCanBeTamed.Length && entitiesCanBeTamed[index] != null && entitiesCanBeTamed[index].isUnlocked)
		{
			selectedEntity = index;
		}
	}

	/// <summary>
	/// Returns null for out-of-range, empty or locked slots.
	/// </summary>
	public FeedController GetFeedController(int index)
	{
		if (index < 0 || index >= entitiesCanBeTamed.Length)
		{
			return null;
		}
		if (entitiesCanBeTamed[index] == null || !entitiesCanBeTamed[index].isUnlocked)
		{
			return null;
		}
		return entitiesCanBeTamed[index].feedController;
	}

	/// <summary>
	/// Checks stop at the first failure, in this order: boss stage, mount skill, valid selection,
	/// unlocked slot, then favorability at least the success threshold.
	/// </summary>
	public virtual void Summon()
	{
		if (MonoInstance<World>.instance.isInBossStage)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_summon_in_dungeon"]);
			return;
		}
		if (!MonoInstance<World>.instance.player.skillManager.CanUseMount())
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_mount_selected"]);
			return;
		}
		if (selectedEntity < 0 || selectedEntity >= entitiesCanBeTamed.Length)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_mount_selected"]);
			return;
		}
		if (entitiesCanBeTamed[selectedEntity] == null || !entitiesCanBeTamed[selectedEntity].isUnlocked)
		{
			return;
		}
		if (entitiesCanBeTamed[selectedEntity].summoningFavorability < entitiesCanBeTamed[selectedEntity].summoningSucceedFavorability)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_lack_favor"]);
			return;
		}
		EntityLiving entityLiving = MonoInstance<EntityFactory>.instance.GetEntityByID(entitiesCanBeTamed[selectedEntity].id) as EntityLiving;
		if (entityLiving == null)
		{
			return;
		}
		Vector3 backPositionForSummoning = MonoInstance<World>.instance.player.GetBackPositionForSummoning();
		// An active mount that is still tamed is moved behind the player instead of spawning
		// another.
		if (entitiesCanBeTamed[selectedEntity].summonedEntity != null && entitiesCanBeTamed[selectedEntity].summonedEntity.gameObject.active && entitiesCanBeTamed[selectedEntity].summonedEntity.isTamed)
		{
			entityLiving = entitiesCanBeTamed[selectedEntity].summonedEntity;
			entityLiving.Transport(backPositionForSummoning);
		}
		else
		{
			AnimalCreateRequest createRequest = new AnimalCreateRequest(entityLiving.animalType, backPositionForSummoning, Quaternion.identity, 100f, -1);
			entityLiving = MonoInstance<AnimalCreator>.instance.Create(createRequest);
		}
		entitiesCanBeTamed[selectedEntity].summonedEntity = entityLiving;
		// Both paths end with the slot pointing at the mount, which is marked tamed.
		entityLiving.isTamed = true;
		if (entityLiving.saddle != null)
		{
			entityLiving.saddle.enabled = true;
		}
	}

	/// <summary>
	/// Returns false for an unknown id or a locked slot; equal favorability counts as enough.
	/// </summary>
	public bool IsFavorabilityEnough(int entityID)
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] != null && entitiesCanBeTamed[i].id == entityID)
			{
				if (!entitiesCanBeTamed[i].isUnlocked)
				{
					return false;
				}
				if (entitiesCanBeTamed[i].summoningFavorability >= entitiesCanBeTamed[i].summoningSucceedFavorability)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// The loss is distance times summoningFavorDecPerMeter, floored at 0. For example, 500 metres
	/// at 0.001 removes 0.5. Locked slots lose favor too.
	/// </summary>
	public void DecreaseFavorability(int entityID, float distance)
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] != null && entitiesCanBeTamed[i].id == entityID)
			{
				entitiesCanBeTamed[i].summoningFavorability -= distance * entitiesCanBeTamed[i].summoningFavorDecPerMeter;
				if (entitiesCanBeTamed[i].summoningFavorability < 0f)
				{
					entitiesCanBeTamed[i].summoningFavorability = 0f;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Uses float division because favorability is float, so 30 of a max of 120 gives 0.25. Bad,
	/// empty or locked slots give 0.
	/// </summary>
	public float GetSummoningFavorabilityRatio(int index)
	{
		if (index < 0 || index >= entitiesCanBeTamed.Length)
		{
			return 0f;
		}
		if (entitiesCanBeTamed[index] == null || !entitiesCanBeTamed[index].isUnlocked)
		{
			return 0f;
		}
		return entitiesCanBeTamed[index].summoningFavorability / entitiesCanBeTamed[index].maxSummoningFavorability;
	}

	public void SetSummonedEntity(EntityLiving entity)
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] != null && entitiesCanBeTamed[i].id == entity.entityID)
			{
				entitiesCanBeTamed[i].summonedEntity = entity;
				break;
			}
		}
	}

	/// <summary>
	/// Decay comes before feeding, so a finished feed unit is added after this tick's loss. uiMount
	/// is refreshed without a null check, so it must be assigned first.
	/// </summary>
	public void UpdateTick()
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] != null && entitiesCanBeTamed[i].isUnlocked)
			{
				entitiesCanBeTamed[i].summoningFavorability -= entitiesCanBeTamed[i].summoningFavorDec;
				if (entitiesCanBeTamed[i].summoningFavorability < 0f)
				{
					entitiesCanBeTamed[i].summoningFavorability = 0f;
				}
				entitiesCanBeTamed[i].feedController.UpdateTick();
			}
		}
		uiMount.RefreshFeed();
	}

	/// <summary>
	/// Only sets unlocks and never clears them.
	/// </summary>
	public virtual void ResetUnlock()
	{
		for (int i = 0; i < entitiesCanBeTamed.Length; i++)
		{
			if (entitiesCanBeTamed[i] != null && GlobalData.mountUnlockArray[i])
			{
				entitiesCanBeTamed[i].isUnlocked = true;
			}
		}
	}
}

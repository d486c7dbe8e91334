/*
 * Handles taps and damage for a held tool or weapon, using the tool property given to SetProperty.
 * A tap swings the hand and casts a ray from the screen point. If a hit block does not handle the
 * hit itself, a hoe turns blocks 22 and 1 into farmland. On an entity, a tamed animal is mounted,
 * shears take wool from a sheep once per day of ticks, and any other tool attacks. A sword also
 * adds the skill manager's enchant damage and, with a fire or ice enchant, burning or frozen
 * damage at the enchant level. HoldWandState inherits the property and damage handling.
 */
using UnityEngine;

public class HoldToolWeaponState : HandState
{
	protected ItemToolProperty toolProperty;

	protected override void SetProperty (ItemCommonProperty itemProperty)
	{
		// The cast with as leaves toolProperty null when the item property is not an
		// ItemToolProperty.
		toolProperty = itemProperty as ItemToolProperty;
	}

	public override float GetAdditionDamage ()
	{
		// Only swords add the enchant bonus; for example, a sword with damage 4 and enchant damage
		// 2 returns 6, while any other tool returns 4.
		if (toolProperty.toolType == ToolType.Sword)
		{
			return toolProperty.damage + player.skillManager.EnchantDamage;
		}

		return toolProperty.damage;
	}

	public override ItemToolProperty GetToolProperty ()
	{
		return toolProperty;
	}

	public override void OnInputClick (Vector2 touchPos)
	{
		// 손 동작
		handHolder.OnHit();
		
		// 사용자가 누른 곳에 충돌하는지 체크한다.
		Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);

		PhysicsHelper.RayHitInfo rayHitInfo;
		if (PhysicsHelper.RayCast(ray, out rayHitInfo, rayCastDistance, rayCastEntityDistance, false, true))
		{
			// 블럭이면
			if (rayHitInfo.blockEntityUnion.IsBlock())
			{
				// The hoe acts only when the block's OnHit returns false, that is, when the block
				// did not take the hit itself.
				if(!Block.blocks[rayHitInfo.blockEntityUnion.id].OnHit(rayHitInfo.hitAABB))
				{
					if (toolProperty.toolType == ToolType.Hoe)
					{
						if (rayHitInfo.blockEntityUnion.id == 22 || rayHitInfo.blockEntityUnion.id == 1)
						{
							// The hit point is nudged 0.01 along the ray so that, cast to
							// Vector3i, it lands inside the block that was hit and not on the
							// boundary next to it.
							MonoInstance<World>.instance.SetDirtToFarmland((Vector3i)(rayHitInfo.point + ray.direction.normalized * 0.01f));
							player.OnActionComplete(PlayerAction.Dig, 1);

							if (MonoInstance<World>.instance.isTutorial)
							{
								// In the tutorial this records that ploughing has been done.
								MonoInstance<TutorialManager>.instance.IsPloughed = true;
							}

						}
					}
				}
			}
			// 혹은
			else
			{
				EntityLiving entityLiving = rayHitInfo.blockEntityUnion.entity as EntityLiving;
				if (entityLiving != null && entityLiving.isTamed)
				{
					// Entity 라면 상호작용
					player.Mount((rayHitInfo.blockEntityUnion.entity as EntityLiving), true);
					// Mounting returns early, so a tamed sheep is ridden rather than sheared or
					// attacked.
					return;
				}

				// 쉬어
				if (toolProperty.toolType == ToolType.Shears)
				{
					// Shearing is limited to once per day of ticks per sheep, using the same
					// lastTimeTick as milking; an entity that is not living has no wool.
					if (entityLiving != null && entityLiving.animalType == AnimalType.sheep)
					{
						// Shearing uses the same day-of-ticks rule as milking: with 1000 ticks per
						// day and a last use at tick 200, wool drops again from tick 1200.
						if (MonoInstance<World>.instance.timeTicks - entityLiving.lastTimeTick >= MonoInstance<DayNightCycleController>.instance.totalTicksPerDay)
						{
							// The wool drops as a fall object at the sheep's bounding box.
							MonoInstance<FallObjectController>.instance.CreateFallObject(entityLiving.aabb, Item.wool.id);
							entityLiving.lastTimeTick = MonoInstance<World>.instance.timeTicks;

							player.OnActionComplete(PlayerAction.Attack, 1);
						}
						else
						{
							MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_sheep_not_ready"]);
						}
					}
				}
				// 공격
				else
				{
					// DamageType is combined as flags, so a fire-enchanted sword sends Entity
					// together with Burning.
					DamageType damageType = DamageType.Entity;
					if (toolProperty.toolType == ToolType.Sword)
					{
						// damageLevel stays 0 when the sword has no fire or ice enchant.
						int damageLevel = 0;
						if (player.skillManager.enchantType == EnchantType.Fire)
						{
							damageType |= DamageType.Burning;
							damageLevel = player.skillManager.EnchantLevel;
						}
						else if (player.skillManager.enchantType == EnchantType.Ice)
						{
							damageType |= DamageType.Frozen;
							damageLevel = player.skillManager.EnchantLevel;
						}

						rayHitInfo.blockEntityUnion.entity.OnDamage(damageType, player.GetDamage(), damageLevel);
					}
					else
					{
						// Non-sword tools use the overload without a damage level and add no
						// effect flags.
						rayHitInfo.blockEntityUnion.entity.OnDamage(damageType, player.GetDamage());

					}
					player.OnActionComplete(PlayerAction.Attack, 1);

				}
			}
		}
	}
}

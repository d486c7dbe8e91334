/*
 * Handles a tap while the player holds a plain item. The tap swings the hand, then casts a ray
 * from the screen point and acts on the hit. On a block, it forwards the hit to the block and, for
 * the four indicator items, registers a landmark at the hit's x and z. On an entity, it mounts a
 * tamed animal, fills an empty bottle from a cow at most once per day of ticks, or otherwise deals
 * the player's damage. A tap that hits nothing only plays the swing.
 */
using UnityEngine;

public class HoldItemState : HandState
{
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
				// 이쪽에서 OnTouch가 호출되어도 OnHit가 실행되지 않으므로 동시 호출한다.
				Block.blocks[rayHitInfo.blockEntityUnion.id].OnHit(rayHitInfo.hitAABB);

				// hard code.
				if (handHolder.currentHoldItemId == Item.indicator.id ||
					handHolder.currentHoldItemId == Item.indicatorRed.id ||
					handHolder.currentHoldItemId == Item.indicatorYellow.id ||
					handHolder.currentHoldItemId == Item.indicatorBlue.id)
				{
					// In a boss stage the error is shown and the method returns before Register,
					// so the indicator is neither placed nor removed from the hand.
					if (MonoInstance<World>.instance.isInBossStage)
					{
						MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_landmark"]);
						return;
					}
					// The indicator type is the held id's offset from Item.indicator.id; holding
					// Item.indicator itself gives offset 0, the enum's first value.
					IndicatorManager.Type type = (IndicatorManager.Type)(handHolder.currentHoldItemId - Item.indicator.id);
					MonoInstance<IndicatorManager>.instance.Register(type, new Vector2(rayHitInfo.point.x, rayHitInfo.point.z));

					// 인디게이터는 무한임.
					handHolder.RemoveCurrentHoldItem(false);
				}
			}
			// 혹은
			else
			{
				// entityLiving is null for entities that are not EntityLiving; such an entity gives
				// no milk.
				EntityLiving entityLiving = rayHitInfo.blockEntityUnion.entity as EntityLiving;
				// Mounting a tamed entity returns at once, so a tamed cow is ridden rather than
				// milked or attacked.
				if (entityLiving != null && entityLiving.isTamed)
				{
					// Entity 라면 상호작용
					player.Mount((rayHitInfo.blockEntityUnion.entity as EntityLiving), true);
					return;
				}

				int currentHoldItemId = MonoInstance<World>.instance.handHolder.currentHoldItemId;
				if (currentHoldItemId == Item.emptyBottle.id)
				{
					if (entityLiving != null && entityLiving.animalType == AnimalType.cow)
					{
						// The cow's lastTimeTick gates milking. For example, with 1000 ticks per
						// day and a last milking at tick 500, a tap at tick 1400 shows the error
						// and a tap at tick 1500 gives milk.
						if (MonoInstance<World>.instance.timeTicks - entityLiving.lastTimeTick >= MonoInstance<DayNightCycleController>.instance.totalTicksPerDay)
						{
							// The bottle in the hand is swapped for a milk bottle, and the tick is
							// stored so the next milking must wait a full day.
							MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItem(Item.milkBottle.id);
							entityLiving.lastTimeTick = MonoInstance<World>.instance.timeTicks;							

							player.OnActionComplete(PlayerAction.Attack, 1);
						}
						else
						{
							MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_cow_not_ready"]);
						}
					}
				}
				// 공격
				else
				{
					// Any held item other than an empty bottle attacks the entity with the
					// player's damage, and the action is counted as one attack.
					rayHitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
					player.OnActionComplete(PlayerAction.Attack, 1);
				}

				
			}
		}
	}
}

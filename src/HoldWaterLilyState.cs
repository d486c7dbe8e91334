/*
 * Handles a tap while a water lily is held. It swings the hand and casts a ray from the screen
 * point. On a block that does not handle the hit, it adds a block at the hit point. On an entity,
 * it mounts a tamed one or otherwise attacks it with the player's damage.
 */
using UnityEngine;

public class HoldWaterLilyState : HandState
{
	public override void OnInputClick (Vector2 touchPos)
	{
		handHolder.OnHit();

		// 사용자가 누름 곳에 충돌하는지 체크한다.
		Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);

		PhysicsHelper.RayHitInfo rayHitInfo;
		// This call passes false as its last argument, where the other hand states pass true.
		if (PhysicsHelper.RayCast(ray, out rayHitInfo, rayCastDistance, rayCastEntityDistance, false, false))
		{
			if (rayHitInfo.blockEntityUnion.IsBlock())
			{
				if (!Block.blocks[rayHitInfo.blockEntityUnion.id].OnHit(rayHitInfo.hitAABB))
				{
					// The point is moved 0.01 along the ray so that AddBlockAt receives a position
					// just past the hit surface.
					MonoInstance<World>.instance.AddBlockAt(rayHitInfo.point + ray.direction.normalized * 0.01f);
				}
			}
			else
			{
				EntityLiving entityLiving = rayHitInfo.blockEntityUnion.entity as EntityLiving;
				if (entityLiving != null && entityLiving.isTamed)
				{
					player.Mount((rayHitInfo.blockEntityUnion.entity as EntityLiving), true);
					return;
				}

				rayHitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
				player.OnActionComplete(PlayerAction.Attack, 1);
			}
		}
	}
}

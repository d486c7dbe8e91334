/*
 * Handles a tap while a wand is held. It reuses the tool property and damage rules of
 * HoldToolWeaponState but replaces the tap handling. A block that handles the hit, or a tamed
 * animal, which is mounted, ends the tap. Otherwise, including when the ray hits nothing, it fires
 * a magic projectile, but only when no hit animation is already playing.
 */
using UnityEngine;

public class HoldWandState : HoldToolWeaponState
{
	public override void OnInputClick (Vector2 touchPos)
	{
		// The animation state is read before anything else, so a shot is allowed only if the swing
		// was not playing when the tap arrived.
		bool isHitAnimationPlaying = handHolder.animationController.IsHitAnimationPlaying();
		
		// 사용자가 누른 곳에 충돌하는 체크한다.
		Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);

		PhysicsHelper.RayHitInfo rayHitInfo;
		if (PhysicsHelper.RayCast(ray, out rayHitInfo, rayCastDistance, rayCastEntityDistance, false, true))
		{
			// 블럭인 경우 충격 블럭의 OnHit메서드를 호출해 불꽃놀이를 시작한다.
			if (rayHitInfo.blockEntityUnion.IsBlock())
			{
				if (Block.blocks[rayHitInfo.blockEntityUnion.id].OnHit(rayHitInfo.hitAABB))
				{
					return;
				}
			}
			// 엔티티인 경우 탈 수 있는 동물이면 탄다.
			else
			{
				EntityLiving entityLiving = rayHitInfo.blockEntityUnion.entity as EntityLiving;
				if (entityLiving != null && entityLiving.isTamed)
				{
					player.Mount((rayHitInfo.blockEntityUnion.entity as EntityLiving), true);
					return;
				}
			}
		}

		// Skipping the shot while the hit animation plays limits the wand to one shot per swing.
		if (!isHitAnimationPlaying)
		{
			handHolder.OnHit();
			OnShootMagic();
		}
	}

	private void OnShootMagic ()
	{
		// 마법 구슬을 날린다.
		MonoInstance<ProjectileFactory>.instance.Create(
			ProjectileType.WandMagic, handHolder.arrowSpawnPos.position + player.velocity * Time.deltaTime, handHolder.arrowSpawnPos.rotation, Camera.main.transform.rotation,
			20, toolProperty.damage, Entity.CollideLayer.Animal, player.pos, 0);
		player.OnActionComplete(PlayerAction.Attack, 1);
	}
}

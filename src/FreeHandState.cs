/*
 * Handles a tap with an empty hand by casting a ray from the tap point and then striking the block
 * hit, mounting a tamed creature, or damaging the entity.
 */
using UnityEngine;

public class FreeHandState : HandState {

	public override void OnInputClick (Vector2 touchPos)
	{
		// Runs before the ray cast, so the swing plays even on a miss.
		handHolder.OnHit ();
		Ray ray = Camera.mainCamera.ScreenPointToRay (touchPos);
		PhysicsHelper.RayHitInfo hitInfo;
		if (PhysicsHelper.RayCast (ray, out hitInfo, rayCastDistance, rayCastEntityDistance, false, true)) {
			
			if(hitInfo.blockEntityUnion.IsBlock()){
				Block.blocks[hitInfo.blockEntityUnion.id].OnHit (hitInfo.hitAABB);
			}else{
				EntityLiving living = hitInfo.blockEntityUnion.entity as EntityLiving;
				if (living != null && living.isTamed)
				{
					HandState.player.Mount(hitInfo.blockEntityUnion.entity as EntityLiving, true);
					// Mounting replaces the attack, so no damage is dealt and no action is
					// reported.
					return;
				}
				hitInfo.blockEntityUnion.entity.OnDamage (DamageType.Entity, HandState.player.GetDamage());
				HandState.player.OnActionComplete(PlayerAction.Attack,1f);
			}
		}	
	}
}

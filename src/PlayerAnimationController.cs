/*
 * Drives the first-person hand animations. Idle and walk on the right hand are blended by weights
 * that always add up to 1. Draw and eat are overlays that take full weight and zero the base pair
 * until stopped, and the hit swing is cross-faded. The left hand plays only the fire clip. Awake
 * must run first, because it caches the animation states the other methods use.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
	const string idleAnimName = "handHolderIdle";
	const string walkAnimName = "handHolderWalk";
	const string hitAnimName = "handHolderHit";
	const string drawAnimName = "handHolderDraw";
	const string eatAnimName = "handHolderEat";
	const string fireAnimName = "handHolderFire";

	public Animation animRightHand;
	public Animation animLeftHand;
	AnimationState animIdle;
	AnimationState animWalk;
	AnimationState animDraw;
	AnimationState animEat;

	public Renderer[] arrowRenderer;

	public float EatAnimationTime
	{
		get
		{
			// Normalized time of the eat clip; it can exceed 1 once the clip has looped.
			return animEat.normalizedTime;
		}
	}

	public float DrawAnimationTime
	{
		get
		{
			return animDraw.normalizedTime;
		}
	}

	void Awake ()
	{
		animIdle = animRightHand[idleAnimName];
		animWalk = animRightHand[walkAnimName];
		animDraw = animRightHand[drawAnimName];
		animEat = animRightHand[eatAnimName];
		
		// All cached states share layer -1, so they are blended by weight on one layer.
		animIdle.layer = -1;
		animWalk.layer = -1;
		animIdle.enabled = true;
		animWalk.enabled = true;
		animIdle.weight = 1;

		animDraw.layer = -1;
		animEat.layer = -1;
	}

	public void SetWalkSpeed (float speed)
	{
		float d = Mathf.Clamp01(speed);
		
		// Walk weight eases toward the clamped speed at a rate of deltaTime * 5. For example, from
		// weight 0 with speed 1 and deltaTime 0.02, the factor is 0.1, giving walk 0.1 and idle
		// 0.9.
		animWalk.weight = Mathf.Lerp(animWalk.weight, d, Time.deltaTime * 5);
		animIdle.weight = 1 - animWalk.weight;
	}

	/// <summary>
	/// 손이 처음 휘두르는 애니메이션이면 true
	/// </summary>
	/// <returns><c>true</c> if this instance is first hit animation playing; otherwise, <c>false</c>.</returns>
	public bool IsHitAnimationPlaying ()
	{
		return animRightHand.IsPlaying(hitAnimName);
	}

	/// <summary>
	/// 손이 처음 한번 휘두르는 애니메이션을 실행한다.
	/// 실행 도중 또 실행 불가
	/// </summary>
	public void PlayHitAnimation ()
	{
		animRightHand.CrossFade(hitAnimName, 0.1f);
	}

	public void PlayDrawAnimation ()
	{
		foreach (var item in arrowRenderer)
		{
			item.enabled = true;
		}
		animDraw.enabled = true;
		animDraw.weight = 1;
		// The base pair is zeroed so the draw pose plays alone.
		animWalk.weight = 0;
		animIdle.weight = 0;
	}

	public void StopDrawAnimation ()
	{
		foreach (var item in arrowRenderer)
		{
			item.enabled = false;
		}
		// Stopping the draw clip leaves idle and walk enabled but at weight 0 until SetWalkSpeed
		// sets them again.
		animRightHand.Stop(drawAnimName);
		animIdle.enabled = true;
		animWalk.enabled = true;
	}

	public void PlayEatAnimation ()
	{
		animEat.enabled = true;
		animEat.weight = 1;
		animWalk.weight = 0;
		animIdle.weight = 0;
	}

	public void StopEatAnimation ()
	{
		animRightHand.Stop(eatAnimName);
		animIdle.enabled = true;
		animWalk.enabled = true;
	}

	public void PlayFireAnimation ()
	{
		animLeftHand.Play(fireAnimName);
	}
}

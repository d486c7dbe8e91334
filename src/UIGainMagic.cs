/*
 * Drives two screen overlays, one for gains and one for hurts. Each PlayAnimScreenEffect overload
 * activates its overlay, plays the named clip, enables only the matching sprite and stamps the
 * time. Update deactivates each overlay 3 seconds of TimeManager time after its last play, so a
 * repeated call extends it. PlayHurtAnim separately restarts an alpha tween.
 */
using UnityEngine;

public class UIGainMagic : MonoBehaviour
{
	private void Start()
	{
		// Both overlays start hidden until an effect is played.
		this.gameObjectGainFx.SetActiveRecursively(false);
		this.gameObjectHurtFx.SetActiveRecursively(false);
	}

	private void Update()
	{
		if (this.gameObjectGainFx.active && MonoInstance<TimeManager>.instance.time - this.gainTimeFlag > 3f)
		{
			this.gameObjectGainFx.SetActiveRecursively(false);
		}
		if (this.gameObjectHurtFx.active && MonoInstance<TimeManager>.instance.time - this.hurtTimeFlag > 3f)
		{
			this.gameObjectHurtFx.SetActiveRecursively(false);
		}
	}

	public void PlayAnimScreenEffect(GainType type)
	{
		this.gameObjectGainFx.SetActiveRecursively(true);
		// A type not listed here still activates the overlay and resets its timer, but starts no
		// clip and leaves the sprites as they were.
		switch (type)
		{
		case GainType.Heal:
			this.gainScreenAnimation.Play(this.animHeal);
			this.imgHeal.enabled = true;
			this.imgDefence.enabled = false;
			this.imgHypnosis.enabled = false;
			break;
		case GainType.Defence:
			this.gainScreenAnimation.Play(this.animDefence);
			this.imgHeal.enabled = false;
			this.imgDefence.enabled = true;
			this.imgHypnosis.enabled = false;
			break;
		case GainType.Hypnosis:
			this.gainScreenAnimation.Play(this.animHypnosis);
			this.imgHeal.enabled = false;
			this.imgDefence.enabled = false;
			this.imgHypnosis.enabled = true;
			break;
		}
		// Restamping on every call restarts the 3-second lifetime.
		this.gainTimeFlag = MonoInstance<TimeManager>.instance.time;
	}

	public void PlayAnimScreenEffect(ProjectileType type)
	{
		this.gameObjectHurtFx.SetActiveRecursively(true);
		switch (type)
		{
		case ProjectileType.Poison:
			this.hurtScreenAnimation.Play(this.animPoison);
			this.imgPoison.enabled = true;
			this.imgHemophagia.enabled = false;
			this.imgHagMagic.enabled = false;
			break;
		case ProjectileType.Vampire:
			this.hurtScreenAnimation.Play(this.animHemophagia);
			this.imgPoison.enabled = false;
			this.imgHemophagia.enabled = true;
			this.imgHagMagic.enabled = false;
			break;
		case ProjectileType.HagMagic:
			this.hurtScreenAnimation.Play(this.animHagMagic);
			this.imgPoison.enabled = false;
			this.imgHemophagia.enabled = false;
			this.imgHagMagic.enabled = true;
			break;
		}
		this.hurtTimeFlag = MonoInstance<TimeManager>.instance.time;
	}

	public void PlayHurtAnim()
	{
		// Resetting first makes the fade replay from its start even if it was mid-way.
		this.hurtTweener.ResetToBeginning();
		this.hurtTweener.PlayForward();
	}

	private const float DURATION = 3f;

	public GameObject gameObjectGainFx;

	public Animation gainScreenAnimation;

	public GameObject gameObjectHurtFx;

	public Animation hurtScreenAnimation;

	/// <summary>
	/// Clip names played on gainScreenAnimation; the three below are played on hurtScreenAnimation.
	/// </summary>
	public string animHeal;

	public string animDefence;

	public string animHypnosis;

	public string animPoison;

	public string animHemophagia;

	public string animHagMagic;

	public UISprite imgHeal;

	public UISprite imgDefence;

	public UISprite imgHypnosis;

	public UISprite imgPoison;

	public UISprite imgHemophagia;

	public UISprite imgHagMagic;

	public TweenAlpha hurtTweener;

	private float gainTimeFlag;

	private float hurtTimeFlag;
}

/*
 * Shows one daily bonus slot in three display states by swapping the background sprite and check
 * mark. Check plays the check's scale tween from the start.
 */
using UnityEngine;

public class UIDailyBonusEntry : MonoBehaviour
{
	public enum BonusType
	{
		Coin,
		Gem,
		Mount,
		Mix,
	}

	public UISprite imgBackground;

	public UISprite imgCheck;

	public TweenScale scaleTweener;

	public string unclaimSpriteName;

	public string claimedSpriteName;

	public BonusType bonusType;

	public int bonusAmount;

	public int extraCoinAmount;

	public int extraGemAmount;

	public void SetClaimed()
	{
		// The tween is stopped and the check's scale is reset so it shows at full size without
		// animating.
		scaleTweener.enabled = false;
		imgCheck.transform.localScale = Vector3.one;
		imgBackground.spriteName = claimedSpriteName;
		imgCheck.enabled = true;
	}

	public void SetUnclaimed()
	{
		imgBackground.spriteName = claimedSpriteName;
		imgCheck.enabled = false;
	}

	public void SetNeedClaim()
	{
		imgBackground.spriteName = unclaimSpriteName;
		imgCheck.enabled = false;
	}

	public void Check()
	{
		SetClaimed();
		scaleTweener.enabled = true;
		scaleTweener.ResetToBeginning();
		scaleTweener.PlayForward();
	}
}

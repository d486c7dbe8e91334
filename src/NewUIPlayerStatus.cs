using UnityEngine;

/// <summary>
/// The player's level, experience bar and mana in the HUD.
/// </summary>
public class NewUIPlayerStatus : MonoBehaviour
{
	public UILabel txtLevel;

	public UISlider expBar;

	public UILabel txtMagic;

	public void SetMagic(int magic)
	{
		if (this.txtMagic != null)
		{
			this.txtMagic.text = magic.ToString();
		}
	}

	/// <summary>
	/// fraction is the experience towards the next level, 0 to 1.
	/// </summary>
	public void SetExp(int level, float fraction)
	{
		if (this.txtLevel != null)
		{
			this.txtLevel.text = level.ToString();
		}
		if (this.expBar != null)
		{
			this.expBar.value = fraction;
		}
	}
}

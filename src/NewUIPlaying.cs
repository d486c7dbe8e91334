using UnityEngine;

/// <summary>
/// The in-game HUD: the selected quick slot, the boss health bar and the mount button.
/// </summary>
public class NewUIPlaying : MonoBehaviour
{
	/// <summary>
	/// Selected quick-slot index, -1 for none.
	/// </summary>
	public int currentSelect;

	public UISlider bossHealthBar;

	public GameObject btMount;

	public UILabel txtCoins;

	public UILabel txtGems;

	public void SetBossHealthVisibility(bool visible)
	{
		if (this.bossHealthBar != null)
		{
			NGUITools.SetActive(this.bossHealthBar.gameObject, visible);
		}
	}

	/// <summary>
	/// ratio is the boss's health, 0 to 1.
	/// </summary>
	public void SetBossHealth(float ratio)
	{
		if (this.bossHealthBar != null)
		{
			this.bossHealthBar.value = ratio;
		}
	}

	public void ShowMountButton()
	{
		if (this.btMount != null)
		{
			NGUITools.SetActive(this.btMount, true);
		}
	}

	public void RefreshMoney()
	{
		UIInAppPurchase.ShowMoney(this.txtCoins, this.txtGems);
	}

	public void ShowUIPackage()
	{
		MonoInstance<GameSceneController>.instance.uiPackage.Show();
	}
}
